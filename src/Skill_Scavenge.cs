/*
 * Drops scrap in steps while a channeled scavenge runs and a final amount when it completes. After
 * that it keeps finishing the skill each frame, and it starts the skill's UI cooldown when
 * disabled.
 */
using UnityEngine;

public class Skill_Scavenge : MonoBehaviour
{
    public ExtraSkillId id;

    public ChannelingSkill channeling;

    public Vector2 scrapEveryPercent;
    public int scrapToScavengeOnComplete;

    float lastPayment;

    bool completed;

    void Update()
    {
        if (completed)
        {
            channeling.FinishSKill();
        }

        if(scrapEveryPercent.y > 0f && !completed)
        {
            // Pays scrapEveryPercent.x each time progress has gained more than .y since the last
            // payment, so a .y of 0.25 pays about every quarter of the channel.
            if(channeling.channelingPercent - lastPayment > scrapEveryPercent.y)
            {
                lastPayment = channeling.channelingPercent;
                LootController.instance.DropScrap((int)scrapEveryPercent.x, transform.position);
            }
        }

        if(channeling.channelingPercent >= 1f && !completed)
        {
            LootController.instance.DropScrap(scrapToScavengeOnComplete, transform.position);
            completed = true;
        }
    }

    private void OnDisable()
    {
        if(ExtraSkillsUI.instance != null)
        {
            ExtraSkillsUI.instance.SetCooldown(id);
        }
    }
}
