/*
 * Shows a gold count as plain text; goldSprite is left untouched.
 */
using UnityEngine;

public class SpecialGoldBuy : MonoBehaviour
{
    public PackedSprite goldSprite;
    public SpriteText goldText;

    public void InitSpecialGold(int goldCount)
    {
        goldText.Text = goldCount.ToString();
    }
}
