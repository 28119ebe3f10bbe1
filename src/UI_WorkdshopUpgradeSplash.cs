/*
 * Runs the confirmation splash for buying one upgrade tier. SetUpgrade fills the icons, title and
 * prompt, and records the cost, upgrade index and target position. ConfirmModal applies the
 * upgrade and charges the recorded stars, while CancelModal returns without charging. After
 * TriggerFinalAnim, Update drives FinalAnim, which shrinks the splash onto the tier's icon and
 * hands control back through BackToReality.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_WorkdshopUpgradeSplash : MonoBehaviour
{
    VanUpgradeRecord vur;

    [Header("UI")]
    public Image img_bgBlack;
    public Color color_bgBlack;
    public Image img_iconPreview1;
    public Image img_iconPreview2;
    public RectTransform shrinkingSpash;
    public RectTransform shinkingContainer;
    public RectTransform nameContainer;
    public RectTransform nameContainerInner;
    public Text txt_upgradeLevel;
    public GameObject[] activateOnConfirm;
    public MonoBehaviour[] activateOnCancel;

    [Space(10)]
    public GameObject animationTrigger;
    [Space(10)]
    public GameObject modal;
    public Text txt_modal;

    /// <summary>
    /// The splash scale goes from normalShrinkScale to targetShrinkScale over finalAnimTime
    /// seconds.
    /// </summary>
    float normalShrinkScale = 1f;
    float targetShrinkScale = 0.1825f;

    float finalAnimTime = 0.32f;

    Vector2 targetPos;
    bool finalAnim = false;

    float animationTimeCounter = 0;

    int currentUpgradeCost;

    int selectedIndex = 0;
    void OnEnable()
    {

        img_bgBlack.transform.localScale = Vector3.one;
        img_bgBlack.color = color_bgBlack;
        // Vector3.right leaves x at 1 and y and z at 0, so the preview starts collapsed
        // vertically.
        img_iconPreview1.transform.localScale = Vector3.right;
        shrinkingSpash.transform.localPosition = Vector3.zero;
        shrinkingSpash.transform.localScale = Vector3.one * normalShrinkScale;

        for (int i = 0; i < activateOnConfirm.Length; i++)
        {
            activateOnConfirm[i].SetActive(false);
        }
    }

    void Update()
    {
        if (finalAnim == true)
        {
            animationTimeCounter += Time.deltaTime;
            FinalAnim();
        }
    }

    public void SetUpgrade(int index, VanUpgradeRecord vur, int level, Vector2 targetPos)
    {
        selectedIndex = index;
        this.vur = vur;

        img_iconPreview1.sprite = vur.levelsIcons[level];
        img_iconPreview2.sprite = vur.levelsIcons[level];


        // Stored so ConfirmModal charges the cost of the tier named in the prompt.
        currentUpgradeCost = VanUpgradeController.instance.upgrade_cost[level];

        string currentName = TextDatabase.GetText(vur.name);
        currentName += " - " + TextDatabase.GetText("[common_lvl]") + " " + (level+1).ToString();

        txt_upgradeLevel.text = currentName;

        this.targetPos = targetPos;

        string mod = TextDatabase.GetText("Upgrade") + " " + TextDatabase.GetText(vur.name) + " to " + TextDatabase.GetText("[common_lvl]") + " " + (level + 1).ToString();
        SetModal(mod);
    }

    public void SetModal(string text)
    {
        txt_modal.text = text;
        modal.SetActive(true);
    }

    public void ConfirmModal()
    {
        modal.SetActive(false);
        animationTrigger.SetActive(true);
        // The upgrade is applied by category, and stars are removed only when a save controller
        // exists.
        VanUpgradeController.instance.Upgrade(vur.category);

        if (GameSaveDataController.instance != null)
            GameSaveDataController.instance.RemoveStars(currentUpgradeCost);
    }

    public void CancelModal()
    {
        modal.SetActive(false);
        UI_VanUpgradesLevels.instance.BackToReality(selectedIndex);

        gameObject.SetActive(false);
    }

    public void TriggerFinalAnim()
    {
        finalAnim = true;
        animationTimeCounter = 0;
        shrinkingSpash.gameObject.SetActive(true);
    }

    /// <summary>
    /// part is not clamped here, but Vector2.Lerp, Vector3.Lerp and Mathf.Lerp clamp t to 0..1, so
    /// the last tick lands exactly on the target. At 0.16 s part is 0.5, giving a scale of about
    /// 0.59 and a name offset of -200.
    /// </summary>
    void FinalAnim()
    {
        float part = animationTimeCounter / finalAnimTime;
        shrinkingSpash.transform.position = Vector2.Lerp(shrinkingSpash.transform.parent.position, targetPos, part);
        shrinkingSpash.transform.localScale = Vector3.Lerp(Vector3.one * normalShrinkScale, Vector3.one * targetShrinkScale, part);
        nameContainerInner.anchoredPosition = new Vector2(nameContainerInner.anchoredPosition.x, Mathf.Lerp(0, -400, part));

        if (part >= 1f)
        {
            animationTimeCounter = 0f;
            finalAnim = false;

            animationTrigger.gameObject.SetActive(false);
            shrinkingSpash.gameObject.SetActive(false);
            shinkingContainer.gameObject.SetActive(false);
            nameContainer.gameObject.SetActive(false);

            img_bgBlack.transform.localScale = Vector3.one;

            // Returns the levels screen to normal, reselecting the upgrade entry and clearing its
            // leveling flag.
            UI_VanUpgradesLevels.instance.BackToReality(selectedIndex);
            TJuanReactsTo.instance.ShowLevelUpReaction();
            gameObject.SetActive(false);
        }
    }
}
