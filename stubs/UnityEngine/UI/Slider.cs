// Stand-in for UnityEngine.UI.Slider (the Unity engine is not available here).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A value kept between minValue and maxValue; a change invokes onValueChanged
    /// (where a scene wires the slider's change event).</summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0f;
        public float maxValue = 1f;

        [SerializeField] private float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get
            {
                if (m_OnValueChanged == null) m_OnValueChanged = new SliderEvent();
                return m_OnValueChanged;
            }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value < minValue ? minValue : value > maxValue ? maxValue : value;
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
