/*
 * Plays the exit animation of the overworld dog-equip screen. OnEnable restores full colour and
 * scale. After Exit is called, ExitEffect advances an eased 0-to-1 value each frame that fades the
 * player image and background to clear and flattens the message and other listed objects
 * vertically. After screenExitDuration seconds the equip canvas is hidden through
 * OverworldInteraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDogEquipOverworld : MonoBehaviour
{
    public Image img_playerImage;
    public GameObject messageContainer;
    public Image img_bg;
    public Color bgColor;
    public GameObject[] otherObjectsToHide;

    public float screenDuration = 4f;
    public float screenExitDuration = 0.3f;

    private EaseTransition ease = EaseTransition.SineEaseIn;

    private float screenDurationCounter;
    private float screenExitCounter;

    private bool exit;

    private void OnEnable()
    {
        exit = false;

        img_playerImage.color = Color.white;
        img_bg.color = bgColor;

        messageContainer.transform.localScale = Vector3.one;
        for(int i = 0; i < otherObjectsToHide.Length; i++)
        {
            otherObjectsToHide[i].transform.localScale = Vector3.one;
        }

        screenExitCounter = 0;
    }

    private void Update()
    {
        if(exit)
        {
            ExitEffect();
            
            // exit stays set, so this call repeats on every frame the object keeps updating past
            // the duration.
            if(screenExitCounter >= screenExitDuration)
            {
                OverworldInteraction.instance.ShowEquipCanvas(false);
            }
        }
    }

    public void Exit()
    {
        if(!exit)
            exit = true;
    }

    public void ExitEffect()
    {
        screenExitCounter += Time.deltaTime;

        // Example: exit duration 0.3 s and 0.15 s elapsed gives d = 0.5 before easing. Color.Lerp
        // and Vector3.Lerp clamp t, so values past 1 hold the end state.
        float d = screenExitCounter / screenExitDuration;
        d = Easing.Ease(d, ease);

        img_playerImage.color = Color.Lerp(Color.white, Color.clear, d);
        img_bg.color = Color.Lerp(bgColor, Color.clear, d);

        messageContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), d);

        for(int i = 0; i < otherObjectsToHide.Length; i++)
        {
            otherObjectsToHide[i].transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), d);
        }
    }
}
