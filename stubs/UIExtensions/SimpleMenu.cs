// Stand-in for SimpleMenu<T> of the Unity UI Extensions menu system (the package is not available here).
namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// A menu is a MonoBehaviour on its own GameObject, which is the single Instance once awake.
    /// Show activates that GameObject, Hide deactivates it.
    /// </summary>
    public abstract class SimpleMenu<T> : MonoBehaviour where T : SimpleMenu<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public static void Show()
        {
            if (Instance == null)
            {
                Debug.LogError(typeof(T).Name + ".Show: there is no " + typeof(T).Name + " in the scene");
                return;
            }
            Instance.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            if (Instance == null)
            {
                Debug.LogError(typeof(T).Name + ".Hide: there is no " + typeof(T).Name + " in the scene");
                return;
            }
            Instance.gameObject.SetActive(false);
        }
    }
}
