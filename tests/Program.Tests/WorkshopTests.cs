/*
 * Builds the van workshop and T. Juan's camp spot from plain GameObjects and drives them as a
 * player would, through EventSystem clicks, Submit on the modal window, pad input and stepped
 * engine frames. MakeWorkshop creates the save, the van controller, the player and the upgrade
 * screen, using Popup, Lock and Category for the screen's parts; MakeTJuan adds T. Juan with his
 * talk bubble and returns its upgrades button. Button listeners are attached by hand in these
 * helpers, so a click only reaches the methods wired there. Each test then reads the outcome from
 * the screen's texts and objects and from the save and van controllers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;
using static PlayerScene;

// The van workshop at the camp: T. Juan's "upgrades" option opens the workshop screen (the player
// steps out of the scene), where an upgrade category is bought with stars after a confirm window,
// or every upgrade is reset for treats; closing the screen saves the van and brings the player back.
public class WorkshopTests : EngineTest
{
    /// <summary>
    /// A full-screen notice: image and background on the popup itself, name and level texts under a
    /// separate message container; the workshop uses three of these (level up, reset, new
    /// upgrades).
    /// </summary>
    static UI_vanLevelUp Popup(string name)
    {
        UI_vanLevelUp p = Inactive(name).AddComponent<UI_vanLevelUp>();
        p.img_upgradeImage = Child<Image>(p.gameObject, "img");
        p.img_bg = Child<Image>(p.gameObject, "bg");
        p.messageContainer = new GameObject("message");
        // The container is parented under the popup so it shows and hides with it.
        p.messageContainer.transform.SetParent(p.transform);
        p.txt_upgradeName = Child<Text>(p.messageContainer, "name");
        p.txt_lvl = Child<Text>(p.messageContainer, "level");
        // One second on screen; the tests run 100 and 10 frames after confirming and find the
        // level-up and reset notices still active.
        p.screenDuration = 1f;
        return p;
    }

    /// <summary>
    /// A tier lock with its soft and hard variants, the star requirement text inside its own
    /// container, and an unlock animation; the first test finds the soft lock on and "5" in the
    /// text once the screen opens without level stars.
    /// </summary>
    static UI_vanUpgradeLock Lock(GameObject parent, string name)
    {
        UI_vanUpgradeLock l = Child<UI_vanUpgradeLock>(parent, name);
        l.softLock = Inactive("soft", l.transform);
        l.hardLock = Inactive("hard", l.transform);
        l.requirementContainer = Inactive("requirement", l.transform);
        l.txt_starRequired = Child<Text>(l.requirementContainer, "stars");
        l.unlockAnim = Inactive("unlock", l.transform);
        return l;
    }

    /// <summary>
    /// One upgrade column, named after its category; three icons and highlights for the three
    /// levels and two links between them, matching the three prices, paws and level descriptions on
    /// the screen.
    /// </summary>
    static UI_vanUpgradeCategory Category(GameObject parent, VanUpgradeCategories type)
    {
        UI_vanUpgradeCategory c = Child<UI_vanUpgradeCategory>(parent, type.ToString());
        GameObject g = c.gameObject;
        c.upgradeType = type;
        c.upgradeName = Child<Text>(g, "name");
        c.upgradeName2 = Child<Text>(g, "name2");
        c.selectedHighlight = Inactive("selected", g.transform);
        c.img_icon1 = Child<Image>(g, "icon1"); c.img_icon2 = Child<Image>(g, "icon2"); c.img_icon3 = Child<Image>(g, "icon3");
        c.img_highlight1 = Child<Image>(g, "hl1"); c.img_highlight2 = Child<Image>(g, "hl2"); c.img_highlight3 = Child<Image>(g, "hl3");
        c.img_link1 = Child<Image>(g, "link1"); c.img_link2 = Child<Image>(g, "link2");
        return c;
    }

    // The save (slot 0 with `stars` and `treats`), the van controller (levels cost 10, 20, 30 stars;
    // tiers 2 and 3 need 5 and 10 stars won in levels), the player, and the camp's workshop screen
    // kept closed. Returns the workshop.
    static UI_WorkshopUpgrades MakeWorkshop(int stars, int treats)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        GameSaveDataController save = Scenes.Make<GameSaveDataController>("GameSaveDataController");
        // The slot is restarted first so the stars and treats added next are the only ones in it.
        save.RestartSaveData(0);
        save.AddStars(stars);
        save.AddTreats(treats);
        Scenes.Make<VanUpgradeController>("VanUpgradeController", v =>
        {
            // Price by level index: the first test spends 10 of its 25 stars and expects 15 left.
            v.upgrade_cost = new List<int> { 10, 20, 30 };
            // Stars won in levels, not stars to spend: seven level stars open tier 2 but not tier
            // 3.
            v.level2UnlockRequirement = 5;
            v.level3UnlockRequirement = 10;
            // Only two categories get details; the record whose category is vanLife is the one the
            // screen names "Armour" when the first column is picked.
            v.upgradeDetails = new List<VanUpgradeRecord>
            {
                new VanUpgradeRecord { name = "Armour", category = VanUpgradeCategories.vanLife, description = "More van HP", levelsDescription = new[] { "+10%", "+20%", "+30%" } },
                new VanUpgradeRecord { name = "Workbench", category = VanUpgradeCategories.buildEfficiency, description = "More scrap", levelsDescription = new[] { "+10%", "+20%", "+30%" } },
            };
        });
        // The EventSystem and the modal handler let the tests click with PointerClick and confirm
        // the window with Submit.
        Scenes.Make<EventSystem>("EventSystem");
        MakeModalHandler();
        Scenes.Make<global::Player>("Alpha", p =>
        {
            Rigidbody body = p.gameObject.AddComponent<Rigidbody>();
            // Kinematic and without gravity, so the player stays where it was made; no floor is
            // built in the workshop tests.
            body.isKinematic = true;
            body.useGravity = false;
            p.gameObject.AddComponent<BoxCollider>();
            p.gameObject.AddComponent<Actor>().MaxHP = 100f;
        });

        // Panel and screen start inactive; opening the workshop is checked through the panel's
        // activeSelf.
        GameObject panel = Inactive("WorkshopPanel");
        GameObject main = Inactive("UpgradesScreen", panel.transform);
        UI_VanUpgradeHandler handler = main.AddComponent<UI_VanUpgradeHandler>();
        handler.img_bg = Child<Image>(main, "bg");
        handler.img_character = Child<Image>(main, "tjuan");
        handler.container_stuff = new GameObject("stuff");
        handler.container_stuff.transform.SetParent(main.transform);
        handler.txt_availableStars = Child<Text>(main, "stars");
        handler.txt_availableTreats = Child<Text>(main, "treats");
        handler.txt_level = Child<Text>(main, "level");
        handler.txt_upgradeName = Child<Text>(main, "name");
        handler.txt_upgradeDesc = Child<Text>(main, "desc");
        handler.resetContainer = Inactive("reset", main.transform);
        handler.txt_resetCost = Child<Text>(handler.resetContainer, "cost");
        handler.img_vanPreview = Child<Image>(main, "van");
        // Three entries per level and two connections between them, the same shape as each
        // category's icons and links.
        handler.lvlPaws = Many<Image>(main, "paw", 3);
        handler.lvlPawsConnections = Many<Image>(main, "connection", 2);
        handler.levelDescriptions = Many<Text>(main, "levelDesc", 3);
        handler.prices = Many<Text>(main, "price", 3);
        handler.upgrade_stars = new[] { new GameObject("star0"), new GameObject("star1"), new GameObject("star2") };
        handler.scalingIntro = Many<TimedScale>(main, "intro", 3);
        handler.scalingPrice = Many<ContinuousScaleBeat>(main, "priceBeat", 3);
        handler.btn_lvlUp = HoldButton(main, "btn_lvlUp");
        handler.btn_reset = HoldButton(main, "btn_reset");
        // Index 0 is vanLife and index 1 buildEfficiency; the tests click upgrades[0] and expect
        // the armour record.
        handler.upgrades = new[] { Category(main, VanUpgradeCategories.vanLife), Category(main, VanUpgradeCategories.buildEfficiency) };
        handler.CantLevelChat = Inactive("CantLevelChat", main.transform);
        // The first entry is the confirm message the first test reads from the open modal window.
        handler.texts = new[] { "Upgrade the van?" };
        handler.vanLevelUpScreen = Popup("VanLevelUp");
        handler.vanResetScreen = Popup("VanReset");
        handler.vanUpgradesAvailableScreen = Popup("NewUpgrades");
        // unlock1 holds the tier-2 locks (requirement 5) and unlock2 the tier-3 locks (requirement
        // 10), as the first and third tests read them.
        handler.unlock1 = new[] { Lock(main, "lock1a"), Lock(main, "lock1b") };
        handler.unlock2 = new[] { Lock(main, "lock2a"), Lock(main, "lock2b") };
        // Without these listeners the level-up and reset buttons and the category columns would do
        // nothing on click.
        handler.btn_lvlUp.button.onClick.AddListener(handler.LevelUpCheck);
        handler.btn_reset.button.onClick.AddListener(handler.ResetCheck);
        foreach (UI_vanUpgradeCategory c in handler.upgrades)
            c.gameObject.AddComponent<Button>().onClick.AddListener(c.Select);

        // levelUpPanel is the object shown and hidden when the workshop opens and closes;
        // MainScreen is the upgrade screen under it.
        return Scenes.Make<UI_WorkshopUpgrades>("UI_WorkshopUpgrades", w =>
        {
            w.levelUpPanel = panel.transform;
            w.MainScreen = main;
        });
    }

    // T. Juan at the camp, where the player stands: his talk bubble, shown while the player is
    // beside him, has the "upgrades" option. His actor prefab is an active asset: the camp
    // instantiates it without switching it on. `petSpot`, if given, is where a petting player walks.
    static Button MakeTJuan(Transform petSpot = null)
    {
        Scenes.Make<TrackerActor>("TrackerActor");
        Scenes.Make<TrackerCharacterBehaviour>("TrackerCharacterBehaviour");
        GameObject prefab = new GameObject("TJuanActor");
        Child<Hurtbox>(prefab, "Hurtbox");
        prefab.AddComponent<Actor>();
        // T. Juan's actor takes no knockback from hitboxes.
        prefab.AddComponent<ActorCharacterBehaviour>().noKnockbackHitbox = true;
        prefab.AddComponent<AnimationHandler>().spriteRenderer = Child<SpriteRenderer>(prefab, "sprite");
        prefab.AddComponent<DogActor>();
        GameObject bubble = new GameObject("TJuanBubble");
        // The button sits under the bubble, so the co-op test reaches the bubble through the
        // button's parent.
        Button upgrades = Child<Button>(bubble, "btn_upgrades");
        TJuanCampInteraction tjuan = Scenes.Make<TJuanCampInteraction>("TJuan", t =>
        {
            t.TJuanPrefab = prefab.GetComponent<DogActor>();
            t.interactionUI = bubble;
            t.dogSpawnPoint = new GameObject("TJuanSpot").transform;
            t.rightInteractionPoint = petSpot;
            t.camera = Scenes.Make<Camera>("Main Camera");
            // A 3-unit trigger cube around T. Juan's object marks "beside him"; the bubble shows
            // while a player is inside it.
            BoxCollider zone = t.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(3f, 3f, 3f);
        });
        upgrades.onClick.AddListener(tjuan.ShowVanUpgrades);
        return upgrades;
    }

    [Fact]
    public void TJuansUpgradesOptionOpensTheWorkshopWhereAConfirmedUpgradeIsBoughtAndSaved()
    {
        UI_WorkshopUpgrades workshop = MakeWorkshop(25, 0);
        Button upgrades = MakeTJuan();
        // Two frames let the player standing inside the trigger open the bubble.
        Engine.Run(2);
        Assert.True(upgrades.gameObject.activeInHierarchy);

        // Opening the workshop deactivates the player object and activates the panel.
        EventSystem.current.PointerClick(upgrades.gameObject);
        Assert.True(workshop.levelUpPanel.gameObject.activeSelf);
        Assert.False(global::Player.instance.gameObject.activeSelf);
        UI_VanUpgradeHandler handler = UI_VanUpgradeHandler.instance;
        // No level stars yet, so the tier-2 lock is soft and asks for 5.
        Assert.True(handler.unlock1[0].softLock.activeSelf);
        Assert.Equal("5", handler.unlock1[0].txt_starRequired.text);

        // Locked tiers hold the screen while their notice shows; then the player picks the armour.
        Engine.Run(180);
        EventSystem.current.PointerClick(handler.upgrades[0].gameObject);
        Engine.Step();
        Assert.Equal("Armour", handler.txt_upgradeName.text);
        Assert.Equal("25", handler.txt_availableStars.text);
        // With 25 stars the first price is white and the second red.
        Assert.Equal(Color.white, handler.prices[0].color);
        Assert.Equal(Color.red, handler.prices[1].color);

        EventSystem.current.PointerClick(handler.btn_lvlUp.gameObject);
        Engine.Step();
        Assert.Equal("Upgrade the van?", OpenWindow().modalMsg.text);
        // Submit confirms the open window; only then are the stars spent.
        EventSystem.current.Submit();
        Engine.Run(100);

        Assert.Equal(1, VanUpgradeController.instance.GetUpgradeLevel(VanUpgradeCategories.vanLife));
        // 25 - 10 for the first level = 15.
        Assert.Equal(15, GameSaveDataController.instance.GetAvailableStars());
        Assert.True(handler.vanLevelUpScreen.gameObject.activeSelf);
        Assert.Equal("Armour", handler.vanLevelUpScreen.txt_upgradeName.text);
        Assert.True(handler.upgrades[0].img_highlight1.gameObject.activeSelf);

        // The save file holds the new level: a fresh controller reads it back.
        GameSaveDataController.instance.gameSaveData = new GameSaveData();
        GameSaveDataController.instance.LoadSaveData(0);
        Assert.Equal(1, GameSaveDataController.instance.gameSaveData.vanData.vanLife);
        Assert.Equal(15, GameSaveDataController.instance.GetAvailableStars());

        // Closing the workshop brings the player back.
        workshop.Cancel();
        Engine.Run(30);
        Assert.False(workshop.levelUpPanel.gameObject.activeSelf);
        Assert.True(global::Player.instance.gameObject.activeSelf);
        // The captured output must hold no logged exception from the whole flow.
        Assert.DoesNotContain("Exception", output.ToString());
    }

    // The rules of buying: a second level needs tier 2 (stars won in levels), so without it the
    // button only shows the "can't" chat; a reset costs treats per level bought, refunds the stars
    // and clears every upgrade.
    [Fact]
    public void ALockedTierRefusesTheNextLevelAndAResetRefundsTheStarsForTreats()
    {
        // Enough stars and treats that neither limits the test; only the tier lock refuses the
        // second level.
        UI_WorkshopUpgrades workshop = MakeWorkshop(100, 50);
        // Levels bought through the controller directly, not through the screen, so no confirm
        // window is involved.
        VanUpgradeController.instance.Upgrade(VanUpgradeCategories.vanLife);
        VanUpgradeController.instance.Upgrade(VanUpgradeCategories.buildEfficiency);
        MakeTJuan();
        Engine.Step();
        // Opened directly instead of through the bubble; 180 frames let the locked-tier notices
        // pass before clicking.
        workshop.ShowScreen();
        Engine.Run(180);
        UI_VanUpgradeHandler handler = UI_VanUpgradeHandler.instance;

        EventSystem.current.PointerClick(handler.upgrades[0].gameObject);
        Engine.Step();
        EventSystem.current.PointerClick(handler.btn_lvlUp.gameObject);
        Engine.Step();
        // The refusal shows the chat and opens no confirm window.
        Assert.True(handler.CantLevelChat.activeSelf);
        Assert.Null(OpenWindow());
        // Two levels bought, so the reset asks 8 treats.
        Assert.Equal("8", handler.txt_resetCost.text);

        EventSystem.current.PointerClick(handler.btn_reset.gameObject);
        Engine.Step();
        EventSystem.current.Submit();
        Engine.Run(10);

        Assert.Equal(0, VanUpgradeController.instance.GetVanUpgradeCount());
        // 50 - 8 = 42 treats.
        Assert.Equal(42, GameSaveDataController.instance.GetTreats());
        // 120 = the 100 stars given plus the first-level cost of 10 for each of the two levels, so
        // the direct Upgrade calls above left the 100 untouched.
        Assert.Equal(120, GameSaveDataController.instance.GetAvailableStars());
        Assert.True(handler.vanResetScreen.gameObject.activeSelf);
        // With nothing left to reset, its container is hidden.
        Assert.False(handler.resetContainer.activeSelf);
        Assert.False(handler.upgrades[0].img_highlight1.gameObject.activeSelf);
    }

    // Seven stars won in levels: tier 2 (5) opens, tier 3 (10) stays locked and its locks ask
    // for its own requirement.
    [Fact]
    public void WithTier2OpenTheTier3LocksShowTheTier3Requirement()
    {
        UI_WorkshopUpgrades workshop = MakeWorkshop(25, 0);
        // Level stars in one level count toward the tier requirements; the 25 spendable stars play
        // no part here.
        GameSaveDataController.instance.ObtainLevelStars(GameWorlds.world1, GameLevels.level1, 7);
        MakeTJuan();
        Engine.Step();
        workshop.ShowScreen();
        Engine.Step();
        UI_VanUpgradeHandler handler = UI_VanUpgradeHandler.instance;

        Assert.True(handler.tier2Unlocked);
        Assert.False(handler.tier3Unlocked);
        foreach (UI_vanUpgradeLock tier3 in handler.unlock2)
        {
            Assert.True(tier3.softLock.activeSelf);
            Assert.True(tier3.requirementContainer.activeSelf);
            // Tier-3 locks show tier 3's requirement, not tier 2's 5.
            Assert.Equal("10", tier3.txt_starRequired.text);
        }
    }

    // Co-op at the camp: the second player walks up to T. Juan while the first stays far away. The
    // first player's Confirm does nothing there; the second player's starts the petting: the bubble
    // closes, the controls are held, and the second player walks to T. Juan's side.
    [Fact]
    public void InCoopTheSecondPlayerBesideTJuanPetsHimWithTheirOwnConfirm()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        // Two players, so the second pad's input reaches the game.
        Scenes.Make<InputBuffer>("InputBuffer", b => b.numPlayers = 2);
        Scenes.Make<GeneralUI>("GeneralUI");
        Transform petSpot = new GameObject("PetSpot").transform;
        // Where the petting player is sent; beside T. Juan at the origin.
        petSpot.position = new Vector3(3f, 0.5f, 0f);
        GameObject bubble = MakeTJuan(petSpot).transform.parent.gameObject;
        Floor();
        // The first player starts 10 units left, well outside the 3-unit trigger.
        Character(new Vector3(-10f, 0.5f, 0f), "Alpha", 0, 6f);
        global::Player second = Character(new Vector3(5f, 0.5f, 0f), "Beta", 1, 6f);
        Rewired.Player secondPad = Rewired.ReInput.players.GetPlayer(1);
        Engine.Step();
        // Walk left until the bubble opens, at most 120 frames, then stop and settle for 10
        // frames.
        secondPad.SetAxis("Horizontal", -1f);
        for (int i = 0; i < 120 && !bubble.activeSelf; i++) Engine.Step();
        secondPad.SetAxis("Horizontal", 0f);
        Engine.Run(10);
        Assert.True(bubble.activeSelf);

        // The first player's Confirm, from outside the trigger, must leave the bubble and the
        // controls as they were.
        Pad.Tap("Confirm");
        Engine.Run(2);
        Assert.True(bubble.activeSelf);
        Assert.True(InputBuffer.instance.enabled);

        secondPad.Tap("Confirm");
        Engine.Run(2);
        Assert.False(bubble.activeSelf);
        // InputBuffer disabled is how held controls show while the second player walks to the pet
        // spot.
        Assert.False(InputBuffer.instance.enabled);
        Assert.True(second.characterBehaviour.goingToPoint);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
