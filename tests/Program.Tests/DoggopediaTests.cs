/*
 * Builds a pause menu and a Doggopedia canvas with a single guides section in code, then drives
 * them with the pad and the EventSystem. The save completes only world 1 level 1, so of the two
 * guide records the first is named and the second, tied to level 2, is shown as "???". Opening
 * goes through the pause menu's Doggopedia call, which hides the pause canvas. Selecting rows and
 * tapping UISubmit change the guide and its page, and UICancel closes the canvas and brings the
 * pause canvas back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;

// The Doggopedia opened from the pause menu: its guides tab lists every guide, names only those
// whose level the save has completed, shows the selected guide and pages through its pictures;
// UICancel closes it and the pause menu comes back.
public class DoggopediaTests : EngineTest
{
    // A list row as the prefab holds it (an asset, so active).
    static DoggopediaEntry_Guide EntryPrefab()
    {
        GameObject go = new GameObject("GuideEntry");
        // The object is inactive while it is filled in and then activated, so the finished prefab
        // is active as an asset would be.
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        DoggopediaEntry_Guide entry = go.AddComponent<DoggopediaEntry_Guide>();
        entry.txt_name = Child<Text>(go, "name");
        entry.img_icon = Child<Image>(go, "icon");
        entry.selectedConfirm = new GameObject("selected");
        entry.selectedConfirm.transform.SetParent(go.transform);
        go.SetActive(true);
        return entry;
    }

    // The prefab's persistent select event (OnSelectEntry), which runtime listeners cannot carry
    // through Instantiate, is wired on each row the section built.
    static void WireSelect(DoggopediaEntry_Guide row)
    {
        EventTrigger trigger = row.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry select = new EventTrigger.Entry { eventID = EventTriggerType.Select };
        // The lambda captures this row, so each row calls its own OnSelectEntry.
        select.callback.AddListener(d => row.OnSelectEntry());
        trigger.triggers.Add(select);
    }

    static Sprite Picture()
    {
        // A 4x4 texture sprite at 100 pixels per unit. Each call makes a distinct sprite, so page1
        // and page2 can be told apart by reference.
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero, 100f);
    }

    [Fact]
    public void TheGuidesTabNamesCompletedGuidesShowsThemAndCancelReturnsToThePauseMenu()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<EventSystem>("EventSystem");
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        save.RestartSaveData(0);
        // Only level 1 of world 1 is completed, which unlocks the "towers" guide but not "supers".
        save.CompleteLevel(GameWorlds.world1, GameLevels.level1);
        Sprite page1 = Picture(), page2 = Picture();
        Scenes.Make<GuidesDatabase>("GuidesDatabase", g => g.guides = new List<GuideRecord>
        {
            new GuideRecord { guideId = "towers", name = "Towers", description = "Build on the grid", world = GameWorlds.world1, level = GameLevels.level1,
                guidesImageAddress = new[] { new AssetReference(page1), new AssetReference(page2) } },
            new GuideRecord { guideId = "supers", name = "Supers", description = "Secret", world = GameWorlds.world1, level = GameLevels.level2,
                guidesImageAddress = new[] { new AssetReference(page1) } },
        });
        UIPauseMenu pause = MakePauseMenu();

        GameObject canvas = new GameObject("DoggopediaCanvas");
        // The canvas and the section start inactive; opening the Doggopedia from the pause menu is
        // expected to activate both.
        canvas.SetActive(false);
        GameObject sectionObject = new GameObject("Guides");
        sectionObject.SetActive(false);
        sectionObject.transform.SetParent(canvas.transform);
        DoggopediaSection_Guides guides = sectionObject.AddComponent<DoggopediaSection_Guides>();
        guides.sectionName = "Guides";
        guides.scrollRect = Child<ScrollRect>(sectionObject, "scroll");
        guides.scrollRect.gameObject.AddComponent<RectTransform>();
        guides.listContainer = Child<RectTransform>(guides.scrollRect.gameObject, "list");
        guides.entryPrefab = EntryPrefab();
        guides.listDivision = new GameObject("division").AddComponent<RectTransform>();
        guides.transparentSprite = Picture();
        guides.img_splashImage = Child<Image>(sectionObject, "splash");
        guides.txt_description = Child<Text>(sectionObject, "description");
        guides.nextContainer = new GameObject("next");
        guides.nextContainer.transform.SetParent(sectionObject.transform);
        guides.txt_guideLength = Child<Text>(guides.nextContainer, "length");
        // This order gives the row order "Towers" then "???".
        guides.order = new[] { "towers", "supers" };
        DoggopediaMainController main = null;
        DoggopediaController pedia = Scenes.Make<DoggopediaController>("DoggopediaController", d =>
        {
            main = canvas.AddComponent<DoggopediaMainController>();
            main.doggopediaSections = new DoggopediaSectionController[] { guides };
            main.txt_title = Child<Text>(canvas, "title");
            main.txt_left = Child<Text>(canvas, "left");
            main.txt_right = Child<Text>(canvas, "right");
            main.sectionTabs = new[] { Child<Image>(canvas, "tab") };
            main.sectionTabsBG = new[] { Child<Image>(canvas, "tabBG") };
            d.mainController = main;
            d.canvas = canvas;
            d.img_bg = Child<Image>(canvas, "bg");
            d.container_menu = canvas;
        });
        Engine.Run(10);

        // Pause, then the Doggopedia button.
        pause.Show();
        Engine.Run(3);
        pause.Doggopedia(1);
        Assert.False(pause.PauseCanvas.activeSelf);
        Engine.Run(5);

        Assert.True(canvas.activeSelf);
        Assert.True(sectionObject.activeSelf);
        DoggopediaEntry[] rows = guides.listContainer.GetComponentsInChildren<DoggopediaEntry>();
        Assert.Equal(new[] { "Towers", "???" }, System.Array.ConvertAll(rows, r => r.txt_name.text));
        Assert.Same(rows[0].gameObject, EventSystem.current.currentSelectedGameObject);
        // Select events from here on reach OnSelectEntry. The first row was selected before this
        // wiring, so it is reselected below.
        foreach (DoggopediaEntry row in rows) WireSelect((DoggopediaEntry_Guide)row);

        // A locked guide shows nothing; moving back up shows the first one.
        EventSystem.current.SetSelectedGameObject(rows[1].gameObject);
        // The locked row blanks the description and hides the page counter.
        Assert.Equal("", guides.txt_description.text);
        Assert.False(guides.nextContainer.activeSelf);
        EventSystem.current.SetSelectedGameObject(rows[0].gameObject);
        Engine.Step();
        Assert.Equal("Build on the grid", guides.txt_description.text);
        Assert.Same(page1, guides.img_splashImage.sprite);
        Assert.Equal("1 / 2", guides.txt_guideLength.text);

        // UISubmit moves the selected guide on to its next page.
        Pad.Tap("UISubmit");
        Engine.Run(3);
        Assert.Equal("2 / 2", guides.txt_guideLength.text);
        Assert.Same(page2, guides.img_splashImage.sprite);

        Pad.Tap("UICancel");
        Engine.Run(20);
        Assert.False(canvas.activeSelf);
        Assert.True(pause.PauseCanvas.activeSelf);
    }
}
