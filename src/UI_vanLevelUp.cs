/*
 * A timed overlay that shows an upgrade's name for screenDuration seconds. Over the final
 * screenExitDuration seconds it fades and squashes away, and then it deactivates itself. OnEnable
 * restores its visible state, so it can be shown again just by reactivating it.
 * UI_VanUpgradeHandler reads these durations to decide how long input stays blocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_vanLevelUp : MonoBehaviour
{
    public VanUpgradeCategories assignedCategory;

    [Space(10)]
    public float screenDuration = 4; //duration before disapearing
    public float screenExitDuration = 0.3f; //duration before exit screen disapears

    EaseTransition ease = EaseTransition.SineEaseIn;

    public Image img_upgradeImage;
    public GameObject messageContainer;
    public Image img_bg;
    public Text txt_upgradeName;
    public Text txt_lvl;
    public Color bgColor;

    //PRIVATE
    float screenDurationCounter;
    float screenExitCounter;

    void OnEnable()
    {
        screenDurationCounter = 0;
        screenExitCounter = 0;

        img_upgradeImage.color = Color.white;
        img_bg.color = bgColor;
        messageContainer.transform.localScale = Vector3.one;
    }

    void Update()
    {
        screenDurationCounter += Time.deltaTime;

        // With the defaults of 4 and 0.3, the fade begins after 3.7 s and the object deactivates
        // after 4 s.
        if(screenDurationCounter> screenDuration-screenExitDuration)
        {
            Exit();
        }

        //END LOGIC
        if (screenDurationCounter > screenDuration)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetUpgrade(VanUpgradeCategories category)
    {
        assignedCategory = category;

        VanUpgradeRecord record = VanUpgradeController.instance.GetVanUpgradeRecord(category);

        txt_upgradeName.text = TextDatabase.GetText(record.name);
        // The level text is cleared, so only the name shows.
        txt_lvl.text = "";
    }

    public void Exit()
    {
        // Advances once per frame during the last screenExitDuration. The eased value drives the
        // fade to clear and the vertical squash; Lerp clamps anything beyond 1.
        screenExitCounter += Time.deltaTime;

        float normalizedTime = (screenExitCounter) / screenExitDuration;
        normalizedTime = Easing.Ease(normalizedTime, ease);
        img_upgradeImage.color = Color.Lerp(Color.white, Color.clear, normalizedTime);
        img_bg.color = Color.Lerp(bgColor, Color.clear, normalizedTime);
            
        messageContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1,0,1), normalizedTime);
    }
}
