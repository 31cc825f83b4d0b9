// Stand-in for HOTween's HOTween class: starts a tween of a target's fields or properties, run in the player loop.
namespace Holoville.HOTween
{
    public static class HOTween
    {
        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener t = new Tweener(target, duration, parms);
            Core.TweenRunner.Add(t);
            return t;
        }
    }

    public enum EaseType { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad }

    public enum LoopType { Restart, Yoyo }
}
