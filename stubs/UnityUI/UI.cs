// Stand-in for UnityEngine.UI: Button, Toggle, Slider and Image. A tap reaches them through the
// pointer handlers; nothing is drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        internal bool canUse => interactable && enabled && gameObject.activeInHierarchy;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) { if (canUse) onClick.Invoke(); }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool m_isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get => m_isOn;
            set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
        }

        public void OnPointerClick(PointerEventData eventData) { if (canUse) isOn = !isOn; }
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
        public void SetNativeSize() { }
    }
}
