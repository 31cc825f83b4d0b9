/*
 * Bobs a tutorial arrow. Awake hides it and builds an endless yoyo tween that moves it by move
 * relative to its position over 0.3 s each way. StartTween creates the tween once and resumes it
 * afterwards. CompleteTween only pauses it, so it can be resumed.
 */
using UnityEngine;
using Holoville.HOTween;

public class WizardArrow : MonoBehaviour
{
    public PackedSprite arrow;
    public Vector3 move = new Vector3(0, -40, 0);
    private Transform myTransform;
    private TweenParms tweenParms;
    private Tweener tweener;
    private float time = 0.3f;

    void Awake()
    {
        myTransform = transform;
        arrow.Hide(true);
        renderer.enabled = false;
        tweenParms = new TweenParms()
            .Prop("localPosition", move, true)
            .Ease(EaseType.EaseInOutQuad)
            .Loops(-1, LoopType.Yoyo);
    }

    public void StartTween()
    {
        if (tweener == null)
        {
            tweener = HOTween.To(myTransform, time, tweenParms);
        }
        else if (tweener.isPaused)
        {
            tweener.Play();
        }
    }

    public void CompleteTween()
    {
        if (tweener != null)
        {
            tweener.Pause();
        }
    }
}
