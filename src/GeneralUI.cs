using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level HUD: wave and enemy counters with the call of the next wave, the level timer, scrap
/// and item counters, skill costs, each player's panel (combo and super), notifications, the go
/// signal, alerts and the exit arrows. Every element is optional: a missing one is skipped.
/// </summary>
public class GeneralUI : MonoBehaviour
{
    public static GeneralUI instance;

    [Header("HUD")]
    [Tooltip("Everything HideUI hides, such as during cutscenes and at the end of the level")]
    public GameObject hud;

    [Header("Players")]
    [Tooltip("One panel per player, by playerId")]
    public UIHUDPlayerInfo[] playersInfo;

    [Header("Skills")]
    [Tooltip("Stamina cost texts of the skills 1 to 4")]
    public Text[] txt_skillCosts;

    [Header("Waves")]
    public GameObject waveInfo;
    public Text txt_wave;
    public Text txt_enemies;
    public GameObject feedbackWaveStart;
    public GameObject feedbackFinalWaveStart;

    [Header("Next wave")]
    public GameObject nextWaveButton;
    [Tooltip("The scrap paid for calling the wave early, shown on the button")]
    public GameObject nextWaveScrap;
    public Text txt_nextWaveTimer;
    public Text txt_nextWaveScrap;
    [Tooltip("Shown when the early call pays its scrap")]
    public GameObject nextWaveScrapFeedback;
    public Text txt_nextWaveScrapFeedback;
    private int nextWaveScrapAmount;

    [Header("Timer")]
    public GameObject timer;
    public Text txt_timer;

    [Header("Resources")]
    public Text txt_scrap;
    public Text txt_item;
    public Image img_item;

    [Header("Notifications")]
    public GameObject notification;
    public Text txt_notification;
    public GameObject goSignal;
    public GameObject alertDanger;
    public GameObject alertDog;
    private Coroutine notificationTimer;
    private Coroutine goSignalTimer;

    [Header("Exits")]
    public GameObject exitLeft;
    public GameObject exitRight;

    private void Awake()
    {
        instance = this;
    }

    #region HUD

    public void HideUI()
    {
        SetActive(hud, false);
    }

    public void ShowUI()
    {
        SetActive(hud, true);
    }

    /// <summary>
    /// slot is the skill's number, 1 to 4.
    /// </summary>
    public void SetSkillCost(int cost, int slot)
    {
        if (txt_skillCosts != null && slot <= txt_skillCosts.Length)
        {
            SetText(txt_skillCosts[slot - 1], cost.ToString());
        }
    }

    #endregion HUD

    #region Players

    public UIHUDPlayerInfo GetPlayerInfo(int playerId)
    {
        if (playersInfo == null || playerId < 0 || playerId >= playersInfo.Length)
        {
            return null;
        }
        return playersInfo[playerId];
    }

    public void SetupSuper(int playerId, float maxSuper)
    {
        UIHUDPlayerInfo info = GetPlayerInfo(playerId);
        if (info != null)
        {
            info.SetupSuper(maxSuper);
        }
    }

    public void ConsumeSuper(int playerId)
    {
        UIHUDPlayerInfo info = GetPlayerInfo(playerId);
        if (info != null)
        {
            info.ConsumeSuper();
        }
    }

    public void ShowCombo(int playerId, int comboCounter, float timeCounter)
    {
        UIHUDPlayerInfo info = GetPlayerInfo(playerId);
        if (info != null)
        {
            info.ShowCombo(comboCounter, timeCounter);
        }
    }

    public void HideCombo(int playerId)
    {
        UIHUDPlayerInfo info = GetPlayerInfo(playerId);
        if (info != null)
        {
            info.HideCombo();
        }
    }

    public void BreakCombo(int playerId)
    {
        UIHUDPlayerInfo info = GetPlayerInfo(playerId);
        if (info != null)
        {
            info.BreakCombo();
        }
    }

    #endregion Players

    #region Waves

    public void SetWaveText(int currentWave, int totalWaves)
    {
        SetText(txt_wave, currentWave + " / " + totalWaves);
    }

    public void SetEnemyText(int remainingEnemies, int totalEnemies)
    {
        SetText(txt_enemies, remainingEnemies + " / " + totalEnemies);
    }

    public void HideWaveInfo()
    {
        SetActive(waveInfo, false);
    }

    public void ShowFeedbackWaveStart()
    {
        Replay(feedbackWaveStart);
    }

    public void ShowFeedbackFinalWaveStart()
    {
        Replay(feedbackFinalWaveStart);
    }

    /// <summary>
    /// showScrap tells whether calling the wave early pays scrap (the ordered horde) or not (the
    /// random one).
    /// </summary>
    public void ShowNextWaveButton(bool showScrap)
    {
        SetActive(nextWaveButton, true);
        SetActive(nextWaveScrap, showScrap);
    }

    public void HideNextWaveButton()
    {
        SetActive(nextWaveButton, false);
    }

    /// <summary>
    /// Seconds left before the next wave comes by itself, rounded up.
    /// </summary>
    public void SetNextWaveTimer(float remainingTime)
    {
        if (remainingTime < 0f)
        {
            remainingTime = 0f;
        }
        SetText(txt_nextWaveTimer, Mathf.CeilToInt(remainingTime).ToString());
    }

    public void SetNextWaveScrap(int scrap)
    {
        nextWaveScrapAmount = scrap;
        SetText(txt_nextWaveScrap, "+" + scrap);
    }

    /// <summary>
    /// Feedback of the scrap the early call has just paid: the last amount given to
    /// SetNextWaveScrap.
    /// </summary>
    public void ShowNextWaveScrap()
    {
        SetText(txt_nextWaveScrapFeedback, "+" + nextWaveScrapAmount);
        Replay(nextWaveScrapFeedback);
    }

    /// <summary>
    /// The player calls the next wave (LB or the HUD button), through whichever horde the level
    /// has.
    /// </summary>
    public void ActivateNextWave()
    {
        if (HordeSpawner.instance != null)
        {
            HordeSpawner.instance.NextWaveGo();
        }
        else if (HordeRandomWaveSpawner.instance != null)
        {
            HordeRandomWaveSpawner.instance.NextWaveGo();
        }
    }

    #endregion Waves

    #region Timer and resources

    public void ShowTimer()
    {
        SetActive(timer, true);
    }

    /// <summary>
    /// Shown as minutes and seconds, e.g. 75.4 shows 01:15.
    /// </summary>
    public void SetTimer(float time)
    {
        if (time < 0f)
        {
            time = 0f;
        }
        int seconds = Mathf.FloorToInt(time);
        SetText(txt_timer, (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00"));
    }

    public void SetScrapText(string scrap)
    {
        SetText(txt_scrap, scrap);
    }

    public void SetItemText(string items)
    {
        SetText(txt_item, items);
    }

    public void SetItemImage(Sprite sprite)
    {
        if (img_item != null)
        {
            img_item.sprite = sprite;
        }
    }

    #endregion Timer and resources

    #region Notifications

    /// <summary>
    /// The text may be a text id in brackets. It stays for duration seconds, or until
    /// HideNotification when duration is 0 or less.
    /// </summary>
    public void ShowNotification(string text, float duration)
    {
        if (TextDatabase.instance != null)
        {
            text = TextDatabase.GetText(text);
        }
        SetText(txt_notification, text);
        notificationTimer = ShowFor(notification, duration, notificationTimer);
    }

    public void HideNotification()
    {
        SetActive(notification, false);
    }

    /// <summary>
    /// The go signal stays for duration seconds, or until HideGoSignal when duration is 0 or less.
    /// </summary>
    public void ShowGoSignal(float duration)
    {
        goSignalTimer = ShowFor(goSignal, duration, goSignalTimer);
    }

    public void HideGoSignal()
    {
        SetActive(goSignal, false);
    }

    public void ShowAlertDanger()
    {
        SetActive(alertDanger, true);
    }

    public void HideAlertDanger()
    {
        SetActive(alertDanger, false);
    }

    public void ShowAlertDog()
    {
        SetActive(alertDog, true);
    }

    public void HideAlertDog()
    {
        SetActive(alertDog, false);
    }

    private Coroutine ShowFor(GameObject element, float duration, Coroutine timer)
    {
        SetActive(element, true);
        if (timer != null)
        {
            StopCoroutine(timer);
        }
        return duration > 0f ? StartCoroutine(HideAfter(element, duration)) : null;
    }

    IEnumerator HideAfter(GameObject element, float duration)
    {
        yield return new WaitForSeconds(duration);
        SetActive(element, false);
    }

    #endregion Notifications

    #region Exits

    public void ShowExitLeft()
    {
        SetActive(exitLeft, true);
    }

    public void HideExitLeft()
    {
        SetActive(exitLeft, false);
    }

    public void ShowExitRight()
    {
        SetActive(exitRight, true);
    }

    public void HideExitRight()
    {
        SetActive(exitRight, false);
    }

    #endregion Exits

    private static void SetActive(GameObject element, bool active)
    {
        if (element != null)
        {
            element.SetActive(active);
        }
    }

    private static void SetText(Text text, string value)
    {
        if (text != null)
        {
            text.text = value;
        }
    }

    /// <summary>
    /// Turns the element off and on again so its animation starts over.
    /// </summary>
    private static void Replay(GameObject element)
    {
        if (element != null)
        {
            element.SetActive(false);
            element.SetActive(true);
        }
    }
}
