using UnityEngine;

/// <summary>
/// The character a person plays. It holds the character's parts for the scripts that reach the
/// player through Player.instance, turns its input on and off, and keeps its HUD panel (HP,
/// stamina, super) up to date. Player.instance is the first player (playerId 0).
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instance;

    public PlayerInput playerInput;
    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public ActorCharacterStateManager characterStateManager;

    [Tooltip("The level is lost when this character dies")]
    public bool gameOverOnDeath = true;

    private void Awake()
    {
        // Parts assigned in the Inspector are kept; otherwise they are those of this object.
        if (playerInput == null)
        {
            playerInput = GetComponent<PlayerInput>();
        }
        if (actor == null)
        {
            actor = GetComponent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }
        if (characterStateManager == null)
        {
            characterStateManager = GetComponent<ActorCharacterStateManager>();
        }

        // In co-op the other players do not take the place of the first.
        if (playerInput == null || playerInput.playerId == 0)
        {
            instance = this;
        }
    }

    private void Start()
    {
        ResetupInfo();
    }

    private void Update()
    {
        UIHUDPlayerInfo info = GetPlayerInfo();
        if (info == null)
        {
            return;
        }

        info.SetHP(actor.HP, actor.MaxHP);
        info.SetSP(actor.STA, actor.MaxSTA);
        if (actor.MaxSuper > 0)
        {
            info.SetSuper(actor.SuperBuildup, actor.MaxSuper);
        }
        info.UpdateBars();
    }

    /// <summary>
    /// The HUD panel of this player, or null when the level has no HUD for it.
    /// </summary>
    private UIHUDPlayerInfo GetPlayerInfo()
    {
        if (GeneralUI.instance == null)
        {
            return null;
        }
        return GeneralUI.instance.GetPlayerInfo(playerInput != null ? playerInput.playerId : 0);
    }

    /// <summary>
    /// Sets the HUD up again for the character's current maximums, after a passive changed them.
    /// </summary>
    public void ResetupInfo()
    {
        UIHUDPlayerInfo info = GetPlayerInfo();
        if (info != null)
        {
            info.SetupHP(actor.MaxHP);
            info.SetupSP(actor.MaxSTA);
        }
    }

    /// <summary>
    /// Called when an attack cannot be paid for: the character shows it is tired.
    /// </summary>
    public void PlayLowStamina()
    {
        if (characterBehaviour.animationHandler != null)
        {
            characterBehaviour.animationHandler.PlayTired();
        }
        if (characterBehaviour.animation3DHandler != null)
        {
            characterBehaviour.animation3DHandler.PlayTired();
        }
    }

    /// <summary>
    /// The level is won: the player lets go of the controls and celebrates.
    /// </summary>
    public void Win()
    {
        InputDisable();
        if (characterBehaviour != null)
        {
            characterBehaviour.currentMomentum = 0f;
            if (characterBehaviour.animationHandler != null)
            {
                characterBehaviour.animationHandler.PlayWin();
            }
        }
    }

    public void InputEnable()
    {
        playerInput.enabled = true;
        characterStateManager.playerCharacter = true;
    }

    /// <summary>
    /// No input reaches the character until InputEnable. A block being held is let go, since
    /// nothing would release it.
    /// </summary>
    public void InputDisable()
    {
        if (playerInput != null)
        {
            playerInput.enabled = false;
        }
        if (characterStateManager != null)
        {
            characterStateManager.playerCharacter = false;
        }
        if (characterBehaviour != null)
        {
            characterBehaviour.isBlocking = false;
        }
    }
}
