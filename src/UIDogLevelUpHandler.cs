/*
 * Shows and hides the dog level-up overlay. Activate restores full colours and scales. Deactivate
 * starts an exit that Update advances each frame: over screenExitDuration seconds, with sine
 * ease-in, the magnifier and background fade to clear, the info container flattens vertically and
 * the scaleOnExit objects shrink to zero. Once the time has passed, everything is hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDogLevelUpHandler : MonoBehaviour
{
    public static UIDogLevelUpHandler instance;
    public DogRace selectedDogRace;

    public GameObject dogLevelUpUI;
    public Image img_bg;

    public GameObject infoContainer;
    public GameObject[] scaleOnExit;
    public Image img_lupe;

    public Color color_bg;

    public float screenExitDuration;
    float screenExitCounter;
    bool active;
    bool exit;
    EaseTransition ease = EaseTransition.SineEaseIn;

    private void Awake()
    {
        instance = this;
    }

    public void Activate()
    {
        dogLevelUpUI.gameObject.SetActive(true);
        img_bg.color = color_bg;
        img_lupe.color = Color.white;
        infoContainer.transform.localScale = Vector3.one;
        screenExitCounter = 0;

        for (int i = 0; i < scaleOnExit.Length; i++)
        {
            scaleOnExit[i].SetActive(true);
            scaleOnExit[i].transform.localScale = Vector3.one;
        }

        // Clearing exit here means activating mid-exit stops the fade and snaps everything back to
        // full.
        exit = false;
    }

    public void Deactivate()
    {
        exit = true;
    }

    private void Update()
    {
        if(exit)
        {
            Exit();
            // The objects are hidden only on a frame after the counter has passed the duration.
            if (screenExitCounter > screenExitDuration)
            {
                for (int i = 0; i < scaleOnExit.Length; i++)
                {
                    scaleOnExit[i].SetActive(false);
                }
                dogLevelUpUI.gameObject.SetActive(false);
                exit = false;
            }
        }
    }

    public void SetSelectedDogRace(DogRace race)
    {
        selectedDogRace = race;
        // If the details panel has not registered yet, the call is retried one frame end later
        // with the stored race.
        if (UIDogLevelUpDetails.instance == null)
        { StartCoroutine(WaitAFrame()); }
        else
        { UIDogLevelUpDetails.instance.SetDogInfo(race); }
    }

    IEnumerator WaitAFrame()
    {
        yield return new WaitForEndOfFrame();
        UIDogLevelUpDetails.instance.SetDogInfo(selectedDogRace);
    }
    void Exit()
    {
        screenExitCounter += Time.deltaTime;
        // For example, a duration of 0.5 with 0.25 s elapsed gives a ratio of 0.5 before easing.
        float ratio = screenExitCounter / screenExitDuration;

        ratio = Easing.Ease(ratio, ease);

        img_lupe.color = Color.Lerp(Color.white, Color.clear, ratio);
        img_bg.color = Color.Lerp(color_bg, Color.clear, ratio);

        infoContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), ratio);
        for (int i = 0; i < scaleOnExit.Length; i++)
        {
            scaleOnExit[i].transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, ratio);
        }
    }
}
