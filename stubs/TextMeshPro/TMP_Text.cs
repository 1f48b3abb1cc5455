// Stand-in for TextMesh Pro's text components (TMPro): TMP_Text and its UI (TextMeshProUGUI) and 3D
// (TextMeshPro, which carries a MeshRenderer) forms hold their text and settings; nothing is laid out.
// SetText formats numbers as TMP does: {0} the value, {0:2} with two decimals, {0:00.0} a number pattern.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    [System.Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, Strikethrough = 64 }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] FontStyles m_fontStyle;
        [SerializeField] int m_maxVisibleCharacters = 99999;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
        /// <summary>Only the characters before this index show (so 0 or less shows none); TMP's default is 99999.</summary>
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }

        public void SetText(string sourceText, float arg0) => SetText(sourceText, arg0, 0f, 0f);
        public void SetText(string sourceText, float arg0, float arg1) => SetText(sourceText, arg0, arg1, 0f);

        public void SetText(string sourceText, float arg0, float arg1, float arg2)
        {
            float[] args = { arg0, arg1, arg2 };
            text = Regex.Replace(sourceText ?? "", @"\{([0-2])(?::([^}]*))?\}", m =>
            {
                float v = args[m.Groups[1].Value[0] - '0'];
                string spec = m.Groups[2].Value;
                string format = spec == "" ? "0.#######" : Regex.IsMatch(spec, @"^\d$") ? "F" + spec : spec;
                return v.ToString(format, CultureInfo.InvariantCulture);
            });
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The 3D text; like TMP's, it requires a MeshRenderer on its object.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text { }
}
