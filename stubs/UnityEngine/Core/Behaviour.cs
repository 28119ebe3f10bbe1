// Stand-in for UnityEngine.Behaviour (the Unity engine is not available here).
namespace UnityEngine
{
    /// <summary>A component that can be switched on and off; a MonoBehaviour gets OnEnable/OnDisable,
    /// an AudioSource plays on awake.</summary>
    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (this is MonoBehaviour mb && gameObjectField != null && !destroyed) Engine.UpdateState(mb);
                if (this is AudioSource source && source.isActiveAndEnabled) source.Enabled();
            }
        }

        public bool isActiveAndEnabled => !destroyed && gameObjectField != null && enabledField && gameObjectField.activeInHierarchy;
    }
}
