// Stand-in for EZ GUI's SpriteRoot, SimpleSprite and AutoSpriteBase: a flat sprite holding size, colour, texture and hidden state.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
    public float width;
    public float height;
    public Color color = Color.white;
    [SerializeField] protected bool m_hidden;
    [SerializeField] protected Texture2D m_texture;

    /// <summary>
    /// Only stores the flag here; EZ GUI's SpriteRoot also hides the sprite's mesh from rendering.
    /// </summary>
    public virtual void Hide(bool tf) { m_hidden = tf; }

    public bool IsHidden() { return m_hidden; }

    public virtual void SetColor(Color c) { color = c; }

    public void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public void SetTexture(Texture2D tex) { m_texture = tex; }
}

public class SimpleSprite : SpriteRoot
{
    [SerializeField] protected Vector2 lowerLeftPixel;
    [SerializeField] protected Vector2 pixelDimensions;

    public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixeldimensions)
    {
        SetSize(w, h);
        lowerLeftPixel = lowerleftPixel;
        pixelDimensions = pixeldimensions;
    }
}

public abstract class AutoSpriteBase : SpriteRoot
{
}
