/*
 * Gives a character a shield, which is a child Actor, and handles losing it. While the shield is
 * held, each physics step mirrors it to the side the character faces. When the shield is grabbed,
 * dies or falls to 0 HP, FixedUpdate detaches it, clears blocking, cancels the current attack and
 * speeds the character up. Coroutines then swap the configured behaviours and objects, set the AI
 * flags and finally disable this component. PullOutShield creates a new shield from the prefab and
 * reverses those changes.
 */
using System.Collections;
using UnityEngine;

public class ShieldCarrier : MonoBehaviour
{
    private Actor actor;
    private ActorCharacterBehaviour characterBehaviour;
    private ActorCharacterAI characterAI;
    private CharacterAiStateManager characterAiStateManager;
    public Actor shield;

    public Actor shieldPrefab;

    public Transform pivotPoint;

    [Header("Behaviour")]
    public GameObject shieldBash;

    public GameObject shieldBlock;

    public MonoBehaviour[] activateBehaviourWhenUnshielded;
    public MonoBehaviour[] deactivateBehaviourWhenUnshielded;
    public GameObject[] activateGameObjectWhenUnshielded;
    public GameObject[] deactivateGameObjectWhenUnshielded;

    public bool runWhenUnshielded;

    public float unshielSpeedMultiplier = 1.5f;

    /// <summary>
    /// Pivot offset from the character captured in Initialize; its x is mirrored when the character
    /// faces left.
    /// </summary>
    private Vector3 originalShieldPos;

    private void Start()
    {
        Initialize();
    }

    private bool initialized;

    /// <summary>
    /// Caches sibling components and the pivot offset. PullOutShield also calls it so these exist
    /// before it uses them.
    /// </summary>
    private void Initialize()
    {
        if (!initialized)
        {
            actor = GetComponent<Actor>();
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
            characterAI = GetComponent<ActorCharacterAI>();
            characterAiStateManager = GetComponent<CharacterAiStateManager>();
            originalShieldPos = pivotPoint.position - transform.position;
        }
    }

    private void FixedUpdate()
    {
        if (shield != null)
        {
            // Any of these conditions frees the shield: it is unparented, its visual is shown and
            // its rigidbody may rotate again.
            if (shield.currentState == Global.ActorStates.state_grabbed || shield.currentState == Global.ActorStates.state_dead || shield.HP <= 0)
            {
                shield.transform.parent = null;
                shield.visualObject.SetActive(true);
                shield.GetComponent<Rigidbody>().freezeRotation = false;
                // HP is capped at 6 when the shield drops.
                if (shield.HP > 6)
                {
                    shield.HP = 6;
                }

                shield.HP5 = -10;

                shield.shield = false;
                shield = null;
                characterBehaviour.forceBlock = false;
                characterBehaviour.isBlocking = false;
                if (characterBehaviour.currentAttack != null)
                {
                    characterBehaviour.InterruptCurrentAttack();
                }

                characterBehaviour.currentAttack = null;
                characterBehaviour.currentAttackComp = null;
                // Speeds are multiplied here and divided again in PullOutShield, so a draw
                // followed by a loss returns them to their start. Example: with the default 1.5, a
                // walkSpeed of 2 becomes 3.
                characterBehaviour.walkSpeed *= unshielSpeedMultiplier;
                characterBehaviour.runSpeed *= unshielSpeedMultiplier;
                StartCoroutine(Unshielded());
            }
        }

        if (shield != null)
        {
            // If neither facing flag is set, the shield stays where it was.
            if (characterBehaviour.facingLeft)
            {
                shield.visualObject.transform.localScale = new Vector3(-1, 1, 1);
                shield.transform.localPosition = new Vector3(-originalShieldPos.x, originalShieldPos.y, originalShieldPos.z);
            }
            else if (characterBehaviour.facingRight)
            {
                shield.visualObject.transform.localScale = new Vector3(1, 1, 1);
                shield.transform.localPosition = new Vector3(originalShieldPos.x, originalShieldPos.y, originalShieldPos.z);
            }
        }

        // Both Update and FixedUpdate clear the block flags every step while there is no shield,
        // so blocking cannot stay on without one.
        if (shield == null)
        {
            characterBehaviour.forceBlock = false;
            characterBehaviour.isBlocking = false;
        }
    }

    private void Update()
    {
        if (shield == null)
        {
            characterBehaviour.forceBlock = false;
            characterBehaviour.isBlocking = false;
        }
    }

    /// <summary>
    /// Waits one physics step after detaching, then disables the deactivate lists and enables the
    /// activate lists.
    /// </summary>
    private IEnumerator Unshielded()
    {
        yield return new WaitForFixedUpdate();
        characterBehaviour.forceBlock = false;
        characterBehaviour.isBlocking = false;
        for (int i = 0; i < deactivateBehaviourWhenUnshielded.Length; i++)
        {
            deactivateBehaviourWhenUnshielded[i].enabled = false;
        }

        for (int i = 0; i < deactivateGameObjectWhenUnshielded.Length; i++)
        {
            deactivateGameObjectWhenUnshielded[i].SetActive(false);
        }

        for (int i = 0; i < activateBehaviourWhenUnshielded.Length; i++)
        {
            activateBehaviourWhenUnshielded[i].enabled = true;
        }

        for (int i = 0; i < activateGameObjectWhenUnshielded.Length; i++)
        {
            activateGameObjectWhenUnshielded[i].SetActive(true);
        }

        StartCoroutine(WaitOneFrame());
    }

    /// <summary>
    /// Two more physics steps pass before the attack is interrupted, the surprise reaction runs and
    /// the AI stops shielding (and runs away when runWhenUnshielded is set). Disabling the
    /// component then stops Update and FixedUpdate until PullOutShield turns it back on.
    /// </summary>
    private IEnumerator WaitOneFrame()
    {
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        characterBehaviour.InterruptCurrentAttack();
        characterBehaviour.ExecuteSurprise();
        if (characterAI != null)
        {
            characterAI.AI_shield = false;
            if (runWhenUnshielded)
            {
                characterAI.AI_runAway = true;
            }
        }

        if (characterAiStateManager != null)
        {
            characterAiStateManager.AI_shield = false;
            if (runWhenUnshielded)
            {
                characterAiStateManager.AI_charge = false;
                characterAiStateManager.AI_runAway = true;
            }
        }
        enabled = false;
    }

    /// <summary>
    /// Does nothing without a shield or an assigned attack object; ExecuteShieldBlock follows the
    /// same rule.
    /// </summary>
    public void ExecuteShieldBash()
    {
        if (shield != null && shieldBash != null)
        {
            characterBehaviour.ExecuteGenericAttack(shieldBash, false);
        }
    }

    public void ExecuteShieldBlock()
    {
        if (shield != null && shieldBlock != null)
        {
            characterBehaviour.ExecuteGenericAttack(shieldBlock, false);
        }
    }

    /// <summary>
    /// The new shield is created as a child of this character. Blocking is forced on, speeds are
    /// reduced, and each of the four lists is set to the opposite of what Unshielded applies.
    /// </summary>
    public void PullOutShield()
    {
        if (shieldPrefab != null)
        {
            Actor shielded = Instantiate(shieldPrefab, transform);
            shield = shielded;
            Initialize();
            characterBehaviour.forceBlock = true;
            characterBehaviour.isBlocking = true;
            characterBehaviour.walkSpeed /= unshielSpeedMultiplier;
            characterBehaviour.runSpeed /= unshielSpeedMultiplier;
            for (int i = 0; i < deactivateBehaviourWhenUnshielded.Length; i++)
            {
                deactivateBehaviourWhenUnshielded[i].enabled = true;
            }

            for (int i = 0; i < deactivateGameObjectWhenUnshielded.Length; i++)
            {
                deactivateGameObjectWhenUnshielded[i].SetActive(true);
            }

            for (int i = 0; i < activateBehaviourWhenUnshielded.Length; i++)
            {
                activateBehaviourWhenUnshielded[i].enabled = false;
            }

            for (int i = 0; i < activateGameObjectWhenUnshielded.Length; i++)
            {
                activateGameObjectWhenUnshielded[i].SetActive(false);
            }

            enabled = true;
        }
    }

    /// <summary>
    /// Zeroes the local position, flips x scale when the character faces left, and replaces any
    /// current attack by destroying it before storing the new one.
    /// </summary>
    private void SetAndOrientAttack(GameObject attack)
    {
        attack.transform.localPosition = Vector3.zero;
        if (characterBehaviour.facingLeft)
        {
            attack.transform.localScale = new Vector3(-attack.transform.localScale.x, attack.transform.localScale.y,
                attack.transform.localScale.z);
        }

        attack.SetActive(true);
        if (characterBehaviour.currentAttack != null)
        {
            Destroy(characterBehaviour.currentAttack);
        }

        characterBehaviour.currentAttack = attack;
        characterBehaviour.currentAttackComp = characterBehaviour.currentAttack.GetComponent<Attack>();
    }
}
