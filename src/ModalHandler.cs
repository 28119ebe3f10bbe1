using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Scene singleton that opens one modal window at a time from a prefab and passes the callers'
/// settings to it. The windows are made under this object, so they belong to its canvas and its
/// scene: a confirm that changes scene takes an open window away with the scene.
/// </summary>
public class ModalHandler : MonoBehaviour
{
    public static ModalHandler instance;

    [Header("Prefabs")]
    public ModalWindow modalPrefab;
    public ModalWindow tutorialPrefab;

    private ModalWindow currentModal;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opens a confirm window. An earlier window still open is closed first, so only the new one
    /// takes the answer.
    /// </summary>
    public void CreateModal()
    {
        OpenWindow(modalPrefab);
    }

    /// <summary>
    /// Opens a tutorial window. Its first button closes it and lifts the real-time pause that
    /// ModalTutorial set before opening it.
    /// </summary>
    public void CreateTutorial()
    {
        ModalWindow tutorial = OpenWindow(tutorialPrefab);
        tutorial.SetButton1Action(tutorial.UnpauseRealtime);
        tutorial.SetButton1Action(() =>
        {
            // A tutorial already replaced by a newer window is closing on its own.
            if (currentModal == tutorial)
            {
                RemoveModalWindow();
            }
        });
    }

    /// <summary>
    /// Closes the open window with its exit effect (it destroys itself when the effect ends).
    /// Nothing happens when no window is open, so callers may close on every path.
    /// </summary>
    public void RemoveModalWindow()
    {
        if (currentModal != null)
        {
            currentModal.ExitScreen();
        }
        currentModal = null;
    }

    private ModalWindow OpenWindow(ModalWindow prefab)
    {
        RemoveModalWindow();

        currentModal = Instantiate(prefab, transform);
        currentModal.transform.localScale = Vector3.one;
        // A prefab kept inactive in the scene gives an inactive copy; the window is shown here.
        currentModal.gameObject.SetActive(true);
        return currentModal;
    }

    #region Window settings
    // Each setting goes to the window just opened. A guide image that arrives with no window open
    // (it loaded after its tutorial was closed) is dropped.

    public void SetTitle(string title)
    {
        currentModal.SetTitle(title);
    }

    public void SetSecondTitle(string title)
    {
        currentModal.SetSecondTitle(title);
    }

    public void SetMessage(string msg)
    {
        currentModal.SetMessage(msg);
    }

    public void SetImage(Sprite img)
    {
        if (currentModal != null) currentModal.SetImage(img);
    }

    public void SetIcon(Sprite icon)
    {
        currentModal.SetIcon(icon);
    }

    public void SetGameObject(GameObject gameObject)
    {
        currentModal.SetGameObject(gameObject);
    }

    public void SetKeyboardVariance(GameObject gameObject)
    {
        currentModal.SetKeyboardVariance(gameObject);
    }

    public void SetOption1Text(string txt)
    {
        currentModal.SetOption1Text(txt);
    }

    public void SetOption2Text(string txt)
    {
        currentModal.SetOption2Text(txt);
    }

    public void SetButtonCount(int buttons)
    {
        currentModal.SetButtonCount(buttons);
    }

    /// <summary>
    /// Actions add up, as on the window: a second call for the same button runs both.
    /// </summary>
    public void SetButton1Action(UnityAction call)
    {
        currentModal.SetButton1Action(call);
    }

    public void SetButton2Action(UnityAction call)
    {
        currentModal.SetButton2Action(call);
    }
    #endregion
}
