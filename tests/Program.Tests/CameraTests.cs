using System.Collections.Generic;
using Rewired;
using UnityEngine;
using Xunit;
using static Scenes;
using static PlayerScene;

// Camera: the level's camera rig (CameraFollow, LimitMovement, CameraShakeEffect on the rig, the
// Camera as its child) eases after the player's character, zooms when a CameraZoomCall object is
// enabled, shakes on a CameraShakeCall, follows a spot for a while on CameraFollowTempOnEnable,
// and frames the group of players in co-op (CameraMorePlayers).
public class CameraTests : EngineTest
{
    CameraFollow rig;
    Camera cam;

    // The level with one character (two in co-op) and the camera rig following the first.
    global::Player BuildLevel(bool coop = false, float xLimit = 0f)
    {
        Controllers(coop ? 2 : 1);
        Floor();
        global::Player alpha = Character(new Vector3(0f, 0.5f, 0f), "Alpha", 0, 6f);
        if (coop)
        {
            global::Player tjuan = Character(new Vector3(-4f, 0.5f, 0f), "TJuan", 1, 6f);
            Scenes.Make<MultiplayerController>("MultiplayerController", m => m.players = new List<global::Player> { alpha, tjuan });
            Scenes.Make<CameraMorePlayers>("CameraMorePlayers");
        }

        GameObject rigObject = new GameObject("Camera rig");
        rigObject.SetActive(false);
        rigObject.transform.position = new Vector3(0f, 2f, -10f);
        cam = Scenes.Make<Camera>("Main Camera", null, rigObject.transform);
        rigObject.AddComponent<LimitMovement>().XLimits = new Vector2(-xLimit, xLimit);
        CameraShakeEffect shake = rigObject.AddComponent<CameraShakeEffect>();
        shake.camera = cam.gameObject;
        shake.rangeToActivate = new Vector2(0f, 100f);
        rig = rigObject.AddComponent<CameraFollow>();
        rig.ObjectToFollow = alpha.gameObject;
        rig.followOffset = new Vector3(0f, 2f, -10f);
        rig.offsetScale = 3.6f;
        rig.Cameras = new[] { cam };
        rigObject.SetActive(true);

        Engine.Run(5);
        return alpha;
    }

    [Fact]
    public void TheCameraEasesAfterTheRunningCharacterZoomsAndShakes()
    {
        global::Player alpha = BuildLevel();

        ReInput.players.GetPlayer(0).SetAxis("Horizontal", 1f);
        Engine.Run(30);
        float behind = alpha.transform.position.x - rig.transform.position.x;
        Assert.True(rig.transform.position.x > 0.3f, "the camera did not follow");
        Assert.True(behind > 0.3f, "the camera did not ease: it is on the character");
        ReInput.players.GetPlayer(0).SetAxis("Horizontal", 0f);
        Engine.Run(300);
        Assert.Equal(alpha.transform.position.x, rig.transform.position.x, 1);
        Assert.Equal(-10f, rig.transform.position.z, 1);

        // A cutscene object zooms 15 degrees in over half a second.
        Scenes.Make<CameraZoomCall>("Zoom in", z => { z.targetZoom = 15f; z.transitionTime = 0.5f; z.transitionType = EaseTransition.CubicEaseOut; });
        Engine.Run(10);
        Assert.InRange(cam.fieldOfView, 45.01f, 59.99f);
        Engine.Run(30);
        Assert.Equal(45f, cam.fieldOfView, 3);
        Scenes.Make<CameraZoomCall>("Zoom out", z => { z.resetZoom = true; z.transitionTime = 0.2f; });
        Engine.Run(20);
        Assert.Equal(60f, cam.fieldOfView, 3);

        // An explosion shakes the camera's rotation, which settles when the shake's frames are over.
        Scenes.Make<CameraShakeCall>("Explosion", s => { s.amount = 5f; s.shakingFrames = 20; s.frameToShake = 1; });
        Engine.Run(5);
        Assert.NotEqual(Quaternion.identity, cam.transform.localRotation);
        Engine.Run(40);
        Assert.Equal(Quaternion.identity, cam.transform.localRotation);
    }

    [Fact]
    public void ATemporaryFollowReturnsToThePlayerAndTheLimitsHoldTheRig()
    {
        global::Player alpha = BuildLevel(xLimit: 5f);

        GameObject spot = Scenes.Make<CameraFollowTempOnEnable>("Gate", t =>
        {
            t.framesToFollow = 120;
            t.transform.position = new Vector3(3f, 0.5f, 0f);
        }).gameObject;
        Engine.Run(100);
        Assert.Same(spot, rig.ObjectToFollow);
        Assert.True(rig.transform.position.x > 2f);
        Engine.Run(30);
        Assert.Same(alpha.gameObject, rig.ObjectToFollow);

        // Far to the right, the rig stops at the level's limit.
        alpha.transform.position = new Vector3(20f, 0.5f, 0f);
        Engine.Run(200);
        Assert.Equal(5f, rig.transform.position.x, 3);
    }

    [Fact]
    public void InCoopTheCameraFramesTheMiddleOfThePlayersAndStepsBackWhenZoomed()
    {
        global::Player alpha = BuildLevel(coop: true);
        Assert.Same(CameraMorePlayers.instance.gameObject, rig.ObjectToFollow);

        Engine.Run(300);
        Assert.Equal(-2f, CameraMorePlayers.instance.transform.position.x, 2);
        Assert.Equal(-2f, rig.transform.position.x, 1);

        // A zoom on the group moves the framed point back by compensationPerZoom per degree.
        float z = CameraMorePlayers.instance.transform.position.z;
        rig.SetZoom(10f, 0.2f, EaseTransition.CubicEaseOut);
        Engine.Step();
        Assert.Equal(z - 1f, CameraMorePlayers.instance.transform.position.z, 3);

        // Following the player again goes back to the group.
        rig.SetCameraFollow(alpha.gameObject);
        Assert.Same(CameraMorePlayers.instance.gameObject, rig.ObjectToFollow);
    }
}
