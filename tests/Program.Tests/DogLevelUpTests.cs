/*
 * Builds a small level-up menu scene in code and drives it frame by frame through the engine.
 * MakeLevelUpMenu creates the save, the dog and skill data, and the menu's handlers under an
 * inactive root. OpenAtTheCorgi then activates that root and fires a pointer-enter on the first
 * record so the details panel fills in. Each test then clicks the level-up button and answers the
 * modal window. The helpers must run in that order, because OpenAtTheCorgi reads the records the
 * list handler built and the singleton instances the setup made.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;

// Levelling a dog up with treats: the level-up menu lists the dogs, pointing at one shows its
// skill levels and prices, and the level-up button asks in a confirm window before the dog gains a
// level, the treats are paid and the "level up" screen shows it.
public class DogLevelUpTests : EngineTest
{
    /// <summary>
    /// Builds a list record with every reference the record uses filled in. The assigned and
    /// unassigned frame arrays are empty, the selected frame array holds one image, and the
    /// selected animation starts inactive.
    /// </summary>
    static UIDogListRecord RecordPrefab()
    {
        GameObject go = new GameObject("DogRecord");
        UIDogListRecord r = go.AddComponent<UIDogListRecord>();
        r.btn_record = go.AddComponent<Button>();
        r.img_dogIcon = Child<Image>(go, "icon");
        r.img_dogClassBG = Child<Image>(go, "classBg");
        r.img_newDog = Child<Image>(go, "new");
        r.img_locked = Child<Image>(go, "locked");
        r.img_assignedFrame = new Image[0];
        r.img_unassignedFrame = new Image[0];
        r.img_selectedFrame = new[] { Child<Image>(go, "selected") };
        r.selectedAnim = Inactive("anim", go.transform);
        r.scaleBeat = go.AddComponent<ContinuousScaleBeat>();
        return r;
    }

    // The save (slot 0 with `treats`), Biscuit the Corgi at level 1, the dog and skill databases,
    // and the level-up menu (kept closed). Level 2 costs 30 treats and level 3 costs 60.
    static GameObject MakeLevelUpMenu(int treats)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        // Slot 0 is reset first, and the treat count is then written into that save's player data.
        save.RestartSaveData(0);
        save.gameSaveData.playerCharacterData.currentTreats = treats;
        // Biscuit starts at level 1, so the tests expect one confirmed level-up to give level 2.
        Scenes.Make<DogDataSave>("DogDataSave").UnlockDog(DogRace.Corgi, "Biscuit");
        // The Corgi's UI animation is an inactive object registered under the address "CorgiUI",
        // which the passive dog record below points at. The second test clears that address to
        // check the menu without it.
        GameObject anim = Inactive("CorgiUIAnimation");
        UIDogAnimation dogAnimation = anim.AddComponent<UIDogAnimation>();
        dogAnimation.idle = Inactive("idle", anim.transform);
        dogAnimation.selected = Inactive("selected", anim.transform);
        Addressables.Register("CorgiUI", anim);
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord>
        {
            new DogRecord { dogRace = DogRace.Corgi, dogRaceName = "Corgi", perk = Perk.HpIncrease, UIAnimationsAddress = new AssetReference("CorgiUI") },
        });
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord>());
        Scenes.Make<SkillDatabase>("SkillDatabase", s => s.skills = new List<SkillRecord>
        {
            new SkillRecord
            {
                perk = Perk.HpIncrease, skillName = "Tough", skillGeneralDescription = "More HP",
                skillLevelDetailDescription = new[] { "+10 HP", "+20 HP", "+30 HP" },
                skillUpgradeCost = new[] { 0, 30, 60 },
            },
        });
        Scenes.Make<EventSystem>("EventSystem");
        // Provides the confirm window that OpenWindow reads in the tests.
        MakeModalHandler();

        // The menu root is inactive while the handlers are made under it, so its children stay
        // inactive until OpenAtTheCorgi switches it on.
        GameObject menu = Inactive("LevelUpMenu");
        GameObject overlay = Inactive("LevelUpOverlay", menu.transform);
        Scenes.Make<UIDogLevelUpHandler>("UIDogLevelUpHandler", h =>
        {
            h.dogLevelUpUI = overlay;
            h.img_bg = Child<Image>(overlay, "bg");
            h.img_lupe = Child<Image>(overlay, "lupe");
            h.infoContainer = new GameObject("info");
            h.infoContainer.transform.SetParent(overlay.transform);
            h.scaleOnExit = new GameObject[0];
            h.screenExitDuration = 0.2f;
        });
        Scenes.Make<UIDogListHandler>("UIDogListHandler", l =>
        {
            l.record = RecordPrefab();
            l.container = new GameObject("records");
            l.containerSupers = new GameObject("supers");
            l.recordsPerRow = 4;
            l.dogOrder = new List<DogRace> { DogRace.Corgi };
        }, menu.transform);

        // The level-up screen is a separate inactive object. The first test expects it to be
        // active after confirming and inactive again after a further 120 frames.
        UIDogLevelUp levelUpScreen = Inactive("DogLevelUpScreen").AddComponent<UIDogLevelUp>();
        levelUpScreen.img_dogImage = Child<Image>(levelUpScreen.gameObject, "dog");
        levelUpScreen.img_bg = Child<Image>(levelUpScreen.gameObject, "bg");
        levelUpScreen.messageContainer = new GameObject("message");
        levelUpScreen.messageContainer.transform.SetParent(levelUpScreen.transform);
        levelUpScreen.txt_dogName = Child<Text>(levelUpScreen.messageContainer, "name");
        levelUpScreen.txt_lvl = Child<Text>(levelUpScreen.messageContainer, "level");
        levelUpScreen.screenDuration = 1f;
        levelUpScreen.screenExitDuration = 0.3f;
        levelUpScreen.activateOnFinish = new GameObject[0];

        UIDogLevelUpDetails details = Scenes.Make<UIDogLevelUpDetails>("UIDogLevelUpDetails", d =>
        {
            GameObject g = d.gameObject;
            d.DetailsContainer = new GameObject("details");
            d.DetailsContainer.transform.SetParent(g.transform);
            d.imageGoesHere = new GameObject("dogImage");
            d.txt_type = Child<Text>(g, "type");
            d.txt_name = Child<Text>(g, "name");
            d.txt_skillName = Child<Text>(g, "skillName");
            d.txt_skillDesc = Child<Text>(g, "skillDesc");
            d.txt_treats = Child<Text>(g, "treats");
            // Three paws with two connections between them, plus three of each per-level element,
            // match the three levels in the skill record.
            d.lvlPaws = Many<Image>(g, "paw", 3);
            d.lvlPawsConnections = Many<Image>(g, "connection", 2);
            d.levelDescriptions = Many<Text>(g, "levelDesc", 3);
            d.prices = Many<Text>(g, "price", 3);
            d.treatImgs = Many<Image>(g, "treat", 3);
            d.scalingIntro = Many<TimedScale>(g, "intro", 3);
            d.scalingPrice = Many<ContinuousScaleBeat>(g, "priceBeat", 3);
            d.btn_lvlUp = HoldButton(g, "btn_lvlUp");
            d.btn_back = HoldButton(g, "btn_back");
            d.dogLevelUpScreen = levelUpScreen;
            d.CantLevelChat = Inactive("CantLevelChat", g.transform);
            // texts[0] is the message the tests expect the confirm window to show.
            d.texts = new[] { "Train this dog?" };
        }, menu.transform);
        // The level-up button's click is wired to LevelUpCheck here, so a PointerClick on the
        // button starts the check.
        details.btn_lvlUp.button.onClick.AddListener(details.LevelUpCheck);
        menu.AddComponent<UIDogLevelUpHandlerActivator>();
        return menu;
    }

    // Opens the menu and points at the Corgi's record, as the mouse does.
    static UIDogLevelUpDetails OpenAtTheCorgi(GameObject menu)
    {
        // One step lets the objects made in MakeLevelUpMenu start. The menu is then activated and
        // given two frames to build its records.
        Engine.Step();
        menu.SetActive(true);
        Engine.Run(2);
        UIDogListRecord corgi = UIDogListHandler.instance.container.transform.GetChild(0).GetComponent<UIDogListRecord>();
        // The pointer-enter is routed through an added EventTrigger to OnPointerOverUpgrade, so
        // EventSystem.PointerEnter reaches the record the way a mouse would.
        corgi.gameObject.AddComponent<EventTrigger>().triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
        corgi.GetComponent<EventTrigger>().triggers[0].callback.AddListener(_ => corgi.OnPointerOverUpgrade());
        EventSystem.current.PointerEnter(corgi.gameObject);
        Engine.Run(2);
        return UIDogLevelUpDetails.instance;
    }

    [Fact]
    public void ConfirmingTheLevelUpRaisesTheDogsLevelAndPaysTheTreats()
    {
        GameObject menu = MakeLevelUpMenu(50);
        UIDogLevelUpDetails details = OpenAtTheCorgi(menu);
        Assert.True(UIDogLevelUpHandler.instance.dogLevelUpUI.activeSelf);
        Assert.Equal("Biscuit", details.txt_name.text);
        Assert.Equal("Tough", details.txt_skillName.text);
        Assert.Equal("50", details.txt_treats.text);
        Assert.Equal(new[] { "0", "30", "60" }, System.Array.ConvertAll(details.prices, p => p.text));
        // With 50 treats, the 60-treat price of level 3 cannot be paid, so it is red.
        Assert.Equal(Color.red, details.prices[2].color);
        Assert.True(details.btn_lvlUp.gameObject.activeSelf);

        // The click opens the confirm window one step later. Submit answers it with yes, and 100
        // frames let the level-up and its screen run.
        EventSystem.current.PointerClick(details.btn_lvlUp.gameObject);
        Engine.Step();
        Assert.Equal("Train this dog?", OpenWindow().modalMsg.text);
        EventSystem.current.Submit();
        Engine.Run(100);

        Assert.Equal(2, DogDataSave.instance.GetDogLevel(DogRace.Corgi));
        // 50 treats minus the 30-treat price of level 2 leaves 20.
        Assert.Equal(20, GameSaveDataController.instance.GetTreats());
        Assert.True(details.dogLevelUpScreen.gameObject.activeSelf);
        Assert.Equal("Level 2", details.dogLevelUpScreen.txt_lvl.text);
        Assert.Equal("Biscuit", details.dogLevelUpScreen.txt_dogName.text);

        // The screen closes, and the dog's details come back with the next level's price.
        Engine.Run(120);
        Assert.False(details.dogLevelUpScreen.gameObject.activeSelf);
        Assert.Equal("20", details.txt_treats.text);
        // 20 treats is still under the 60-treat price of level 3, so that price stays red.
        Assert.Equal(Color.red, details.prices[2].color);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void ADogWithoutAnAnimationShowsAndPaysItsOwnPrices()
    {
        GameObject menu = MakeLevelUpMenu(50);
        // Clearing the address leaves the Corgi with no UI animation to load, while the prices and
        // the payment must still come from the skill record.
        DogListPassive.instance.passiveDogs[0].UIAnimationsAddress = null;
        UIDogLevelUpDetails details = OpenAtTheCorgi(menu);
        Assert.Equal(new[] { "0", "30", "60" }, System.Array.ConvertAll(details.prices, p => p.text));

        EventSystem.current.PointerClick(details.btn_lvlUp.gameObject);
        Engine.Step();
        EventSystem.current.Submit();
        Engine.Run(100);
        Assert.Equal(2, DogDataSave.instance.GetDogLevel(DogRace.Corgi));
        Assert.Equal(20, GameSaveDataController.instance.GetTreats());
    }

    // Not enough treats: the button shows the "can't" chat and no window; "No" in the window
    // changes nothing.
    [Fact]
    public void WithoutTheTreatsOrWithNoTheDogKeepsItsLevel()
    {
        GameObject menu = MakeLevelUpMenu(10);
        UIDogLevelUpDetails details = OpenAtTheCorgi(menu);
        // 10 treats are short of the 30 that level 2 costs.
        EventSystem.current.PointerClick(details.btn_lvlUp.gameObject);
        Engine.Step();
        Assert.True(details.CantLevelChat.activeSelf);
        Assert.Null(OpenWindow());

        // 10 + 100 = 110 treats. SetDogInfo refreshes the details so the next button check sees
        // the new count.
        GameSaveDataController.instance.AddTreats(100);
        details.SetDogInfo(DogRace.Corgi);
        Engine.Run(2);
        EventSystem.current.PointerClick(details.btn_lvlUp.gameObject);
        Engine.Step();
        // btn2 is the window's "No" answer, so nothing is paid and the dog stays at level 1.
        EventSystem.current.PointerClick(OpenWindow().btn2.gameObject);
        Engine.Run(120);
        Assert.Null(OpenWindow());
        Assert.Equal(1, DogDataSave.instance.GetDogLevel(DogRace.Corgi));
        Assert.Equal(110, GameSaveDataController.instance.GetTreats());
    }
}
