/*
 * Shows HUD alerts when this object has stayed to the right of the main camera's view for longer
 * than timeToAlert seconds. It hides them when the object comes back into view or is disabled.
 * Each frame the world position is turned into a viewport x, where values above 1 lie past the
 * right edge. The three flags choose which GeneralUI alerts ShowAlert and HideAlert toggle, and
 * any combination may be on.
 */
using UnityEngine;

public class UICallAlert : MonoBehaviour
{
    public bool danger_alert;
    public bool objective_alert;
    public bool dog_alert;
    public float timeToAlert = 2f;

    private float timeToAlertCounter;

    private float posToViewport;
    private Camera camera;

    private bool showingAlert;

    private void OnEnable()
    {
        timeToAlertCounter = 0;
        posToViewport = -1;
        camera = Camera.main;
    }

    private void Update()
    {
        // Camera.main may not exist yet at OnEnable, so it is looked up again each frame until
        // found.
        if (camera == null)
        {
            camera = Camera.main;
            if (camera == null) return;
        }

        posToViewport = camera.ScreenToViewportPoint(camera.WorldToScreenPoint(transform.position)).x;

        // Example: with timeToAlert 2 at 60 fps, the object must sit past the edge for about 121
        // frames. The counter is reset only in OnEnable, so after a hide a second exit from view
        // shows the alert on the next frame. A viewport x of exactly 1 changes nothing.
        if (!showingAlert && posToViewport > 1f)
        {
            timeToAlertCounter += Time.deltaTime;

            if (timeToAlertCounter > timeToAlert)
            {
                ShowAlert();
                showingAlert = true;
            }
        }
        else if (showingAlert && posToViewport < 1f)
        {
            HideAlert();
            showingAlert = false;
        }
    }

    private void OnDisable()
    {
        // Hides whatever the current state, so disabling an object whose alert never showed still
        // calls the Hide methods.
        HideAlert();
        showingAlert = false;
    }

    private void ShowAlert()
    {
        if (GeneralUI.instance != null)
        {
            if (danger_alert)
            {
                GeneralUI.instance.ShowAlertDanger();
            }

            if (objective_alert)
            {
                GeneralUI.instance.ShowGoSignal(5f);
            }

            if (dog_alert)
            {
                GeneralUI.instance.ShowAlertDog();
            }
        }
    }

    private void HideAlert()
    {
        if (GeneralUI.instance != null)
        {
            if (danger_alert)
            {
                GeneralUI.instance.HideAlertDanger();
            }

            if (objective_alert)
            {
                GeneralUI.instance.HideGoSignal();
            }

            if (dog_alert)
            {
                GeneralUI.instance.HideAlertDog();
            }
        }
    }
}
