using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// Level dialogue (DialogueUI fed by a DialogueTimedDisplay and a DialogueSequentialDisplay) read
// with UISubmit, and in-game cutscenes that are skipped once seen.
public class DialogueTests : EngineTest
{
    // One side of the dialogue box: box, portrait and text container, hidden until a line shows.
    static void Panel(DialogueUI ui, GameObject root, bool left)
    {
        GameObject box = new GameObject(left ? "left" : "right");
        box.transform.SetParent(root.transform);
        GameObject mugshot = new GameObject("mugshot");
        mugshot.transform.SetParent(box.transform);
        GameObject container = new GameObject("container");
        container.transform.SetParent(box.transform);
        Text text = Child<Text>(container, "txt_dialogue");
        Text name = Child<Text>(container, "txt_name");
        Image image = Child<Image>(mugshot, "img");
        box.SetActive(false);
        if (left)
        {
            ui.dialogueObject_left = box; ui.dialogueMugshot_left = mugshot; ui.dialogueContainer_left = container;
            ui.txt_dialogue_left = text; ui.txt_name_left = name; ui.img_dialogue_left = image;
        }
        else
        {
            ui.dialogueObject_right = box; ui.dialogueMugshot_right = mugshot; ui.dialogueContainer_right = container;
            ui.txt_dialogue_right = text; ui.txt_name_right = name; ui.img_dialogue_right = image;
        }
    }

    static DialogueUI MakeDialogueUI()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        return Scenes.Make<DialogueUI>("DialogueUI", ui =>
        {
            Panel(ui, ui.gameObject, true);
            Panel(ui, ui.gameObject, false);
        });
    }

    static DialogueStructure Line(string id, string speaker, string text, DialogueSide side, DialoguePriority priority = default)
    {
        return new DialogueStructure
        {
            dialogID = id,
            characterName = speaker,
            dialogueText = text,
            duration = 5f,
            side = side,
            priority = priority,
            effects = new DialogueEffect[0],
            fontModifier = new FontModifier[0],
            objectsToEnableOnDialogue = new List<GameObject>(),
            objectsToEnableAfterDialogue = new List<GameObject>(),
        };
    }

    [Fact]
    public void ATimedConversationTypesItsLinesAndSubmitReadsThemToTheEnd()
    {
        DialogueUI ui = MakeDialogueUI();
        GameObject after = new GameObject("DoorOpens");
        after.SetActive(false);
        DialogueStructure first = Line("d1", "Lupe", "Follow the road to the farm", DialogueSide.left);
        DialogueStructure second = Line("d2", "Juan", "Right behind you", DialogueSide.right);
        second.objectsToEnableAfterDialogue.Add(after);

        GameObject talk = new GameObject("LevelDialogue");
        talk.SetActive(false);
        talk.AddComponent<DialogueList>().list = new[] { first, second };
        talk.AddComponent<DialogueSequentialDisplay>().dialogueSequence = new[] { new SequentialDisplayDialogue { IDSequence = new[] { "d1", "d2" } } };
        talk.AddComponent<DialogueTimedDisplay>().dialogueTimes = new[] { new TimedDisplayDialogue { dialogueID = "d1", displayTime = 0.5f } };
        talk.SetActive(true);

        Engine.Run(20);
        Assert.False(ui.dialogueObject_left.activeSelf);

        Engine.Run(20);
        Assert.True(ui.dialogueContainer_left.activeInHierarchy);
        Assert.Equal("Lupe", ui.txt_name_left.text);
        string typed = ui.txt_dialogue_left.text;
        Assert.True(typed.Length > 0 && typed.Length < first.dialogueText.Length, "half typed: '" + typed + "'");
        Assert.StartsWith(typed, first.dialogueText);

        // The first press completes the line, the second moves to Juan's line on the right.
        Pad.Tap("UISubmit");
        Engine.Run(2);
        Assert.Equal(first.dialogueText, ui.txt_dialogue_left.text);
        Pad.Tap("UISubmit");
        Engine.Run(2);
        Assert.False(ui.dialogueObject_left.activeSelf);
        Assert.True(ui.dialogueContainer_right.activeInHierarchy);
        Assert.Equal("Juan", ui.txt_name_right.text);

        Pad.Tap("UISubmit");
        Engine.Run(2);
        Pad.Tap("UISubmit");
        Engine.Run(2);
        Assert.False(ui.dialogueContainer_right.activeSelf);
        Assert.False(ui.inDialogue);
        Assert.True(after.activeSelf);
    }

    [Fact]
    public void OnlyAHigherPriorityLineInterruptsAndACancelBlocksNewLinesForASecond()
    {
        DialogueUI ui = MakeDialogueUI();
        Engine.Step();

        ui.SetDialogue(Line("a", "Lupe", "Normal", DialogueSide.left, DialoguePriority.normal));
        ui.SetDialogue(Line("b", "Juan", "Ignored", DialogueSide.right, DialoguePriority.normal));
        Engine.Step();
        Assert.Equal("Lupe", ui.txt_name_left.text);
        Assert.False(ui.dialogueObject_right.activeSelf);

        ui.SetDialogue(Line("c", "Juan", "Urgent", DialogueSide.right, DialoguePriority.high));
        Engine.Step();
        Assert.Equal("Juan", ui.txt_name_right.text);
        Assert.True(ui.dialogueContainer_right.activeInHierarchy);

        ui.CancelAllDialogue();
        Engine.Step();
        Assert.False(ui.dialogueContainer_right.activeSelf);
        Assert.False(ui.inDialogue);

        ui.SetDialogue(Line("d", "Lupe", "Too soon", DialogueSide.left, DialoguePriority.high));
        Assert.False(ui.inDialogue);

        Engine.Run(61);
        ui.SetDialogue(Line("e", "Lupe", "Later", DialogueSide.left));
        Assert.True(ui.inDialogue);
        Assert.True(ui.dialogueContainer_left.activeInHierarchy);
    }

    // ---- in-game cutscenes ----

    static UIInGameCutscene MakeCutsceneUI()
    {
        GameObject canvas = new GameObject("CutsceneCanvas");
        canvas.SetActive(false);
        return Scenes.Make<UIInGameCutscene>("UIInGameCutscene", c =>
        {
            c.canvas = canvas;
            c.topOverlay = Child<Image>(canvas, "top");
            c.bottomOverlay = Child<Image>(canvas, "bottom");
            c.topOverlay.rectTransform.sizeDelta = new Vector2(1920, 120);
            c.bottomOverlay.rectTransform.sizeDelta = new Vector2(1920, 120);
            c.skipOverlay = Child<Image>(canvas, "skipOverlay");
            c.skipContainer = new GameObject("skip");
            c.skipContainer.SetActive(false);
            c.skipFill = Child<Image>(c.skipContainer, "fill");
            c.skipFillTime = 0.05f;
            c.cutsceneTransitionTime = 0.5f;
        });
    }

    static UIInGameCutsceneActivation Activation(int index, bool start, GameObject onSkip = null)
    {
        GameObject go = Inactive(start ? "CutsceneStart" : "CutsceneEnd");
        UIInGameCutsceneActivation a = go.AddComponent<UIInGameCutsceneActivation>();
        a.cutsceneIndex = index;
        a.startEndInGameCutscene = start;
        a.activateOnSkip = onSkip;
        return a;
    }

    // The level (world 1, level 1) with the persistent options and the cutscene letterbox.
    static UIInGameCutscene CutsceneLevel(out WorldDatabase worlds)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<InputBuffer>("InputBuffer");
        worlds = Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
        {
            new WorldRecord
            {
                worldID = GameWorlds.world1,
                levels = new List<LevelRecord> { new LevelRecord { levelID = GameLevels.level1 } },
                quests = new List<QuestRecord>(),
                overworld = new List<OverworldMaps>(),
            },
        });
        worlds.SetCurrentLevel(GameWorlds.world1, GameLevels.level1, false);
        return MakeCutsceneUI();
    }

    [Fact]
    public void ACutsceneShowsItsLetterboxTheFirstTimeAndIsSkippedOnceSeen()
    {
        UIInGameCutscene cutscene = CutsceneLevel(out WorldDatabase worlds);
        Engine.Step();
        Assert.True(OptionsController.instance.skipSeenCutscenes);

        // First viewing: the bars slide in and the scene is recorded as seen.
        GameObject afterScene = Inactive("AfterScene");
        UIInGameCutsceneActivation start = Activation(0, true, afterScene);
        start.gameObject.SetActive(true);
        Assert.True(cutscene.canvas.activeSelf);
        Engine.Run(40);
        Assert.Equal(Vector2.zero, cutscene.topOverlay.rectTransform.anchoredPosition);
        Assert.Equal(0, worlds.GetCutsceneSkipIndex());
        Assert.False(afterScene.activeSelf);

        // Its end slides them out and closes the canvas.
        Activation(0, false).gameObject.SetActive(true);
        Engine.Run(40);
        Assert.False(cutscene.canvas.activeSelf);
        Assert.False(cutscene.active);

        // Replayed: no letterbox, the skip target comes on at once.
        start.gameObject.SetActive(false);
        start.gameObject.SetActive(true);
        Engine.Step();
        Assert.False(cutscene.canvas.activeSelf);
        Assert.True(afterScene.activeSelf);

        // With the option off it plays again.
        OptionsController.instance.SetSkipSeenCutscenes(false);
        start.gameObject.SetActive(false);
        start.gameObject.SetActive(true);
        Assert.True(cutscene.canvas.activeSelf);
    }

    // The options' "skip seen cutscenes" switch, turned off: the option is off, skip-tutorials
    // stays as it was, and the level's cutscene, seen before, plays again.
    [Fact]
    public void TheSkipSeenCutscenesSwitchTurnedOffLetsASeenCutscenePlayAgain()
    {
        UIInGameCutscene cutscene = CutsceneLevel(out WorldDatabase worlds);
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        ui_options options = MakeOptions();
        ui_gameplayOptionsSwitch skip = Child<ui_gameplayOptionsSwitch>(options.container_menu, "Skip seen cutscenes");
        skip.option = gameplayOptions.option_skipSeenCutscenes;
        skip.optionOn = Obj(skip.gameObject, "on");
        skip.optionOff = Obj(skip.gameObject, "off");
        skip.img_Border = Obj(skip.gameObject, "border");
        worlds.SetCutsceneSkipIndex(0);
        Engine.Step();
        OptionsController.instance.SetSkipTutorials(true);

        options.ShowOptionsMenu();
        Assert.True(skip.optionOn.activeSelf);
        skip.OnSelect();
        Pad.Tap("UISubmit");
        Engine.Step();
        Assert.True(skip.optionOff.activeSelf);
        Assert.False(OptionsController.instance.GetSkipSeenCutscenes());
        Assert.True(OptionsController.instance.GetSkipTutorials());

        Activation(0, true).gameObject.SetActive(true);
        Assert.True(cutscene.canvas.activeSelf);
    }

    [Fact]
    public void PressingCancelDuringACutsceneFillsTheSkipAndFadesPastIt()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        DialogueUI dialogue = MakeDialogueUI();
        UIInGameCutscene cutscene = MakeCutsceneUI();
        GameObject afterScene = Inactive("AfterScene");
        Engine.Step();

        Activation(-1, true, afterScene).gameObject.SetActive(true);
        Engine.Step();
        dialogue.SetDialogue(Line("x", "Lupe", "A long speech", DialogueSide.left));
        Assert.False(cutscene.skipContainer.activeSelf);

        // Any button shows the prompt; cancel presses fill it.
        Pad.Tap("UICancel");
        Engine.Run(2);
        Assert.True(cutscene.skipContainer.activeSelf);
        for (int i = 0; i < 4; i++)
        {
            Pad.Tap("UICancel");
            Engine.Run(2);
        }
        Assert.True(cutscene.skipOverlay.gameObject.activeSelf);

        Engine.Run(60);
        Assert.True(afterScene.activeSelf);
        Assert.False(dialogue.inDialogue);
        Assert.False(cutscene.canvas.activeSelf);
        Assert.Equal(0f, cutscene.skipOverlay.color.a);
    }
}
