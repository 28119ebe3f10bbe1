/*
 * Opens and closes the workshop upgrade panel. ShowScreen shows the panel at full scale and hides
 * the player objects. Cancel is blocked while inScreen is set by an open splash; otherwise it
 * shows the players again, saves the upgrades and starts the exit. During the exit, Update calls
 * ExitEffect to flatten the panel vertically and then deactivates it.
 */
using UnityEngine;

public class UI_WorkshopUpgrades : MonoBehaviour
{
    public static UI_WorkshopUpgrades instance;

    public Transform levelUpPanel;
    public float screenExitDuration = 0.2f;
    float screenExitCounter = 0;

    Vector2 startingScale = new Vector2(1, 0);
    EaseTransition ease = EaseTransition.SineEaseIn;

    public GameObject MainScreen;

    bool exit = false;
    bool canceled = false;

    public bool inScreen { get; set; }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
    }

    void Update()
    {
        if (exit == true)
        {
            ExitEffect();
            if (screenExitCounter >= screenExitDuration)
            {
                canceled = false;
                exit = false;

                levelUpPanel.gameObject.SetActive(false);
            }
        }
    }

    public void ShowScreen()
    {
        // Ignored while the exit animation runs, so the panel is not reopened mid-collapse.
        if (exit == true)
            return;

        if (exit == false)
        {
            levelUpPanel.gameObject.SetActive(true);
            levelUpPanel.localScale = Vector3.one;
        }

        MainScreen.SetActive(true);

        Player.instance.gameObject.SetActive(false);

        if (MultiplayerController.instance != null)
        {
            for (int i = 0; i < MultiplayerController.instance.players.Count; i++)
            {
                MultiplayerController.instance.players[i].gameObject.SetActive(false);
            }
        }
    }

    public void Cancel()
    {
        if (inScreen == true)
            return;

        if (exit == false)
        {
            screenExitCounter = 0;
            canceled = true;
            exit = true;

            Player.instance.gameObject.SetActive(true);

            if (MultiplayerController.instance != null)
            {
                for (int i = 0; i < MultiplayerController.instance.players.Count; i++)
                {
                    MultiplayerController.instance.players[i].gameObject.SetActive(true);
                }
            }
            // Upgrades are saved once per close, when the exit starts.
            VanUpgradeController.instance.SaveVanUpgrades();
        }
    }

    /// <summary>
    /// Scale y goes from 1 to 0 by the eased fraction of screenExitDuration; at the default 0.2 s,
    /// 0.1 s in gives Easing.Ease an input of 0.5.
    /// </summary>
    public void ExitEffect()
    {
        screenExitCounter += Time.deltaTime;
        float part = screenExitCounter / screenExitDuration;
        part = Easing.Ease(part, ease);
        levelUpPanel.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), part);
    }
}
