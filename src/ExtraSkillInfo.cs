using UnityEngine;

/// <summary>
/// One extra skill of ExtraSkillsDatabase (repair, scavenge...): the object it spawns and its
/// costs. Texts are TextDatabase IDs. A one-time skill spends scrapCost and staminaCost when it
/// starts (a staminaCost of -1 spends all stamina); a channeled one also spends the per-second
/// costs.
/// </summary>
[System.Serializable]
public class ExtraSkillInfo
{
    public ExtraSkillId skillId;
    [Tooltip("Spawned under the actor when the skill starts")]
    public GameObject skillObject;

    [Header("Texts")]
    public string name;
    [TextArea]
    public string description;
    public Sprite icon;

    [Header("Costs")]
    public int scrapCost;
    public float scrapCostPerSec;
    public float staminaCost;
    public float staminaCostPerSec;
    public float cooldownInSecs;
}
