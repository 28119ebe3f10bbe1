/*
 * In builds only, removes steam_appid.txt from the working directory at Start, and quits if the
 * file is still there. When a file was removed, it waits one second, then quits unless
 * SteamManager reports Steam initialized; otherwise it destroys its own object. With no file,
 * nothing further happens.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SteamCheck : MonoBehaviour
{
    private void Start()
    {
        DeleteSteamAppID();
    }

    private void DeleteSteamAppID()
    {
        if (Application.isEditor)
        {
            return;
        }
        if (File.Exists("steam_appid.txt"))
        {
            try
            {
                File.Delete("steam_appid.txt");
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }

            if (File.Exists("steam_appid.txt"))
            {
                Debug.LogError("Cannot delete steam_appid.txt. Quitting...");
                Application.Quit();
            }

            StartCoroutine(WaitForCheck());
        }
    }

    IEnumerator WaitForCheck()
    {
        yield return new WaitForSeconds(1);

        if (!SteamManager.Initialized)
        {
            Application.Quit();
        }

        Destroy(this.gameObject);
    }
}
