/*
 * Switches a level between combat and tower-defense modes and times the change-over. The Switch
 * methods flip the mode flags at once, toggle the defense controls and grid, and clear the
 * matching "full" flag. Update then moves one shared counter toward 0 for combat or toward
 * switchTransitionTime for defense, and passes the resulting progress to the matching Move method
 * until it reaches 1.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour
{
    public static GameModeController instance;

    public bool inCombatMode = true;
    public bool inDefenseMode = false;

    bool fullCombatMode = true;

    public GameObject towerDefGlobalControls;

    public float switchTransitionTime;

    bool fullDefenseMode;
    float switchTransitionTimeCounter;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A pause forces combat mode before anything else runs this frame.
        if (GeneralGameController.instance.IsPaused())
        {
            if (!inCombatMode)
            {
                SwitchToCombatMode();
            }

            return;
        }

        if (inCombatMode && !fullCombatMode)
        {
            // The counter is shared with the defense transition, so a reversal mid-way picks up
            // from there: with switchTransitionTime 1 and the counter at 0.4, combat progress
            // starts at 0.6.
            switchTransitionTimeCounter -= Time.deltaTime;

            var percentCompleted = 1f - switchTransitionTimeCounter / switchTransitionTime;
            MoveToCmbtMode(percentCompleted);

            // The last step can push progress past 1, so the counter is snapped to the exact end
            // value for the next switch to start from.
            if (percentCompleted >= 1f)
            {
                fullCombatMode = true;
                switchTransitionTimeCounter = 0f;
            }
        }

        if (inDefenseMode && !fullDefenseMode)
        {
            switchTransitionTimeCounter += Time.deltaTime;

            var percentCompleted = switchTransitionTimeCounter / switchTransitionTime;
            MoveToDefMode(percentCompleted);

            if (percentCompleted >= 1f)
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

        towerDefGlobalControls.SetActive(false);

        GridSystem.instance.HideGrid();
    }

    public void SwitchToDefenseMode(Vector2 coordInGrid, Vector3 pos, Actor signature)
    {
        inCombatMode = false;
        inDefenseMode = true;

        fullDefenseMode = false;

        towerDefGlobalControls.SetActive(true);

        GridSystem.instance.ShowGrid(coordInGrid);
    }

    void MoveToCmbtMode(float perc)
    {
    }

    void MoveToDefMode(float perc)
    {
    }
}
