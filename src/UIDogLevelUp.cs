/*
 * Shows a level-up card for one dog for screenDuration seconds. SetDog takes the image from the
 * dog's record in the passive list, or failing that the super list, and takes the name and level
 * from saved dog data. Update counts time from enable. During the last screenExitDuration seconds
 * Exit fades and flattens the card. At the end activateOnFinish is turned on and the card disables
 * itself, so re-enabling restarts both timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDogLevelUp : MonoBehaviour
{
    public DogRace assignedDog;
    [Space(10f)]
    public Image img_dogImage;
    public GameObject messageContainer;
    public Image img_bg;
    public Text txt_dogName;
    public Text txt_lvl;
    public Color bgColor;

    public float screenDuration = 4f;
    public float screenExitDuration = 0.3f;

    private EaseTransition ease = EaseTransition.SineEaseIn;

    private float screenDurationCounter;
    private float screenExitCounter;

    public GameObject[] activateOnFinish;

    private void OnEnable()
    {
        screenDurationCounter = 0;
        screenExitCounter = 0;

        img_dogImage.color = Color.white;
        img_bg.color = bgColor;
        messageContainer.transform.localScale = Vector3.one;
    }

    private void Update()
    {
        screenDurationCounter += Time.deltaTime;

        // Example: duration 4 and exit 0.3 start the fade after 3.7 s. Exit keeps its own counter
        // from then on, so d reaches 1 at about 4 s.
        if(screenDurationCounter > screenDuration - screenExitDuration)
        {
            Exit();
        }

        if (screenDurationCounter > screenDuration)
        {
            for(int i = 0; i < activateOnFinish.Length; i++)
            {
                activateOnFinish[i].SetActive(true);
            }

            this.gameObject.SetActive(false);
        }
        
    }

    public void SetDog(DogRace race)
    {
        // DogRace.none is rejected with an error and leaves the previous display in place.
        if(race == DogRace.none)
        {
            Debug.LogError("No dog assigned in new dog");
            return;
        }

        assignedDog = race;

        DogRecord d = DogListPassive.instance.GetDog(race);
        if (d == null)
        {
            // The race must exist in one of the two lists, because d is used below without a
            // further check.
            d = DogListSuper.instance.GetDog(race);
        }

        DogData data = DogDataSave.instance.GetDogData(race);

        img_dogImage.sprite = d.img_newDog;

        txt_dogName.text = data.dogName;
        txt_lvl.text = "Level " + data.dogLevel;
    }

    public void Exit()
    {
        screenExitCounter += Time.deltaTime;

        float d = screenExitCounter / screenExitDuration;
        d = Easing.Ease(d, ease);

        img_dogImage.color = Color.Lerp(Color.white, Color.clear, d);
        img_bg.color = Color.Lerp(bgColor, Color.clear, d);

        messageContainer.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), d);
    }
}
