// Stand-in for UnityEngine.EventSystems.UIBehaviour (the Unity engine is not available here).
namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components; the engine calls these messages like any MonoBehaviour's.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }

        protected virtual void OnDisable() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}
