using System.Collections.Generic;
using Rewired;
using UnityEngine;
using Xunit;
using static Scenes;
using static PlayerScene;

// Controller vibration: InputBuffer.Vibrate turns a hit, an effect or the options switch into a
// rumble of the pads (Rewired joysticks record each SetVibration), at half the intensity asked,
// no longer than Global.VibrationMaxDUration, and not at all when the options turn it off.
public class ControllerVibrationTests : EngineTest
{
    static Joystick Pad(int playerId) => ReInput.players.GetPlayer(playerId).controllers.Joysticks[0];

    // The level's persistent controllers and the player's character standing on a floor, as
    // CharacterStatesTests builds it.
    static Actor BuildLevel(int numPlayers = 1)
    {
        Controllers(numPlayers);
        Floor();

        Actor actor = Character(new Vector3(0f, 0.5f, 0f)).GetComponent<Actor>();

        Engine.Run(10);
        return actor;
    }

    [Fact]
    public void AHitOnThePlayersCharacterRumblesItsPad()
    {
        Actor actor = BuildLevel();
        Assert.Empty(Pad(0).vibrations);

        actor.TakeDamage(20f, 10, 2f, 0f, 0f, 0f, null, Global.DamageType.normal, new AttackProperties());
        Engine.Step();

        // Intensity (|PB| + |KB| + 1) / 30, halved on each motor; 0.1 s plus a hundredth of the damage.
        float dealt = 100f - actor.HP;
        Assert.True(dealt > 0f);
        var rumble = Assert.Single(Pad(0).vibrations);
        Assert.Equal(3f / 30f / 2f, rumble.leftMotorLevel, 4);
        Assert.Equal(3f / 30f / 2f, rumble.rightMotorLevel, 4);
        Assert.Equal(0.1f + dealt / 100f, rumble.leftMotorDuration, 4);
        Assert.Empty(Pad(1).vibrations);
    }

    [Fact]
    public void AnEffectRumblesNoLongerThanTheCapAndNotAtAllWhenTheOptionIsOff()
    {
        BuildLevel();

        // An effect object as a scene enables it.
        Scenes.Make<ControllerVibration>("Explosion rumble", v => { v.intensity = 1f; v.duration = 10f; });
        var rumble = Assert.Single(Pad(0).vibrations);
        Assert.Equal((0.5f, 0.5f, Global.VibrationMaxDUration, Global.VibrationMaxDUration), rumble);

        OptionsController.instance.SetHapticFeedback(false);
        Scenes.Make<ControllerVibration>("Another rumble", v => { v.intensity = 1f; v.duration = 1f; });
        InputBuffer.instance.Vibrate(0, 1f, 1f);
        Assert.Single(Pad(0).vibrations);
    }

    [Fact]
    public void InCoopEveryPlayersPadRumblesAndInSoloOnlyTheFirst()
    {
        BuildLevel(numPlayers: 2);
        MultiplayerHandler handler = Scenes.Make<MultiplayerHandler>("MultiplayerHandler");

        handler.SetCoopPlayerMode();
        Scenes.Make<ControllerVibration>("Coop rumble", v => { v.intensity = 0.6f; v.duration = 0.5f; });
        Assert.Single(Pad(0).vibrations);
        Assert.Equal((0.3f, 0.3f, 0.5f, 0.5f), Assert.Single(Pad(1).vibrations));

        handler.SetSinglePlayerMode();
        Scenes.Make<ControllerVibration>("Solo rumble", v => { v.intensity = 0.6f; v.duration = 0.5f; });
        Assert.Equal(2, Pad(0).vibrations.Count);
        Assert.Single(Pad(1).vibrations);

        // A hit on the second player's character rumbles that player's pad only.
        InputBuffer.instance.Vibrate(1, 0.2f, 0.3f);
        Assert.Equal((0.1f, 0.1f, 0.3f, 0.3f), Pad(1).vibrations[1]);
        Assert.Equal(2, Pad(0).vibrations.Count);
    }
}
