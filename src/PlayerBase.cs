using UnityEngine;

/// <summary>
/// Marks the actor that is the players' base; Actor looks for it to tell the base from the other
/// buildings.
/// </summary>
public class PlayerBase : MonoBehaviour
{
}
