// Stand-in for Steamworks.NET's SteamManager (the Steam client can't be had here, so Steam is never initialized).
using UnityEngine;

/// <summary>
/// Reports whether the Steam API started. The Steam client is absent, so it never does:
/// Initialized is always false and nothing can make it true, which keeps SteamCheck in force.
/// </summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized
    {
        get { return false; }
    }
}
