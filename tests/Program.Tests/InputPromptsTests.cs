/*
 * Each test builds its scene with Scenes.Make after the base class has reset the engine. It then
 * drives a virtual pad through Pad and advances the engine with Engine.Step or Engine.Run before
 * checking results. Press and Release hold a button across frames, Tap gives a single press, and
 * SetAxis holds a stick value until it is set again. Every object under test reads its presses
 * through the InputBuffer each test creates first, so nothing reacts until at least one frame has
 * run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Input & button prompts: InputBuffer samples the Rewired actions once a frame into CommandInputs
// (held and tapped buttons, stick direction) and keeps a short history; UI buttons, global events
// and objects answer those presses, and ButtonGraphicAssignment icons show the pad's art for their
// button, or the keyboard key's prefab where the pad has none.
public class InputPromptsTests : EngineTest
{
    [Fact]
    public void APromptedButtonShowsThePadsIconAndThePadsConfirmClicksIt()
    {
        Scenes.Make<InputBuffer>("InputBuffer");
        Sprite padA = new Sprite { name = "pad A" };
        RectTransform keyEnter = Scenes.Make<RectTransform>("Key Enter");
        Scenes.Make<ButtonGraphicDatabase>("ButtonGraphicDatabase", db =>
        {
            db.button_confirm = padA;
            db.clearSprite = new Sprite { name = "clear" };
        });
        // The key prefab is registered only for the camp button, so the Accept button below finds
        // pad art for button_confirm and keeps the pad sprite.
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.ui_button_camp, keyEnter);

        int clicks = 0;
        Button accept = Scenes.Make<Button>("Accept", b =>
        {
            b.gameObject.AddComponent<Image>();
            // The Image shows the prompt art, and UIButtonSubmitOnInput turns the Confirm command
            // into the Button's onClick.
            b.gameObject.AddComponent<ButtonGraphicAssignment>().button = ControllerButtons.button_confirm;
            b.gameObject.AddComponent<UIButtonSubmitOnInput>().commandButton = CommandButtons.Confirm;
        });
        accept.onClick.AddListener(() => clicks++);
        // The camp prompt has no pad art: the keyboard key is shown over a clear image.
        Image camp = Scenes.Make<Image>("Camp prompt", i => i.gameObject.AddComponent<ButtonGraphicAssignment>().button = ControllerButtons.ui_button_camp);
        // One frame lets the prompt components pick their sprites before the asserts read them.
        Engine.Step();

        Assert.Same(padA, accept.GetComponent<Image>().sprite);
        Assert.Equal("clear", camp.sprite.name);
        Assert.Equal(1, camp.transform.childCount);
        // The key prefab is instantiated under the prompt, which is why Unity's "(Clone)" suffix
        // appears on the child's name.
        Assert.Equal("Key Enter(Clone)", camp.transform.GetChild(0).name);

        // Held for ten frames, Confirm clicks once, and the button reads as held meanwhile.
        UIButtonSubmitOnInput submit = accept.GetComponent<UIButtonSubmitOnInput>();
        Pad.Press("Confirm");
        Engine.Run(10);
        Assert.Equal(1, clicks);
        Assert.True(submit.holding);
        Pad.Release("Confirm");
        Engine.Run(2);
        Assert.False(submit.holding);
        // Cancel is another command, so the click count stays at 1.
        Pad.Tap("Cancel");
        Engine.Run(2);
        Assert.Equal(1, clicks);
        // After the release, a fresh tap clicks again within a single frame.
        Pad.Tap("Confirm");
        Engine.Step();
        Assert.Equal(2, clicks);
    }

    // A key pressed on the keyboard turns the prompts to the keys; a pad press turns them back.
    [Fact]
    public void AKeyboardPressShowsTheKeysPromptAndAPadPressThePadsAgain()
    {
        Scenes.Make<InputBuffer>("InputBuffer");
        Sprite padA = new Sprite { name = "pad A" };
        Scenes.Make<ButtonGraphicDatabase>("ButtonGraphicDatabase", db =>
        {
            db.button_confirm = padA;
            db.clearSprite = new Sprite { name = "clear" };
        });
        // Here the key prefab belongs to button_confirm itself, so the same prompt can switch
        // between pad art and the key.
        ButtonGraphicDatabase.instance.SetKeyboardImage(ControllerButtons.button_confirm, Scenes.Make<RectTransform>("Key Enter"));
        Image prompt = Scenes.Make<Image>("Confirm prompt", i => i.gameObject.AddComponent<ButtonGraphicAssignment>().button = ControllerButtons.button_confirm);
        Engine.Step();
        Assert.Same(padA, prompt.sprite);

        // The keyboard controller type marks the keyboard as the device last used.
        Pad.Tap("Confirm", Rewired.ControllerType.Keyboard);
        Engine.Run(2);
        Assert.Equal("clear", prompt.sprite.name);
        Assert.Equal(1, prompt.transform.childCount);
        Assert.Equal("Key Enter(Clone)", prompt.transform.GetChild(0).name);

        Pad.Tap("Confirm");
        Engine.Run(2);
        // Switching back restores the pad sprite and removes the key clone, so repeated switches
        // do not stack children.
        Assert.Same(padA, prompt.sprite);
        Assert.Equal(0, prompt.transform.childCount);
    }

    [Fact]
    public void GlobalEventsAndButtonObjectsAnswerEachPressOnce()
    {
        Scenes.Make<InputBuffer>("InputBuffer");
        int starts = 0, confirms = 0;
        Scenes.Make<GlobalEvents>("GlobalEvents", g =>
        {
            g.StartButtonEvent = new UnityEvent();
            g.StartButtonEvent.AddListener(() => starts++);
            g.ConfirmButtonEvent = new UnityEvent();
            g.ConfirmButtonEvent.AddListener(() => confirms++);
        });
        GameObject hint = new GameObject("Attack hint");
        GameObject tutorialStep = new GameObject("Next tutorial step");
        tutorialStep.SetActive(false);
        // Basic is read as CommandButtons.X, so the Strong tap below leaves the hint shown and
        // only the Basic tap swaps the objects.
        Scenes.Make<ActivateOnButtonPress>("On attack", a =>
        {
            a.buttonToPress = CommandButtons.X;
            a.stuffToActivate = new[] { tutorialStep };
            a.stuffToDeactivate = new[] { hint };
        });
        GameObject arrow = new GameObject("Right arrow");
        Scenes.Make<InputActivateDeactivate>("On stick right", a =>
        {
            a.buttonToPress = ControllerButtons.leftThumbStick_right;
            a.stuffToDeactivate = new[] { arrow };
            a.disableOnComplete = true;
        });

        Pad.Press("Start");
        Pad.Tap("UISubmit");
        // Five frames pass with Start held, yet each event counts 1: a held button fires its event
        // once, not on every frame.
        Engine.Run(5);
        Assert.Equal(1, starts);
        Assert.Equal(1, confirms);
        Pad.Release("Start");

        Pad.Tap("Strong");
        Engine.Run(2);
        Assert.True(hint.activeSelf);
        Pad.Tap("Basic");
        Engine.Run(2);
        Assert.False(hint.activeSelf);
        Assert.True(tutorialStep.activeSelf);

        // Stick up is not leftThumbStick_right, so the arrow stays active until Horizontal goes to
        // 1.
        Pad.SetAxis("Vertical", 1f);
        Engine.Run(2);
        Assert.True(arrow.activeSelf);
        Pad.SetAxis("Vertical", 0f);
        Pad.SetAxis("Horizontal", 1f);
        Engine.Run(2);
        Assert.False(arrow.activeSelf);
    }

    [Fact]
    public void TheBufferSortsTheStickIntoEightDirectionsMergesRepeatsAndBlanksAPause()
    {
        // The pause at the end of the test goes through GeneralGameController.instance, so the
        // controllers exist before the buffer.
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GameController>("GameController");
        InputBuffer input = Scenes.Make<InputBuffer>("InputBuffer");
        Engine.Step();

        (float x, float y, CommandDirections dir)[] sticks =
        {
            (0f, 1f, CommandDirections.Up), (0.7f, 0.7f, CommandDirections.RightUp), (1f, 0f, CommandDirections.Right),
            (0.7f, -0.7f, CommandDirections.RightDown), (0f, -1f, CommandDirections.Down), (-0.7f, -0.7f, CommandDirections.LeftDown),
            (-1f, 0f, CommandDirections.Left), (-0.7f, 0.7f, CommandDirections.LeftUp), (0.2f, 0.2f, CommandDirections.Neutral),
        };
        foreach (var (x, y, dir) in sticks)
        {
            Pad.SetAxis("Horizontal", x);
            Pad.SetAxis("Vertical", y);
            Engine.Step();
            Assert.Equal(dir, input.currentInput.direction);
        }

        // Six frames of the same stick make one entry six frames long.
        Pad.SetAxis("Horizontal", 1f);
        Pad.SetAxis("Vertical", 0f);
        Engine.Run(6);
        // buffer[0] is the newest entry. buffer[1] is the Neutral entry left by the last row of
        // the table above.
        Assert.Equal(CommandDirections.Right, input.buffer[0].direction);
        Assert.Equal(6, input.buffer[0].frames);
        Assert.Equal(CommandDirections.Neutral, input.buffer[1].direction);

        // A press is a tap on its first frame only.
        Pad.Press("Basic");
        Engine.Step();
        // On the first frame of the press X is in both tapButtons and buttons. On the second frame
        // it stays only in buttons.
        Assert.Contains(CommandButtons.X, input.buffer[0].tapButtons);
        Engine.Step();
        Assert.Empty(input.buffer[0].tapButtons);
        Assert.Contains(CommandButtons.X, input.buffer[0].buttons);
        Pad.Release("Basic");

        // While the game is paused the history records nothing pressed, but the UI still sees it.
        GeneralGameController.instance.Pause();
        Pad.Tap("Confirm");
        Engine.Step();
        // currentInput still carries the tap for menus, while the newest history entry is neutral
        // and empty.
        Assert.Contains(CommandButtons.Confirm, input.currentInput.tapButtons);
        Assert.Equal(CommandDirections.Neutral, input.buffer[0].direction);
        Assert.Empty(input.buffer[0].tapButtons);
    }
}
