// Stand-in for UnityEngine.EventSystems.EventTrigger and EventTriggerType (the Unity engine is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>The events an EventTrigger entry can answer (the ones the game uses; Unity's numbers).</summary>
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerClick = 4,
        Select = 9,
        Deselect = 10,
        Submit = 15,
        Cancel = 16
    }

    /// <summary>Calls the callbacks of its entries whose eventID matches the event it gets.</summary>
    public class EventTrigger : MonoBehaviour,
        IPointerEnterHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, ISubmitHandler, ICancelHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null) m_Delegates = new List<Entry>();
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        void Execute(EventTriggerType id, BaseEventData eventData)
        {
            // Entries added by a callback wait for the next event.
            int count = triggers.Count;
            for (int i = 0; i < count && i < triggers.Count; i++)
            {
                Entry entry = triggers[i];
                if (entry.eventID == id && entry.callback != null)
                    entry.callback.Invoke(eventData);
            }
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }

        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }

        public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }

        public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }

        public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }

        public virtual void OnCancel(BaseEventData eventData) { Execute(EventTriggerType.Cancel, eventData); }
    }
}
