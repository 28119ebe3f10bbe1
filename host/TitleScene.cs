/*
 * Builds the title scene "Start" in code and then drives it one frame at a time from text lines.
 * Build makes the game's singletons first, then the prefabs under an inactive holder, the instance
 * reset that is handed those prefabs, the fader, the canvas with the title button column and the
 * file select, and last the options screen. It returns the pieces a caller inspects. Make, Child
 * and Part create each object inactive or under a parent, so that the inspector values are set
 * before the object wakes. RunLine turns one line into presses and axis values for player 0, steps
 * the engine once, and sets the axes back to zero; Caption names whatever is selected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the title scene "Start": Build makes the objects the scene holds, with
/// their inspector values and wiring (Unity would load them from the scene file), and RunLine
/// plays one frame of input.
/// </summary>
public static class TitleScene
{
    /// <summary>
    /// These names are copied into UISplashMenu's scene fields in Build.
    /// </summary>
    public const string TutorialScene = "Tutorial";
    public const string WorldScene = "World";
    public const string CreditsScene = "Credits";

    /// <summary>The built objects that a caller looks at.</summary>
    public sealed class Objects
    {
        public UISplashMenu menu;
        /// <summary>
        /// The three slot cards in slot order, so cards[i].fileIndex is i.
        /// </summary>
        public UISaveFile[] cards;
        public ui_options options;
        public ui_sliderOption music;
        public ui_gameplayOptionsSwitch grid;
    }

    /// <summary>
    /// Runs one frame. The line names the Rewired actions of player 0 pressed in that frame,
    /// separated by spaces; NAME=value moves an axis for that frame (e.g. UIVertical=-1). They come
    /// from the pad; with the prefix key: from the keyboard (key:UISubmit, key:UIVertical=-1). An
    /// empty line is an idle frame. An action named on consecutive lines is held, not pressed again.
    /// </summary>
    public static void RunLine(string line)
    {
        // Only player 0 is fed, although InputBuffer is built with two players.
        Rewired.Player player = ReInput.players.GetPlayer(0);
        List<string> axes = new List<string>();
        // A null separator array splits on any whitespace, and empty entries are dropped, so an
        // empty or blank line gives no words and only the engine step runs.
        foreach (string given in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
        {
            // The prefix is matched ordinally and by case, so "Key:UISubmit" is read as a pad
            // action with that whole name.
            bool key = given.StartsWith("key:", StringComparison.Ordinal);
            string word = key ? given.Substring(4) : given;
            ControllerType controller = key ? ControllerType.Keyboard : ControllerType.Joystick;
            // For "UIVertical=-1", eq is 10, the axis name is "UIVertical" and the value text is
            // "-1".
            int eq = word.IndexOf('=');
            if (eq < 0)
            {
                // A word with no '=' is an action press for this frame on the chosen controller.
                player.Tap(word, controller);
            }
            else if (float.TryParse(word.Substring(eq + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                // The invariant culture makes "0.5" parse with a dot whatever the machine's
                // locale.
                player.SetAxis(word.Substring(0, eq), value, controller);
                // The axis name is kept so that it can be zeroed after the frame.
                axes.Add(word.Substring(0, eq));
            }
            else
            {
                // A value that does not parse, such as "UIVertical=up", is reported, and the frame
                // still runs with the other words.
                Console.Error.WriteLine("not a number: " + word);
            }
        }
        // The frame runs only after every word of the line has been applied.
        Engine.Step();
        // Zeroing each axis set this frame makes an axis move last one frame; to keep moving, the
        // next line must name it again.
        foreach (string axis in axes) player.SetAxis(axis, 0f);
    }

    /// <summary>What a selected object shows: its "label" text, else its name.</summary>
    public static string Caption(GameObject go)
    {
        // Find with a plain name looks only at direct children; TitleButton gives each title
        // button such a "label" child.
        Transform label = go.transform.Find("label");
        Text text = label != null ? label.GetComponent<Text>() : null;
        // A missing or empty label falls back to the object's name, so a slot card shows as "Slot
        // 1".
        return text != null && text.text != "" ? text.text : go.name;
    }

    public static Objects Build()
    {
        SceneManager.LoadScene("Start");
        Objects built = new Objects();

        // The game's singletons (most keep themselves across scenes) and the EventSystem.
        Make<GeneralGameController>("GeneralGameController");
        Make<GameSaveDataController>("GameSaveDataController");
        Make<DogDataSave>("DogDataSave");
        // The input buffer is set for two players before it wakes.
        Make<InputBuffer>("InputBuffer", b => b.numPlayers = 2);
        Make<ButtonGraphicDatabase>("ButtonGraphicDatabase");
        // The one language holds the common texts the title reads, including the world_chapter0
        // entry.
        Make<TextDatabase>("TextDatabase", t => t.texts = new[] { EnglishTexts() });
        Make<DogOrder>("DogOrder");
        Make<SoundEffectsHandler>("SoundEffectsHandler");
        // The input module is added after Make has woken the EventSystem.
        Make<EventSystem>("EventSystem").gameObject.AddComponent<RewiredStandaloneInputModule>();

        // Prefabs, under an inactive holder: only their copies wake.
        Transform prefabs = Part("Prefabs", null, false).transform;
        // The prefab holder is inactive, so this and the other prefab parts never run Awake; only
        // their copies do.
        WorldDatabase worldDatabase = Child<WorldDatabase>("WorldDatabase", prefabs);
        worldDatabase.worlds = new List<WorldRecord> { Chapter0() };
        DogEquipHandler dogEquip = Child<DogEquipHandler>("DogEquipHandler", prefabs);
        VanUpgradeController van = Child<VanUpgradeController>("VanUpgradeController", prefabs);
        // One window serves as both the modal and the tutorial prefab of ModalHandler.
        ModalWindow modal = ModalPrefab(prefabs);

        // Puts the live WorldDatabase, DogEquipHandler and VanUpgradeController in place.
        Make<InstanceReset>("InstanceReset", r =>
        {
            r.originalWorldDatabase = worldDatabase;
            r.originalDogEquipHandler = dogEquip;
            r.originalVanUpgradeController = van;
        });
        Make<ModalHandler>("ModalHandler", m => { m.modalPrefab = modal; m.tutorialPrefab = modal; });

        // The fader follows the pattern of Make by hand: it is made inactive, gets its Image
        // before SceneFadeInOut, gets its fade times, and is only then activated.
        GameObject fader = Part("SceneFadeInOut", null, false);
        fader.AddComponent<Image>();
        SceneFadeInOut fade = fader.AddComponent<SceneFadeInOut>();
        fade.fadeInTime = 0.5f;
        fade.fadeOutTime = 0.5f;
        fader.SetActive(true);

        // The canvas is active, so the children made under it wake as they are added.
        Transform canvas = Part("Canvas", null).transform;
        canvas.gameObject.AddComponent<Canvas>();
        built.menu = Make<UISplashMenu>("UISplashMenu", menu =>
        {
            menu.tutorialScene = TutorialScene;
            menu.worldScene = WorldScene;
            menu.creditsScene = CreditsScene;

            // The button column; Continue and Load go first, so that the explicit navigation
            // holds when UISplashMenu hides them.
            RectTransform column = Child<RectTransform>("Buttons", canvas);
            menu.buttonsContainer = column;
            Button cont = TitleButton("Continue", column, menu, menu.Continue);
            Button load = TitleButton("Load", column, menu, menu.LoadSelectFile);
            Button newGame = TitleButton("New Game", column, menu, menu.NewGame);
            Button options = TitleButton("Options", column, menu, menu.Options);
            Button credits = TitleButton("Credits", column, menu, menu.Credits);
            // SimpleUINavigation must exist before the Exit button, because Exit's click goes to
            // its quitApplication.
            SimpleUINavigation navigation = column.gameObject.AddComponent<SimpleUINavigation>();
            Button exit = TitleButton("Exit", column, menu, navigation.quitApplication);
            // This links Continue down to Exit; Continue has nothing above it and Exit nothing
            // below.
            Column(cont, load, newGame, options, credits, exit);
            menu.btn_continue = cont.gameObject;
            menu.btn_load = load.gameObject;
            menu.btn_newGame = newGame.gameObject;
            menu.btn_options = options.gameObject;

            // The file select: three slot cards; UICancel goes back.
            GameObject files = Part("File select", canvas, false);
            menu.screen_fileSelect = files;
            // Indexes 0 to 2 give the objects "Slot 1" to "Slot 3".
            built.cards = new[] { Card(0, files.transform, menu), Card(1, files.transform, menu), Card(2, files.transform, menu) };
            Column(built.cards[0].GetComponent<Button>(), built.cards[1].GetComponent<Button>(), built.cards[2].GetComponent<Button>());
            // Whenever the file select is enabled, the first card takes the selection.
            files.AddComponent<OnEnableSetSelected>().objectToSelect = built.cards[0].gameObject;
            // UICancel on this prompt calls menu.Return.
            BackButton(files.transform, menu.Return);
        }, canvas);

        // OptionsController is made and woken before the options screen that follows it.
        Make<OptionsController>("OptionsController");
        built.options = OptionsScreen(canvas, built);
        return built;
    }

    // ---- the options screen: an audio tab with the music volume, a gameplay tab with the grid
    // switch; UISubmit or UIHorizontal enters a tab, UICancel (and Cancel for the slider) leaves.

    static ui_options OptionsScreen(Transform canvas, Objects built)
    {
        return Make<ui_options>("Options", screen =>
        {
            // mainMenuOptions marks this screen as the title's copy of the options.
            screen.mainMenuOptions = true;
            screen.img_bg_color = new Color(0f, 0f, 0f, 0.8f);
            // The container starts hidden, so the screen stays closed until it is opened.
            screen.optionsContainer = Part("container", screen.transform, false);
            screen.img_bg = Child<Image>("bg", screen.optionsContainer.transform);
            screen.container_menu = Part("menu", screen.optionsContainer.transform);
            Transform menu = screen.container_menu.transform;

            // This back prompt gets no click listener and starts hidden; the tabs are given it to
            // use inside a panel.
            Button inOptionBack = BackButton(menu, null);
            inOptionBack.gameObject.SetActive(false);
            // UICancel on this prompt closes the options screen.
            Button finalBack = BackButton(menu, screen.HideOptionsMenu);

            ui_subOptionsPanel audio = Child<ui_subOptionsPanel>("Audio panel", menu);
            // Each panel starts hidden, and its tab opens it.
            audio.gameObject.SetActive(false);
            built.music = Child<ui_sliderOption>("Music", audio.transform);
            built.music.option = sliderOption.backGroundMusic;
            built.music.img_bg = built.music.gameObject.AddComponent<Image>();
            built.music.txt_value = Child<Text>("value", built.music.transform);
            built.music.tabBoeder = Part("border", built.music.transform, false);
            built.music.slider = Child<Slider>("slider", built.music.transform);
            // Any change of the slider value refreshes the option through SetValue.
            built.music.slider.onValueChanged.AddListener(v => built.music.SetValue());
            // The panel's first selection is the Selectable that Row adds to the music row.
            audio.firstSelected = Row(built.music.gameObject, built.music.OnSelect, built.music.OnDeselect);

            ui_subOptionsPanel gameplay = Child<ui_subOptionsPanel>("Gameplay panel", menu);
            gameplay.gameObject.SetActive(false);
            built.grid = Child<ui_gameplayOptionsSwitch>("Show grid", gameplay.transform);
            built.grid.option = gameplayOptions.option_showGrid;
            built.grid.img_bg = built.grid.gameObject.AddComponent<Image>();
            built.grid.optionOn = Part("on", built.grid.transform);
            built.grid.optionOff = Part("off", built.grid.transform);
            built.grid.img_Border = Part("border", built.grid.transform, false);
            gameplay.firstSelected = Row(built.grid.gameObject, built.grid.OnSelect, built.grid.OnDeselect);

            ui_mainOptionsPanel tabs = Child<ui_mainOptionsPanel>("Tabs", menu);
            ui_mainOptionsTab audioTab = Tab("Audio", tabs.transform, audio, inOptionBack, finalBack);
            ui_mainOptionsTab gameplayTab = Tab("Gameplay", tabs.transform, gameplay, inOptionBack, finalBack);
            // The order of tabs here matches their up and down order in Column below.
            tabs.tabs = new[] { audioTab, gameplayTab };
            Column(audioTab.selectable, gameplayTab.selectable);
            // Opening the options screen focuses the audio tab first.
            screen.firstFocus = audioTab.gameObject;
        }, canvas);
    }

    static ui_mainOptionsTab Tab(string name, Transform parent, ui_subOptionsPanel panel, Button inOptionBack, Button finalBack)
    {
        // The tab object carries the Selectable; the tab component is added beside it and keeps a
        // reference to it.
        Selectable selectable = Child<Selectable>(name, parent);
        ui_mainOptionsTab tab = selectable.gameObject.AddComponent<ui_mainOptionsTab>();
        tab.selectable = selectable;
        tab.img_tab = selectable.gameObject.AddComponent<Image>();
        tab.img_arrow = Child<Image>("arrow", selectable.transform);
        tab.tabBoeder = Part("border", selectable.transform, false);
        tab.color_normalArrow = Color.white;
        tab.color_selectedArrow = Color.yellow;
        tab.optionTab = panel;
        tab.inOptionBackButton = inOptionBack;
        tab.finalBackButton = finalBack.gameObject;
        // The panel tells the other tabs to close; only selection opens one.
        On(selectable.gameObject, EventTriggerType.Select, tab.OnSelect);
        return tab;
    }

    static Selectable Row(GameObject row, UnityAction onSelect, UnityAction onDeselect)
    {
        // The Selectable lets the row take part in navigation, and its Select and Deselect events
        // call the option's handlers.
        Selectable selectable = row.AddComponent<Selectable>();
        On(row, EventTriggerType.Select, onSelect);
        On(row, EventTriggerType.Deselect, onDeselect);
        return selectable;
    }

    // ---- title pieces ----

    static Button TitleButton(string caption, Transform parent, UISplashMenu menu, UnityAction onClick)
    {
        Button button = Child<Button>(caption, parent);
        // The label child holds the caption, which is what Caption prints when the button is
        // selected.
        Child<Text>("label", button.transform).text = caption;
        button.onClick.AddListener(onClick);
        // Every title button plays the menu's selection sound when it is selected.
        On(button.gameObject, EventTriggerType.Select, menu.PlaySelectedSound);
        return button;
    }

    /// <summary>A "back" prompt: clicked by UICancel (UIButtonSubmitOnInput).</summary>
    static Button BackButton(Transform parent, UnityAction onClick)
    {
        Button button = Child<Button>("Back", parent);
        // The prompt is clicked by the ui_cancel command, not by the submit action.
        button.gameObject.AddComponent<UIButtonSubmitOnInput>().commandButton = CommandButtons.ui_cancel;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static UISaveFile Card(int index, Transform parent, UISplashMenu menu)
    {
        // Objects are named from 1 while fileIndex counts from 0.
        Button button = Child<Button>("Slot " + (index + 1), parent);
        UISaveFile card = button.gameObject.AddComponent<UISaveFile>();
        Transform t = card.transform;
        card.fileIndex = index;
        // A card starts deselected and showing the empty look; its data and selected frame are
        // hidden.
        card.selected = Part("selected", t, false);
        card.deselected = Part("deselected", t);
        card.emptyFile = Part("empty", t);
        card.fileData = Part("data", t, false);
        Transform data = card.fileData.transform;
        card.img_worldIcon = Child<Image>("world icon", data);
        card.txt_currentWorld = Child<Text>("world", data);
        card.txt_lastCompletedLevel = Child<Text>("last level", data);
        card.txt_dogsSaved = Child<Text>("dogs saved", data);
        card.txt_alphaLevel = Child<Text>("alpha level", data);
        card.txt_levelsCompleted = Child<Text>("levels completed", data);
        card.txt_stars = Child<Text>("stars", data);
        card.txt_3stars = Child<Text>("3 stars", data);
        card.txt_playTime = Child<Text>("play time", data);
        card.txt_lastSave = Child<Text>("last save", data);
        card.questionTrophies = Part("trophies unknown", data);
        // Only one trophy object is made, and it starts hidden.
        card.trophies = new[] { Part("trophy", data, false) };
        On(button.gameObject, EventTriggerType.Select, card.OnSelected);
        On(button.gameObject, EventTriggerType.Deselect, card.OnDeselected);
        // The lambda captures this call's index, so each card reports its own slot.
        button.onClick.AddListener(() => menu.SelectFile(index));
        return card;
    }

    /// <summary>The confirm window: message, two answers side by side, the first one selected.</summary>
    static ModalWindow ModalPrefab(Transform parent)
    {
        ModalWindow window = Child<ModalWindow>("ModalWindow", parent);
        window.gameObject.AddComponent<RectTransform>();
        window.img_bg = window.gameObject.AddComponent<Image>();
        window.container_modal = Part("container", window.transform);
        Transform c = window.container_modal.transform;
        window.txt_title = Child<Text>("title", c);
        window.txt_secondTitle = Child<Text>("second title", c);
        window.modalMsg = Child<Text>("message", c);
        window.img_modal = Child<Image>("picture", c);
        window.btn1 = Child<Button>("Option 1", c);
        window.txt_btn1 = Child<Text>("label", window.btn1.transform);
        window.btn2 = Child<Button>("Option 2", c);
        window.txt_btn2 = Child<Text>("label", window.btn2.transform);
        // Navigation is a struct, so it is copied, changed and assigned back; changing the copy
        // alone would do nothing.
        Navigation one = window.btn1.navigation, two = window.btn2.navigation;
        one.selectOnRight = window.btn2;
        two.selectOnLeft = window.btn1;
        window.btn1.navigation = one;
        window.btn2.navigation = two;
        // When the window is enabled, the first answer is selected, and right moves to the second.
        window.gameObject.AddComponent<OnEnableSetSelected>().objectToSelect = window.btn1.gameObject;
        return window;
    }

    // ---- data: what the title reads ----

    /// <summary>The tutorial chapter, where a new game starts (the slot card shows it).</summary>
    static WorldRecord Chapter0()
    {
        // The lists are empty but not null.
        return new WorldRecord
        {
            worldID = GameWorlds.chapter0,
            worldName = "[world_chapter0]",
            levelIcon = new Sprite { name = "Chapter 0" },
            overworld = new List<OverworldMaps>(),
            levels = new List<LevelRecord>(),
            quests = new List<QuestRecord>(),
        };
    }

    static GameTextContent EnglishTexts()
    {
        // Every table is an empty array rather than null, and only the common texts hold entries.
        return new GameTextContent
        {
            languageName = "English",
            language = Language.English,
            details = new WorldDetailsTextContent[0],
            worlds = new WorldDialogueTextContent[0],
            cutscenes = new WorldDialogueTextContent[0],
            dogs = new DescriptionTextContent[0],
            turrets = new DescriptionTextContent[0],
            van = new DescriptionTextContent[0],
            enemies = new DescriptionTextContent[0],
            humans = new DescriptionTextContent[0],
            guides = new DescriptionTextContent[0],
            tips = new TextContent[0],
            achievements = new DescriptionTextContent[0],
            screens = new DescriptionTextContent[0],
            commons = new[]
            {
                new TextContent { ID = "world_chapter0", text = "Chapter 0" },
                new TextContent { ID = "common_lvl", text = "Lvl" },
            },
        };
    }

    // ---- building ----

    /// <summary>A component as a scene holds it: inspector values are in place before Awake.</summary>
    static T Make<T>(string name, Action<T> inspector = null, Transform parent = null) where T : Component
    {
        // The object is made inactive, so AddComponent does not yet run Awake; the inspector
        // callback runs first, and SetActive then wakes the component with its values in place.
        // Under an inactive parent it stays asleep even then.
        GameObject go = Part(name, parent, false);
        T component = go.AddComponent<T>();
        inspector?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    static T Child<T>(string name, Transform parent) where T : Component
    {
        // Child objects are active, so a component added under an active parent wakes at once, and
        // one under the prefab holder does not.
        return Part(name, parent).AddComponent<T>();
    }

    static GameObject Part(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        // The parent is set after the active flag, and a null parent leaves the object at the
        // root.
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static void On(GameObject go, EventTriggerType type, UnityAction action)
    {
        // An existing trigger is reused, so Row's Select and Deselect entries share one
        // EventTrigger.
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger == null) trigger = go.AddComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        // The event data is dropped, because every action here takes no argument.
        entry.callback.AddListener(data => action());
        trigger.triggers.Add(entry);
    }

    /// <summary>Explicit up/down navigation along a column.</summary>
    static void Column(params Selectable[] column)
    {
        // With three cards, card 0 gets no up and card 1 as down, card 1 gets 0 and 2, and card 2
        // gets 1 and no down. Left and right are not changed.
        for (int i = 0; i < column.Length; i++)
        {
            // This copy-change-assign is needed because Navigation is a struct.
            Navigation n = column[i].navigation;
            n.selectOnUp = i > 0 ? column[i - 1] : null;
            n.selectOnDown = i < column.Length - 1 ? column[i + 1] : null;
            column[i].navigation = n;
        }
    }
}
