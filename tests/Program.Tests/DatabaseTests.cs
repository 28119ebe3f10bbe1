/*
 * Each test drives one of the game's database lookups through the component that reads it, inside
 * the EngineTest harness. It builds records and UI objects by hand with Scenes.Make and the small
 * helpers at the top, then runs or steps engine frames so the components' own lifecycle does the
 * lookup. It then asserts on the sprites, texts, selections and spawned clones the player would
 * see. Databases and the singletons the readers need are made before the readers, and frames run
 * only after both exist. Every test ends with NoErrors, so a lookup that logs an exception fails
 * even when its visible result looks right.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Towers = TowerDefTowerDatabase.Towers;

// The game's databases as their callers read them: each test builds the caller as a
// scene holds it, runs frames and checks what the player sees. A record is found by its key (the
// wanted record is never the first), lists keep the order the callers index by, and a key no
// record holds gives what the caller expects (null, -1 or an empty record).
public class DatabaseTests : EngineTest
{
    /// <summary>
    /// Creates a named object and parents it under parent when one is given, or leaves it at the
    /// scene root when parent is null. It then adds the component T and returns it, so a caller can
    /// fill a field in one line.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    // A prefab: an inactive object that only copies of it bring to life.
    static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        // Unity runs no Awake or OnEnable on an inactive object, so components added to it later
        // stay dormant. Only an activated copy runs them.
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A sprite carrying only a name is enough here: tests compare sprites by reference with
    /// Assert.Same, or by name as in "Fang portrait".
    /// </summary>
    static Sprite Picture(string name) => new Sprite { name = name };

    /// <summary>
    /// The check fails when the captured output contains "Exception" anywhere, and it passes the
    /// whole output as the message so the failure shows the logged trace.
    /// </summary>
    void NoErrors() => Assert.False(output.ToString().Contains("Exception"), output.ToString());

    /// <summary>
    /// Every text and sprite is derived from name and race. For example, Dog(DogRace.Wolf, "Fang")
    /// gives dogRaceName "Wolf" and img_newDog named "Fang portrait", which the new-dog test
    /// checks. The perk defaults to none.
    /// </summary>
    static DogRecord Dog(DogRace race, string name, Perk perk = Perk.none) => new DogRecord
    {
        dogRace = race,
        dogName = name,
        dogRaceName = race.ToString(),
        dogDescription = name + " description",
        perk = perk,
        img_dogIcon = Picture(name + " icon"),
        img_newDog = Picture(name + " portrait"),
        img_dialogue = Picture(name + " shot"),
    };

    // ---- towers ---------------------------------------------------------------------------------

    [Fact]
    public void TheHudShortcutsShowTheIconOfTheirTowersRecord()
    {
        // Tower ids are cast from plain numbers. The third id, unrecorded, is available and
        // assigned to a shortcut but has no TowerData, which makes it the missing-key case.
        Towers cannon = (Towers)10, laser = (Towers)12, unrecorded = (Towers)14;
        Sprite cannonIcon = Picture("cannon"), laserIcon = Picture("laser"), shown = Picture("left");
        // Laser is the second record, so finding it requires the lookup to go past the first
        // entry.
        Scenes.Make<TowerDefTowerDatabase>("TowerDefTowerDatabase", db => db.towers = new List<TowerData>
        {
            new TowerData { towerId = cannon, towerIcon = cannonIcon, upgrades = new List<Towers>() },
            new TowerData { towerId = laser, towerIcon = laserIcon, upgrades = new List<Towers>() },
        });
        // All three ids are available, so a missing record is the only thing that sets the third
        // shortcut apart from the first two.
        Scenes.Make<TowerDefRestrictions>("TowerDefRestrictions", r => r.availableTowers = new List<Towers> { cannon, laser, unrecorded });
        // The assertions pin the mapping: shortcut1 goes to img_up, shortcut2 to img_right,
        // shortcut3 to img_down and shortcut4 to img_left. Here that is laser, cannon, unrecorded
        // and none in turn.
        Scenes.Make<TowerDefShortcuts>("TowerDefShortcuts", s =>
        {
            s.shortcut1 = laser;
            s.shortcut2 = cannon;
            s.shortcut3 = unrecorded;
            s.shortcut4 = Towers.none;
        });
        UIHUDBuildShortcuts shortcuts = Scenes.Make<UIHUDBuildShortcuts>("BuildShortcuts", s =>
        {
            s.img_up = Child<Image>(s.gameObject, "up");
            s.img_right = Child<Image>(s.gameObject, "right");
            s.img_down = Child<Image>(s.gameObject, "down");
            // img_down starts with a sprite, so the later Assert.Null proves the HUD wrote the
            // missing record's null icon rather than leaving the image as it was.
            s.img_down.sprite = Picture("old");
            s.img_left = Child<Image>(s.gameObject, "left");
            // img_left is preset to shown. Towers.none must leave this image untouched, which the
            // Assert.Same checks.
            s.img_left.sprite = shown;
        });
        // Two frames let every component made above start and the HUD fill its images before
        // anything is read.
        Engine.Run(2);

        Assert.True(shortcuts.gameObject.activeSelf);
        Assert.Same(laserIcon, shortcuts.img_up.sprite);
        Assert.Same(cannonIcon, shortcuts.img_right.sprite);
        // A tower no record holds has no icon; the unused shortcut keeps its picture.
        Assert.Null(shortcuts.img_down.sprite);
        Assert.Same(shown, shortcuts.img_left.sprite);
        NoErrors();
    }

    // ---- dogs and their skills ------------------------------------------------------------------

    static void MakeDogLists(List<DogRecord> passives, List<DogRecord> supers)
    {
        // The passive and super lists are separate components, and each takes the list it is given
        // as is, so the order of records is the order a screen sees.
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = passives);
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = supers);
    }

    /// <summary>
    /// Wires each image and text field UINewDog reads. assignedDog is the race the screen must look
    /// up in the dog lists.
    /// </summary>
    static UINewDog MakeNewDogScreen(DogRace dog)
    {
        return Scenes.Make<UINewDog>("UINewDog", n =>
        {
            GameObject g = n.gameObject;
            n.container = new GameObject("container");
            n.container.transform.SetParent(g.transform);
            n.img_bg = Child<Image>(g, "bg");
            n.container_info = new GameObject("info");
            n.img_dogImage = Child<Image>(g, "dog");
            n.img_dogMugshot = Child<Image>(g, "mugshot");
            n.img_skillPreview = Child<Image>(g, "skillPreview");
            n.skillPreview = Child<Image>(g, "skillPreviewBig");
            n.txt_newFriend = Child<Text>(g, "newFriend");
            n.txt_dogName = Child<Text>(g, "name");
            n.txt_dogFlavor = Child<Text>(g, "flavor");
            n.txt_skillName = Child<Text>(g, "skillName");
            n.txt_skillDesc = Child<Text>(g, "skillDesc");
            n.assignedDog = dog;
        });
    }

    [Fact]
    public void ARescuedDogIsShownFromItsListWithTheSkillOfItsPerk()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        // Wolf is the second super and is missing from the passive list. Pug is the second
        // passive, with TurretRange, a perk that no skill record holds.
        MakeDogLists(
            new List<DogRecord> { Dog(DogRace.Beagle, "Biscuit", Perk.HpIncrease), Dog(DogRace.Pug, "Pudding", Perk.TurretRange) },
            new List<DogRecord> { Dog(DogRace.Husky, "Blizzard", Perk.Super1), Dog(DogRace.Wolf, "Fang", Perk.Super2) });
        Sprite howl = Picture("howl");
        // Super2 is the second skill record, and only it has a preview sprite, so the Assert.Same
        // on skillPreview ties the screen to exactly that record.
        Scenes.Make<SkillDatabase>("SkillDatabase", s => s.skills = new List<SkillRecord>
        {
            new SkillRecord { perk = Perk.Super1, skillName = "Snowstorm", skillGeneralDescription = "Freezes the lane" },
            new SkillRecord { perk = Perk.Super2, skillName = "Howl", skillGeneralDescription = "Scares them off", skillPreview = howl },
            new SkillRecord { perk = Perk.HpIncrease, skillName = "Tough", skillGeneralDescription = "More HP" },
        });

        // A super dog is not in the passive list: the screen finds it in the super list.
        UINewDog screen = MakeNewDogScreen(DogRace.Wolf);
        // One step is enough for the screen to switch its container on and fill every line from
        // the Wolf record and the Super2 skill.
        Engine.Step();
        Assert.True(screen.container.activeSelf);
        Assert.Equal("Fang", screen.txt_dogName.text);
        Assert.Equal("Fang portrait", screen.img_dogImage.sprite.name);
        Assert.Equal("Howl", screen.txt_skillName.text);
        Assert.Equal("Scares them off", screen.txt_skillDesc.text);
        Assert.Same(howl, screen.skillPreview.sprite);

        // A perk no skill record holds: the dog is shown, its skill lines keep what they had.
        screen.gameObject.SetActive(false);
        // Turning the object off, changing the race and turning it back on reruns the screen's
        // enable path for Pug. The skill lines still read "Howl" because TurretRange has no
        // record.
        screen.assignedDog = DogRace.Pug;
        screen.gameObject.SetActive(true);
        Assert.Equal("Pudding", screen.txt_dogName.text);
        Assert.Equal("Howl", screen.txt_skillName.text);
        NoErrors();
    }

    /// <summary>
    /// Builds one skill button with the parts the equip screens touch. The locked marker starts
    /// hidden, so any locked state seen later comes from the screen checking the saved unlocks.
    /// </summary>
    static UIDogSkillButton SkillButton(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        UIDogSkillButton button = go.AddComponent<UIDogSkillButton>();
        button.btn_skill = Child<Button>(go, "btn");
        button.btn_skill.gameObject.AddComponent<EventTrigger>();
        button.dog_img = Child<Image>(go, "dog");
        button.img_selected = Child<Image>(go, "selected");
        button.img_assigned = Child<Image>(go, "assigned");
        button.img_locked = Child<Image>(go, "locked");
        button.img_locked.gameObject.SetActive(false);
        return button;
    }

    /// <summary>
    /// Buttons are named name plus their index and added in order, so button i stands for the i-th
    /// record of the matching list.
    /// </summary>
    static List<UIDogSkillButton> SkillButtons(string name, int count, Transform parent)
    {
        List<UIDogSkillButton> buttons = new List<UIDogSkillButton>();
        for (int i = 0; i < count; i++) buttons.Add(SkillButton(name + i, parent));
        return buttons;
    }

    /// <summary>
    /// Reads the EventSystem's current selection, which the tests use to check where focus lands
    /// after each action.
    /// </summary>
    static GameObject Selected => EventSystem.current.currentSelectedGameObject;

    [Fact]
    public void TheEquipScreensMarkAndFocusEachDogAtItsPlaceInItsOwnList()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<DogDataSave>("DogDataSave");
        // Husky is the one dog left locked, and it is the first super record, so
        // supers.available[0] is expected to be the locked button.
        foreach (DogRace race in new[] { DogRace.Samoyed, DogRace.Wolf, DogRace.Pug, DogRace.Corgi, DogRace.Beagle })
            DogDataSave.instance.UnlockDog(race);
        // Both passive lists are empty, so only the super and active screens have anything to
        // mark.
        Scenes.Make<DogEquipHandler>("DogEquipHandler", h => { h.passives = new List<DogRace>(); h.hiddenPassives = new List<DogRace>(); });
        // Samoyed is the equipped super and the second super record, so supers.available[1] must
        // be the marked one.
        DogEquipHandler.instance.SetSuper(DogRace.Samoyed);
        MakeDogLists(new List<DogRecord> { Dog(DogRace.Beagle, "Biscuit") },
            new List<DogRecord> { Dog(DogRace.Husky, "Blizzard"), Dog(DogRace.Samoyed, "Snow"), Dog(DogRace.Wolf, "Fang") });
        // Each slot has its own two-dog list. Clicking skill2_available[1] later picks the second
        // entry of activeDogs_skill2, which is the Corgi named Waffle.
        Scenes.Make<DogListActive>("DogListActive", l =>
        {
            l.activeDogs_skill1 = new List<DogRecord> { Dog(DogRace.Beagle, "Biscuit"), Dog(DogRace.Husky, "Blizzard") };
            l.activeDogs_skill2 = new List<DogRecord> { Dog(DogRace.Pug, "Pudding"), Dog(DogRace.Corgi, "Waffle") };
            l.activeDogs_skill3 = new List<DogRecord> { Dog(DogRace.Husky, "Blizzard"), Dog(DogRace.Beagle, "Biscuit") };
            l.activeDogs_skill4 = new List<DogRecord> { Dog(DogRace.Husky, "Blizzard"), Dog(DogRace.Beagle, "Biscuit") };
        });
        Scenes.Make<UIDogEquip>("UIDogEquip", e =>
        {
            foreach (string panel in new[] { "passives", "actives", "supers" })
            {
                // Each panel gets three fresh objects: the panel itself plus the objects for its
                // active and inactive looks.
                GameObject p = new GameObject(panel + "Panel"), on = new GameObject(panel + "On"), off = new GameObject(panel + "Off");
                if (panel == "passives") { e.passivesPanel = p; e.passivesPanel_active = on; e.passivesPanel_inactive = off; }
                if (panel == "actives") { e.activesPanel = p; e.activesPanel_active = on; e.activesPanel_inactive = off; }
                if (panel == "supers") { e.supersPanel = p; e.supersPanel_active = on; e.supersPanel_inactive = off; }
            }
        });
        DogEquipSuperUI supers = Scenes.Make<DogEquipSuperUI>("DogEquipSuperUI", s =>
        {
            // One equipped button plus three available buttons, one for each super record in
            // order.
            s.equipped = SkillButton("equipped", s.transform);
            s.available = SkillButtons("super", 3, s.transform);
            s.img_preview = Child<Image>(s.gameObject, "preview");
            s.txt_name = Child<Text>(s.gameObject, "name");
            s.txt_race = Child<Text>(s.gameObject, "race");
            s.txt_dogDesc = Child<Text>(s.gameObject, "desc");
            s.txt_skillName = Child<Text>(s.gameObject, "skillName");
            s.txt_skillDesc = Child<Text>(s.gameObject, "skillDesc");
            s.txt_skillLvl = Child<Text>(s.gameObject, "skillLvl");
        });
        DogEquipActiveUI actives = Scenes.Make<DogEquipActiveUI>("DogEquipActiveUI", a =>
        {
            // Four equipped slots, and two available buttons per slot to match the two records in
            // each active list.
            a.equipped = SkillButtons("slot", 4, a.transform);
            a.skill1_available = SkillButtons("skill1_", 2, a.transform);
            a.skill2_available = SkillButtons("skill2_", 2, a.transform);
            a.skill3_available = SkillButtons("skill3_", 2, a.transform);
            a.skill4_available = SkillButtons("skill4_", 2, a.transform);
        });
        // Two frames let both equip screens build and mark their buttons from the handler and the
        // saved unlocks.
        Engine.Run(2);

        // The equipped super dog is marked at its place in the super list; the locked one is shown
        // locked, and selecting the slot shows the dog's name.
        Assert.True(supers.available[0].locked);
        Assert.True(supers.available[1].assigned);
        Assert.False(supers.available[2].assigned);
        // Selecting the equipped slot fills the info texts from the Samoyed record, whose dogName
        // is "Snow".
        EventSystem.current.SetSelectedGameObject(supers.equipped.btn_skill.gameObject);
        Assert.Equal("Snow", supers.txt_name.text);
        Assert.True(UIDogEquip.instance.supersPanel.activeSelf);

        // Opening the slot focuses the equipped dog's button.
        EventSystem.current.Submit();
        // One step lets the slot open and move focus to the button of the currently equipped dog.
        Engine.Step();
        Assert.Same(supers.available[1].btn_skill.gameObject, Selected);

        // Clicking the third button equips the third dog of the list.
        EventSystem.current.PointerClick(supers.available[2].btn_skill.gameObject);
        // Wolf is the third super record, so clicking button 2 must make it the handler's super.
        // The mark moves from button 1 to button 2, and focus returns to the equipped slot.
        Engine.Step();
        Assert.Equal(DogRace.Wolf, DogEquipHandler.instance.GetSuper());
        Assert.True(supers.available[2].assigned);
        Assert.False(supers.available[1].assigned);
        Assert.Same(supers.equipped.btn_skill.gameObject, Selected);

        // Active slots are numbered from 0: the second slot's list is activeDogs_skill2.
        EventSystem.current.PointerClick(actives.skill2_available[1].btn_skill.gameObject);
        // The click on the second list marks only that list's button. It also sends focus to
        // equipped[1], not equipped[2], which shows the slots are counted from 0.
        Engine.Step();
        Assert.True(actives.skill2_available[1].assigned);
        Assert.False(actives.skill1_available[1].assigned);
        Assert.Same(actives.equipped[1].btn_skill.gameObject, Selected);
        // Submitting on the slot then focuses the button of the dog now equipped there, which is
        // the one just clicked.
        EventSystem.current.Submit();
        Engine.Step();
        Assert.Same(actives.skill2_available[1].btn_skill.gameObject, Selected);
        NoErrors();
    }

    // ---- items ----------------------------------------------------------------------------------

    [Fact]
    public void ALootSpawnerDropsItsCategorysObjectAndNothingForACategoryWithoutARecord()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<GeneralUI>("GeneralUI");
        Scenes.Make<GameController>("GameController");
        Scenes.Make<LootController>("LootController");
        // Both templates are inactive, so the only active "(Clone)" objects the search below can
        // find are the spawned drops.
        GameObject star = Prefab("Star"), honeycomb = Prefab("Honeycomb");
        // Honeycombs is the second record, and keycodes has none, so the second spawner must find
        // nothing.
        Scenes.Make<ItemDatabase>("ItemDatabase", db => db.items = new List<ItemRecord>
        {
            new ItemRecord { category = ItemCategories.stars, itemObject = star },
            new ItemRecord { category = ItemCategories.honeycombs, itemObject = honeycomb },
        });
        // Two frames let the controllers and the item database start before any spawner asks them
        // for a record.
        Engine.Run(2);

        // The spawner is placed at a set position, and the dropped copy is expected at exactly
        // that point.
        Scenes.Make<LootSpawner>("HiveLoot", l =>
        {
            l.item = ItemCategories.honeycombs;
            l.transform.position = new Vector3(3f, 1f, 2f);
        });
        Scenes.Make<LootSpawner>("DoorLoot", l => l.item = ItemCategories.keycodes);
        // One step lets both spawners act: one copy is expected, and no error may come from the
        // category without a record.
        Engine.Step();

        List<GameObject> dropped = new List<GameObject>();
        // FindObjectsOfType skips inactive objects, and Unity names copies with a "(Clone)"
        // suffix. Together these keep the inactive templates out of the count.
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            if (go.name.EndsWith("(Clone)")) dropped.Add(go);
        GameObject drop = Assert.Single(dropped);
        Assert.Equal("Honeycomb(Clone)", drop.name);
        // The copy must be live even though its template was inactive.
        Assert.True(drop.activeInHierarchy);
        Assert.Equal(new Vector3(3f, 1f, 2f), drop.transform.position);
        NoErrors();
    }
    // ---- enemies --------------------------------------------------------------------------------

    static UINewEnemy MakeNewEnemyCard()
    {
        // The description-line template sits at the scene root and is inactive. The card is
        // expected to copy it once for each title line.
        Text linePrefab = Child<Text>(null, "DescriptionLine");
        linePrefab.gameObject.SetActive(false);
        return Scenes.Make<UINewEnemy>("UINewEnemy", u =>
        {
            GameObject g = u.gameObject;
            u.container = new GameObject("container");
            u.container.transform.SetParent(g.transform);
            u.container.SetActive(false);
            u.img_bg = Child<Image>(g, "bg");
            u.container_info = new GameObject("info");
            u.container_mainDesc = new GameObject("mainDesc");
            u.container_description = new GameObject("description");
            u.img_enemyImage = Child<Image>(g, "enemy");
            u.txt_enemyTitle = Child<Text>(g, "title");
            u.txt_enemyName = Child<Text>(g, "name");
            // One particle object per world. For a world2 enemy, index 1 is the one expected to be
            // switched on.
            u.particlesPerWorld = new[] { new GameObject("w1"), new GameObject("w2"), new GameObject("w3"), new GameObject("w4") };
            u.txt_descPrefab = linePrefab;
        });
    }

    /// <summary>
    /// Returns each child's Text in child order. The result is an empty list when the container has
    /// no children.
    /// </summary>
    static List<string> Lines(GameObject container)
    {
        List<string> lines = new List<string>();
        for (int i = 0; i < container.transform.childCount; i++)
            lines.Add(container.transform.GetChild(i).GetComponent<Text>().text);
        return lines;
    }

    [Fact]
    public void ANewEnemysCardIsFilledFromTheRecordOfItsWorldAndType()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Sprite rustPicture = Picture("rust scrapper");
        // Two records share EnemyType.basic1 but differ in world. The wanted one is second, so the
        // lookup must match both world and type.
        Scenes.Make<EnemiesDatabase>("EnemiesDatabase", db => db.enemies = new List<EnemyRecord>
        {
            new EnemyRecord { world = GameWorlds.world1, enemy = EnemyType.basic1, enemyName = "Scrapper", enemyTitle = "The first", titles = "Slow" },
            new EnemyRecord { world = GameWorlds.world2, enemy = EnemyType.basic1, enemyName = "Rust Scrapper", enemyTitle = "The rusty",
                titles = "Fast\nAngry", presentationImage = rustPicture, enemyColor = Color.red },
            new EnemyRecord { world = GameWorlds.world2, enemy = EnemyType.heavy1, enemyName = "Brute" },
        });
        UINewEnemy card = MakeNewEnemyCard();
        Engine.Step();

        // The presentation asks for world2 and basic1, which the card is expected to fill from the
        // Rust Scrapper record.
        Scenes.Make<EnemyCallPresentation>("Presentation", p => { p.world = GameWorlds.world2; p.enemy = EnemyType.basic1; });
        // Sixty frames are enough for the card to be shown. The later run of 200 frames hides it
        // again.
        Engine.Run(60);
        Assert.True(card.container.activeSelf);
        Assert.Equal("Rust Scrapper", card.txt_enemyName.text);
        Assert.Equal(Color.red, card.txt_enemyName.color);
        Assert.Equal("The rusty", card.txt_enemyTitle.text);
        Assert.Same(rustPicture, card.img_enemyImage.sprite);
        Assert.True(card.particlesPerWorld[1].activeSelf);
        // titles holds "Fast\nAngry", which is split on the newline into two description lines in
        // that order.
        Assert.Equal(new List<string> { "Fast", "Angry" }, Lines(card.container_description));
        Engine.Run(200);
        Assert.False(card.container.activeSelf);

        // No record for the pair: the card is not refilled.
        Scenes.Make<EnemyCallPresentation>("Presentation2", p => { p.world = GameWorlds.world3; p.enemy = EnemyType.basic1; });
        // World3 with basic1 has no record: the name stays from the last fill, and the description
        // lines are gone.
        Engine.Run(30);
        Assert.Equal("Rust Scrapper", card.txt_enemyName.text);
        Assert.Empty(Lines(card.container_description));

        NoErrors();
    }

    // ---- guides ---------------------------------------------------------------------------------

    static ModalWindow TutorialPrefab()
    {
        // The inactive root holds a ModalWindow with every field it uses. The RectTransform is
        // added first so the UI parts sit under a UI root.
        GameObject root = Prefab("TutorialWindow");
        root.AddComponent<RectTransform>();
        ModalWindow window = root.AddComponent<ModalWindow>();
        window.img_bg = Child<Image>(root, "bg");
        window.container_modal = new GameObject("container");
        window.container_modal.transform.SetParent(root.transform);
        window.txt_title = Child<Text>(window.container_modal, "title");
        window.txt_title.text = "Title";
        window.txt_secondTitle = Child<Text>(window.container_modal, "secondTitle");
        window.modalMsg = Child<Text>(window.container_modal, "message");
        window.modalMsg.text = "Message";
        window.img_modal = Child<Image>(window.container_modal, "picture");
        window.iconContainer = new GameObject("iconContainer");
        window.iconContainer.transform.SetParent(root.transform);
        window.img_icon = Child<Image>(window.iconContainer, "icon");
        window.keyboardVarianceContainer = new GameObject("keyboard");
        window.keyboardVarianceContainer.transform.SetParent(root.transform);
        window.btn1 = Child<Button>(window.container_modal, "btn1");
        window.txt_btn1 = Child<Text>(window.btn1.gameObject, "label");
        window.btn2 = Child<Button>(window.container_modal, "btn2");
        window.txt_btn2 = Child<Text>(window.btn2.gameObject, "label");
        // The window's OnEnableSetSelected targets btn1, so the EventSystem.current.Submit later
        // in the test relies on btn1 being selected once a copy opens.
        root.AddComponent<OnEnableSetSelected>().objectToSelect = window.btn1.gameObject;
        return window;
    }

    /// <summary>
    /// Returns the first ModalWindow whose object is active in the hierarchy, or null when every
    /// copy is closed. The inactive template is never returned.
    /// </summary>
    static ModalWindow OpenWindow()
    {
        foreach (ModalWindow w in Object.FindObjectsOfType<ModalWindow>())
            if (w.gameObject.activeInHierarchy) return w;
        return null;
    }

    /// <summary>
    /// A guide page is a bare RectTransform object. The window is expected to place a copy of the
    /// chosen page under img_modal.
    /// </summary>
    static GameObject Page(string name) => new GameObject(name).AddComponent<RectTransform>().gameObject;

    [Fact]
    public void ATutorialShowsThePageOfItsGuideAndAnUnknownGuideShowsBlank()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<EventSystem>("EventSystem");
        // No keyboard is available, so the window's keyboard variant has no part in what is
        // checked.
        Scenes.Make<ButtonGraphicDatabase>("ButtonGraphicDatabase", b => b.keyboardAvailable = false);
        ModalWindow prefab = TutorialPrefab();
        // The same template serves as both the plain modal and the tutorial window.
        Scenes.Make<ModalHandler>("ModalHandler", m => { m.modalPrefab = prefab; m.tutorialPrefab = prefab; });
        Sprite buildIcon = Picture("build icon");
        // guide_build is the second record, with two pages and two icons. A tutorialIndex of 1
        // picks the second of each.
        Scenes.Make<GuidesDatabase>("GuidesDatabase", db => db.guides = new List<GuideRecord>
        {
            new GuideRecord { guideId = "guide_move", name = "Moving", description = "Use the stick", guidesObjects = new[] { Page("MovePage") } },
            new GuideRecord { guideId = "guide_build", name = "Building", description = "Hold LT on a square",
                guidesObjects = new[] { Page("BuildPage1"), Page("BuildPage2") }, guidesIcons = new[] { Picture("first"), buildIcon } },
        });
        Engine.Step();

        // Index 1 selects BuildPage2 and buildIcon, so the window shows one page copy named
        // "BuildPage2(Clone)".
        Scenes.Make<ModalTutorial>("Tutorial", t => { t.tutorialId = "guide_build"; t.tutorialIndex = 1; t.confirmButtonText = "Got it"; });
        Engine.Step();
        ModalWindow window = OpenWindow();
        Assert.Equal("Building", window.txt_title.text);
        Assert.Equal("Building", window.txt_secondTitle.text);
        Assert.Equal("Hold LT on a square", window.modalMsg.text);
        // Exactly one child: only the chosen page is copied, not every page of the guide.
        Assert.Equal(1, window.img_modal.transform.childCount);
        Assert.Equal("BuildPage2(Clone)", window.img_modal.transform.GetChild(0).name);
        Assert.Same(buildIcon, window.img_icon.sprite);
        EventSystem.current.Submit();
        // After the Submit on btn1, thirty frames are enough for the window to close, so no active
        // ModalWindow remains.
        Engine.Run(30);
        Assert.Null(OpenWindow());

        // An id with no guide record gives an empty title and message and no page, yet the button
        // still takes the tutorial's own confirm text.
        Scenes.Make<ModalTutorial>("UnknownTutorial", t => { t.tutorialId = "guide_none"; t.confirmButtonText = "Got it"; });
        Engine.Step();
        window = OpenWindow();
        Assert.Equal("", window.txt_title.text);
        Assert.Equal("", window.modalMsg.text);
        Assert.Equal(0, window.img_modal.transform.childCount);
        Assert.Equal("Got it", window.txt_btn1.text);
        NoErrors();
    }

    // ---- game-over tips -------------------------------------------------------------------------

    static UIDefeatedScreen MakeDefeatScreen()
    {
        return Scenes.Make<UIDefeatedScreen>("UIDefeatedScreen", d =>
        {
            GameObject g = d.gameObject;
            d.alphaImage = new GameObject("alpha");
            d.lightAtTheEndOfTheTunel = Child<RectTransform>(g, "light");
            d.defeatedContainer = new GameObject("defeated");
            d.defeatedContainer.SetActive(false);
            d.menu = new GameObject("menu");
            // The tip card holds a title, a text and an icon, which the defeat screen fills from
            // the tip it picks.
            d.tipArea = Child<ui_gameOverTIp>(g, "tip");
            d.tipArea.txt_title = Child<Text>(g, "tipTitle");
            d.tipArea.txt_tip = Child<Text>(g, "tipText");
            d.tipArea.img_icon = Child<Image>(g, "tipIcon");
        });
    }

    [Fact]
    public void TheDefeatScreenShowsATipOfALevelAlreadyCompleted()
    {
        // The save controller is made first so CompleteLevel records world1 level2 before any
        // reader starts.
        Scenes.Make<GameSaveDataController>("GameSaveDataController");
        GameSaveDataController.instance.CompleteLevel(GameWorlds.world1, GameLevels.level2);
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<GeneralUI>("GeneralUI");
        Scenes.Make<GameController>("GameController");
        Scenes.Make<Camera>("Main Camera", c => c.gameObject.tag = "MainCamera");
        Scenes.Make<global::Player>("Alpha");
        Sprite batteryIcon = Picture("battery");
        // Three tips, of which only the second matches a completed level (world1 level2). Level5
        // of world1 and level2 of world2 were never completed.
        Scenes.Make<GameOverTipsDatabase>("GameOverTipsDatabase", db => db.tips = new List<GameOverTip>
        {
            new GameOverTip { title = "Walls", tip = "Walls hold the line", world = GameWorlds.world1, level = GameLevels.level5 },
            new GameOverTip { title = "Batteries", tip = "Lasers need a battery", icon = batteryIcon, world = GameWorlds.world1, level = GameLevels.level2 },
            new GameOverTip { title = "Rockets", tip = "Rockets fly far", world = GameWorlds.world2, level = GameLevels.level2 },
        });
        UIDefeatedScreen screen = MakeDefeatScreen();
        Engine.Run(2);

        // The call with these two flags must bring up the defeat container, and one step later the
        // card shows the Batteries tip.
        GeneralGameController.instance.GameOver(true, false);
        Engine.Step();
        Assert.True(screen.defeatedContainer.activeSelf);
        Assert.Equal("Batteries", screen.tipArea.txt_title.text);
        Assert.Equal("Lasers need a battery", screen.tipArea.txt_tip.text);
        Assert.Same(batteryIcon, screen.tipArea.img_icon.sprite);

        // A scene whose database holds no tips shows a blank card.
        Scenes.Make<GameOverTipsDatabase>("EmptyTips", db => db.tips = new List<GameOverTip>());
        // ShowDefeat is called again so the card is redrawn after the empty database exists. Title
        // and tip come back as empty strings and the icon as null.
        screen.ShowDefeat();
        Assert.Equal("", screen.tipArea.txt_title.text);
        Assert.Equal("", screen.tipArea.txt_tip.text);
        Assert.Null(screen.tipArea.img_icon.sprite);
        NoErrors();
    }

    // ---- dog dialogue ---------------------------------------------------------------------------

    static void Panel(DialogueUI ui, bool left)
    {
        // Builds one side of the dialogue UI: a box holding the mugshot and its image, plus a
        // container with the dialogue and name texts. The box starts inactive, and left decides
        // which six fields get the parts.
        GameObject box = new GameObject(left ? "left" : "right");
        box.transform.SetParent(ui.transform);
        GameObject mugshot = new GameObject("mugshot");
        mugshot.transform.SetParent(box.transform);
        GameObject container = new GameObject("container");
        container.transform.SetParent(box.transform);
        Text text = Child<Text>(container, "txt_dialogue"), name = Child<Text>(container, "txt_name");
        Image image = Child<Image>(mugshot, "img");
        box.SetActive(false);
        if (left) { ui.dialogueObject_left = box; ui.dialogueMugshot_left = mugshot; ui.dialogueContainer_left = container; ui.txt_dialogue_left = text; ui.txt_name_left = name; ui.img_dialogue_left = image; }
        else { ui.dialogueObject_right = box; ui.dialogueMugshot_right = mugshot; ui.dialogueContainer_right = container; ui.txt_dialogue_right = text; ui.txt_name_right = name; ui.img_dialogue_right = image; }
    }

    /// <summary>
    /// A single-line dialogue for a race at a level, lasting 1 with no effects. That is why
    /// GetDialogueTime is later expected to be 1f.
    /// </summary>
    static DogDialogue Says(DogRace race, int level, string line) => new DogDialogue
    {
        race = race,
        level = level,
        dialogue = new List<DogDialogue.Line> { new DogDialogue.Line { dialogue = line, duration = 1f, effects = new List<DialogueEffect>() } },
    };

    [Fact]
    public void APettedDogSaysOneOfItsOwnDialoguesUnderItsNameAndPortrait()
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<InputBuffer>("InputBuffer");
        DialogueUI ui = Scenes.Make<DialogueUI>("DialogueUI", d => { Panel(d, true); Panel(d, false); });
        Scenes.Make<DogDataSave>("DogDataSave");
        // Husky is saved as "Blizzard", which differs from its record's dogName "Husky". The panel
        // must show the saved name.
        DogDataSave.instance.UnlockDog(DogRace.Husky, "Blizzard");
        DogRecord husky = Dog(DogRace.Husky, "Husky");
        // The husky record is kept so its img_dialogue can be compared by reference. It is the
        // second super, behind Fang.
        MakeDogLists(new List<DogRecord> { Dog(DogRace.Beagle, "Biscuit"), Dog(DogRace.TJuan, "TJuan") }, new List<DogRecord> { Dog(DogRace.Wolf, "Fang"), husky });
        // Wolf comes first, so the Husky lookup must pass over it. TJuan has two dialogues, one at
        // level 1 and one at level 2, so the level picks the line.
        Scenes.Make<DogDialogueDatabase>("DogDialogueDatabase", db => db.dialogues = new List<DogDialogue>
        {
            Says(DogRace.Wolf, 1, "Grr"),
            Says(DogRace.TJuan, 1, "Hola"),
            Says(DogRace.Husky, 1, "Awoo"),
            Says(DogRace.TJuan, 2, "Que onda"),
        });
        // The dialogue prefab, as its asset is: the three dialogue parts with empty lists.
        GameObject talk = new GameObject("DogTalk");
        talk.AddComponent<DialogueList>().list = new DialogueStructure[0];
        talk.AddComponent<DialogueTimedDisplay>().dialogueTimes = new TimedDisplayDialogue[0];
        talk.AddComponent<DialogueSequentialDisplay>().dialogueSequence = new SequentialDisplayDialogue[0];
        // The builder sits on an inactive object, so nothing happens until Pet switches it on.
        GameObject builderObject = Prefab("DialogueBuilder");
        DogDialogueBuilder builder = builderObject.AddComponent<DogDialogueBuilder>();
        builder.dialogueObject = talk;
        Engine.Step();

        // As the camp pets a dog: the builder gets the race and is switched on.
        void Pet(DogRace race, int level)
        {
            // Turning the object off, setting level and race, then turning it back on reruns the
            // builder's enable path for each pet.
            builderObject.SetActive(false);
            builder.SetLevel(level);
            builder.race = race;
            builderObject.SetActive(true);
        }

        // A dog without dialogues says nothing.
        Pet(DogRace.Beagle, -1);
        // Beagle has no dialogue record: no copy of the dialogue object appears and the UI does
        // not enter dialogue.
        Engine.Run(60);
        Assert.Null(GameObject.Find("DogTalk(Clone)"));
        Assert.False(ui.inDialogue);

        // A super dog: its dialogue, its saved name, the portrait from the super list.
        Pet(DogRace.Husky, -1);
        Engine.Run(60);
        Assert.True(ui.dialogueContainer_left.activeInHierarchy);
        Assert.Equal("Blizzard", ui.txt_name_left.text);
        Assert.Same(husky.img_dialogue, ui.img_dialogue_left.sprite);
        Assert.Equal("Awoo", ui.txt_dialogue_left.text);
        // One line of duration 1 gives a total dialogue time of 1.
        Assert.Equal(1f, builder.GetDialogueTime());
        // Sixty more frames are expected to end the single line, leaving the UI out of dialogue.
        Engine.Run(60);
        Assert.False(ui.inDialogue);

        // T. Juan talks at the level he is given.
        Pet(DogRace.TJuan, 2);
        Engine.Run(60);
        // The name shown is "T. Juan" although the record's dogName is "TJuan". Level 2 picks "Que
        // onda" over the level 1 "Hola".
        Assert.Equal("T. Juan", ui.txt_name_left.text);
        Assert.Equal("Que onda", ui.txt_dialogue_left.text);
        NoErrors();
    }
    // ---- humans ---------------------------------------------------------------------------------

    [Fact]
    public void TheDoggopediaListsHumansInItsOrderAndAnUnknownOneAsABlankEntry()
    {
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<InputBuffer>("InputBuffer");
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Sprite lupeSplash = Picture("lupe");
        // Lupe is the second record and is the only human with a splash image, which is checked by
        // reference once Lupe's row is selected.
        Scenes.Make<HumanDatabase>("HumanDatabase", db => db.humans = new List<HumanRecord>
        {
            new HumanRecord { humanId = "human_juan", name = "Juan", title = "The mechanic", description = "Fixes vans", flavorText = "Always late" },
            new HumanRecord { humanId = "human_lupe", name = "Lupe", title = "The captain", description = "Leads the pack", flavorText = "Never late", splashImage = lupeSplash },
        });

        // The canvas starts inactive, so the sections under it stay dormant until the Doggopedia
        // is shown.
        GameObject canvas = Prefab("DoggopediaCanvas");
        // The entry prefab asset is active, so its copies are.
        GameObject entryPrefab = new GameObject("HumanEntry");
        DoggopediaEntry_Human entry = entryPrefab.AddComponent<DoggopediaEntry_Human>();
        entry.txt_name = Child<Text>(entryPrefab, "name");
        entry.img_icon = Child<Image>(entryPrefab, "icon");
        entry.selectedConfirm = new GameObject("selected");
        entry.selectedConfirm.transform.SetParent(entryPrefab.transform);
        entryPrefab.AddComponent<RectTransform>();
        // The humans section is built with the scroll view, list container, entry template and
        // detail texts it fills.
        DoggopediaSection_Humans humans = Child<DoggopediaSection_Humans>(canvas, "Humans");
        humans.scrollRect = Child<ScrollRect>(humans.gameObject, "scroll");
        humans.scrollRect.gameObject.AddComponent<RectTransform>();
        humans.listContainer = Child<RectTransform>(humans.scrollRect.gameObject, "list");
        humans.entryPrefab = entry;
        // The divider template is inactive, like the other templates here.
        humans.listDivision = Prefab("Division").AddComponent<RectTransform>();
        humans.img_splashImage = Child<Image>(humans.gameObject, "splash");
        humans.txt_name = Child<Text>(humans.gameObject, "name");
        humans.txt_title = Child<Text>(humans.gameObject, "title");
        humans.txt_description = Child<Text>(humans.gameObject, "description");
        humans.txt_flavorText = Child<Text>(humans.gameObject, "flavor");
        // order decides the rows: Lupe, then a blank row for human_ghost, which has no record,
        // then Juan. This is the reverse of the database order.
        humans.order = new[] { "human_lupe", "human_ghost", "human_juan" };
        DoggopediaMainController main = Child<DoggopediaMainController>(canvas, "Main");
        main.doggopediaSections = new DoggopediaSectionController[] { humans };
        main.sectionTabs = new[] { Child<Image>(canvas, "tab") };
        main.sectionTabsBG = new[] { Child<Image>(canvas, "tabBG") };
        main.txt_title = Child<Text>(canvas, "title");
        main.txt_left = Child<Text>(canvas, "left");
        main.txt_right = Child<Text>(canvas, "right");
        // The controller's canvas and its menu container are the same object.
        Scenes.Make<DoggopediaController>("DoggopediaController", d =>
        {
            d.mainController = main;
            d.canvas = canvas;
            d.img_bg = Child<Image>(canvas, "bg");
            d.container_menu = canvas;
        });
        // Ten frames let the section build its rows from order and the database.
        Engine.Run(10);

        // The built rows, wired as the entry prefab is: selecting a row shows its human.
        List<DoggopediaEntry_Human> rows = new List<DoggopediaEntry_Human>();
        foreach (Transform child in humans.listContainer)
        {
            DoggopediaEntry_Human row = child.GetComponent<DoggopediaEntry_Human>();
            // The container can also hold other children, such as dividers. Only objects with an
            // entry component count as rows.
            if (row == null) continue;
            rows.Add(row);
            // A Select trigger that calls OnSelectEntry, so changing the EventSystem selection
            // updates the detail texts.
            EventTrigger.Entry select = new EventTrigger.Entry { eventID = EventTriggerType.Select };
            select.callback.AddListener(_ => row.OnSelectEntry());
            row.gameObject.AddComponent<EventTrigger>().triggers.Add(select);
        }
        Assert.Equal(new[] { "Lupe", "", "Juan" }, rows.ConvertAll(r => r.txt_name.text));

        // Opening it selects the first row.
        DoggopediaController.instance.Show();
        Engine.Run(4);
        Assert.Same(rows[0].gameObject, Selected);
        Assert.Equal("Lupe", humans.txt_name.text);
        Assert.Equal("The captain", humans.txt_title.text);
        Assert.Equal("Leads the pack", humans.txt_description.text);
        Assert.Equal("Never late", humans.txt_flavorText.text);
        Assert.Same(lupeSplash, humans.img_splashImage.sprite);

        EventSystem.current.SetSelectedGameObject(rows[1].gameObject);
        // The blank row for human_ghost clears the title as well as the name and sets the splash
        // to null.
        Assert.Equal("", humans.txt_name.text);
        Assert.Equal("", humans.txt_title.text);
        Assert.Null(humans.img_splashImage.sprite);
        EventSystem.current.SetSelectedGameObject(rows[2].gameObject);
        Assert.Equal("Juan", humans.txt_name.text);
        NoErrors();
    }
}
