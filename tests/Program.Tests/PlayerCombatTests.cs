/*
 * Builds a level with a player whose basic attack is a one-hitbox prefab, a combo handler and a
 * HUD panel, then presses "Basic" at an enemy within reach and checks the enemy's HP, the HUD's
 * combo and HP texts, and the floating damage number. BuildLevel has to run first: it makes the
 * controllers, the HUD and the GeneralUI that holds it, the floor and the player, and waits until
 * the player stands in its normal state. JabAnEnemyInReach then adds the enemy and throws the jab.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static PlayerScene;

// The player's character as a level holds it (as in CharacterStatesTests), now with its basic
// attack prefab (an Attack whose hitbox turns on in its active frames), a combo counter and its
// HUD panel, facing an enemy that stands within reach. The attack is thrown with the Rewired
// "Basic" action and the frame loop carries it to the enemy's hurtbox.
public class PlayerCombatTests : EngineTest
{
    ActorCharacterStateManager manager;
    Actor actor;
    ActorCharacterBehaviour behaviour;
    /// <summary>
    /// Kept so that each test can read the combo and HP texts once the jab has landed.
    /// </summary>
    UIHUDPlayerInfo hud;

    // The player's HUD panel: HP, stamina and super bars with their texts, and the combo counter.
    static UIHUDPlayerInfo MakeHud()
    {
        GameObject panel = new GameObject("PlayerInfo");
        // The panel stays inactive while its fields are filled, so the component's Awake and
        // OnEnable wait until every reference below is set. It is switched on at the end.
        panel.SetActive(false);
        panel.AddComponent<RectTransform>();
        UIHUDPlayerInfo info = panel.AddComponent<UIHUDPlayerInfo>();
        Transform t = panel.transform;
        info.txt_hp = UI<Text>("HP", t);
        info.bar_hp = UI<Image>("HPBar", t);
        info.bar_prevHp = UI<Image>("HPPrev", t);
        info.spContainer = new GameObject("SP");
        info.txt_sp = UI<Text>("SPText", t);
        info.bar_sp = UI<Image>("SPBar", t);
        info.bar_trueSp = UI<Image>("SPTrue", t);
        info.superContainer = new GameObject("Super");
        info.superContainer2 = new GameObject("Super2");
        info.txt_super = UI<Text>("SuperText", t);
        info.bar_super = UI<Image>("SuperBar", t);
        info.superBarFilled = new GameObject("SuperFilled");
        info.txt_comboCounter = UI<Text>("Combo", t);
        info.comboArea = new GameObject("ComboArea");
        // The combo area starts hidden, so a later check that it is active shows that the combo
        // reached the HUD.
        info.comboArea.SetActive(false);
        info.comboContainer = new GameObject("ComboContainer");
        panel.SetActive(true);
        return info;
    }

    // A prefab of a one-hitbox attack: start-up frames 0-3, active 4-6, recovery 7-15.
    static GameObject AttackPrefab(string name, float damage, float staminaCost = 0f)
    {
        GameObject go = new GameObject(name);
        // The prefab stays inactive so that it never acts as a live object in the scene.
        go.SetActive(false);
        Attack attack = go.AddComponent<Attack>();
        attack.startUp = new Vector2(0f, 3f);
        attack.active = new Vector2(4f, 6f);
        attack.recovery = new Vector2(7f, 15f);
        attack.damage = damage;
        attack.hitStun = 10;
        attack.staminaCost = staminaCost;

        GameObject box = new GameObject("Hitbox");
        box.SetActive(false);
        box.transform.SetParent(go.transform, false);
        // A box 1.2 wide centred 1 ahead spans 0.4 to 1.6 along the attack's local x.
        box.transform.localPosition = new Vector3(1f, 0f, 0f);
        BoxCollider col = box.AddComponent<BoxCollider>();
        col.isTrigger = true;
        col.size = new Vector3(1.2f, 1f, 1f);
        attack.hitbox = box.AddComponent<Hitbox>();
        attack.hitbox.damageType = Global.DamageType.normal;
        attack.hitbox.attackProperties = new AttackProperties();
        // The hitbox gets default properties and an empty status list, so none of its fields is
        // null.
        attack.hitbox.statusEffects = new System.Collections.Generic.List<Global.StatusEffects>();
        return go;
    }

    static Actor MakeEnemy(Vector3 position, float hp)
    {
        GameObject body = new GameObject("Enemy");
        body.SetActive(false);
        body.transform.position = position;
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        Actor enemy = body.AddComponent<Actor>();
        // The enemy's faction differs from the player's Alpha.
        enemy.faction = Global.Factions.StPetrol;
        enemy.MaxHP = hp;
        enemy.MaxSTA = 100f;

        // The hurtbox is added while the body is still inactive, so the enemy comes to life with
        // it already in place.
        AddHurtbox(body, trigger: true);
        body.SetActive(true);
        return enemy;
    }

    void BuildLevel(GameObject basicAttack)
    {
        // The standard GeneralUI is left out because the next line makes one whose playersInfo
        // holds this test's HUD.
        Controllers(generalUI: false);
        hud = MakeHud();
        Scenes.Make<GeneralUI>("GeneralUI", ui => ui.playersInfo = new[] { hud });

        Floor();

        GameObject body = new GameObject("Alpha");
        body.SetActive(false);
        body.transform.position = new Vector3(0f, 0.5f, 0f);
        body.AddComponent<Rigidbody>();
        body.AddComponent<BoxCollider>();
        actor = body.AddComponent<Actor>();
        actor.faction = Global.Factions.Alpha;
        actor.MaxHP = 100f;
        actor.MaxSTA = 100f;
        actor.MaxSuper = 100f;
        behaviour = body.AddComponent<ActorCharacterBehaviour>();
        behaviour.noKnockbackHitbox = true;
        behaviour.runSpeed = 6f;
        behaviour.basicAttack = basicAttack;
        manager = body.AddComponent<ActorCharacterStateManager>();
        manager.playerCharacter = true;
        body.AddComponent<PlayerInput>();
        body.AddComponent<global::Player>();
        ComboHandler combo = body.AddComponent<ComboHandler>();
        // The counter starts at 1, so a single hit should show "1". A combo lasts while hits come
        // within 2 seconds.
        combo.comboCounterStart = 1;
        combo.comboTimeLimit = 2f;
        combo.sendToUI = true;

        AddHurtbox(body, trigger: true);

        AddFloorCheck(body);

        body.SetActive(true);

        // These frames let the body, which starts at y 0.5, find the floor. The assertion checks
        // that the player is idle before any input.
        Engine.Run(10);
        Assert.Same(manager.state_normal, manager.currentState);
    }

    // A 12-point jab, thrown with the "Basic" button at an enemy of 50 HP within reach.
    static void JabAnEnemyInReach()
    {
        Actor enemy = MakeEnemy(new Vector3(1.5f, 0.5f, 0f), 50f);
        // The enemy gets two frames to start before the button is pressed.
        Engine.Run(2);

        Pad.Tap("Basic");
        // Twenty frames cover the attack's frames 0 to 15, including its active frames 4 to 6.
        Engine.Run(20);

        // 50 HP minus the 12-point jab leaves 38.
        Assert.Equal(38f, enemy.HP);
    }

    [Fact]
    public void TheBasicAttackButtonHitsTheEnemyInReachAndTheHudCountsTheCombo()
    {
        BuildLevel(AttackPrefab("Jab", 12f));
        JabAnEnemyInReach();

        Assert.True(hud.comboArea.activeSelf);
        Assert.Equal("1", hud.txt_comboCounter.text);
        // The player was never hit, so its HP text still reads full.
        Assert.Equal("100 / 100", hud.txt_hp.text);
    }

    // The pool of floating numbers, with a prefab whose text is white, as the level's UI holds it.
    static UINumbersShootingOutSystem NumbersPool()
    {
        GameObject prefab = Inactive("Number");
        prefab.AddComponent<Rigidbody>();
        UINumbersShootingOut number = prefab.AddComponent<UINumbersShootingOut>();
        number.rigidBody = prefab.GetComponent<Rigidbody>();
        number.txt_display = UI<Text>("Text", prefab.transform);
        number.txt_display.color = Color.white;
        return Scenes.Make<UINumbersShootingOutSystem>("NumbersSystem", s => s.numbersPrefab = number);
    }

    [Fact]
    public void ADamageNumberReusingTheObjectOfARedTextIsShownInTheNumbersOwnColor()
    {
        BuildLevel(AttackPrefab("Jab", 12f));
        // Damage numbers show only while this option is on.
        OptionsController.instance.SetShowDamageNumbers(true);
        UINumbersShootingOutSystem pool = NumbersPool();
        // The red warning takes its object from the pool, so the pool's number object turns red.
        // It is then switched off to free it for the jab.
        Scenes.Make<UITextShootOut>("Warning", t => { t.textToShow = "Hurry"; t.fontSize = 1; t.fontColor = Color.red; });
        UINumbersShootingOut shot = pool.GetComponentInChildren<UINumbersShootingOut>();
        Assert.Equal(Color.red, shot.txt_display.color);
        shot.gameObject.SetActive(false);

        JabAnEnemyInReach();

        Assert.True(shot.gameObject.activeSelf);
        // The same object shows the jab's number, reset to the prefab's white instead of the
        // leftover red.
        Assert.Equal("120", shot.txt_display.text);
        Assert.Equal(Color.white, shot.txt_display.color);
    }
}
