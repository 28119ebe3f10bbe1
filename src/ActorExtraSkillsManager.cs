/*
 * Runs one player's extra skills. Awake stores this component in a shared static field, and Start
 * fills unset references from its own GameObject before registering the controlling player with
 * ExtraSkillsUI. The two switch methods flip the combat and skills flags and hide or show the
 * skill options. ActivateSkill pays a skill's costs, spawns its object and starts a short
 * cooldown, which Update counts down before clearing actionExecuted.
 */
using UnityEngine;


public class ActorExtraSkillsManager : MonoBehaviour
{
    /// <summary>
    /// Every Awake overwrites this, so with several of these components it refers to whichever woke
    /// last.
    /// </summary>
    public static ActorExtraSkillsManager instance;

    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public PlayerInput playerInput;

    public bool inCombatMode = true;
    private bool fullCombatMode = true;
    public bool inSkillsMode;

    public float switchTransitionTime;
    private float switchTransitionTimeCounter;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (actor == null)
        {
            actor = GetComponent<Actor>();
        }

        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }

        if (playerInput == null)
        {
            playerInput = GetComponent<PlayerInput>();
        }

        // Runs after the lookups above, so playerInput must be set or present on this GameObject,
        // and ExtraSkillsUI.instance must already exist.
        ExtraSkillsUI.instance.SetControllingPlayerIndex(playerInput.playerId, actor);
    }

    private void Update()
    {
        if (GeneralGameController.instance.IsPaused() ||
        GeneralGameController.instance.IsPseudoPaused() ||
        GeneralGameController.instance.IsRealTimePause())
        {
            // During any pause outside combat mode the character's current attack object is
            // destroyed, and the early return freezes the action cooldown.
            if (inCombatMode == false)
            {
                if (characterBehaviour.currentAttack != null)
                {
                    Destroy(characterBehaviour.currentAttack);
                }
            }

            return;
        }




        if (actionExecuted)
        {
            actionExecutionCooldownCounter -= Time.deltaTime;

            // Example: the counter starts at 0.2, so at 60 frames per second actionExecuted clears
            // after about 12 frames.
            if (actionExecutionCooldownCounter <= 0)
            {
                actionExecuted = false;
            }
        }
    }

    public void SwitchToCombatMode()
    {
        inCombatMode = true;
        inSkillsMode = false;

        fullCombatMode = false;
        ExtraSkillsUI.instance.HideOptions();
        // Game speed is set back to 1 whenever combat mode is entered.
        Time.timeScale = 1;
    }

    public void SwitchToSkillMode(Vector2 coordInGrid, Transform pos, Actor signature)
    {
        inCombatMode = false;
        inSkillsMode = true;

        fullSkillMode = false;
        ExtraSkillsUI.instance.ShowOptions(coordInGrid, pos, signature.faction);
    }

    private bool fullSkillMode = false;

    private float actionExecutionCooldown = 0.2f;
    public bool actionExecuted = false;
    private float actionExecutionCooldownCounter;

    /// <summary>
    /// Scrap is charged only once the stamina check has passed, so a false return costs nothing. A
    /// stamina cost of -1 drains all stamina, and returning true starts a 0.2 s action cooldown.
    /// </summary>
    public bool ActivateSkill(ExtraSkillId id)
    {
        int cost = ExtraSkillsDatabase.instance.GetSkillInitialScrap(id);
        float staminaCost = ExtraSkillsDatabase.instance.GetSkillInitialStamina(id);

        if (staminaCost > 0)
        {
            if (actor.STA >= staminaCost)
            {
                actor.ConsumeStamina(staminaCost);
            }
            else
            {
                return false;
            }
        }

        if (cost > 0)
        {
            GameController.instance.UseScrap(cost);
        }

        if (staminaCost == -1)
        {
            actor.ConsumeStamina(actor.STA);
        }

        // The copy is parented here, so components that search their parents, as ChannelingSkill
        // does, find this actor; activating it also starts a prefab stored inactive.
        Instantiate(ExtraSkillsDatabase.instance.GetSkillObject(id), transform).SetActive(true);

        actionExecuted = true;
        actionExecutionCooldownCounter = actionExecutionCooldown;
        return true;
    }
}
