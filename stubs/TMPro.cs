// Stand-in for TextMesh Pro (namespace TMPro): texts keep their string, colour and size;
// textInfo.characterCount counts the characters that show, rich-text tags left out, and
// maxVisibleCharacters says how many of them are revealed.
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : UnityEngine.UI.Graphic
    {
        [SerializeField] string m_text = "";
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
        public bool enableWordWrapping = true;
        public int maxVisibleCharacters = 99999;
        public string text { get { return m_text; } set { m_text = value ?? ""; } }
        string Plain { get { return Regex.Replace(m_text, "<[^>]*>", ""); } }
        public TMP_TextInfo textInfo { get { return new TMP_TextInfo { characterCount = Plain.Length }; } }
        /// <summary>The part of the text a player sees now.</summary>
        public string VisibleText
        {
            get { return Plain.Length > maxVisibleCharacters ? Plain.Substring(0, System.Math.Max(0, maxVisibleCharacters)) : Plain; }
        }
        public void ForceMeshUpdate() { }
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}
