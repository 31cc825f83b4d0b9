// Stand-in for EZ GUI's PackedSprite: an animated sprite holding the name or index of the animation last played.
using UnityEngine;

public class PackedSprite : AutoSpriteBase
{
    [SerializeField] string curAnimName = "";
    [SerializeField] int curAnimIndex = -1;

    public void PlayAnim(string name)
    {
        curAnimName = name;
        curAnimIndex = -1;
    }

    public void PlayAnim(int index)
    {
        curAnimIndex = index;
        curAnimName = "";
    }

    public void DoAnim(string name) { PlayAnim(name); }
}
