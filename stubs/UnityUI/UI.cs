// Stand-in for UnityEngine.UI: Button, Toggle with its ToggleGroup, Slider and Image. A tap
// reaches them through the pointer handlers; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        internal bool canUse => interactable && enabled && gameObject.activeInHierarchy && CanvasGroup.allows(transform, g => g.interactable);
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        /// <summary>
        /// This stub ignores eventData, so any pointer button clicks. Unity's Button reacts only to
        /// the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) { if (canUse) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool m_isOn;
        ToggleGroup m_group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>Turning a grouped toggle on turns the group's others off; the last one on stays on
        /// unless the group allows switching off.</summary>
        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (!value && m_group != null && !m_group.allowSwitchOff && !m_group.toggles.Exists(t => t != this && t.m_isOn)) value = true;
                if (m_isOn == value) return;
                m_isOn = value;
                if (value && m_group != null) foreach (var t in m_group.toggles.ToArray()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get => m_group;
            set { m_group?.toggles.Remove(this); m_group = value; m_group?.toggles.Add(this); }
        }

        public void OnPointerClick(PointerEventData eventData) { if (canUse) isOn = !isOn; }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff = false;
        internal readonly System.Collections.Generic.List<Toggle> toggles = new System.Collections.Generic.List<Toggle>();
    }

    public class Slider : Selectable
    {
        float m_value;
        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => m_value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (m_value == v) return;
                m_value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which sizes the RectTransform to the sprite's
        /// pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }
}
