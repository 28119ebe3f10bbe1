using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// Pieces of the overworld map scene, as the map holds them.
public static class OverworldScene
{
    // The map's UI: the prompts (hidden until the van stops somewhere) and the star and treat counts.
    public static UIOverworld OverworldUI() => Make<UIOverworld>("UIOverworld", u =>
    {
        u.campPrompt = Inactive("camp");
        u.enterPrompt = Inactive("enter");
        u.legend = Inactive("legend");
        u.dogsEquip = Inactive("dogsEquip");
        u.txt_stars = Child<Text>(u.gameObject, "stars");
        u.txt_treats = Child<Text>(u.gameObject, "treats");
    });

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
