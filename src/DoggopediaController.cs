/*
 * Shows and hides the encyclopedia canvas. Show restores the background colour and menu scale at
 * once, while Exit only sets a flag that Update turns into a timed fade and vertical squash. When
 * exitTime has passed, Update turns the canvas off and shows the pause menu if one exists. Awake
 * also starts the build of every section.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoggopediaController : MonoBehaviour
{
    public static DoggopediaController instance;
    public DoggopediaMainController mainController;
    public GameObject canvas;
    public Image img_bg;
    public GameObject container_menu;
    public Color img_bg_color;
    public float exitTime = 0.1f;
    EaseTransition ease = EaseTransition.SineEaseIn;
    float exitTimeCounter;
    [HideInInspector] public bool exiting;
    void Awake()
    {
        instance = this;
        StartCoroutine(mainController.BuildAllSections());
    }
    public void Show()
    {
        canvas.SetActive(true);
        img_bg.color = img_bg_color;
        container_menu.transform.localScale = Vector3.one;
        exitTimeCounter = 0;
    }
    public void Exit()
    {
        exiting = true;
    }
    void Update()
    {
        if (exiting)
        {
            ExitEffect();
            // ExitEffect runs before this check, so the frame that closes the canvas has already
            // drawn the last step.
            if (exitTimeCounter > exitTime)
            {
                exitTimeCounter = 0f;
                exiting = false;
                canvas.SetActive(false);
                if (UIPauseMenu.instance != null)
                {
                    UIPauseMenu.instance.Show();
                }
            }
        }
    }
    public void ExitEffect()
    {
        // Unscaled time keeps the fade running while the game's timeScale is 0. Example: with
        // exitTime 0.1, after 0.05 s the progress is 0.5 before easing.
        exitTimeCounter += Time.unscaledDeltaTime;
        float pc = exitTimeCounter / exitTime;
        pc = Easing.Ease(pc, ease);
        img_bg.color = Color.Lerp(img_bg_color, Color.clear, pc);
        // Height goes from 1 to 0, so the menu collapses vertically while the background fades to
        // clear.
        container_menu.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1, 0, 1), pc);
    }
}
