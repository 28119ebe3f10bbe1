using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static PlayerScene;

// Skill mode of a level whose character has an extra-skills manager instead of a build
// controller: holding LT ("Defense Mode") opens the ExtraSkillsUI radial menu of the skills in
// ExtraSkillsDatabase, the stick selects one and Confirm starts it, spending the level's scrap
// (GameController, shown in the HUD) and the character's stamina. The character is built as a
// level holds it (as in CharacterStatesTests); the co-op InputBuffer (numPlayers 2) is the one
// whose per-player input lists the menu reads.
public class ExtraSkillsTests : EngineTest
{
    Actor actor;
    ActorExtraSkillsManager skills;
    Text hudScrap;
    GameObject overchargePrefab;
    GameObject scavengePrefab;

    static ExtraSkillRadialButton RadialButtonPrefab()
    {
        GameObject go = Inactive("SkillButton");
        go.AddComponent<RectTransform>();
        ExtraSkillRadialButton radial = go.AddComponent<ExtraSkillRadialButton>();
        radial.button = go.AddComponent<Button>();
        radial.img_cooldownFill = UI<Image>("Cooldown", go.transform);
        return radial;
    }

    static ExtraSkillInfoPanel InfoPanel(Transform canvas)
    {
        ExtraSkillInfoPanel panel = UI<ExtraSkillInfoPanel>("SkillInfo", canvas);
        Transform t = panel.transform;
        panel.actualPanel = Rect("Panel", t);
        panel.confirmButton = Rect("Confirm", t);
        panel.skill_name = UI<Text>("Name", t);
        panel.containerScrap = new GameObject("Scrap");
        panel.txt_scrap = UI<Text>("ScrapText", t);
        panel.txt_scrapPerSec = UI<Text>("ScrapPerSec", t);
        panel.containerStamina = new GameObject("Stamina");
        panel.txt_stamina = UI<Text>("StaminaText", t);
        panel.txt_staminaPerSec = UI<Text>("StaminaPerSec", t);
        return panel;
    }

    // stamina is the character's stamina bar (MaxSTA).
    void BuildLevel(int scrap, float stamina = 100f)
    {
        Scenes.Make<GeneralGameController>("GeneralGameController");
        Scenes.Make<OptionsController>("OptionsController");
        Scenes.Make<InputBuffer>("InputBuffer", b => b.numPlayers = 2);
        Scenes.Make<EventSystem>("EventSystem");
        Scenes.Make<Camera>("Main Camera", c =>
        {
            c.gameObject.tag = "MainCamera";
            c.transform.position = new Vector3(0f, 3f, -12f);
        });
        Scenes.Make<SoundEffectsHandler>("SoundEffectsHandler");
        Scenes.Make<TrackerActor>("TrackerActor");
        Scenes.Make<TrackerCharacterBehaviour>("TrackerCharacterBehaviour");
        Scenes.Make<EffectsPool>("EffectsPool");

        RectTransform canvas = Rect("Canvas", null);
        hudScrap = UI<Text>("ScrapText", canvas);
        Scenes.Make<GeneralUI>("GeneralUI", u => u.txt_scrap = hudScrap);
        Scenes.Make<GameController>("GameController", g => g.initialScrap = scrap);

        overchargePrefab = Inactive("Overcharge");
        overchargePrefab.AddComponent<Skill_Overcharge>().id = ExtraSkillId.overcharge;
        TimedDeactivate lifetime = overchargePrefab.AddComponent<TimedDeactivate>();
        lifetime.activateTime = 0.5f;
        GameObject effect = new GameObject("Effect");
        effect.transform.SetParent(overchargePrefab.transform, false);
        lifetime.objectsToDeactivate = new[] { effect };
        scavengePrefab = Inactive("Scavenge");
        scavengePrefab.AddComponent<Skill_Overcharge>().id = ExtraSkillId.scavenge;
        Scenes.Make<ExtraSkillsDatabase>("ExtraSkillsDatabase", db => db.skillsList = new List<ExtraSkillInfo>
        {
            new ExtraSkillInfo { skillId = ExtraSkillId.overcharge, skillObject = overchargePrefab, name = "Overcharge", scrapCost = 30, staminaCost = 40f, cooldownInSecs = 2f },
            new ExtraSkillInfo { skillId = ExtraSkillId.scavenge, skillObject = scavengePrefab, name = "Scavenge", staminaCost = -1f },
        });

        Scenes.Make<ExtraSkillsUI>("ExtraSkillsUI", ui =>
        {
            ui.optionsPanel = Rect("OptionsPanel", canvas);
            ui.radialButton = RadialButtonPrefab();
            ui.distanceFromCenter = 100f;
            ui.animationTime = 0.2f;
            ui.radialImage = new Image[0];
            ui.infoPanel = InfoPanel(canvas);
            GameObject center = Inactive("Center");
            center.AddComponent<RectTransform>();
            ui.centralObject = center;
            ui.directionIndicator = Rect("DirectionIndicator", canvas);
        });

        Floor();

        actor = Character(new Vector3(0f, 0.5f, 0f), more: b =>
        {
            b.GetComponent<Actor>().MaxSTA = stamina;
            skills = b.AddComponent<ActorExtraSkillsManager>();
        }).GetComponent<Actor>();
        Engine.Run(10);
    }

    // Holds LT, points the stick (up or down) at a skill and confirms it, then lets go of LT.
    void UseSkill(float vertical)
    {
        Pad.Press("Defense Mode");
        Engine.Run(5);
        Assert.True(skills.inSkillsMode);
        Pad.SetAxis("Vertical", vertical);
        Engine.Run(3);
        Pad.SetAxis("Vertical", 0f);
        Pad.Tap("Confirm");
        Engine.Run(2);
        Pad.Release("Defense Mode");
        // Leaving skill mode without using a skill locks LT for 12 frames.
        Engine.Run(15);
    }

    static int Spawned(GameObject prefab)
    {
        int n = 0;
        foreach (Transform child in ActorExtraSkillsManager.instance.transform)
        {
            if (child.name.StartsWith(prefab.name)) n++;
        }
        return n;
    }

    [Fact]
    public void HoldingLTOpensTheSkillMenuAndConfirmingASkillSpendsScrapAndStamina()
    {
        BuildLevel(scrap: 100);
        Assert.Equal("100", hudScrap.text);

        Pad.Press("Defense Mode");
        Engine.Run(5);
        Assert.True(skills.inSkillsMode);
        Assert.Equal(2, ExtraSkillsUI.instance.radialList.Count);
        Assert.True(ExtraSkillsUI.instance.radialList[0].gameObject.activeSelf);

        // Stick up selects the first skill and its info shows its costs.
        Pad.SetAxis("Vertical", 1f);
        Engine.Run(3);
        Assert.Equal("Overcharge", ExtraSkillsUI.instance.infoPanel.skill_name.text);
        Assert.Equal("30", ExtraSkillsUI.instance.infoPanel.txt_scrap.text);
        Pad.SetAxis("Vertical", 0f);

        Pad.Tap("Confirm");
        Engine.Run(2);
        Assert.Equal(1, Spawned(overchargePrefab));
        Assert.Equal(70, GameController.instance.GetScrap());
        Assert.Equal("70", hudScrap.text);
        Assert.Equal(60f, actor.STA);

        // Letting go of LT closes the menu and gives the stick back to combat.
        Pad.Release("Defense Mode");
        Engine.Run(3);
        Assert.False(skills.inSkillsMode);
        Assert.True(skills.inCombatMode);
        Assert.False(ExtraSkillsUI.instance.radialList.Exists(b => b.gameObject.activeSelf));
    }

    [Fact]
    public void ASkillWaitsOutItsCooldownAndNeedsTheStaminaItCosts()
    {
        BuildLevel(scrap: 100);
        UseSkill(1f);
        Assert.Equal(1, Spawned(overchargePrefab));
        Assert.Equal(70, GameController.instance.GetScrap());

        // The skill ends after half a second; its 2 s cooldown then refuses it.
        Engine.Run(40);
        Assert.Equal(0, Spawned(overchargePrefab));
        UseSkill(1f);
        Assert.Equal(0, Spawned(overchargePrefab));
        Assert.Equal(70, GameController.instance.GetScrap());

        // A stamina cost of -1 takes all the stamina there is.
        UseSkill(-1f);
        Assert.Equal(1, Spawned(scavengePrefab));
        Assert.InRange(actor.STA, 0f, 1f);

        // Once the cooldown is over, without the stamina it costs the skill's option is disabled
        // and confirming it does nothing.
        Engine.Run(120);
        Assert.True(actor.STA < 40f);
        Pad.Press("Defense Mode");
        Engine.Run(5);
        Assert.False(ExtraSkillsUI.instance.radialList[0].button.interactable);
        Assert.True(ExtraSkillsUI.instance.radialList[1].button.interactable);
        Pad.Release("Defense Mode");
        Engine.Run(15);
        UseSkill(1f);
        Assert.Equal(0, Spawned(overchargePrefab));
        Assert.Equal(70, GameController.instance.GetScrap());
    }

    // With a stamina bar (30) shorter than Overcharge's cost (40), the player holds the stick up,
    // pulls LT and presses Confirm two frames later, before the menu has greyed the option out:
    // no Overcharge comes out and the HUD still shows all 100 scrap.
    [Fact]
    public void ConfirmingASkillBeforeTheMenuGreysItOutWithoutTheStaminaItCostsKeepsTheScrap()
    {
        BuildLevel(scrap: 100, stamina: 30f);
        Pad.SetAxis("Vertical", 1f);
        Pad.Press("Defense Mode");
        Engine.Run(2);
        Assert.Equal("Overcharge", ExtraSkillsUI.instance.infoPanel.skill_name.text);
        Assert.True(ExtraSkillsUI.instance.radialList[0].button.interactable);

        Pad.Tap("Confirm");
        Engine.Run(2);
        Assert.Equal(0, Spawned(overchargePrefab));
        Assert.Equal(30f, actor.STA);
        Assert.Equal(100, GameController.instance.GetScrap());
        Assert.Equal("100", hudScrap.text);
    }
}
