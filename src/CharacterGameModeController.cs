/*
 * Switches a character between combat mode and a defense mode in which a tower-defense option
 * panel and grid are shown, and Update advances a transition timer that both directions share.
 * SwitchToDefenseMode opens that UI and may slow Time.timeScale, while SwitchToCombatMode closes
 * it and sets the scale back to 1. While the game is paused, an attack still in progress in
 * defense mode is destroyed and combat mode is resumed.
 */
using UnityEngine;

public class CharacterGameModeController : MonoBehaviour
{
    public bool inCombatMode = true;
    bool fullCombatMode = true;

    public Actor actor;
    public ActorCharacterBehaviour characterBehaviour;
    public bool inDefenseMode;

    public float switchTransitionTime;
    bool fullDefenseMode;
    /// <summary>
    /// Both transitions share this counter: it counts up to switchTransitionTime when entering
    /// defense and back down to 0 when entering combat, so a switch made partway through starts
    /// from the current value.
    /// </summary>
    float switchTransitionTimeCounter;
    public float slowdownScale;

    // Start is called before the first frame update
    void Start()
    {
        if (actor == null)
        {
            actor = GetComponent<Actor>();
        }
        if (characterBehaviour == null)
        {
            characterBehaviour = GetComponent<ActorCharacterBehaviour>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GeneralGameController.instance.IsPaused())
        {
            if (!inCombatMode && characterBehaviour.currentAttack != null)
            {
                Destroy(characterBehaviour.currentAttack);
                SwitchToCombatMode();
            }
            return;
        }

        if (GeneralGameController.instance.gameOver || GeneralGameController.instance.victory)
        {
            if (inDefenseMode)
            {
                TowerDefUI.instance.HideOptions();
                GridSystem.instance.HideGrid();
            }
            return;
        }

        if (inCombatMode && !fullCombatMode)
        {
            switchTransitionTimeCounter -= Time.deltaTime;

            // True once the counter reaches 0 or below; e.g. with switchTransitionTime 0.5 and the
            // counter at 0.5, this takes 0.5 s of unpaused frames.
            if (1 - (switchTransitionTimeCounter / switchTransitionTime) >= 1)
            {
                fullCombatMode = true;
                switchTransitionTimeCounter = 0;
            }
        }

        if (inDefenseMode && !fullDefenseMode)
        {
            switchTransitionTimeCounter += Time.deltaTime;

            if (switchTransitionTimeCounter / switchTransitionTime >= 1)
            {
                fullDefenseMode = true;
                switchTransitionTimeCounter = switchTransitionTime;
            }
        }
    }

    public void SwitchToCombatMode()
    {
        inCombatMode = true;
        inDefenseMode = false;
        fullCombatMode = false;
        TowerDefUI.instance.HideOptions();
        GridSystem.instance.HideGrid();
        Time.timeScale = 1;
    }

    public void SwitchToDefenseMode(Vector2 coordInGrid, Transform pos, Actor signature)
    {
        inCombatMode = false;
        inDefenseMode = true;
        fullDefenseMode = false;
        TowerDefUI.instance.ShowOptions(coordInGrid, pos, signature.faction);
        GridSystem.instance.ShowGrid(coordInGrid);
        // The slowdown applies only when restrictions exist, CheckAvailableEmpty is false, and
        // either the game is single-player or no multiplayer handler exists; in every other case
        // timeScale is left unchanged.
        if (TowerDefRestrictions.instance != null)
        {
            if (!TowerDefRestrictions.instance.CheckAvailableEmpty())
            {
                if (MultiplayerHandler.instance != null)
                {
                    if (MultiplayerHandler.instance.playMode == playModes.singlePlayer)
                    {
                        Time.timeScale = slowdownScale;
                    }
                }
                else
                {
                    Time.timeScale = slowdownScale;
                }
            }
        }
    }

    /// <summary>
    /// Sets the same flags as SwitchToDefenseMode but shows no UI or grid and leaves timeScale
    /// unchanged.
    /// </summary>
    public void SwitchToDefenseModeTemp()
    {
        inCombatMode = false;
        inDefenseMode = true;
        fullDefenseMode = false;
    }
}
