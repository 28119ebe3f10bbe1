// Stand-in for UnityEngine.EventSystems.EventSystem with a plain input module (the Unity engine is not available here).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Keeps the selected UI object and sends it the UI events. There is no pointer or device
    /// here: the host or a test plays the input module by calling Submit, Cancel, Move,
    /// PointerClick and PointerEnter on EventSystem.current.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledSystems = new List<EventSystem>();

        /// <summary>The first enabled event system.</summary>
        public static EventSystem current
        {
            get
            {
                enabledSystems.RemoveAll(e => e == null);
                return enabledSystems.Count > 0 ? enabledSystems[0] : null;
            }
        }

        /// <summary>When false, Submit, Cancel and Move are not sent.</summary>
        public bool sendNavigationEvents = true;

        GameObject selected;
        bool selecting;

        public GameObject currentSelectedGameObject => selected;

        /// <summary>True while a selection change is sending its Deselect/Select events.</summary>
        public bool alreadySelecting => selecting;

        protected override void OnEnable()
        {
            if (!enabledSystems.Contains(this))
                enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
        }

        /// <summary>Sends OnDeselect to the old selection's handlers, then OnSelect to the new
        /// one's. Selecting during that is refused with an error, as in Unity.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            selecting = true;
            try
            {
                if (selected == this.selected) return;
                var data = new BaseEventData(this);
                ExecuteEvents.Execute<IDeselectHandler>(this.selected, data, (h, d) => h.OnDeselect(d));
                this.selected = selected;
                ExecuteEvents.Execute<ISelectHandler>(this.selected, data, (h, d) => h.OnSelect(d));
            }
            finally
            {
                selecting = false;
            }
        }

        // ---- the input module stand-in (called by the host or a test) ----

        /// <summary>Sends Submit to the selected object (a Button invokes onClick).
        /// True if a handler got it.</summary>
        public bool Submit()
        {
            if (!sendNavigationEvents || selected == null) return false;
            return ExecuteEvents.Execute<ISubmitHandler>(selected, new BaseEventData(this), (h, d) => h.OnSubmit(d));
        }

        /// <summary>Sends Cancel to the selected object. True if a handler got it.</summary>
        public bool Cancel()
        {
            if (!sendNavigationEvents || selected == null) return false;
            return ExecuteEvents.Execute<ICancelHandler>(selected, new BaseEventData(this), (h, d) => h.OnCancel(d));
        }

        /// <summary>Moves the selection along the selected Selectable's navigation. True if the
        /// selection changed.</summary>
        public bool Move(MoveDirection direction)
        {
            if (!sendNavigationEvents || selected == null || !selected.activeInHierarchy) return false;
            Selectable from = selected.GetComponent<Selectable>();
            if (from == null || !from.IsActive()) return false;
            Selectable to = from.FindSelectable(direction);
            if (to == null || !to.IsActive()) return false;
            to.Select();
            return selected == to.gameObject;
        }

        /// <summary>Clicks target (or its nearest parent that handles clicks). Returns the
        /// object that handled it, or null.</summary>
        public GameObject PointerClick(GameObject target)
        {
            return ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(target, new PointerEventData(this), (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        /// <summary>Moves the pointer onto target (or its nearest parent that handles it).
        /// Returns the object that handled it, or null.</summary>
        public GameObject PointerEnter(GameObject target)
        {
            return ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(target, new PointerEventData(this), (h, d) => h.OnPointerEnter((PointerEventData)d));
        }
    }
}
