// Stand-in for UnityEngine.UI.Graphic (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Base of the UI visuals: keeps a colour and a material; nothing is drawn.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The material set on it; null means the default UI material.</summary>
        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>Its Transform, made a RectTransform when the component was added.</summary>
        public RectTransform rectTransform => transform as RectTransform;
    }
}
