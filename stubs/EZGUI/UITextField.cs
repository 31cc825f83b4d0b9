// Stand-in for EZ GUI's UITextField: an input box holding its text and length limit (no keyboard here).
using UnityEngine;

public class UITextField : AutoSpriteControlBase
{
    public int maxLength;
}
