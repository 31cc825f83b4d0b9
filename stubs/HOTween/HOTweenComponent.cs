// Stand-in for HOTween's HOTweenComponent: the scene's tweens made in the editor, kept in generatedTweeners.
using System.Collections.Generic;
using UnityEngine;

public class HOTweenComponent : MonoBehaviour
{
    public List<Holoville.HOTween.Tweener> generatedTweeners = new List<Holoville.HOTween.Tweener>();
}
