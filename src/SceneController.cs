/*
 * A full-screen Image fader exposed through a static instance. On scene start it eases from black
 * to clear over fadeInTime, then hides the Image. EndScene shows the Image again and eases to
 * black, or to the colour from setFadeColor, over fadeOutTime, then loads the named scene. Update
 * drives both phases from the sceneStarting and fading flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last fader to wake is the one reachable here.
    /// </summary>
    public static SceneController instance;

	public float fadeInTime = 2;
	public float fadeOutTime = 4;
	public bool endingScene { get; set; }

	private bool sceneStarting = true;
    private bool fading = false;
    private float fadeInT = 0;
    private float fadeOutT = 0;
	private string sceneToChange = "";
	private Color fadeColor = Color.black;

	private Image guiFade;

	void Awake()
	{
        instance = this;

        guiFade = GetComponent<Image>();
		// The Image starts opaque black so the scene is revealed by the fade-in.
		guiFade.color = Color.black;
	}

	void Update()
	{
		if (sceneStarting) {
			StartScene ();
		}

		if (fading) 
		{
			// A zero fade-out time skips the fade, and the division by zero, and loads at once.
			if(fadeOutTime != 0)
			{
	            fadeOutT += Time.deltaTime;

	            if(fadeColor == Color.black)
	            {
	            	FadeToBlack();
	            }
	            else
	            {
	            	FadeToColor();
	            }

	            // Loading waits until the Image colour equals the target colour. Until then the
	            // fade advances each frame.
	            if (guiFade.color == fadeColor) 
	            {
					SceneManager.LoadScene(sceneToChange);
				}
			}
			else
			{
				SceneManager.LoadScene(sceneToChange);
			}
		}
	}

	void FadeToClear()
	{
        // Progress is not clamped, but the fade ends near 1. For example, fadeInTime 2 gives 0.5
        // after 1 s, before easing.
        float perc = fadeInT / fadeInTime;
        perc = Easing.Ease(perc, EaseTransition.CubicEaseOut);
		guiFade.color = Color.Lerp (Color.black, Color.clear, perc);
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
        guiFade.color = Color.Lerp (Color.clear, fadeColor, perc);
	}

	void StartScene()
	{
		if(fadeInTime != 0)
		{
	        fadeInT += Time.deltaTime;
	        FadeToClear();

			// The fade counts as finished below 1% alpha. The Image is then cleared and disabled,
			// so it stops covering the screen.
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
    /// Call this before EndScene. Any colour other than black uses FadeToColor.
    /// </summary>
    public void setFadeColor(Color color)
    {
        fadeColor = color;
    }

    /// <summary>
    /// This re-enables the Image that StartScene disabled and starts the fade-out toward the given
    /// scene.
    /// </summary>
    public void EndScene(string scene)
	{
		guiFade.enabled = true;
		fading = true;
		endingScene = true;
		sceneToChange = scene;
	}
}
