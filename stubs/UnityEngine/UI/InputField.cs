// Stand-in for UnityEngine.UI.InputField (the Unity engine is not available here).
namespace UnityEngine.UI
{
    /// <summary>Holds the typed text; a test or the host types by setting text.</summary>
    public class InputField : Selectable
    {
        [SerializeField] private string m_Text = "";

        /// <summary>The text in the field; null is stored as "".</summary>
        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
