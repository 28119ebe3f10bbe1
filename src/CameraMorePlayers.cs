using UnityEngine;

/// <summary>
/// The point the camera follows when several players share the screen: the middle of the active
/// players. When the camera zooms in, the point moves back so the group stays in view.
/// </summary>
public class CameraMorePlayers : MonoBehaviour
{
    public static CameraMorePlayers instance;

    [Tooltip("How far back the point moves per degree of camera zoom")]
    public float compensationPerZoom = 0.1f;

    private float compensation;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// zoomAmount is the camera's zoom in degrees of field of view, as given to CameraFollow.SetZoom.
    /// </summary>
    public void CompensateCamera(float zoomAmount)
    {
        compensation = zoomAmount * compensationPerZoom;
    }

    private void LateUpdate()
    {
        if (MultiplayerController.instance == null)
        {
            return;
        }

        Vector3 sum = Vector3.zero;
        int count = 0;
        for (int i = 0; i < MultiplayerController.instance.players.Count; i++)
        {
            Player player = MultiplayerController.instance.players[i];
            if (player.gameObject.activeInHierarchy)
            {
                sum += player.transform.position;
                count++;
            }
        }

        if (count > 0)
        {
            transform.position = sum / count + Vector3.back * compensation;
        }
    }
}
