using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// Pieces of the overworld map scene, as the map holds them.
public static class OverworldScene
{
    // The map's UI: the prompts (hidden until the van stops somewhere), the briefing cards of a new
    // level (hidden until its intro shows them; Submit sends each away) and the star and treat counts.
    public static UIOverworld OverworldUI() => Make<UIOverworld>("UIOverworld", u =>
    {
        u.campPrompt = Inactive("camp");
        u.enterPrompt = Inactive("enter");
        u.legend = Inactive("legend");
        u.dogsEquip = Inactive("dogsEquip");
        u.towerBrief = Inactive("TowerBrief", u.transform).AddComponent<UIOverworldTowerBrief>();
        GameObject tower = u.towerBrief.gameObject;
        u.towerBrief.img_tower = Child<Image>(tower, "tower");
        u.towerBrief.img_turretSplash = Child<Image>(tower, "splash");
        u.towerBrief.txt_turretName = Child<Text>(tower, "name");
        u.towerBrief.txt_turretDescription = Child<Text>(tower, "description");
        u.towerBrief.txt_turretPrice = Child<Text>(tower, "price");
        u.towerBrief.txt_towerType = Child<Text>(tower, "type");
        u.towerBrief.exitAnimation = ExitAnimation(tower);
        u.skillsBrief = Inactive("SkillsBrief", u.transform).AddComponent<UIOverworldSkillsBrief>();
        GameObject skill = u.skillsBrief.gameObject;
        u.skillsBrief.img_skillIcon = Child<Image>(skill, "icon");
        u.skillsBrief.txt_skillName = Child<Text>(skill, "name");
        u.skillsBrief.txt_skillDescription = Child<Text>(skill, "description");
        u.skillsBrief.exitAnimation = ExitAnimation(skill);
        u.txt_stars = Child<Text>(u.gameObject, "stars");
        u.txt_treats = Child<Text>(u.gameObject, "treats");
    });

    // A card's exit animation, off until the card starts it: it slides the card away in 0.2 s, then
    // switches itself off.
    static MonoBehaviour ExitAnimation(GameObject card)
    {
        Transform away = new GameObject("OffScreen").transform;
        away.position = new Vector3(0, -1000, 0);
        OnEnableMoveObjectToTransformTimed exit = card.AddComponent<OnEnableMoveObjectToTransformTimed>();
        exit.gameObjectToMove = card;
        exit.transformLocation = away;
        exit.timeToMove = 0.2f;
        exit.enabled = false;
        return exit;
    }

    // The tip card as the overworld canvas keeps it (inactive), with its OK button.
    public static UIOverworldTips TipCard(out Button ok)
    {
        GameObject card = Inactive("TipCard");
        UIOverworldTips tips = card.AddComponent<UIOverworldTips>();
        tips.img_tipGiver = Child<Image>(card, "giver");
        tips.txt_tipGiverName = Child<Text>(card, "giverName");
        tips.txt_title = Child<Text>(card, "title");
        tips.txt_title_extra = Child<Text>(card, "title2");
        tips.txt_tipText = Child<Text>(card, "tip");
        tips.image_big = Child<Image>(card, "big");
        tips.iconContainer = Obj(card, "iconContainer");
        tips.image_icon = Child<Image>(tips.iconContainer, "icon");
        tips.image_bigCharacter = Child<Image>(card, "bigCharacter");
        tips.exitAnimation = ExitAnimation(card);
        ok = Child<Button>(card, "btn_ok");
        ok.onClick.AddListener(tips.Confirm);
        return tips;
    }

    // The map's interaction, with its two canvases: the dog-equip screen (UIDogEquipOverworld),
    // whose Cancel (GlobalEvents) plays its exit and closes it, and the van-upgrade canvas.
    public static OverworldInteraction Interaction() => Make<OverworldInteraction>("OverworldInteraction", i =>
    {
        i.equipCanvas = Inactive("EquipCanvas");
        UIDogEquipOverworld equip = i.equipCanvas.AddComponent<UIDogEquipOverworld>();
        equip.img_playerImage = Child<Image>(i.equipCanvas, "player");
        equip.img_bg = Child<Image>(i.equipCanvas, "bg");
        equip.messageContainer = Obj(i.equipCanvas, "message");
        i.equipCanvas.AddComponent<GlobalEvents>().CancelButtonEvent.AddListener(equip.Exit);
        i.upgradeCanvas = Inactive("UpgradeCanvas");
    });

    // The level preview, closed: its panel with the level info, and the equip lists (LevelPreviewTests)
    // that stay closed here.
    public static UI_OverworldLevelPreview Preview()
    {
        GameObject panel = Inactive("InfoPanel");
        UI_OverworldLevelPreview_equipHandler equip = Inactive("EquipLists").AddComponent<UI_OverworldLevelPreview_equipHandler>();
        return Make<UI_OverworldLevelPreview>("LevelPreview", p =>
        {
            p.infoPanel = panel.transform;
            p.levelInfo = LevelInfo(panel);
            p.equipHandler = equip;
        });
    }

    // The van with its four facing graphics, a kinematic body and its trigger (off until it moves).
    public static OverworldGridMovement Van() => Make<OverworldGridMovement>("Van", v =>
    {
        v.graphic_up = Inactive("up");
        v.graphic_down = Inactive("down");
        v.graphic_left = Inactive("left");
        v.graphic_right = Inactive("right");
        BoxCollider trigger = v.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.enabled = false;
        Rigidbody body = v.gameObject.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.useGravity = false;
    });

    // The level info in the preview's panel: its sections (with "ObjectivesSection" if asked), the
    // level's name and descriptions.
    public static UI_OverworldLevelPreview_levelInfo LevelInfo(GameObject panel, bool objectivesSection = false)
    {
        UI_OverworldLevelPreview_levelInfo info = Child<UI_OverworldLevelPreview_levelInfo>(panel, "LevelInfo");
        foreach (string f in new[] { "loading_preview", "loading_fade", "defenseMissionPreview", "attackMissionPreview", "firewall_vital",
                     "ObjectivesSection", "objectives_container", "stars_container", "levelUp_container", "dogTrapped_container",
                     "dogRescued_container", "questContainer" })
            if (objectivesSection || f != "ObjectivesSection")
                typeof(UI_OverworldLevelPreview_levelInfo).GetField(f).SetValue(info, Obj(panel, f));
        info.txt_levelName = Child<Text>(panel, "levelName");
        info.txt_levelDescription = Child<Text>(panel, "levelDescription");
        info.txt_extraDescription = Child<Text>(panel, "extraDescription");
        return info;
    }
}
