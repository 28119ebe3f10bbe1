/*
 * Coordinates dog interactions in the camp as a singleton. Petting, naming and talking each start
 * a one-second wait. Update then waits until the dialogue has ended and any rename panel is closed
 * before re-enabling input and restoring the stored interaction. It also keeps per-session petting
 * counts, fills and animates the dog info panel, and tells the scene fader the scene is loaded
 * once dogCampLoaded has been set and a further second has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DogCampController : MonoBehaviour
{
    public static DogCampController instance;

    public DogRace lastPettedDog;
    /// <summary>
    /// Pet counts per race, created fresh in Start, so they cover only the current scene session.
    /// </summary>
    public Dictionary<DogRace, int> sessionPetting;

    public DogDialogueBuilder dialogueBuilder;

    [Header("UI")]
    public GameObject container_doggo;
    public Image img_doggo;
    public Text txt_doggoName;
    public Text txt_doggoRace;
    public Text txt_doggoLvl;
    public Text txt_doggoTeamUp;

    public Image changeNameFillUp;
    public float changeNameFillUpTime = 0.8f;
    /// <summary>
    /// Shared by HoldingName calls; it grows while the name button is held and resets to zero on
    /// release.
    /// </summary>
    private float changeNameFillUpTimeCounter;

    public EaseTransition ease;
    public float hideInfoTime = 0.1f;
    /// <summary>
    /// One counter serves both the shrink animation and the window after showing, and each phase
    /// resets it to zero when it ends.
    /// </summary>
    private float hideInfoTimeCounter;
    private bool hiding;
    private bool startShowing;

    private DogCampInteraction currentCampInteraction;
    private TJuanCampInteraction tjuanCampInteraction;
    private DogCampInteraction interactingWith;
    private bool waiting;
    private float waitTime;
    private bool naming;

    public bool dogCampLoaded;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        sessionPetting = new Dictionary<DogRace, int>();
        StartCoroutine(WaitForDogLoad());
    }

    IEnumerator WaitForDogLoad()
    {
        while (!dogCampLoaded)
        {
            // Polls once per frame until dogCampLoaded is set.
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        SceneFadeInOut.instance.SceneLoaded();
    }

    private void Update()
    {
        if (hiding)
        {
            HideDogInfoEffect();
            // With hideInfoTime 0.1 the panel shrinks to zero over about 0.1 s and is then
            // deactivated.
            if (hideInfoTimeCounter > hideInfoTime)
            {
                hideInfoTimeCounter = 0;
                hiding = false;
                container_doggo.SetActive(false);
            }
        }

        if (startShowing)
        {
            hideInfoTimeCounter += Time.deltaTime;
            // After showing, HideDogInfo is ignored for twice hideInfoTime, 0.2 s by default.
            if (hideInfoTimeCounter > hideInfoTime * 2)
            {
                hideInfoTimeCounter = 0;
                startShowing = false;
            }
        }

        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }

        // wait for things to stop
        if (waiting &&
            waitTime <= 0 &&
            !DialogueUI.instance.inDialogue)
        {
            if (UI_RescueDog.instance != null &&
                UI_RescueDog.instance.dogRename.gameObject.activeInHierarchy)
            {
                // Returning keeps waiting set, so input stays off until the rename panel is
                // closed.
                return;
            }

            waiting = false;
            // Input is re-enabled only here, after the timer, dialogue and rename checks all pass.
            InputBuffer.instance.enabled = true;
            if (currentCampInteraction != null)
            {
                // Restoring either interaction clears its busy flags, shows it again with a 0.2 s
                // interaction delay, and for a dog also refreshes and shows its info panel.
                currentCampInteraction.petting = false;
                currentCampInteraction.UpdateDogInfo();
                currentCampInteraction.ShowInteraction();
                currentCampInteraction.SetInteractionDelay(0.2f);
                ShowDogInfo();
            }
            if (tjuanCampInteraction != null)
            {
                tjuanCampInteraction.petting = false;
                tjuanCampInteraction.talking = false;
                tjuanCampInteraction.ShowInteraction();
                tjuanCampInteraction.SetInteractionDelay(0.2f);
            }

            // Clearing afterwards makes each restore happen once per wait.
            ClearCurrentInteraction();
        }
    }

    public void SetCurrentInteraction(DogCampInteraction interaction)
    {
        // The two setters are exclusive: storing one kind of interaction clears the other.
        currentCampInteraction = interaction;
        tjuanCampInteraction = null;
    }
    public void SetCurrentInteraction(TJuanCampInteraction interaction)
    {
        tjuanCampInteraction = interaction;
        currentCampInteraction = null;
    }
    public void ClearCurrentInteraction()
    {
        currentCampInteraction = null;
        tjuanCampInteraction = null;
    }

    public void SetInteractingWith(DogCampInteraction interaction)
    {
        interactingWith = interaction;
    }

    public void PetThatDog()
    {
        // Uses the interaction stored by SetInteractingWith, which must be set first.
        interactingWith.Pet();
    }

    public void PetDog(DogRace race)
    {
        // Counts the petting for this session and adds a heart to the saved data before the
        // dialogue starts.
        RegisterDogPetting(race);
        DogDataSave.instance.AddHeart(race);

        // Level −1 is passed for dog petting, while PetTJuan passes a real level.
        dialogueBuilder.SetLevel(-1);
        dialogueBuilder.race = race;
        dialogueBuilder.gameObject.SetActive(true);

        waiting = true;
        waitTime = 1;

        HideDogInfo();

        lastPettedDog = race;
    }

    public bool HoldingName(float deltaTime)
    {
        // A zero delta means the button was released: the fill and counter reset and false is
        // returned.
        if (deltaTime == 0)
        {
            changeNameFillUpTimeCounter = 0;
            changeNameFillUp.fillAmount = 0;
            return false;
        }

        // With changeNameFillUpTime 0.8 and 0.016 s frames, the bar fills after about 50 held
        // frames; from then on every call returns true until a zero delta resets it.
        changeNameFillUpTimeCounter += deltaTime;
        float perc = changeNameFillUpTimeCounter / changeNameFillUpTime;
        changeNameFillUp.fillAmount = perc;

        if (perc >= 1)
        {
            return true;
        }

        return false;
    }

    public void NamingDog(DogCampInteraction interaction)
    {
        waiting = true;
        waitTime = 1;

        HideDogInfo();
        currentCampInteraction = interaction;
        naming = true;
    }

    /// <summary>
    /// Unlike PetDog, this registers no petting, adds no heart and leaves the info panel shown.
    /// </summary>
    public void PetTJuan(DogRace race, int level)
    {
        dialogueBuilder.SetLevel(level);
        dialogueBuilder.race = race;
        dialogueBuilder.gameObject.SetActive(true);

        waiting = true;
        waitTime = 1;

        lastPettedDog = race;
    }

    public void TalkToDog()
    {
        waiting = true;
        waitTime = 1;

        HideDogInfo();
    }

    void RegisterDogPetting(DogRace race)
    {
        // The first petting of a race adds it with 1, and later ones increment it.
        if (sessionPetting.ContainsKey(race))
        {
            sessionPetting[race] = sessionPetting[race] + 1;
        }
        else
        {
            sessionPetting.Add(race, 1);
        }
    }

    public void SetDogData(DogRace race)
    {
        DogData data = DogDataSave.instance.GetDogData(race);

        // Missing save data leaves the panel's previous contents in place.
        if (data == null)
        {
            return;
        }

        // The record is looked up in the passive list first, then in the super list.
        DogRecord record = DogListPassive.instance.GetDog(race);
        if (record == null)
        {
            record = DogListSuper.instance.GetDog(race);
        }

        img_doggo.sprite = record.img_dogIcon;
        txt_doggoName.text = data.dogName;
        txt_doggoRace.text = TextDatabase.GetText(record.dogRaceName);
        txt_doggoLvl.text = "Level " + data.dogLevel;
        txt_doggoTeamUp.text = "Team ups: " + data.levelsCompleted;
    }

    public void ShowDogInfo()
    {
        hideInfoTimeCounter = 0;
        hiding = false;
        // The panel is switched off at once and switched back on two end-of-frame waits later,
        // which also starts the window that blocks hiding.
        container_doggo.SetActive(false);
        StartCoroutine(ContShowDogInfo());
    }

    IEnumerator ContShowDogInfo()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        container_doggo.SetActive(true);
        startShowing = true;
    }

    public void HideDogInfo()
    {
        if (!startShowing)
        {
            // Hide requests during that showing window are dropped.
            hiding = true;
        }
    }

    public void HideDogInfoEffect()
    {
        hideInfoTimeCounter += Time.deltaTime;

        // The counter is divided by hideInfoTime and eased, so the scale goes from one to zero
        // over hideInfoTime.
        float perc = hideInfoTimeCounter / hideInfoTime;

        perc = Easing.Ease(perc, ease);

        container_doggo.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(0, 0, 0), perc);
    }

    public void ShowVanUpgrades()
    {

    }

    public void ShowQuickTravel()
    {

    }
}
