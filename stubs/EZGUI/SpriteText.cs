// Stand-in for EZ GUI's SpriteText: a text label holding its text, colour, size, width limit, clipping and hidden state.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public Color color = Color.white;
    public float characterSize = 1f;
    public float maxWidth;
    [SerializeField] string text = "";
    [SerializeField] bool m_hidden;
    Rect3D clippingRect;

    // The text as set, inline colour tags (a Color's "RGBA(...)" text) included.
    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    // The text without its inline colour tags, as it shows.
    internal string DisplayedText
    {
        get { return System.Text.RegularExpressions.Regex.Replace(text, @"RGBA\([^)]*\)", ""); }
    }

    public void SetColor(Color c) { color = c; }

    public void Hide(bool tf) { m_hidden = tf; }

    public bool IsHidden() { return m_hidden; }

    public void SetCharacterSize(float size) { characterSize = size; }

    // Width of the longest line, each character taken as half the character size wide.
    public float TotalWidth
    {
        get
        {
            int longest = 0;
            foreach (string line in DisplayedText.Split('\n'))
                if (line.Length > longest) longest = line.Length;
            return longest * characterSize * 0.5f;
        }
    }

    public Rect3D ClippingRect
    {
        get { return clippingRect; }
        set { clippingRect = value; }
    }
}
