// Stand-in for HOTween's Tweener: one tween of a target's fields or properties, moved on by the player loop.
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : Core.ABSTweenComponent
    {
        class PropTween
        {
            public FieldInfo field;
            public PropertyInfo property;
            public object start, end;
            public TweenParms.PropParm parm;
        }

        object target;
        float duration;
        TweenParms parms;
        PropTween[] props;
        float elapsed;
        int completedLoops;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
        }

        // Moves the tween on by dt; false once it has ended or its target is gone.
        internal override bool Step(float dt)
        {
            UnityEngine.Object uo = target as UnityEngine.Object;
            if (ReferenceEquals(target, null) || (!ReferenceEquals(uo, null) && uo == null)) return false;
            if (props == null) Startup();
            elapsed += dt;
            while (duration > 0f && elapsed >= duration)
            {
                Apply(LegEnd());
                completedLoops++;
                if (parms.loops >= 0 && completedLoops >= parms.loops) return false;
                elapsed -= duration;
            }
            if (duration <= 0f)
            {
                Apply(1f);
                return false;
            }
            float p = elapsed / duration;
            Apply(Backwards() ? 1f - p : p);
            return true;
        }

        bool Backwards() { return parms.loopType == LoopType.Yoyo && completedLoops % 2 == 1; }

        float LegEnd() { return Backwards() ? 0f : 1f; }

        void Startup()
        {
            Type t = target.GetType();
            props = new PropTween[parms.props.Count];
            for (int i = 0; i < props.Length; i++)
            {
                PropTween pt = new PropTween();
                pt.parm = parms.props[i];
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                pt.property = t.GetProperty(pt.parm.name, flags);
                if (pt.property == null) pt.field = t.GetField(pt.parm.name, flags);
                // A name that is neither a property nor a field leaves both null, so this line
                // throws a NullReferenceException; HOTween instead logs a warning for that name.
                pt.start = pt.property != null ? pt.property.GetValue(target, null) : pt.field.GetValue(target);
                pt.end = pt.parm.isRelative ? Add(pt.start, pt.parm.endValue) : pt.parm.endValue;
                props[i] = pt;
            }
        }

        void Apply(float p)
        {
            float e = Ease(parms.easeType, p);
            foreach (PropTween pt in props)
            {
                object v = Lerp(pt.start, pt.end, e);
                if (pt.property != null) pt.property.SetValue(target, v, null);
                else pt.field.SetValue(target, v);
            }
        }

        static object Add(object a, object b)
        {
            if (a is Vector3) return (Vector3)a + (Vector3)b;
            if (a is Vector2) return (Vector2)a + (Vector2)b;
            if (a is Color) return (Color)a + (Color)b;
            return Convert.ToSingle(a) + Convert.ToSingle(b);
        }

        /// <summary>
        /// Only Vector3, Vector2, Color and numbers that Convert.ToSingle accepts are tweened here,
        /// and a number always comes back as a float; HOTween's plugins also tween types such as
        /// Quaternion, Rect and string.
        /// </summary>
        static object Lerp(object a, object b, float t)
        {
            if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
            if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * t;
            if (a is Color) return (Color)a + ((Color)b - (Color)a) * t;
            float fa = Convert.ToSingle(a), fb = Convert.ToSingle(b);
            return fa + (fb - fa) * t;
        }

        /// <summary>
        /// This stub has only linear and the three quadratic curves; HOTween's EaseType also has
        /// sine, cubic, elastic, bounce and other curves.
        /// </summary>
        static float Ease(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.EaseInQuad: return t * t;
                case EaseType.EaseOutQuad: return t * (2f - t);
                case EaseType.EaseInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            }
            return t;
        }
    }
}
