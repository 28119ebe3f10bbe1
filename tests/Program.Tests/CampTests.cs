/*
 * Builds camp scenes from singletons made with Scenes.Make and from dog prefabs registered with
 * Addressables, then drives them through the frame loop (Engine.Run, Engine.Step) and the Pad
 * actions. MakeCamp creates every object the dog spot reaches (dog save and lists, dialogue, modal
 * handler, fade, rename screen) before the spot and the player, so the player is placed last. The
 * petting and rename tests first call WalkToTheDog, because Confirm and Strong are pressed only
 * once the spot's prompt shows. Three of the tests also check that the captured log holds no
 * exception.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static ModalScene;
using static PlayerScene;

// The camp: a rescued dog loaded from Addressables waits at its spot; the player walks up, Confirm
// walks them beside it to pet it for a heart, and Strong (Y) opens the rename after a confirm
// window. CampStates picks the camp layout from the dogs unlocked.
public class CampTests : EngineTest
{
    /// <summary>
    /// Every point sits at height 0.5 with z 0, the same height as the character, so a dog spawned
    /// at DogSpawn lands at exactly (4, 0.5, 0).
    /// </summary>
    static Transform Point(string name, float x)
    {
        Transform t = new GameObject(name).transform;
        t.position = new Vector3(x, 0.5f, 0f);
        return t;
    }

    // The player's character on the camp floor.
    static global::Player MakePlayer(Vector3 position)
    {
        // The floor is built together with the player, so a camp made by MakeCamp gets exactly one
        // floor.
        Floor();
        return Character(position, runSpeed: 6f, more: b => b.AddComponent<SpriteLayerOrder>());
    }

    // The dog's actor prefab as Addressables holds it (kept inactive, as an asset).
    static GameObject DogPrefab(string name)
    {
        // The prefab is kept inactive, so its components do not wake up on the asset object
        // itself.
        GameObject dog = Inactive(name);
        // A kinematic body without gravity keeps the spawned dog at its spawn point, which the
        // first test checks exactly.
        Rigidbody body = dog.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
        dog.AddComponent<Actor>().MaxHP = 10f;
        dog.AddComponent<ActorCharacterBehaviour>().noKnockbackHitbox = true;
        dog.AddComponent<AnimationHandler>().spriteRenderer = Child<SpriteRenderer>(dog, "sprite");
        dog.AddComponent<DogActor>();
        Child<Hurtbox>(dog, "Hurtbox");
        return dog;
    }

    /// <summary>
    /// Builds one side of the dialogue UI: an inactive box with a mugshot holding the image and a
    /// container holding the dialogue and name texts. It then assigns all six fields of that side,
    /// left or right.
    /// </summary>
    static void DialoguePanel(DialogueUI ui, bool left)
    {
        GameObject box = Inactive(left ? "left" : "right", ui.transform);
        GameObject mugshot = new GameObject("mugshot");
        mugshot.transform.SetParent(box.transform);
        GameObject container = new GameObject("container");
        container.transform.SetParent(box.transform);
        Text text = Child<Text>(container, "txt_dialogue"), name = Child<Text>(container, "txt_name");
        Image image = Child<Image>(mugshot, "img");
        if (left) { ui.dialogueObject_left = box; ui.dialogueMugshot_left = mugshot; ui.dialogueContainer_left = container; ui.txt_dialogue_left = text; ui.txt_name_left = name; ui.img_dialogue_left = image; }
        else { ui.dialogueObject_right = box; ui.dialogueMugshot_right = mugshot; ui.dialogueContainer_right = container; ui.txt_dialogue_right = text; ui.txt_name_right = name; ui.img_dialogue_right = image; }
    }

    // The camp scene with one rescued Corgi, "Biscuit", at x = 4; the player starts at x = 0.
    static DogCampInteraction MakeCamp()
    {
        Controllers();
        // Biscuit is unlocked before anything else, so the spot finds a rescued Corgi to load, and
        // the name and level checks read this record.
        Scenes.Make<DogDataSave>("DogDataSave").UnlockDog(DogRace.Corgi, "Biscuit");
        // The key matches the AssetReference in the passive list below, which is how the spot
        // resolves the Corgi's actor.
        Addressables.Register("CorgiActor", DogPrefab("CorgiActor"));
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord>
        {
            new DogRecord { dogRace = DogRace.Corgi, dogRaceName = "Corgi", size = DogSize.small, dogActorAdress = new AssetReference("CorgiActor") },
        });
        // The super list and the dialogue database are given empty lists instead of being left
        // unset.
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord>());
        Scenes.Make<DogDialogueDatabase>("DogDialogueDatabase", d => d.dialogues = new List<DogDialogue>());
        Scenes.Make<EventSystem>("EventSystem");
        MakeModalHandler();
        Scenes.Make<SceneFadeInOut>("SceneFade", f => f.gameObject.AddComponent<Image>());
        Scenes.Make<DialogueUI>("DialogueUI", d => { DialoguePanel(d, true); DialoguePanel(d, false); });

        GameObject talk = new GameObject("DogTalk");
        talk.AddComponent<DialogueList>().list = new DialogueStructure[0];
        talk.AddComponent<DialogueTimedDisplay>().dialogueTimes = new TimedDisplayDialogue[0];
        talk.AddComponent<DialogueSequentialDisplay>().dialogueSequence = new SequentialDisplayDialogue[0];
        // The builder sits on an inactive object and points to a talk object whose three dialogue
        // arrays are all empty.
        DogDialogueBuilder builder = Inactive("DialogueBuilder").AddComponent<DogDialogueBuilder>();
        builder.dialogueObject = talk;
        Scenes.Make<DogCampController>("DogCampController", c =>
        {
            c.dialogueBuilder = builder;
            // The info container starts inactive, so the first test can see it switch on when the
            // player comes near.
            c.container_doggo = Inactive("DogInfo", c.transform);
            c.img_doggo = Child<Image>(c.container_doggo, "img");
            c.txt_doggoName = Child<Text>(c.container_doggo, "name");
            c.txt_doggoRace = Child<Text>(c.container_doggo, "race");
            c.txt_doggoLvl = Child<Text>(c.container_doggo, "level");
            c.txt_doggoTeamUp = Child<Text>(c.container_doggo, "teamUps");
            c.changeNameFillUp = Child<Image>(c.gameObject, "fill");
        });

        // The rename screen starts inactive; Strong followed by a confirmed window is what shows
        // it.
        UIDogRename rename = Inactive("DogRename").AddComponent<UIDogRename>();
        rename.img_bg = Child<Image>(rename.gameObject, "bg");
        rename.infoContainer = new GameObject("info");
        rename.infoContainer.transform.SetParent(rename.transform);
        rename.img_dogMugshot = Child<Image>(rename.infoContainer, "mugshot");
        rename.input_field = Child<InputField>(rename.infoContainer, "input");
        rename.placeholderText = Child<Text>(rename.input_field.gameObject, "placeholder");
        // A short exit keeps the rename screen's closing well inside the frames the rename tests
        // run afterwards.
        rename.screenExitDuration = 0.2f;
        rename.activateOnFinish = new GameObject[0];
        Scenes.Make<UI_RescueDog>("UI_RescueDog", r =>
        {
            r.mainContainer = Inactive("RescueContainer", r.transform);
            r.img_bg = Child<Image>(r.gameObject, "bg");
            r.dogRename = rename;
        });

        // The 2×2×2 trigger centred at x = 4 covers x from 3 to 5, so the player starting at x = 0
        // has to walk right to enter it.
        DogCampInteraction spot = Scenes.Make<DogCampInteraction>("CorgiSpot", s =>
        {
            s.race = DogRace.Corgi;
            s.transform.position = new Vector3(4f, 0.5f, 0f);
            BoxCollider zone = s.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(2f, 2f, 2f);
            s.interactionUI = Inactive("PressConfirm").AddComponent<RectTransform>();
            s.heart = Inactive("Heart");
            s.dogSpawnPoint = Point("DogSpawn", 4f);
            // The interaction points sit at x = 3 and 5.5; after petting from the left, the first
            // test expects the player between 2.5 and 3.5.
            s.leftBigInteractionPoint = Point("Left", 3f);
            s.rightBigInteractionPoint = Point("Right", 5.5f);
            s.timeToHeart = 0.5f;
        });
        // The player is made last, once every singleton the spot and the controls use already
        // exists.
        MakePlayer(new Vector3(0f, 0.5f, 0f));
        return spot;
    }

    // Walks right until the dog's spot has taken the player in.
    static void WalkToTheDog(DogCampInteraction spot)
    {
        // Holds right for at most 120 frames and stops as soon as the prompt is active. If the
        // prompt never shows, the loop ends quietly and the test's later asserts fail instead. The
        // stick is then released, and 10 more frames let the character come to rest.
        Pad.SetAxis("Horizontal", 1f);
        for (int i = 0; i < 120 && !spot.interactionUI.gameObject.activeSelf; i++) Engine.Step();
        Pad.SetAxis("Horizontal", 0f);
        Engine.Run(10);
    }

    [Fact]
    public void ConfirmBesideARescuedDogPetsItForAHeartAndBringsItsInfoBack()
    {
        DogCampInteraction spot = MakeCamp();
        // These frames let the spot load the dog through Addressables and spawn it at DogSpawn.
        Engine.Run(5);
        Assert.NotNull(spot.doggo);
        Assert.Equal(new Vector3(4f, 0.5f, 0f), spot.doggo.transform.position);
        Assert.True(DogCampController.instance.dogCampLoaded);

        WalkToTheDog(spot);
        DogCampController camp = DogCampController.instance;
        Assert.True(spot.interactionUI.gameObject.activeSelf);
        Assert.True(camp.container_doggo.activeSelf);
        Assert.Equal("Biscuit", camp.txt_doggoName.text);
        Assert.Equal("Corgi", camp.txt_doggoRace.text);
        Assert.Equal("Level 1", camp.txt_doggoLvl.text);

        // Confirm starts the pet: within two frames the input buffer is disabled and the prompt is
        // hidden.
        Pad.Tap("Confirm");
        Engine.Run(2);
        Assert.False(InputBuffer.instance.enabled);
        Assert.False(spot.interactionUI.gameObject.activeSelf);

        // After 60 frames, longer than timeToHeart, the heart has been saved and the session has
        // counted one pet for the Corgi.
        Engine.Run(60);
        Assert.Equal(1, DogDataSave.instance.GetDogData(DogRace.Corgi).hearts);
        Assert.Equal(DogRace.Corgi, camp.lastPettedDog);
        Assert.Equal(1, camp.sessionPetting[DogRace.Corgi]);
        Assert.InRange(global::Player.instance.transform.position.x, 2.5f, 3.5f);

        // After the pet the controls come back and the prompt and the dog's info show again.
        Engine.Run(90);
        // After the further 90 frames the pet has ended, so input, the prompt and the info panel
        // are back.
        Assert.True(InputBuffer.instance.enabled);
        Assert.True(spot.interactionUI.gameObject.activeSelf);
        Assert.True(camp.container_doggo.activeSelf);
        Assert.False(spot.petting);
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void StrongBesideTheDogAsksThenRenamesItWithTheTypedName()
    {
        DogCampInteraction spot = MakeCamp();
        Engine.Run(5);
        WalkToTheDog(spot);

        // Strong opens the confirm window and pauses real time while it is open.
        Pad.Tap("Strong");
        Engine.Run(2);
        ModalWindow window = OpenWindow();
        Assert.Equal("Are you sure you want to change the name?", window.modalMsg.text);
        Assert.True(GeneralGameController.instance.IsRealTimePause());

        // Submitting on the current EventSystem answers the window, which opens the rename screen
        // filled with the current name.
        EventSystem.current.Submit();
        Engine.Run(2);
        UIDogRename rename = UI_RescueDog.instance.dogRename;
        Assert.True(rename.gameObject.activeSelf);
        Assert.Equal("Biscuit", rename.input_field.text);

        // The text is set directly, then Return is held for exactly one frame to submit it.
        rename.input_field.text = "Rex";
        Engine.SetKey(KeyCode.Return, true);
        Engine.Step();
        Engine.SetKey(KeyCode.Return, false);
        Engine.Run(60);

        Assert.Equal("Rex", DogDataSave.instance.GetDogName(DogRace.Corgi));
        Assert.False(rename.gameObject.activeSelf);
        Assert.False(GeneralGameController.instance.IsRealTimePause());
        Assert.False(GeneralGameController.instance.inMenu);
        // After the rename the keyboard is back among the player's Rewired controllers, and no
        // window is left open.
        Assert.True(InputBuffer.instance.rewiredInput.controllers.hasKeyboard);
        Assert.Null(OpenWindow());
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void ABlankOrUnchangedNameKeepsTheDogsName()
    {
        DogCampInteraction spot = MakeCamp();
        Engine.Run(5);
        WalkToTheDog(spot);

        // Two inputs, whitespace only and the unchanged name, each go through the whole Strong,
        // confirm and rename round. ConfirmName is called directly instead of pressing Return.
        foreach (string typed in new[] { "   ", "Biscuit" })
        {
            Pad.Tap("Strong");
            Engine.Run(2);
            EventSystem.current.Submit();
            Engine.Run(2);
            UIDogRename rename = UI_RescueDog.instance.dogRename;
            Assert.True(rename.gameObject.activeSelf);
            rename.input_field.text = typed;
            rename.ConfirmName();
            Engine.Run(90);
            Assert.False(rename.gameObject.activeSelf);
            // Either way the field is reset to the stored name.
            Assert.Equal("Biscuit", rename.input_field.text);
        }
        Assert.Equal("Biscuit", DogDataSave.instance.GetDogName(DogRace.Corgi));
        // Neither input counts as a rename, so renameCount stays 0.
        Assert.Equal(0, DogDataSave.instance.GetDogData(DogRace.Corgi).renameCount);
    }

    // The camp's layout: the last state with an unlocked dog wins, sets the camera's limits and
    // switches on only its exits; a spot whose dog is not rescued yet is switched off.
    [Fact]
    public void TheCampTakesTheLayoutOfTheLatestStateWithARescuedDog()
    {
        // Only the Husky is unlocked, and it appears in the second state only, so that state's
        // index, 1, is the expected pick.
        Scenes.Make<DogDataSave>("DogDataSave").UnlockDog(DogRace.Husky);
        // ExitA starts active while ExitB and ExitC start inactive, so the asserts show exits
        // being switched both off and on.
        GameObject exitA = new GameObject("ExitA"), exitB = Inactive("ExitB"), exitC = Inactive("ExitC");
        // CampStates sets its limits on the LimitMovement of the object given as its Camera.
        LimitMovement cameraLimits = Scenes.Make<LimitMovement>("Main Camera");
        CampStates states = Scenes.Make<CampStates>("CampStates", c =>
        {
            c.Camera = cameraLimits.gameObject;
            c.states = new[]
            {
                new CampState { cameraXLimits = new Vector2(0, 10), exitTriggers = new[] { exitA }, racesToActivate = new[] { DogRace.Corgi } },
                new CampState { cameraXLimits = new Vector2(0, 20), exitTriggers = new[] { exitB }, racesToActivate = new[] { DogRace.Pug, DogRace.Husky } },
                new CampState { cameraXLimits = new Vector2(0, 30), exitTriggers = new[] { exitC }, racesToActivate = new[] { DogRace.Beagle } },
            };
        });
        // The Beagle is not unlocked, so this spot is expected to be switched off.
        DogCampInteraction lockedSpot = Scenes.Make<DogCampInteraction>("BeagleSpot", s => s.race = DogRace.Beagle);
        Engine.Run(5);

        Assert.Equal(1, states.index);
        Assert.Equal(new Vector2(0, 20), cameraLimits.XLimits);
        Assert.False(exitA.activeSelf);
        Assert.True(exitB.activeSelf);
        Assert.False(exitC.activeSelf);
        Assert.False(lockedSpot.gameObject.activeSelf);
    }

    // The camp's base: the equipped passive and super dogs come to their spots, each loaded from
    // its DogRecord's AssetReference (the prefabs wait under an inactive holder, as assets).
    [Fact]
    public void TheEquippedDogsComeToTheirSpotsInTheCamp()
    {
        Controllers();
        Transform prefabs = Inactive("Prefabs").transform;
        // Each prefab is set active itself but stays inactive in the hierarchy under the inactive
        // holder. Its AssetReference is built from the object directly, not from a registered key.
        AssetReference Actor(string name)
        {
            GameObject dog = DogPrefab(name);
            dog.transform.SetParent(prefabs);
            dog.SetActive(true);
            return new AssetReference(dog);
        }
        // One passive (Corgi) and the super (Husky) are equipped, matching one record in each
        // list.
        Scenes.Make<DogEquipHandler>("DogEquipHandler", e => { e.passives = new List<DogRace> { DogRace.Corgi }; e.super = DogRace.Husky; });
        Scenes.Make<DogListPassive>("DogListPassive", l => l.passiveDogs = new List<DogRecord> { new DogRecord { dogRace = DogRace.Corgi, dogActorAdress = Actor("CorgiActor") } });
        Scenes.Make<DogListSuper>("DogListSuper", l => l.superDogs = new List<DogRecord> { new DogRecord { dogRace = DogRace.Husky, dogActorAdress = Actor("HuskyActor") } });
        DogsInBaseHandler camp = Scenes.Make<DogsInBaseHandler>("DogsInBase", h =>
        {
            // One passive spot at x = 2 and the super spot at x = 6.
            h.passiveDogsPos = new[] { Point("PassiveSpot", 2f) };
            h.superDogPos = Point("SuperSpot", 6f);
        });
        Engine.Run(2);

        // The children come back in hierarchy order, passive dog first, and each name ends in
        // "(Clone)" because it was instantiated from its prefab.
        DogActor[] dogs = camp.GetComponentsInChildren<DogActor>();
        Assert.Equal(new[] { "CorgiActor(Clone)", "HuskyActor(Clone)" }, System.Array.ConvertAll(dogs, d => d.name));
        // Each dog is placed exactly on its spot's position.
        Assert.Equal(new Vector3(2f, 0.5f, 0f), dogs[0].transform.position);
        Assert.Equal(new Vector3(6f, 0.5f, 0f), dogs[1].transform.position);
        Assert.DoesNotContain("Exception", output.ToString());
    }
}
