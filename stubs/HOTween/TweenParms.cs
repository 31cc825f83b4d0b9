// Stand-in for HOTween's TweenParms: the properties to tween (to a value, or by it when relative), the easing and the loops.
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal struct PropParm
        {
            public string name;
            public object endValue;
            public bool isRelative;
        }

        internal List<PropParm> props = new List<PropParm>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            PropParm p = new PropParm();
            p.name = propName;
            p.endValue = endValue;
            p.isRelative = isRelative;
            props.Add(p);
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            this.easeType = easeType;
            return this;
        }

        // loops: how many times it plays (-1 for ever); Yoyo plays every other one backwards.
        public TweenParms Loops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }
    }
}
