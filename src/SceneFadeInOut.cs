/*
 * A full-screen transition controller exposed through a static instance. While sceneStarting is
 * set, it fades in. While fading is set, it fades out and then loads sceneToChange if one is set.
 * Each fade uses either the Image's colour lerp or, when assigned, a UiSimpleImageSequece shown
 * for fadeInTime or fadeOutTime. OnEnable resets both timers, starts the fade-in sequence and
 * plays the fade-in sound. SceneLoaded hides the black background and starts the fade-in again.
 * EndScene starts the fade-out with its sound, with or without a scene to load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFadeInOut : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one reachable here.
    /// </summary>
    public static SceneFadeInOut instance;

    public float fadeInTime = 2;
    public float fadeOutTime = 4;
    public bool endingScene { get; set; }

    /// <summary>
    /// Public so other code can start or stop the fade-in. OnEnable reads it to decide whether to
    /// show blackBg.
    /// </summary>
    public bool sceneStarting = true;
    public bool fading = false;
    private float fadeInT = 0;
    private float fadeOutT = 0;
    private string sceneToChange = "";
    private Color fadeColor = Color.black;

    private Image guiFade;

    /// <summary>
    /// An optional cover that is shown when the component is enabled outside a fade-in and hidden
    /// again by SceneLoaded.
    /// </summary>
    public GameObject blackBg;

    /// <summary>
    /// When assigned, this replaces the Image fade-in. It stays visible for fadeInTime seconds, and
    /// no colour is lerped.
    /// </summary>
    public UiSimpleImageSequece fadeInSequence;
    /// <summary>
    /// The FMOD event played when the fade-in starts in OnEnable.
    /// </summary>
    [FMODUnity.EventRef]
    public string fadeInSfx;
    /// <summary>
    /// When assigned, this replaces the Image fade-out and runs for fadeOutTime seconds.
    /// </summary>
    public UiSimpleImageSequece fadeOutSequence;
    [FMODUnity.EventRef]
    public string fadeOutSfx;

    /// <summary>
    /// The Image is optional here, but StartScene and EndingScene use it without checks, so without
    /// an Image both sequences must be assigned.
    /// </summary>
    void Awake()
    {
        instance = this;

        guiFade = GetComponent<Image>();
        if (guiFade != null)
        {
            guiFade.color = Color.black;
        }
    }

    private void OnEnable()
    {
        // Resetting here makes every enable start both fades from zero.
        fadeInT = 0f;
        fadeOutT = 0f;
        if(!sceneStarting && blackBg != null)
        {
            blackBg.SetActive(true);
        }

        if (fadeInSequence != null)
        {
            fadeInSequence.gameObject.SetActive(true);
            fadeInSequence.enabled = true;
        }
        // Unity's object truth test is false for an unassigned or destroyed sequence.
        if (fadeOutSequence)
        {
            fadeOutSequence.enabled = false;
        }

        // The sound plays only when a SoundEffectsHandler instance exists.
        if(fadeInSfx != null && SoundEffectsHandler.instance != null)
        {
            SoundEffectsHandler.instance.PlaySfx(fadeInSfx);
        }
    }

    /// <summary>
    /// Both branches can run in the same frame if a fade-out is started during the fade-in.
    /// </summary>
    void Update()
    {
        if (sceneStarting)
        {
            if (fadeInSequence == null)
            {
                StartScene();
            }
            else
            {
                StartSceneSequence();
            }
        }

        if (fading)
        {
            if (fadeOutSequence == null)
            {
                EndingScene();
            }
            else
            {
                EndingSceneSequence();
            }
        }
    }

    /// <summary>
    /// Timers are not reset here. fadeInT is reset only in OnEnable, so this fade-in continues from
    /// the timer's current value.
    /// </summary>
    public void SceneLoaded()
	{
        if(blackBg != null)
        {
            blackBg.SetActive(false);
        }
		sceneStarting = true;
	}

    void FadeToClear()
    {
        // For example, fadeInTime 2 gives progress 0.5 after 1 s, before the cubic ease-out.
        float perc = fadeInT / fadeInTime;
        perc = Easing.Ease(perc, EaseTransition.CubicEaseOut);
        guiFade.color = Color.Lerp(Color.black, Color.clear, perc);
    }
    void FadeToBlack()
    {
        float perc = fadeOutT / fadeOutTime;
        perc = Easing.Ease(perc, EaseTransition.CubicEaseIn);
        guiFade.color = Color.Lerp(Color.clear, Color.black, perc);
    }
    void FadeToColor()
    {
        float perc = fadeOutT / fadeOutTime;
        perc = Easing.Ease(perc, EaseTransition.CubicEaseIn);
        guiFade.color = Color.Lerp(Color.clear, fadeColor, perc);
    }

    /// <summary>
    /// A zero fadeInTime clears and hides the Image at once. Otherwise the fade finishes below 1%
    /// alpha.
    /// </summary>
    void StartScene()
    {
        if (fadeInTime != 0)
        {
            fadeInT += Time.deltaTime;
            FadeToClear();

            if (guiFade.color.a <= 0.01f)
            {
                guiFade.color = Color.clear;
                guiFade.enabled = false;
                sceneStarting = false;
            }
        }
        else
        {
            guiFade.color = Color.clear;
            guiFade.enabled = false;
            sceneStarting = false;
        }
    }

    /// <summary>
    /// Both loads require a scene name. After a nameless EndScene, the screen just stays covered.
    /// </summary>
    void EndingScene()
    {
        if (fadeOutTime != 0)
        {
            fadeOutT += Time.deltaTime;

            if (fadeColor == Color.black)
            {
                FadeToBlack();
            }
            else
            {
                FadeToColor();
            }

            // The scene loads only after the Image has reached the target colour exactly.
            if (guiFade.color == fadeColor && !string.IsNullOrEmpty(sceneToChange))
            {
                SceneManager.LoadScene(sceneToChange);
            }
        }
        else if (!string.IsNullOrEmpty(sceneToChange))
        {
            SceneManager.LoadScene(sceneToChange);
        }
    }

    /// <summary>
    /// The sequence is re-shown each frame, so it stays visible even if something hides it before
    /// fadeInTime has passed.
    /// </summary>
    void StartSceneSequence()
    {
        fadeInSequence.gameObject.SetActive(true);
        fadeInSequence.enabled = true;
        fadeInT += Time.deltaTime;
        // fadeInT counts seconds here, with no easing. The sequence is hidden once fadeInTime is
        // reached.
        if(fadeInT >= fadeInTime)
        {
            fadeInSequence.enabled = false;
            fadeInSequence.gameObject.SetActive(false);
            sceneStarting = false;
        }
    }

    /// <summary>
    /// fading is never cleared, so this keeps running after completion. The sequence's GameObject
    /// stays active and the screen stays covered.
    /// </summary>
    void EndingSceneSequence()
    {
        fadeOutSequence.gameObject.SetActive(true);
        fadeOutSequence.enabled = true;
        fadeOutT += Time.deltaTime;
        if (fadeOutT >= fadeOutTime)
        {
            fadeOutSequence.enabled = false;
            if (!string.IsNullOrEmpty(sceneToChange))
            {
                SceneManager.LoadScene(sceneToChange);
            }
        }
    }


    /// <summary>
    /// Call this before EndScene. Only a colour other than black uses FadeToColor.
    /// </summary>
    public void setFadeColor(Color color)
    {
        fadeColor = color;
    }

    /// <summary>
    /// This shows the Image if there is one, starts the fade-out and records the scene to load
    /// afterward.
    /// </summary>
    public void EndScene(string scene)
    {
        if (guiFade != null)
        {
            guiFade.enabled = true;
        }
        fading = true;
        endingScene = true;
        sceneToChange = scene;

        if (fadeOutSfx != null && SoundEffectsHandler.instance != null)
        {
            SoundEffectsHandler.instance.PlaySfx(fadeOutSfx);
        }
    }

    /// <summary>
    /// Same as above but without setting a scene. sceneToChange keeps any earlier value, and while
    /// it is empty nothing loads.
    /// </summary>
    public void EndScene()
    {
        if (guiFade != null)
        {
            guiFade.enabled = true;
        }
        fading = true;
        endingScene = true;

        if (fadeOutSfx != null && SoundEffectsHandler.instance != null)
        {
            SoundEffectsHandler.instance.PlaySfx(fadeOutSfx);
        }
    }
}
