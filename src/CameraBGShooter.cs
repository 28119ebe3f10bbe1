/*
 * Saves a PNG of a texture held by a ScreenshotMainCamera to a screenshots folder under the data
 * path and returns a status message. Awake registers the static instance and hides the object.
 * TakeShot reactivates it and the shooter, then encodes shooter.screenShot within the same call.
 */
using UnityEngine;

public class CameraBGShooter : MonoBehaviour
{
    public static CameraBGShooter instance;
    public ScreenshotMainCamera shooter;

    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public string TakeShot()
    {
        gameObject.SetActive(true);
        shooter.gameObject.SetActive(true);
        return ContTakeShot();
    }

    string ContTakeShot()
    {
        // Reads screenShot straight after activation, in the same call, so it holds whatever the
        // shooter stored before this point.
        byte[] bytes = shooter.screenShot.EncodeToPNG();
        string fileName = ScreenShotName();
        System.IO.File.WriteAllBytes(fileName, bytes);
        return string.Format("Screenshot taken: {0}", fileName);
    }

    public static string ScreenShotName()
    {
        // The name combines the current world, the current level and a timestamp to the second, so
        // two shots in the same second on the same level share one path.
        string fileName = string.Format("{0}/screenshots/screen_{1}_{2}_{3}.png", new object[]
            {
                Application.dataPath,
                WorldDatabase.instance.GetCurrentSelectedWorld().ToString(),
                WorldDatabase.instance.GetCurrentLevel().ToString(),
                System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"),

            });

        // The folder is created when missing; the name is logged only when the folder already
        // existed.
        if(!System.IO.Directory.Exists(Application.dataPath + "/screenshots/"))
        {
            System.IO.Directory.CreateDirectory(Application.dataPath + "/screenshots/");
        }
        else
        {
            Debug.Log(fileName);
        }

        return fileName;
    }
}
