using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds scene objects as a scene holds them: the component's inspector values are set while its
// GameObject is still inactive, so Awake and OnEnable see them, as in a loaded scene.
public static class Scenes
{
    public static T Make<T>(string name, Action<T> inspector = null, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        T component = go.AddComponent<T>();
        inspector?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    // The first player's pad (Rewired), as the tests press it.
    public static Rewired.Player Pad => Rewired.ReInput.players.GetPlayer(0);

    // A child object of `parent` with the component T (active, as the scene holds it).
    public static T Child<T>(GameObject parent, string name) where T : Component => Child<T>(parent.transform, name);

    public static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    // A UI object (RectTransform) under `parent`.
    public static GameObject Obj(GameObject parent, string name) => Child<RectTransform>(parent, name).gameObject;

    // `count` children named name0, name1... each with the component T.
    public static T[] Many<T>(GameObject parent, string name, int count) where T : Component
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++) items[i] = Child<T>(parent, name + i);
        return items;
    }

    // An inactive object: a prefab (an asset that only copies of bring to life), a holder of
    // prefabs, or something the scene keeps switched off until the game shows it.
    public static GameObject Inactive(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    // A UI object with its RectTransform, kept in place under `parent` (SetParent(parent, false)).
    public static RectTransform Rect(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        RectTransform rect = go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return rect;
    }

    public static T UI<T>(string name, Transform parent = null) where T : Component => Rect(name, parent).gameObject.AddComponent<T>();

    // The pause menu, closed: its canvas with a background and a Resume button.
    public static UIPauseMenu MakePauseMenu()
    {
        GameObject canvas = new GameObject("PauseCanvas");
        Button resume = Child<Button>(canvas, "btn_resume");
        canvas.SetActive(false);
        return Make<UIPauseMenu>("UIPauseMenu", p =>
        {
            p.PauseCanvas = canvas;
            p.img_bg = Child<Image>(canvas, "bg");
            p.container_menu = canvas;
            p.buttons = new[] { resume };
        });
    }

    // The in-game options screen, closed: its rows go under container_menu and wake when it opens.
    public static ui_options MakeOptions()
    {
        GameObject container = Inactive("optionsContainer");
        return Make<ui_options>("Options", o =>
        {
            o.optionsContainer = container;
            o.img_bg = Child<Image>(container, "bg");
            o.container_menu = Obj(container, "menu");
        });
    }

    // A button pressed by holding it: its fill grows while held.
    public static UIIngameButtons HoldButton(GameObject parent, string name)
    {
        UIIngameButtons b = Child<UIIngameButtons>(parent, name);
        b.button = b.gameObject.AddComponent<Button>();
        b.fill_bg = Child<Image>(b.gameObject, "fill");
        b.disableInputOnDisable = false;
        return b;
    }

    // The scene's fader, with no fade time: a scene change it starts happens on the next frames.
    public static SceneFadeInOut Fader() => Make<SceneFadeInOut>("Fade", f => { f.gameObject.AddComponent<Image>(); f.fadeInTime = 0; f.fadeOutTime = 0; });

    // ---- records as the inspector holds them ----

    public static TextContent Entry(string id, string text) => new TextContent { ID = id, text = text };

    // A language's texts: every list present, empty unless given.
    public static GameTextContent Texts(Language language, TextContent[] commons = null, DescriptionTextContent[] dogs = null) => new GameTextContent
    {
        language = language,
        details = new WorldDetailsTextContent[0],
        worlds = new WorldDialogueTextContent[0],
        cutscenes = new WorldDialogueTextContent[0],
        dogs = dogs ?? new DescriptionTextContent[0],
        turrets = new DescriptionTextContent[0],
        van = new DescriptionTextContent[0],
        enemies = new DescriptionTextContent[0],
        humans = new DescriptionTextContent[0],
        guides = new DescriptionTextContent[0],
        tips = new TextContent[0],
        achievements = new DescriptionTextContent[0],
        screens = new DescriptionTextContent[0],
        commons = commons ?? new TextContent[0],
    };

    // A dog of the dog lists, with an (empty) mugshot for the equip screens.
    public static DogRecord Dog(DogRace race, DogCategory category = DogCategory.skill) => new DogRecord
    {
        dogRace = race,
        category = category,
        img_skill_mugshot = new List<Sprite> { null },
    };

    // The WorldDatabase with world 1 ("World 1"): one map, "World1Map", holding `levels`; no quests.
    public static WorldDatabase Worlds(params LevelRecord[] levels) => Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>
    {
        new WorldRecord
        {
            worldID = GameWorlds.world1,
            worldName = "World 1",
            overworld = new List<OverworldMaps>
            {
                new OverworldMaps { sceneName = "World1Map", levelsContained = levels.Select(l => l.levelID).ToList() },
            },
            levels = levels.ToList(),
            quests = new List<QuestRecord>(),
        },
    });
}
