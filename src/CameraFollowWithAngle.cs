/*
 * A component whose Start and Update bodies are empty, so attaching it changes nothing at runtime.
 */
using UnityEngine;

public class CameraFollowWithAngle : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
