/*
 * Runs a channeled revive of one actor by another. SetActorsInteraction must be called first to
 * supply the reviver, the downed actor and the trigger; it also places the revive light and turns
 * the reviver toward the target. Each physics step breaks the channel if the reviver has died. It
 * then either fills the light or, when no channel is running, reactivates the trigger's objects
 * and cuts the light. LateUpdate completes the revive once progress reaches 1.
 */
using UnityEngine;

public class Skill_Revive : MonoBehaviour
{
    Actor aliveActor;
    Actor deadActor;

    ReviveInteraction interactionTrigger;

    public ChannelingSkill channeling;

    public EffectReviveLight reviveLightPrefab;
    EffectReviveLight reviveLightTracker;

    [Range(0f, 1f)]
    public float reviveLifePercent;

    private void Awake()
    {
        if (reviveLightPrefab != null)
        {
            reviveLightTracker = GameObject.Instantiate(reviveLightPrefab);
        }
    }

    public void SetActorsInteraction(Actor aliveActor, Actor deadActor, ReviveInteraction interactionTrigger)
    {
        this.aliveActor = aliveActor;
        this.deadActor = deadActor;

        this.interactionTrigger = interactionTrigger;

        if (reviveLightTracker != null)
        {
            reviveLightTracker.transform.position = deadActor.transform.position;
        }

        aliveActor.GetComponent<ActorCharacterBehaviour>().FacePoint(deadActor.transform.position);
    }

    private void FixedUpdate()
    {
        if (aliveActor.HP <= 0f || aliveActor.state_dead)
        {
            channeling.BreakSkill();
        }

        if (!channeling.channeling)
        {
            for (int i = 0; i < interactionTrigger.stuffToDeactivate.Length; i++)
            {
                if (interactionTrigger.stuffToDeactivate[i] != null)
                {
                    interactionTrigger.stuffToDeactivate[i].SetActive(true);
                }
            }

            if (reviveLightTracker != null)
            {
                reviveLightTracker.Cutoff();
            }
        }
        else
        {
            //play things
            if (reviveLightTracker != null)
            {
                reviveLightTracker.SetFillPercent(channeling.channelingPercent);
            }
        }
    }

    private void LateUpdate()
    {
        // Checked again with an early return, so a reviver that dies this frame cannot still
        // complete the revive.
        if (aliveActor.HP <= 0f || aliveActor.state_dead)
        {
            channeling.BreakSkill();
            return;
        }

        // On completion, the target comes back with reviveLifePercent (0 to 1) of its life, and
        // the trigger object is destroyed before the skill is finished.
        if(channeling.channelingPercent >= 1f)
        {
            //get dead actor back to life
            deadActor.Revive(reviveLifePercent);

            deadActor.animationHandler.PlayStandup();

            GameObject.Destroy(interactionTrigger.gameObject);

            channeling.FinishSKill();
        }
    }
}
