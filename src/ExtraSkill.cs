/*
 * Holds an empty ExtraSkill behaviour and ChannelingSkill, a skill object that builds up a
 * channeling percent while the player keeps it going. FixedUpdate adds naturalPercentPerTic at a
 * fixed tic rate, and Update adds boostingPercent for each tapped boost button. Both go through
 * PayForPercent, which charges scrap or stamina and stops channeling when either runs short.
 * Reaching a full percent can finish the skill. After channeling stops, the next FixedUpdate calls
 * BreakSkill to hand control back to the actor and destroy the object, and OnDestroy makes sure
 * that hand-back happens.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtraSkill : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}

public class ChannelingSkill : MonoBehaviour
{
    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private PlayerInput playerInput;

    public bool channeling = true;

    public float channelingPercent;
    public bool finishChannelingAtMax = true;

    public GameObject AttachAtFinish;
    public GameObject AttachAtDestroyed;

    public int afterCastDelayFrames = 1;

    /// <summary>
    /// The x component is the amount charged and y is how far the percent must pass the last paid
    /// mark before a charge; an x of 0 or less turns the charge off.
    /// </summary>
    [Header("Cost")]
    public Vector2 scrapPerPercent;
    public Vector2 staminaPerPercent;
    /// <summary>
    /// Percent already paid for; charges are judged against this mark, not against the current
    /// percent.
    /// </summary>
    private float lastPaidPercent;

    [Header("Rate")]
    public float ticsPerSecond;
    private float secondsPerTic;
    private float secondsPerTicCounter;
    [Range(0, 1)]
    public float naturalPercentPerTic;
    [Range(0, 1)]
    public float boostingPercent;

    [Header("Controls")]
    [Tooltip("Buttons to hold to maintain channeling, uses OR logic")]
    public List<CommandButtons> holdButtons;
    [Tooltip("Buttons to hold to boost faster channeling, uses OR logic")]
    public List<CommandButtons> boostingButtons;
    [Tooltip("Buttons to hold to cancel channeling, uses OR logic")]
    public List<CommandButtons> cancelButtons;

    [Header("Editor")]
    public UI_channelingBar channelingBar;

    private bool breakSkill;

    private void Awake()
    {
        actor = GetComponentInParent<Actor>();
        characterBehaviour = GetComponentInParent<ActorCharacterBehaviour>();
        playerInput = GetComponentInParent<PlayerInput>();

        // Example: ticsPerSecond 10 gives 0.1 s per tic; a value of 0 gives infinity, so the
        // natural tic never fires.
        secondsPerTic = 1f / ticsPerSecond;

        // Awake uses channelingBar directly, so it has to be assigned before the object wakes.
        channelingBar.actorToFollow = transform;
    }

    public void SetPercent(float percent)
    {
        channelingPercent = percent;
        channelingBar.SetFillBarPercent(percent);
    }


    // Update is called once per frame
    void Update()
    {
        if (channeling == false)
        {
            return;
        }

        if (playerInput != null)
        {
            if (holdButtons.Count > 0)
            {
                // Channeling stops as soon as any listed hold button is missing from the newest
                // buffer frame; an empty list requires nothing to be held.
                for (int i = 0; i < holdButtons.Count; i++)
                {
                    if (InputBuffer.instance.buffers[playerInput.playerId][0].buttons.Contains(holdButtons[i]) == false)
                    {
                        channeling = false;
                        break;
                    }
                }
            }

            if (channeling == false)
            {
                return;
            }

            if (boostingButtons.Count > 0)
            {
                // Each tapped boost button pays boostingPercent separately, so two tapped at once
                // boost twice.
                for (int i = 0; i < boostingButtons.Count; i++)
                {
                    if (InputBuffer.instance.buffers[playerInput.playerId][0].tapButtons.Contains(boostingButtons[i]))
                    {
                        PayForPercent(boostingPercent);
                    }
                }
            }

            if (cancelButtons.Count > 0)
            {
                for (int i = 0; i < cancelButtons.Count; i++)
                {
                    if (InputBuffer.instance.buffers[playerInput.playerId][0].tapButtons.Contains(cancelButtons[i]))
                    {
                        channeling = false;
                        return;
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // This runs before the hit and death check, so a skill stopped by hitstun or death is
        // broken on the following fixed step.
        if (channeling == false)
        {
            BreakSkill();
        }

        if (actor.hitStun > 0 || actor.HP <= 0)
        {
            channeling = false;
        }

        if (channeling)
        {
            actor.activable_frame = false;

            secondsPerTicCounter += Time.fixedDeltaTime;

            if (secondsPerTicCounter >= secondsPerTic)
            {
                // The counter resets to 0 rather than subtracting secondsPerTic, so leftover time
                // is dropped.
                secondsPerTicCounter = 0;
                PayForPercent(naturalPercentPerTic);
            }
        }
    }

    /// <summary>
    /// Example: percent 0.3, mark 0.2, step 0.1, scrapPerPercent (5, 0.1). Unpaid is 0.2, which
    /// passes 0.1, so the mark moves to 0.4 and 5 scrap is used if more than 5 is held.
    /// </summary>
    void PayForPercent(float percent)
    {
        bool cancel = false;

        float futurePercent = channelingPercent + percent;

        if (futurePercent > lastPaidPercent)
        {
            float unpaidPercent = futurePercent - lastPaidPercent;

            if (scrapPerPercent.x > 0 && unpaidPercent > scrapPerPercent.y)
            {
                lastPaidPercent = futurePercent;

                if (GameController.instance.GetScrap() > scrapPerPercent.x)
                {
                    GameController.instance.UseScrap((int)scrapPerPercent.x);
                }
                else
                {
                    cancel = true;
                }
            }

            if (staminaPerPercent.x > 0 && unpaidPercent > staminaPerPercent.y)
            {
                lastPaidPercent = futurePercent;

                if (actor.STA > staminaPerPercent.x)
                {
                    actor.ConsumeStamina(staminaPerPercent.x);
                }
                else
                {
                    cancel = true;
                }
            }
        }

        // A failed payment stops channeling without adding the step, and the mark stays where it
        // was moved.
        if (cancel)
        {
            channeling = false;
            return;
        }

        channelingPercent += percent;

        channelingBar.SetFillBarPercent(channelingPercent);

        if (channelingPercent >= 1)
        {
            if (finishChannelingAtMax)
            {
                FinishSKill();
            }
        }
    }

    public void BreakSkill()
    {
        breakSkill = true;

        actor.activable_frame = true;
        // afterCastDelayFrames goes to the actor as non-activable frames, which delays its next
        // action after the skill ends.
        actor.non_activableFrames = afterCastDelayFrames;

        Destroy(gameObject);
    }

    public void FinishSKill()
    {
        // The flag stops a finish from running twice or after the skill has already been broken.
        if (breakSkill == false)
        {
            if (AttachAtFinish != null)
            {
                Instantiate(AttachAtFinish, actor.transform);
            }

            BreakSkill();
        }
    }

    private void OnDestroy()
    {
        if (AttachAtDestroyed != null)
        {
            Instantiate(AttachAtDestroyed, actor.transform);
        }

        // An object destroyed some other way still restores the actor through BreakSkill;
        // AttachAtDestroyed spawns on every destroy, including after a finish.
        if (breakSkill == false)
        {
            BreakSkill();
        }
    }
}
