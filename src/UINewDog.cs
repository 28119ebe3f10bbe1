/*
 * Shows a full-screen card for one DogRace, filling its name, portrait, icon and perk details from
 * the dog lists and the skill database. SetDog fills the card, and Show displays it and pauses the
 * game through GeneralGameController. Close starts an exit animation that Update runs until
 * exitTime has passed, then it unpauses and hides the container. OnEnable replays SetDog and Show
 * for the assigned dog, and the rename panel is offered for every dog except TJuan.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewDog : MonoBehaviour
{
    public static UINewDog instance;

    public DogRace assignedDog;

    public GameObject container;

    public Image img_bg;
    public Color img_bg_color;

    public GameObject container_info;
    public Image img_dogImage;
    public Image img_dogMugshot;
    public Image img_skillPreview;

    public Text txt_newFriend;
    public Text txt_dogName;
    public Text txt_dogFlavor;
    public Text txt_skillName;
    public Text txt_skillDesc;

    public UIDogRename dogRename;

    [Space(10)]
    public float timeBeforeConfirm = 2f;

    public bool active = false;

    public float timeCounter = 0;

    public float exitTime = .2f;
    float exitTImeCounter = 0;
    bool exitScreen = false;

    EaseTransition ease = EaseTransition.SineEaseIn;

    bool dogCheck = false;

    string newFriendDefault;

    [Space(10)]
    public Image skillPreview;

    private void Awake()
    {
        instance = this;
        // The label's starting text is kept as the text key used for every dog except TJuan.
        newFriendDefault = txt_newFriend.text;
    }

    public void SetDog(DogRace race)
    {
        if (race == DogRace.None)
        {
            Debug.LogError("No dog assigned in new dog");
            return;
        }

        assignedDog = race;
        // The passive list is checked first, and the super list is used only when the passive list
        // has no record.
        DogRecord dr = DogListPassive.instance.GetDog(race);
        if (dr == null)
        {
            dr = DogListSuper.instance.GetDog(race);
        }

        img_dogImage.sprite = dr.img_newDog;

        txt_dogName.text = TextDatabase.GetText(dr.dogName);

        img_dogMugshot.sprite = dr.img_dogIcon;

        if (race == DogRace.TJuan)
        {
            txt_newFriend.text = TextDatabase.GetText("[dogRescue_tjuan]");
            // dogCheck lets CheckDog close the card only for TJuan.
            dogCheck = true;
        }
        else
        {
            txt_newFriend.text = TextDatabase.GetText(newFriendDefault);
            dogCheck = false;
        }

        SkillRecord skRc = SkillDatabase.instance.getSkillRecord(dr.perk);
        if (skRc != null)
        {
            txt_skillName.text = skRc.skillName;
            txt_skillDesc.text = skRc.skillGeneralDescription;
            img_skillPreview.sprite = skRc.skillPreview;

            if (skRc.skillPreview != null)
            {
                skillPreview.sprite = skRc.skillPreview;
                skillPreview.gameObject.SetActive(true);
            }
            else
            {
                skillPreview.gameObject.SetActive(false);
            }
        }

        if (dogRename != null)
        {
            dogRename.SetInfo(race, dr.dogName);
        }
    }

    public void CallNameChange(DogRace race, string name)
    {
        if (dogRename != null)
        {
            dogRename.SetInfo(race, name);
            dogRename.gameObject.SetActive(true);
        }
    }

    public void Show()
    {
        container.SetActive(true);
        active = true;
        exitScreen = false;
        exitTImeCounter = 0;
        img_bg.color = img_bg_color;
        img_dogImage.color = Color.white;
        container.transform.localScale = Vector3.one;

        // This pause is undone only in Update, once the exit effect finishes.
        GeneralGameController.instance.RealTimePause(true);

    }

    private void Update()
    {
        if (exitScreen)
        {
            ExitEffect();

            // With exitTime 0.2, the card closes on the first frame the counter passes 0.2 s.
            if (exitTImeCounter > exitTime)
            {
                GeneralGameController.instance.RealTimePause(false);
                container.SetActive(false);
                active = false;
                timeCounter = 0;
                exitScreen = false;
            }
        }
    }


    public void CheckDog()
    {
        if (dogCheck)
        {
            Close();
        }
    }

    public void ShowDogRename()
    {
        if (assignedDog == DogRace.TJuan)
        {
            return;
        }

        dogRename.gameObject.SetActive(true);
    }

    public void Close()
    {
        exitScreen = true;
    }

    private void OnEnable()
    {
        // A dog assigned before the object is enabled is shown as soon as the object is enabled.
        if (assignedDog != DogRace.None)
        {
            SetDog(assignedDog);
            Show();
        }
    }

    public void ExitEffect()
    {
        exitTImeCounter += Time.deltaTime;
        float ratio = exitTImeCounter / exitTime;
        ratio = Easing.Ease(ratio, ease);
        // Lerp clamps its factor to 0..1, so once the eased ratio reaches 1 the background and
        // image are fully clear and the container is collapsed to zero height.
        img_bg.color = Color.Lerp(img_bg_color, Color.clear, ratio);
        img_dogImage.color = Color.Lerp(Color.white, Color.clear, ratio);
        container.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), ratio);
    }
}
