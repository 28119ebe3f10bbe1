// Stand-in for UnityEngine.UI.Selectable (the Unity engine is not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A UI control that can be selected by the EventSystem and navigated from.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        [SerializeField] private Navigation m_Navigation;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        /// <summary>Makes this the EventSystem's selected object (not while a selection is
        /// already being made).</summary>
        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.alreadySelecting) return;
            system.SetSelectedGameObject(gameObject);
        }

        /// <summary>The Selectable a move in this direction goes to, or null.</summary>
        public virtual Selectable FindSelectable(MoveDirection direction)
        {
            switch (direction)
            {
                case MoveDirection.Up: return m_Navigation.selectOnUp;
                case MoveDirection.Down: return m_Navigation.selectOnDown;
                case MoveDirection.Left: return m_Navigation.selectOnLeft;
                case MoveDirection.Right: return m_Navigation.selectOnRight;
                default: return null;
            }
        }
    }
}
