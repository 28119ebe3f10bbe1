using UnityEngine;

public class ScreenshotMainCamera : MonoBehaviour
{
    /// <summary>
    /// Falls back to Camera.main when left unassigned.
    /// </summary>
    public Camera camera;
    /// <summary>
    /// Replaced with a new texture on every enable.
    /// </summary>
    public Texture2D screenShot;

    private void Awake()
    {
        if (camera == null)
        {
            camera = Camera.main;
        }
    }

    /// <summary>
    /// Takes one capture on every enable.
    /// </summary>
    private void OnEnable()
    {
        if (camera == null)
        {
            camera = Camera.main;
            camera.gameObject.SetActive(true);
        }

        screenShot = RTImage(camera);

        // A camera other than the main one is switched off after capturing, so it renders only
        // through this component.
        if(camera != Camera.main)
        {
            camera.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Take a shot immediately
    /// </summary>
    /// <param name="camera"></param>
    /// <returns></returns>
    private Texture2D RTImage(Camera camera)
    {
        // The Render Texture in RenderTexture.active is the one
        // that will be read by ReadPixels.
        var currentRT = RenderTexture.active;

        // Render the camera's view.
        RenderTexture targetRT = new RenderTexture(1920, 1080, 1);
        // A new 1920×1080 texture is created for each capture, whatever the screen size.
        camera.targetTexture = targetRT;
        RenderTexture.active = camera.targetTexture;
        camera.Render();

        // Make a new texture and read the active Render Texture into it.
        Texture2D image = new Texture2D(camera.targetTexture.width, camera.targetTexture.height);
        image.ReadPixels(new Rect(0, 0, camera.targetTexture.width, camera.targetTexture.height), 0, 0);
        // Apply uploads the read pixels so the texture can be drawn.
        image.Apply();

        // Replace the original active Render Texture.
        RenderTexture.active = currentRT;
        // Cleared to null rather than to any previous target, so the camera renders to the screen
        // afterwards.
        camera.targetTexture = null;
        targetRT.Release();
        Destroy(targetRT);
        return image;
    }
}
