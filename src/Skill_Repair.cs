/*
 * Heals the tower standing in the caster's grid cell as a channeled skill progresses, keeping the
 * channel's progress equal to the tower's health fraction. Start finds the tower, and Update and
 * LateUpdate break the channel when there is none. LateUpdate turns each frame's progress into HP
 * and finishes the channel when the tower is full; disabling starts the skill's cooldown.
 */
using UnityEngine;

public class Skill_Repair : MonoBehaviour
{
    public ExtraSkillId id;

    private Actor actor;
    public ChannelingSkill channeling;

    private Actor towerActor;
    private float prevPercent;
    private float currentPercent;

    private float percentToHeal;

    private void Start()
    {
        actor = GetComponentInParent<Actor>();

        if (ConstructionGrid.instance != null)
        {
            towerActor = ConstructionGrid.instance.GetTowerActorInGrid(actor.gridCoords);

            if (towerActor != null)
            {
                currentPercent = towerActor.HP / towerActor.MaxHP;
                channeling.SetPercent(currentPercent);
                prevPercent = currentPercent;
            }
        }
        else
        {
            // Without a grid there is no tower to find, so the channel is broken at once.
            channeling.BreakSkill();
        }
    }

    private void Update()
    {
        if (towerActor == null)
        {
            channeling.BreakSkill();
        }
    }

    private void LateUpdate()
    {
        if (towerActor == null)
        {
            channeling.BreakSkill();
            return;
        }

        // Heals only the progress made since the last frame: going from 0.5 to 0.55 with MaxHP 200
        // adds 10 HP. Setting the percent back to the real health fraction afterwards makes damage
        // taken mid-channel show up as lost progress.
        percentToHeal = (channeling.channelingPercent - prevPercent);
        towerActor.AddHP(percentToHeal * towerActor.MaxHP);
        currentPercent = towerActor.HP / towerActor.MaxHP;
        channeling.SetPercent(currentPercent);
        prevPercent = currentPercent;

        if (towerActor.HP >= towerActor.MaxHP)
        {
            channeling.FinishSKill();
        }
    }

    private void OnDisable()
    {
        if (ExtraSkillsUI.instance != null)
            ExtraSkillsUI.instance.SetCooldown(id);
    }
}
