/*
 * Shows the new-dog panel. SetDogRace fills the race name, skill texts, preview image and video
 * clip from the dog and skill databases, and Show opens the panel with a real-time pause and
 * inMenu set. Closing goes through CallNameChange, which may offer a rename modal, or through
 * Exit, which sets a flag so that Update fades the background to clear over exitTime, then
 * unpauses and clears inMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class UI_RescueDog : MonoBehaviour
{
    public static UI_RescueDog instance;

    [Header("UI")]
    public GameObject mainContainer;
    public Image img_bg;
    public Color color_bg;
    public float exitTime = 0.2f;
    EaseTransition ease = EaseTransition.SineEaseIn;
    public UI_preview_dogButton dogMugshot;
    public Text txt_dogRace;
    public Text txt_skillName;
    public Text txt_skillDesc;
    public Image img_dogPreview;
    public VideoPlayer videoPlayer;
    public bool active;
    bool exit = false;
    float exitTimeCounter = 0f;
    public UIDogRename dogRename;
    DogRace assignedDogRace;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        if (exit)
        {
            ExitEffect();
            if (exitTimeCounter >= exitTime)
            {
                active = false;
                exit = false;
                mainContainer.SetActive(false);
                GeneralGameController.instance.RealTimePause(false);
                GeneralGameController.instance.inMenu = false;
            }
        }
    }

    public void SetDogRace(DogRace race)
    {
        
        // A None race logs an error and leaves the panel's previous contents and assignedDogRace
        // as they were.
        if (race == DogRace.None)
        {
            Debug.LogError("No dog assigned in new dog");
            return;
        }
        assignedDogRace = race;
        // The passive list is searched first and the super list only when that returns null, so a
        // race in both uses the passive record.
        DogRecord dog = (DogListPassive.instance.GetDog(race));
        if (dog == null)
        {
            dog = (DogListSuper.instance.GetDog(race));
            
        }
        SkillRecord skill = SkillDatabase.instance.getSkillRecord(dog.perk);
        dogMugshot.SetAssignedDog(race, 0);
        txt_dogRace.text = TextDatabase.GetText(dog.dogRaceName);
        txt_skillName.text = TextDatabase.GetText(skill.skillName);
        txt_skillDesc.text = TextDatabase.GetText(skill.skillGeneralDescription);
        img_dogPreview.sprite = dog.img_newDog;
        // The player is stopped before the clip changes; with no clip, PlayVideo does nothing.
        if (skill.skillVideo != null)
        {
            videoPlayer.Stop();
            videoPlayer.clip = skill.skillVideo;
        }
        else
        {
            videoPlayer.Stop();
            videoPlayer.clip = null;
        }
    }

    public void PlayVideo()
    {
        if (videoPlayer.clip != null)
        {
            videoPlayer.Play();
        }
    }

    public void Show()
    {
        mainContainer.SetActive(true);
        active = true;
        exit = false;
        img_bg.color = color_bg;
        GeneralGameController.instance.RealTimePause(true);
        GeneralGameController.instance.inMenu = true;
    }

    public void CallNameChange()
    {
        mainContainer.SetActive(false);
        // TJuan and Chihuahua skip the rename offer and exit directly. For the others, Yes opens
        // the rename with the localized race name as the starting name, and Later exits.
        if (assignedDogRace != DogRace.TJuan && assignedDogRace != DogRace.Chihuahua)
        {
            ModalHandler.instance.CreateModal();
            ModalHandler.instance.SetMessage("Change NAME of your new friend?");
            ModalHandler.instance.SetOption1Text("Yes");
            ModalHandler.instance.SetOption2Text("Later");
            ModalHandler.instance.SetButton1Action(delegate { CallNameChange(assignedDogRace, txt_dogRace.text); });
            ModalHandler.instance.SetButton2Action(delegate { Exit(); });
        }
        else
        {
            Exit();
        }
    }

    public void CallNameChange(DogRace race, string name)
    {
        // The modal is removed before the rename view opens; without a dogRename, nothing further
        // opens.
        ModalHandler.instance.RemoveModalWindow();
        if (dogRename != null)
        {
            dogRename.SetInfo(race, name);
            dogRename.gameObject.SetActive(true);
        }
    }

    public void Exit()
    {
        // Exit is also reached from CallNameChange when no modal was created; RemoveModalWindow is
        // called either way.
        ModalHandler.instance.RemoveModalWindow();
        exit = true;
    }

    public void ExitEffect()
    {
        exitTimeCounter += Time.deltaTime;
        // For example, an exitTime of 0.2 with the counter at 0.1 gives 0.5 before easing;
        // Color.Lerp clamps the value, so an overshoot on the last frame lands on clear.
        float lerp = exitTimeCounter / exitTime;
        lerp = Easing.Ease(lerp, ease);
        img_bg.color = Color.Lerp(color_bg, Color.clear, lerp);
        mainContainer.SetActive(false);
    }
}
