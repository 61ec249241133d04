// Stands in for the Unity engine: the UI controls (Selectable, Button, Toggle, Slider); setting a value raises Unity's events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }

        // Unity's rule: a CanvasGroup above with interactable off disables the control.
        internal bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Unlike Unity's Selectable, this walk never stops at a group with ignoreParentGroups
            // set.
            for (var t = transform; t != null; t = t._parent)
                if (t.gameObject.GetComponent<CanvasGroup>() is CanvasGroup g && g.enabled && !g.interactable) return false;
            return true;
        }
        internal bool CanUse => isActiveAndEnabled && IsInteractable();
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        /// <summary>
        /// Unity's Button and Toggle act only on a left-button click; here eventData is ignored, so
        /// any click counts.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (CanUse) m_OnClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        public virtual void OnPointerClick(PointerEventData eventData) { if (CanUse) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] RectTransform m_FillRect;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value, true); } }
        /// <summary>
        /// Unity's Slider resizes fillRect when the value changes; this stub only stores the
        /// reference.
        /// </summary>
        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float value { get => m_Value; set => Set(value, true); }

        void Set(float v, bool notify)
        {
            v = v < m_MinValue ? m_MinValue : v > m_MaxValue ? m_MaxValue : v;
            if (m_WholeNumbers) v = (float)System.Math.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (notify) m_OnValueChanged.Invoke(v);
        }
    }
}
