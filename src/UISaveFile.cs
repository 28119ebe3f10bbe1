/*
 * Shows one save slot on the file-selection screen. On start, and only if the save controller
 * singleton exists, it checks whether slot fileIndex has data. If it does, it shows the filled
 * view and fills it from the SaveDataInfo summary the controller returns; if not, it shows the
 * empty view. Selection callbacks swap the highlighted and plain visuals, record the slot in
 * UISplashMenu.instance.selectedFile and move event-system focus onto this object. Disabling
 * always falls back to the plain look.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISaveFile : MonoBehaviour
{
    /// <summary>
    /// Slot number passed to HasSaveData and GetSaveDataInfo, and copied into the splash menu's
    /// selectedFile when this slot is selected.
    /// </summary>
    public int fileIndex;
    public GameObject emptyFile;
    public GameObject fileData;

    public GameObject selected;
    public GameObject deselected;

    //File Data:
    public Image img_worldIcon;
    public Text txt_currentWorld;
    public Text txt_lastCompletedLevel;
    public Text txt_dogsSaved;
    public Text txt_alphaLevel;
    public Text txt_levelsCompleted;
    public Text txt_stars;
    public Text txt_3stars;
    public Text txt_playTime;
    public Text txt_lastSave;
    public GameObject questionTrophies;
    public GameObject[] trophies;

    // Start is called before the first frame update
    void Start()
    {
        // With no save controller neither view is toggled, so the slot keeps whatever the scene
        // had active.
        if (GameSaveDataController.instance != null)
        {
            CheckExistingData();
        }
    }

    void CheckExistingData()
    {
        if (GameSaveDataController.instance.HasSaveData(fileIndex))
        {
            emptyFile.SetActive(false);
            fileData.SetActive(true);
            SetSaveDileData();
        }
        else
        {
            emptyFile.SetActive(true);
            // An empty slot also hides the question-mark trophy placeholder, so no trophy area
            // shows at all.
            questionTrophies.SetActive(false);
            fileData.SetActive(false);
        }
    }

    void SetSaveDileData()
    {
        SaveDataInfo info = GameSaveDataController.instance.GetSaveDataInfo(fileIndex);

        img_worldIcon.sprite = WorldDatabase.instance.GetWorldLevelIcon(info.currentWorld);
        txt_currentWorld.text = TextDatabase.GetText(WorldDatabase.instance.GetWorldName(info.currentWorld));
        txt_lastCompletedLevel.text = TextDatabase.GetText(WorldDatabase.instance.GetLevelName(info.currentWorld, info.lastLevel));
        txt_dogsSaved.text = info.dogsSaved.ToString();
        txt_alphaLevel.text = TextDatabase.GetText("[common_lvl]") + " " + info.alphaLvl.ToString();
        txt_levelsCompleted.text = info.levelsCompleted.ToString();
        txt_stars.text = info.stars.ToString();
        txt_3stars.text = info.stars3.ToString();
        txt_playTime.text = info.playTime;
        txt_lastSave.text = info.lastSave;

        // A count of N turns on trophies[0] to trophies[N-1]; for example, 2 lights the first two.
        // N must not exceed trophies.Length. Nothing here turns trophies back off.
        if (info.trophies > 0)
        {
            questionTrophies.SetActive(false);
            for (int i = 0; i < info.trophies; i++)
            {
                trophies[i].SetActive(true);
            }
        }
        else
        {
            questionTrophies.SetActive(true);
        }
    }

    public void OnSelected()
    {
        selected.SetActive(true);
        deselected.SetActive(false);

        UISplashMenu.instance.selectedFile = fileIndex;

        // Focus only moves when the event system isn't already on this slot, so the same object is
        // not reselected.
        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != this.gameObject)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(this.gameObject);
        }
    }

    public void OnDeselected()
    {
        deselected.SetActive(true);
        selected.SetActive(false);
    }

    /// <summary>
    /// Leaving a slot highlighted while hidden would make it reappear selected, so hiding always
    /// resets it to the deselected look.
    /// </summary>
    public void OnDisable()
    {
        OnDeselected();
    }
}

/// <summary>
/// Summary of one slot read by SetSaveDileData. playTime and lastSave are shown exactly as stored,
/// and treats is not displayed by the slot.
/// </summary>
public class SaveDataInfo
{
    public GameWorlds currentWorld;
    public GameLevels lastLevel;
    public int dogsSaved;
    public int alphaLvl;
    public int levelsCompleted;
    public int treats;
    public int stars;
    public int stars3;
    public string playTime;
    public string lastSave;
    public int trophies;
}
