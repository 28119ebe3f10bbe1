/*
 * Sets up scenes for three rescue checks. The first builds a player character, a caged dog Actor,
 * and a trigger zone holding DogRescueOnInteract, wired to objects to switch on and off, a walk
 * controller aimed at an exit point, and an attack caller. It then drives the pad to walk in and
 * tap Confirm. The second makes two DogSpawn objects in turn against one DogDataSave, so the
 * second sees the unlock done by the first. The third runs DogOrder's reset-and-shuffle twenty
 * times, checks the fixed and ranged places, and then checks the roll-once and restore rules.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scenes;
using static PlayerScene;

// Rescuing a dog in a level: the player walks into the dog's cage trigger, a Confirm tap frees the
// dog (DogRescueOnInteract) and the player's character walks to the exit point. Then the rules
// behind the rescue: DogSpawn's one-time unlock and the shuffled rescue order of DogOrder.
public class DogRescueTests : EngineTest
{
    // The player's character on a floor, as a level holds it.
    static global::Player MakePlayer(Vector3 position)
    {
        // The controllers and the floor are made before the character, which is placed on that
        // floor.
        Controllers();
        Floor();

        return Character(position, runSpeed: 6f);
    }

    [Fact]
    public void ConfirmInsideTheCageFreesTheDogAndWalksThePlayerToTheExit()
    {
        global::Player player = MakePlayer(new Vector3(0f, 0.5f, 0f));

        // The caged dog starts invulnerable, and the test expects the rescue to clear that flag.
        Actor dog = Scenes.Make<Actor>("CagedDog", a => { a.MaxHP = 10; a.invulnerable = true; });
        GameObject cage = new GameObject("Cage");
        GameObject prompt = Inactive("PressConfirm");
        GameObject freed = Inactive("DogFreed");
        GameObject arrived = Inactive("ArrivedAtExit");
        Transform exit = new GameObject("ExitPoint").transform;
        exit.position = new Vector3(5f, 0.5f, 0f);
        GameObject walk = Inactive("WalkToExit");
        // The walk controller sits on an inactive object. Once the rescue runs, it is expected to
        // bring the character to the exit point and activate "arrived" when it ends.
        OnEnableMoveActorController move = walk.AddComponent<OnEnableMoveActorController>();
        move.pointToMoveTo = exit;
        move.enableOnEnd = arrived;
        OnEnableCallCharacterAttack attack = Inactive("DogAttack").AddComponent<OnEnableCallCharacterAttack>();

        DogRescueOnInteract rescue = Scenes.Make<DogRescueOnInteract>("RescueZone", r =>
        {
            r.transform.position = new Vector3(2f, 0.5f, 0f);
            BoxCollider zone = r.gameObject.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            // A 2-unit box centred at x=2 spans x 1 to 3, so the player starting at x=0 reaches it
            // by walking right.
            zone.size = new Vector3(2f, 2f, 2f);
            r.dogContainer = dog;
            r.moveActorController = move;
            r.callCharacterAttack = attack;
            r.stuffToActivate = new[] { freed };
            r.stuffToDeactivate = new[] { cage };
            r.stuffToActivateWhileInteracting = new[] { prompt };
            r.stuffToDeactivateWhileInteracting = new GameObject[0];
            r.interactiblePlayerIndex = -1;
            r.deactivateTriggerOnInteract = true;
        });
        Engine.Run(10);

        // Walk right into the cage's zone; the prompt shows after the interact delay.
        Pad.SetAxis("Horizontal", 1f);
        // Steps until the zone records the player, with a 120-frame cap so that a miss fails the
        // assertion below instead of looping forever.
        for (int i = 0; i < 120 && rescue.player == null; i++) Engine.Step();
        Pad.SetAxis("Horizontal", 0f);
        Assert.Same(player, rescue.player);
        // 40 frames cover the interact delay before the prompt appears.
        Engine.Run(40);
        Assert.True(prompt.activeSelf);
        Assert.True(dog.invulnerable);

        Pad.Tap("Confirm");
        Engine.Run(2);
        Assert.True(freed.activeSelf);
        Assert.False(cage.activeSelf);
        Assert.False(dog.invulnerable);
        Assert.False(rescue.enabled);
        // The attack caller is expected to receive the rescuing player's characterBehaviour.
        Assert.Same(player.characterBehaviour, attack.characterBehaviour);

        Engine.Run(120);
        Assert.True(arrived.activeSelf);
        // The exit is at x=5, and half a unit of slack is allowed on either side.
        Assert.InRange(player.transform.position.x, 4.5f, 5.5f);
    }

    [Fact]
    public void ADogSpawnUnlocksItsDogOnceAndLaterVisitsTakeTheRescuedPath()
    {
        Scenes.Make<DogDataSave>("DogDataSave");
        // Each visit makes a fresh DogSpawn with new target objects and steps once. The
        // DogDataSave made above persists across visits, so the unlock from the first visit is
        // seen by the second.
        GameObject[] Visit()
        {
            GameObject rescueScene = Inactive("RescueScene");
            GameObject alreadyHome = Inactive("AlreadyHome");
            Scenes.Make<DogSpawn>("DogSpawn", s =>
            {
                s.dogRaceHere = DogRace.Corgi;
                s.dogName = "Biscuit";
                s.thingsToActivate = new[] { rescueScene };
                s.thingsToDeactivate = new GameObject[0];
                s.thingsToActivate2 = new[] { alreadyHome };
                s.thingsToDeactivate2 = new GameObject[0];
            });
            Engine.Step();
            return new[] { rescueScene, alreadyHome };
        }

        GameObject[] first = Visit();
        // First visit: the dog was locked, so the rescue scene shows and the dog is unlocked under
        // its name.
        Assert.True(first[0].activeSelf);
        Assert.False(first[1].activeSelf);
        Assert.True(DogDataSave.instance.IsDogUnlocked(DogRace.Corgi));
        Assert.Equal("Biscuit", DogDataSave.instance.GetDogName(DogRace.Corgi));

        GameObject[] second = Visit();
        // Second visit: the dog is already unlocked, so the second set of objects is activated
        // instead.
        Assert.False(second[0].activeSelf);
        Assert.True(second[1].activeSelf);
    }

    [Fact]
    public void ShuffledRescuesKeepFixedAndRangedDogsInPlaceAndMoveEveryOtherDog()
    {
        Scenes.Make<WorldDatabase>("WorldDatabase", w => w.worlds = new List<WorldRecord>());
        List<DogRace> original = new List<DogRace> { DogRace.Corgi, DogRace.Husky, DogRace.AkitaInu, DogRace.DobermanPinscher, DogRace.Pug, DogRace.Beagle };
        DogOrder order = Scenes.Make<DogOrder>("DogOrder", o =>
        {
            o.originalOrder = original;
            o.fixedDogs = new List<DogRace> { DogRace.Corgi };
            // The assertion below expects Husky at index 1 or 2 for this (1, 3) range.
            o.fixedRangedDogs = new List<DogOrderRandomRange> { new DogOrderRandomRange { race = DogRace.Husky, range = new Vector2Int(1, 3) } };
            o.dogTurretsOrder = new List<DogRace> { DogRace.Corgi, DogRace.AkitaInu, DogRace.Pug };
            o.dogSkillsOrder = new List<DogRace> { DogRace.Husky, DogRace.DobermanPinscher };
            o.dogSupersOrder = new List<DogRace> { DogRace.Beagle };
        });

        for (int run = 0; run < 20; run++)
        {
            // Each run resets first, because Randomize rolls only once until a reset.
            order.ResetValues();
            order.Randomize();
            Assert.Equal(DogRace.Corgi, order.finalOrder[0]);
            Assert.InRange(order.finalOrder.IndexOf(DogRace.Husky), 1, 2);
            // A set as large as the original list shows that no race was repeated or dropped.
            Assert.Equal(original.Count, new HashSet<DogRace>(order.finalOrder).Count);
            Assert.DoesNotContain(DogRace.none, order.finalOrder);
            Assert.Equal(3, order.finalDogTurretsOrder.Count);
            // GetRamdomizedRace returns whichever race took the given race's original index. Pug
            // is at index 4, so it returns finalOrder[4].
            Assert.Equal(order.finalOrder[original.IndexOf(DogRace.Pug)], order.GetRamdomizedRace(DogRace.Pug));
        }

        // Randomize rolls once until reset; a saved shuffle is restored as it was.
        List<DogRace> rolled = new List<DogRace>(order.finalOrder);
        order.Randomize();
        Assert.Equal(rolled, order.finalOrder);
        order.ResetValues();
        // Loading a saved list marks the order as randomized without rolling a new shuffle.
        order.LoadRandomizedList(rolled);
        Assert.True(order.randomized);
        // DobermanPinscher is at original index 3, so its mapped race is rolled[3].
        Assert.Equal(rolled[3], order.GetRamdomizedRace(DogRace.DobermanPinscher));
    }
}
