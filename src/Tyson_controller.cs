/*
 * Runs a two-armed boss whose HP is the sum of its arms' HP, recomputed every fixed step.
 * CreateAttackOrder shuffles a weighted pool of attack codes 1 to 5 into attackOrder. FixedUpdate
 * waits until both arms are ready and the lightning object is inactive, counts down
 * timeBetweenAttacks while stepping the big icon toward the next code, and then calls
 * ExecuteNextAttack. Attacks clear the ready flags and turn on arm gravity; once an arm is back in
 * a normal, actionable state it is eased to its resting position and marked ready again. A missing
 * arm counts as ready, and attacks that need both arms fall back to one-arm variants.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tyson_controller : MonoBehaviour
{
    public Actor actor;

    [Header("Screen")]
    public SpriteRenderer screenSpriteRenderer;

    [Header("Arms")]
    public ActorCharacterBehaviour leftArmCharacterBehaviour;
    public GameObject leftForwardShadow;
    public GameObject leftSideShadow;
    private Rigidbody leftArmRigidBody;
    public Vector3 leftArmRestingPosition;
    public GameObject leftArmResetEffect;

    public ActorCharacterBehaviour rightArmCharacterBehaviour;
    public GameObject rightForwardShadow;
    public GameObject rightSideShadow;
    private Rigidbody rightArmRigidBody;
    public Vector3 rightArmRestingPosition;
    public GameObject rightArmResetEffect;

    public float returnToRestTime;
    public EaseTransition returnEasing;
    private float leftReturnToRestTimeCounter;
    private float rightReturnToRestTimeCounter;

    private bool returnLeftArmToRest;
    private bool returnRightArmToRest;
    private Vector3 leftStartPos;
    private Vector3 rightStartPos;

    private bool leftArmReady;
    private bool rightArmReady;

    [Header("Other Attacks")]
    public GameObject lightningSummonObject;

    [Header("Attack options")]
    public int chanceSummonBasics;
    public int chanceSummonHeavies;
    public int chanceLightningAttack;
    public int chanceCrush;
    public int chanceSlam;
    public int chanceSwipe;

    public float timeBetweenAttacks;
    private float timeBetweenAttacksTimeCounter;

    /// <summary>
    /// Weighted pool holding one entry per point of chance; the shuffle empties it again.
    /// </summary>
    private List<int> freeAttacks;
    /// <summary>
    /// Shuffled attack codes, taken from the front: 1 summon basics, 2 lightning, 3 crush, 4 slam,
    /// 5 swipe.
    /// </summary>
    private List<int> attackOrder;

    [Header("Visual effects")]
    public SpriteRenderer bigIcon;
    public GameObject EffectWhileSelecting;
    public GameObject EffectOnSelect;
    public List<Sprite> unselectedAttackOrder;
    public List<Sprite> selectedAttackOrder;
    public float timePerChange;
    private float timePerChangeCounter;
    /// <summary>
    /// Icon position on a wheel of 1 to 5 that matches the attack codes; sprites are read at this
    /// index minus one.
    /// </summary>
    private int currentImageIndex = 3;

    /// <summary>
    /// Set by a crush; while a flag is set, that arm has its building flag cleared once its armor
    /// drops to 0.
    /// </summary>
    private bool checkCrushLeft;
    private bool checkCrushRight;

    void Start()
    {
        // The boss totals start from the arms, so both arm references must be set when Start runs.
        actor.MaxHP = leftArmCharacterBehaviour.actor.MaxHP + rightArmCharacterBehaviour.actor.MaxHP;
        actor.HP = leftArmCharacterBehaviour.actor.HP + rightArmCharacterBehaviour.actor.HP;

        leftArmRigidBody = leftArmCharacterBehaviour.GetComponent<Rigidbody>();
        rightArmRigidBody = rightArmCharacterBehaviour.GetComponent<Rigidbody>();

        freeAttacks = new List<int>();
        attackOrder = new List<int>();

        leftStartPos = leftArmCharacterBehaviour.transform.localPosition;
        rightStartPos = rightArmCharacterBehaviour.transform.localPosition;

        CreateAttackOrder();

        timeBetweenAttacksTimeCounter = timeBetweenAttacks;

        // The icon steps once every fifth of timePerChange.
        timePerChangeCounter = timePerChange * 0.2f;
    }

    private float currentHp;

    void FixedUpdate()
    {
        if (GeneralGameController.instance.IsPaused() ||
        GeneralGameController.instance.IsPseudoPaused() ||
        GeneralGameController.instance.IsRealTimePause())
        {
            return;
        }

        if (actor.HP > 0)
        {
            // Arms whose references are null add nothing, so the boss HP falls as arms are lost.
            currentHp = 0;

            if (leftArmCharacterBehaviour != null)
            {
                currentHp += leftArmCharacterBehaviour.actor.HP;

                // An arm with no current attack is forced into its normal state every step, which
                // lets the return-to-rest check below pick it up.
                if (leftArmCharacterBehaviour.currentAttack == null)
                {
                    leftArmCharacterBehaviour.actor.SetState(Global.ActorStates.state_normal);
                }
            }

            if (rightArmCharacterBehaviour != null)
            {
                currentHp += rightArmCharacterBehaviour.actor.HP;

                if (rightArmCharacterBehaviour.currentAttack == null)
                {
                    rightArmCharacterBehaviour.actor.SetState(Global.ActorStates.state_normal);
                }
            }

            actor.HP = currentHp;

            // DeathEffect runs on the step the summed HP reaches 0; after that, the HP check above
            // skips everything while actor.HP is at or below 0.
            if (actor.HP <= 0)
            {
                actor.DeathEffect();
                return;
            }

            // Attacks start only when both arms are parked and any lightning summon has finished,
            // meaning its object is no longer active.
            if (leftArmReady && rightArmReady && !lightningSummonObject.activeInHierarchy)
            {
                // When the countdown ends the next attack fires, if one is queued, and the
                // countdown restarts.
                if (timeBetweenAttacksTimeCounter <= 0)
                {
                    if (attackOrder.Count > 0)
                    {
                        ExecuteNextAttack();
                    }

                    timeBetweenAttacksTimeCounter = timeBetweenAttacks;
                }
                else
                {
                    // Inside FixedUpdate Unity reports the fixed step through Time.deltaTime, so
                    // this and the icon timer count in fixed steps.
                    timeBetweenAttacksTimeCounter -= Time.deltaTime;

                    // The icon only moves while the order holds an attack, since the order can
                    // stay empty after a refill.
                    if (attackOrder.Count > 0 && currentImageIndex != attackOrder[0])
                    {
                        // While the icon is off the next code, it moves one slot per change
                        // interval with the selecting effect shown.
                        if (timePerChangeCounter <= 0)
                        {
                            EffectWhileSelecting.SetActive(true);
                            ReachSelectedAttack();
                            timePerChangeCounter = timePerChange * 0.2f;
                        }
                    }
                    else if (attackOrder.Count > 0 && timePerChangeCounter <= 0)
                    {
                        // Once the icon matches the next code, its selected sprite is shown and
                        // the select effect is switched on.
                        EffectWhileSelecting.SetActive(false);
                        bigIcon.sprite = selectedAttackOrder[currentImageIndex - 1];
                        timePerChangeCounter = timePerChange * 0.2f;

                        if (!EffectOnSelect.activeInHierarchy)
                        {
                            EffectOnSelect.SetActive(true);
                        }
                    }

                    timePerChangeCounter -= Time.deltaTime;
                }
            }
            else
            {
                // This branch runs while at least one arm is still busy, and it handles each arm
                // separately.
                if (leftArmCharacterBehaviour != null)
                {
                    if (returnLeftArmToRest)
                    {
                        leftReturnToRestTimeCounter += Time.deltaTime;

                        // The timer drives the eased move, and on arrival the arm becomes ready
                        // and its shadows are hidden.
                        if (ReturnToRestingPlace(leftArmCharacterBehaviour.gameObject, leftStartPos, leftArmRestingPosition, leftReturnToRestTimeCounter))
                        {
                            leftArmReady = true;

                            returnLeftArmToRest = false;

                            leftForwardShadow.SetActive(false);
                            leftSideShadow.SetActive(false);
                            leftArmResetEffect.SetActive(false);

                            KeepLeftArmUp();
                        }
                    }

                    // A return starts only after the arm's attack has left it normal and
                    // actionable, and only once per return.
                    if (leftArmCharacterBehaviour.actor.currentState == Global.ActorStates.state_normal && leftArmCharacterBehaviour.actor.activable_frame && !leftArmReady)
                    {
                        if (!returnLeftArmToRest)
                            ReturnLeftArmToResting();
                    }

                    // Ready arms have gravity turned off every step so they hang at rest.
                    if (leftArmReady)
                    {
                        KeepLeftArmUp();
                    }
                }
                else
                {
                    // A missing arm counts as ready so the remaining arm can unlock attacks alone.
                    leftArmReady = true;
                }

                if (rightArmCharacterBehaviour != null)
                {
                    if (returnRightArmToRest)
                    {
                        rightReturnToRestTimeCounter += Time.deltaTime;

                        if (ReturnToRestingPlace(rightArmCharacterBehaviour.gameObject, rightStartPos, rightArmRestingPosition, rightReturnToRestTimeCounter))
                        {
                            rightArmReady = true;

                            returnRightArmToRest = false;

                            rightForwardShadow.SetActive(false);
                            rightSideShadow.SetActive(false);
                            rightArmResetEffect.SetActive(false);

                            KeepRightArmUp();
                        }
                    }

                    // Mirrors the left arm's return sequence.
                    if (rightArmCharacterBehaviour.actor.currentState == Global.ActorStates.state_normal && rightArmCharacterBehaviour.actor.activable_frame && !rightArmReady)
                    {
                        if (!returnRightArmToRest)
                            ReturnRightArmToResting();
                    }

                    if (rightArmReady)
                    {
                        KeepRightArmUp();
                    }
                }
                else
                {
                    rightArmReady = true;
                }
            }

            // When armor reaches 0 after a crush, the crush's building state ends on that arm;
            // clearing the flag makes this run once.
            if (checkCrushLeft && leftArmCharacterBehaviour.actor.hurtbox.armor <= 0)
            {
                checkCrushLeft = false;
                leftArmCharacterBehaviour.actor.building = false;
            }

            if (checkCrushRight && rightArmCharacterBehaviour.actor.hurtbox.armor <= 0)
            {
                checkCrushRight = false;
                rightArmCharacterBehaviour.actor.building = false;
            }
        }
    }

    /// <summary>
    /// Starts an eased return from where the arm stands now, with gravity off, building on, the
    /// timer reset and the reset effect shown.
    /// </summary>
    public void ReturnLeftArmToResting()
    {
        leftStartPos = leftArmCharacterBehaviour.transform.localPosition;

        leftArmRigidBody.useGravity = false;
        leftArmCharacterBehaviour.actor.building = true;

        returnLeftArmToRest = true;
        leftReturnToRestTimeCounter = 0;

        leftStartPos = leftArmCharacterBehaviour.transform.localPosition;

        leftArmResetEffect.SetActive(true);
    }

    /// <summary>
    /// Called every step while the arm is ready, which keeps it from falling.
    /// </summary>
    void KeepLeftArmUp()
    {
        leftArmRigidBody.useGravity = false;

        leftArmResetEffect.SetActive(true);
    }

    public void ReturnRightArmToResting()
    {
        rightStartPos = rightArmCharacterBehaviour.transform.localPosition;

        rightArmRigidBody.useGravity = false;
        rightArmCharacterBehaviour.actor.building = true;

        returnRightArmToRest = true;
        rightReturnToRestTimeCounter = 0;

        rightStartPos = rightArmCharacterBehaviour.transform.localPosition;

        rightArmResetEffect.SetActive(true);
    }

    void KeepRightArmUp()
    {
        rightArmRigidBody.useGravity = false;

        rightArmResetEffect.SetActive(true);
    }



    /// <summary>
    /// Example: returnToRestTime 2 and a timer of 1 give a raw fraction of 0.5 before easing.
    /// Vector3.Lerp clamps its fraction to 0..1, and once the timer reaches the full time the arm
    /// snaps to the destination and true is returned.
    /// </summary>
    bool ReturnToRestingPlace(GameObject gameObject, Vector3 originalPos, Vector3 destination, float currentTimer)
    {
        float percent = currentTimer / returnToRestTime;
        percent = Easing.Ease(percent, returnEasing);

        gameObject.transform.localPosition = Vector3.Lerp(originalPos, destination, percent);

        if (currentTimer >= returnToRestTime)
        {
            gameObject.transform.localPosition = destination;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Example: chanceSummonBasics 2 and chanceSlam 1, with the other chances 0, give the pool 1,
    /// 1, 4, and the order becomes a random permutation of it.
    /// </summary>
    void CreateAttackOrder()
    {
        freeAttacks.Clear();

        for (int i = 0; i < chanceSummonBasics; i++)
        {
            freeAttacks.Add(1);
        }

        for (int i = 0; i < chanceLightningAttack; i++)
        {
            freeAttacks.Add(2);
        }

        // Crush entries go into the pool only while both arms exist.
        if (leftArmCharacterBehaviour != null && rightArmCharacterBehaviour != null)
        {
            for (int i = 0; i < chanceCrush; i++)
            {
                freeAttacks.Add(3);
            }
        }

        for (int i = 0; i < chanceSlam; i++)
        {
            freeAttacks.Add(4);
        }

        for (int i = 0; i < chanceSwipe; i++)
        {
            freeAttacks.Add(5);
        }

        int index = 0;

        attackOrder.Clear();

        // Random.Range with int bounds excludes the maximum, so every draw is a valid index;
        // drawing without replacement shuffles the whole pool.
        while (freeAttacks.Count > 0)
        {
            index = Random.Range(0, freeAttacks.Count);
            attackOrder.Add(freeAttacks[index]);
            freeAttacks.RemoveAt(index);
        }
    }

    /// <summary>
    /// Clears both ready flags and snaps existing arms to their resting positions with zero
    /// velocity. It then dispatches on the first code, removes that code and refills the order once
    /// it runs out.
    /// </summary>
    void ExecuteNextAttack()
    {
        leftArmReady = false;
        rightArmReady = false;

        checkCrushLeft = false;
        checkCrushRight = false;

        if (leftArmCharacterBehaviour != null)
        {
            leftArmCharacterBehaviour.actor.building = true;
            leftArmCharacterBehaviour.transform.localPosition = leftArmRestingPosition;
            leftArmRigidBody.velocity = Vector3.zero;
        }

        if (rightArmCharacterBehaviour != null)
        {
            rightArmCharacterBehaviour.actor.building = true;
            rightArmCharacterBehaviour.transform.localPosition = rightArmRestingPosition;
            rightArmRigidBody.velocity = Vector3.zero;
        }

        switch (attackOrder[0])
        {
            case 1:
                ExecuteSummonBasics();
                break;

            case 2:
                ExecuteLightningAttack();
                break;

            // A crush queued while both arms existed but launched after one was lost becomes a
            // swipe, and the icon shows the last selected sprite.
            case 3:
                if (leftArmCharacterBehaviour != null && rightArmCharacterBehaviour != null)
                {
                    ExecuteCrush();
                }
                else
                {
                    ExecuteSwipe();
                    bigIcon.sprite = selectedAttackOrder[selectedAttackOrder.Count - 1];
                }
                break;

            case 4:
                ExecuteSlam();
                break;

            case 5:
                ExecuteSwipe();
                break;
        }

        attackOrder.RemoveAt(0);

        if (attackOrder.Count <= 0)
        {
            // The refill happens at once, so the icon can start moving toward the new order's
            // first code during the next countdown.
            CreateAttackOrder();
        }
    }

    /// <summary>
    /// Both arms throw a basic attack with gravity on and their forward shadows shown.
    /// </summary>
    void ExecuteSummonBasics()
    {
        if (leftArmCharacterBehaviour != null)
        {
            leftArmCharacterBehaviour.ExecuteBasicAttack();
            leftForwardShadow.SetActive(true);
        }

        if (rightArmCharacterBehaviour != null)
        {
            rightArmCharacterBehaviour.ExecuteBasicAttack();
            rightForwardShadow.SetActive(true);
        }

        if (leftArmRigidBody != null)
        {
            leftArmRigidBody.useGravity = true;
        }

        if (rightArmRigidBody != null)
        {
            rightArmRigidBody.useGravity = true;
        }
    }

    /// <summary>
    /// A coin flip picks one arm for a strong attack and the other for a tilt-down attack; a lone
    /// arm uses its strong attack. Gravity is enabled afterwards.
    /// </summary>
    void ExecuteSummonHeavies()
    {
        if (leftArmCharacterBehaviour != null && rightArmCharacterBehaviour != null)
        {
            if (Random.Range(0, 1f) > 0.5f)
            {
                leftArmCharacterBehaviour.ExecuteStrongAttack(false, false);
                rightArmCharacterBehaviour.ExecuteTiltDownAttack();
            }
            else
            {
                leftArmCharacterBehaviour.ExecuteTiltDownAttack();
                rightArmCharacterBehaviour.ExecuteStrongAttack(false, false);
            }
        }
        else
        {
            if (leftArmCharacterBehaviour != null)
            {
                leftArmCharacterBehaviour.ExecuteStrongAttack(false, false);
            }

            if (rightArmCharacterBehaviour != null)
            {
                rightArmCharacterBehaviour.ExecuteStrongAttack(false, false);
            }
        }

        if (leftArmRigidBody != null)
        {
            leftArmRigidBody.useGravity = true;
        }

        if (rightArmRigidBody != null)
        {
            rightArmRigidBody.useGravity = true;
        }
    }

    /// <summary>
    /// Lightning leaves both arms parked and ready, so the next attack waits only for the lightning
    /// object to deactivate.
    /// </summary>
    void ExecuteLightningAttack()
    {
        lightningSummonObject.SetActive(true);

        if (leftArmCharacterBehaviour != null)
        {
            leftArmRigidBody.useGravity = false;
            leftArmReady = true;
            leftArmCharacterBehaviour.transform.localPosition = leftArmRestingPosition;
            leftArmRigidBody.velocity = Vector3.zero;
        }

        if (rightArmCharacterBehaviour != null)
        {
            rightArmRigidBody.useGravity = false;
            rightArmReady = true;
            rightArmCharacterBehaviour.transform.localPosition = rightArmRestingPosition;
            rightArmRigidBody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Flags both arms for the armor check in FixedUpdate before each starts its third special.
    /// </summary>
    void ExecuteCrush()
    {
        checkCrushLeft = true;
        checkCrushRight = true;

        if (leftArmCharacterBehaviour != null)
        {
            leftArmCharacterBehaviour.ExecuteSpecial3(false, false);
            leftSideShadow.SetActive(true);
        }

        if (rightArmCharacterBehaviour != null)
        {
            rightArmCharacterBehaviour.ExecuteSpecial3(false, false);
            rightSideShadow.SetActive(true);
        }

        if (leftArmRigidBody != null)
        {
            leftArmRigidBody.useGravity = true;
        }

        if (rightArmRigidBody != null)
        {
            rightArmRigidBody.useGravity = true;
        }
    }

    /// <summary>
    /// Both arms slam with a strong tilt-down, while a lone arm uses its second special instead.
    /// </summary>
    public void ExecuteSlam()
    {
        if (leftArmCharacterBehaviour != null && rightArmCharacterBehaviour != null)
        {
            leftArmCharacterBehaviour.ExecuteTiltDownStrong();
            rightArmCharacterBehaviour.ExecuteTiltDownStrong();

            leftForwardShadow.SetActive(true);
            rightForwardShadow.SetActive(true);
        }
        else
        {
            if (leftArmCharacterBehaviour != null)
            {
                leftArmCharacterBehaviour.ExecuteSpecial2(false, false);

                leftForwardShadow.SetActive(true);
            }

            if (rightArmCharacterBehaviour != null)
            {
                rightArmCharacterBehaviour.ExecuteSpecial2(false, false);

                rightForwardShadow.SetActive(true);
            }
        }

        if (leftArmRigidBody != null)
        {
            leftArmRigidBody.useGravity = true;
        }

        if (rightArmRigidBody != null)
        {
            rightArmRigidBody.useGravity = true;
        }
    }

    public void ExecuteSwipe()
    {
        if (leftArmCharacterBehaviour != null && rightArmCharacterBehaviour != null)
        {
            // Random.Range(0, 1f) > 0.5 sends about half the swipes to the left arm; only the
            // chosen arm gets gravity and a shadow.
            if (Random.Range(0, 1f) > 0.5f)
            {
                leftArmCharacterBehaviour.ExecuteTiltSideAttack(false, false);

                if (leftArmRigidBody != null)
                {
                    leftArmRigidBody.useGravity = true;
                }

                leftForwardShadow.SetActive(true);
            }
            else
            {
                rightArmCharacterBehaviour.ExecuteTiltSideAttack(false, false);

                if (rightArmRigidBody != null)
                {
                    rightArmRigidBody.useGravity = true;
                }

                rightForwardShadow.SetActive(true);
            }
        }
        else
        {
            if (leftArmCharacterBehaviour != null)
            {
                leftArmCharacterBehaviour.ExecuteTiltSideAttack(false, false);

                if (leftArmRigidBody != null)
                {
                    leftArmRigidBody.useGravity = true;
                }

                leftForwardShadow.SetActive(true);
            }

            if (rightArmCharacterBehaviour != null)
            {
                rightArmCharacterBehaviour.ExecuteTiltSideAttack(false, false);

                if (rightArmRigidBody != null)
                {
                    rightArmRigidBody.useGravity = true;
                }

                rightForwardShadow.SetActive(true);
            }
        }
    }



    /// <summary>
    /// Moves the icon one slot toward attackOrder[0] around the wheel of 1 to 5, going the shorter
    /// way; the caller makes sure the order is non-empty.
    /// </summary>
    public void ReachSelectedAttack()
    {
        int targetImageIndex = attackOrder[0];

        int max = 5;
        int diff = currentImageIndex - targetImageIndex;
        int dir = 0;

        if (diff < 0)
        {
            dir = 1;
        }

        // A gap of 3 or more means going around the wrap is shorter. Example: current 1 and target
        // 5 give diff -4, so dir is -1, the index hits 0 and wraps to 5.
        if (diff <= -3)
        {
            dir = -1;
        }

        if (diff > 0)
        {
            dir = -1;
        }

        // Example: current 5 and target 1 give diff 4, so dir is +1, the index reaches 6 and wraps
        // to 1.
        if (diff >= 3)
        {
            dir = 1;
        }

        currentImageIndex += dir;

        if (currentImageIndex <= 0)
        {
            currentImageIndex = max;
        }

        if (currentImageIndex > max)
        {
            currentImageIndex = 1;
        }

        // Both sprite lists need at least five entries for these lookups.
        bigIcon.sprite = unselectedAttackOrder[currentImageIndex - 1];
    }
}
