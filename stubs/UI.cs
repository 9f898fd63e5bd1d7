// Stand-in for uGUI (UnityEngine.UI: Image, Button, Slider) and TextMeshPro's TMP_Text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new();
    }

    public class Slider : Behaviour
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new();
        [SerializeField] float m_Value;

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public float value
        {
            get => m_Value;
            set
            {
                // Always clamps to 0–1, where uGUI's Slider clamps to its minValue and maxValue,
                // which this stub does not have.
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(float input) => m_Value = Mathf.Clamp01(input);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
