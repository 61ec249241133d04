// Stands in for the Unity engine: InputField (text set raises onValueChanged; a submit raises onEndEdit) and ScrollRect.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = value < 0 ? 0 : value; }
        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
        internal void EndEdit() => m_OnEndEdit.Invoke(m_Text);
    }

    /// <summary>
    /// ScrollRect only stores its settings; unlike Unity's, nothing moves the content.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] RectTransform m_Content;
        public MovementType movementType { get => m_MovementType; set => m_MovementType = value; }
        public RectTransform content { get => m_Content; set => m_Content = value; }
    }
}
