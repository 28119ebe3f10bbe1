/*
 * Shows a timed player level-up banner that closes itself. OnEnable restarts the timers and
 * restores the colors and scale; Update counts up screenDuration, plays the Exit fade-and-collapse
 * during its last screenExitDuration seconds and then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerLevelUp : MonoBehaviour
{
    [Space(10)]
    public Image img_playerImage;

    public GameObject messageContainer;
    public Image img_bg;
    public Text txt_lvl, txt_desc;
    public Color bgColor;

    public float screenDuration = 4;
    public float screenExitDuration = 0.3f;
    EaseTransition ease = EaseTransition.SineEaseIn;

    private float screenDurationCounter;
    private float screenExitCounter;

    private void OnEnable()
    {
        screenDurationCounter = 0;
        screenExitCounter = 0;
        img_playerImage.color = Color.white;
        img_bg.color = bgColor;
        messageContainer.transform.localScale = Vector3.one;
    }

    private void Update()
    {
        screenDurationCounter += Time.deltaTime;
        // With the defaults 4 and 0.3, Exit runs every frame from 3.7 s on, and the object
        // deactivates once the counter passes 4 s.
        if(screenDurationCounter > screenDuration - screenExitDuration)
        {
            Exit();           
        }

        if(screenDurationCounter > screenDuration)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetDescription(string desc)
    {
        txt_desc.text = TextDatabase.GetText(desc);
    }

    /// <summary>
    /// Eases the exit progress and fades the player image and background to clear while collapsing
    /// the message's Y scale; Lerp clamps progress past 1.
    /// </summary>
    public void Exit()
    {
        screenExitCounter += Time.deltaTime;
        float perc = screenExitCounter / screenExitDuration;
        perc = Easing.Ease(perc, ease);

        img_playerImage.color = Color.Lerp(Color.white, Color.clear, perc);
        img_bg.color = Color.Lerp(bgColor, Color.clear, perc);
        messageContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), perc);
    }
}
