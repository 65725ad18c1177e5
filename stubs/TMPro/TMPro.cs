// Stand-in for TextMeshPro: a text keeps what is set on it, and a hook lets the start print it
// (the renderer's stand-in).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TMP_Text : UIBehaviour
    {
        string m_text = "";
        /// <summary>Called with each text that is set.</summary>
        public static Action<TMP_Text> textSet;

        public string text
        {
            get => m_text;
            set { m_text = value ?? ""; textSet?.Invoke(this); }
        }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        TMP_Text m_textComponent;
        public string text = "";

        public TMP_Text textComponent
        {
            get
            {
                if (m_textComponent == null)
                {
                    var go = new GameObject(name + ".Text");
                    go.transform.SetParent(transform);
                    m_textComponent = go.AddComponent<TextMeshProUGUI>();
                }
                return m_textComponent;
            }
        }

        /// <summary>What typing does: the field and its text component both get the string.</summary>
        public void type(string s)
        {
            text = s;
            textComponent.text = s;
        }
    }
}
