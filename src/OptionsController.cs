/*
 * Holds the game's display, tutorial, haptic and volume options in one instance that is kept
 * across scene loads, with the music and sound-effect volumes routed to two FMOD VCAs. Start sets
 * the change trackers and then reads PlayerPrefs through LoadDefaultOptions. After that, Update
 * compares each volume field with its tracker every frame, so a volume written straight to the
 * field still reaches FMOD. LoadOptions applies a save record. SaveOptions sends the current
 * values to GameSaveDataController and copies them to PlayerPrefs.
 */
using FMODUnity;
using UnityEngine;

public class OptionsController : MonoBehaviour
{
	public static OptionsController instance;

    private void Awake()
    {
        // The first instance becomes the shared one and survives scene loads; any later copy
        // destroys its own GameObject but still runs the VCA lookups below.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // The handles are fetched in Awake so they exist before any Start, including this one's
        // LoadDefaultOptions, calls the volume setters.
        musicVCA = RuntimeManager.GetVCA(musicVCAPath);
        sfxVCA = RuntimeManager.GetVCA(sfxVCAPath);
    }

    private void Start()
    {
        // The trackers start equal to the fields. LoadDefaultOptions then changes the fields
        // through the setters, so on the first frame Update sees a difference and sends the same
        // loaded volume to FMOD a second time.
        prevMusicVolume = musicVolume;
        prevSfxVolume = sfxVolume;

        LoadDefaultOptions();
    }

    private void Update()
    {
        // For example, if the field moves from 1 to 0.4, this frame sends 0.4 to the music VCA and
        // sets the tracker to 0.4, so later frames skip it.
        if (prevMusicVolume != musicVolume)
        {
            SetMusicVolume(musicVolume);
            prevMusicVolume = musicVolume;
        }
        if (prevSfxVolume != sfxVolume)
        {
            SetSFXVolume(sfxVolume);
            prevSfxVolume = sfxVolume;
        }
    }

    #region General Options
    [Header("General")]
    public bool showLane;
    public bool showGrid;
    public bool highlightPosition;
    public bool showDamageNumbers;
    public bool skipTutorials;
    public bool hapticFeedback = true;
    public bool skipSeenCutscenes = true;
    #endregion

    #region Sound Options
    [Header("Sound")]
    [Range(0f,1f)]
    public float musicVolume = 1;
    [Range(0f,1f)]
    public float sfxVolume = 1;
    private float prevMusicVolume;
    private float prevSfxVolume;

    private string musicVCAPath = "vca:/music";
    private string sfxVCAPath = "vca:/sfx";
    private FMOD.Studio.System studioSystem;
    private FMOD.Studio.VCA musicVCA;
    private FMOD.Studio.VCA sfxVCA;
    #endregion

    #region Loading and Saving Options
    /// <summary>
    /// Applies a save record and pushes both volumes to FMOD straight away.
    /// </summary>
    public void LoadOptions(optionsSaveData osd)
    {
        showLane = osd.showLaneLines;
        showGrid = osd.showGridLines;
        highlightPosition = osd.highlightLocation;
        showDamageNumbers = osd.showDamageNumbers;
        skipTutorials = osd.skipTutorial;

        // The record stores the volumes as sfxv and bgmv. The trackers still hold the old values,
        // so Update pushes these volumes once more on the next frame.
        sfxVolume = osd.sfxv;
        musicVolume = osd.bgmv;
        hapticFeedback = osd.vibration;
        skipSeenCutscenes = osd.skipSeenCutscenes;

        sfxVCA.setVolume(sfxVolume);
        musicVCA.setVolume(musicVolume);
    }

    public void LoadDefaultOptions()
    {
        // Only the lane-lines key is tested. When it is present, every other key is read as well,
        // and PlayerPrefs returns 0 for any missing one, which turns that bool off or sets that
        // volume to zero. When it is absent, the inspector values stay.
        if (PlayerPrefs.HasKey("options_showLaneLines"))
        {
            showLane = PlayerPrefs.GetInt("options_showLaneLines") == 1;
            showGrid = PlayerPrefs.GetInt("options_showGrid") == 1;
            highlightPosition = PlayerPrefs.GetInt("options_highlightPositions") == 1;
            showDamageNumbers = PlayerPrefs.GetInt("options_showDamageNumbers") == 1;
            skipTutorials = PlayerPrefs.GetInt("options_skipTutorials") == 1;

            // Sent to FMOD at once: when the options screen loads them before Start, the change
            // trackers would otherwise see no change.
            SetSFXVolume(PlayerPrefs.GetFloat("options_sfxVolume"));
            SetMusicVolume(PlayerPrefs.GetFloat("options_musicVolume"));
            hapticFeedback = PlayerPrefs.GetInt("options_vibration") == 1;
            // This key's spelling must stay identical to the one written in SaveDefaultOptions, or
            // the stored value is no longer found.
            skipSeenCutscenes = PlayerPrefs.GetInt("options_skipSeenCutsences") == 1;
        }
        
    }

    public void SetShowLanes(bool value)
    {
        showLane = value;
    }
    public bool GetShowLanes()
    {
        return showLane;
    }
    public void SetShowGrid(bool value)
    {
        showGrid = value;
    }
    public bool GetShowGrid()
    {
        return showGrid;
    }
    public void SetHighlightLocation(bool value)
    {
        highlightPosition = value;
    }
    public bool GetShowHiglight()
    {
        return highlightPosition;
    }
    public void SetShowDamageNumbers(bool value)
    {
        showDamageNumbers = value;
    }
    public bool GetShowDamageNumbers()
    {
        return showDamageNumbers;
    }
    public void SetSkipTutorials(bool value)
    {
        skipTutorials = value;
    }
    public bool GetSkipTutorials()
    {
        return skipTutorials;
    }
    public void SetSkipSeenCutscenes(bool value)
    {
        skipSeenCutscenes = value;
    }
    public bool GetSkipSeenCutscenes()
    {
        return skipSeenCutscenes;
    }
    public float GetMusicVolume()
    {
        // Reads the level back from the FMOD VCA rather than from the musicVolume field.
        float mVolume;
        musicVCA.getVolume(out mVolume);
        return mVolume;
    }
    public void SetMusicVolume(float value)
    {
        musicVCA.setVolume(value);
        musicVolume = value;
    }
    public float GetSFXVolume()
    {
        // This local hides the sfxVolume field; the value returned comes from the VCA.
        float sfxVolume;
        sfxVCA.getVolume(out sfxVolume);
        return sfxVolume;
    }
    public void SetSFXVolume(float value)
    {
        sfxVCA.setVolume(value);
        sfxVolume = value;
    }
    public void SetHapticFeedback(bool value)
    {
        hapticFeedback = value;
    }
    public bool GetHapticFeedback()
    {
        return hapticFeedback;
    }
    /// <summary>
    /// Only works when a save controller exists; the options are also kept in PlayerPrefs, where
    /// LoadDefaultOptions reads them at the next start.
    /// </summary>
    public void SaveOptions()
    {
        if (GameSaveDataController.instance != null)
        {
            // Field names map onto the record's own names; LoadOptions reads them back in the same
            // pairing.
            optionsSaveData osd = new optionsSaveData();
            osd.showLaneLines = showLane;
            osd.showGridLines = showGrid;
            osd.highlightLocation = highlightPosition;
            osd.showDamageNumbers = showDamageNumbers;
            osd.skipTutorial = skipTutorials;
            osd.sfxv = sfxVolume;
            osd.bgmv = musicVolume;
            osd.skipSeenCutscenes = skipSeenCutscenes;
            osd.vibration = hapticFeedback;
            GameSaveDataController.instance.SaveOptionsData(osd);

            SaveDefaultOptions();
        }
    }

    public void SaveDefaultOptions()
    {
        // Bools are written as 1 or 0 to match the == 1 tests in LoadDefaultOptions.
        PlayerPrefs.SetInt("options_showLaneLines",showLane ? 1 : 0);
        PlayerPrefs.SetInt("options_showGrid",showGrid ? 1 : 0);
        PlayerPrefs.SetInt("options_highlightPositions",highlightPosition ? 1 : 0);
        PlayerPrefs.SetInt("options_showDamageNumbers",showDamageNumbers ? 1 : 0);
        PlayerPrefs.SetInt("options_skipTutorials",skipTutorials ? 1 : 0);

        PlayerPrefs.SetFloat("options_sfxVolume", sfxVolume);
        PlayerPrefs.SetFloat("options_musicVolume",musicVolume);
        PlayerPrefs.SetInt("options_vibration",hapticFeedback ? 1 : 0);
        PlayerPrefs.SetInt("options_skipSeenCutsences", skipSeenCutscenes ? 1 : 0);

    }
    #endregion
}
