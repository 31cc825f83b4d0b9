// Stand-in for SysFont's SysFontText: a label in the device's font, holding its text, colour and width in pixels.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
    [SerializeField] string text = "";
    [SerializeField] Color fontColor = Color.white;
    [SerializeField] int fontSize = 24;

    public string Text
    {
        get { return text; }
        set { text = value ?? ""; }
    }

    public Color FontColor
    {
        get { return fontColor; }
        set { fontColor = value; }
    }

    // Width of the rendered text: each character taken as half the font size wide.
    public int WidthPixels { get { return Mathf.RoundToInt(text.Length * fontSize * 0.5f); } }
}
