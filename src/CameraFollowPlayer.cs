/*
 * Each time it is enabled, points the shared CameraFollow at the Player singleton's object, going
 * through SetCameraFollow so multiplayer redirection still applies.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour
{
    void OnEnable()
    {
        CameraFollow camera;
        GameObject player;

        camera = CameraFollow.instance;
        player = Player.instance.gameObject;

        if (camera != null && player != null)
        {
            camera.SetCameraFollow(player);
        }
    }
}
