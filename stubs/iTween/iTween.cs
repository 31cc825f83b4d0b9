// Stand-in for iTween: tweens run as components on their target in the player loop (move, rotate, scale, value, shake), calling onstart/onupdate/oncomplete by name.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Unlike the real iTween, whose MoveTo reads "speed", "orienttopath", "looktarget" and "name",
/// this stub reads only the keys that Launch and Begin look up, and it ignores the rest.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch
    }

    public enum LoopType { none, loop, pingPong }

    enum Kind { Move, Rotate, Scale, Value, Shake }

    Kind kind;
    bool from;
    Hashtable args;
    float time = 1f;
    float delay;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    bool isLocal;
    bool ignoreTimeScale;

    bool started;
    bool paused;
    bool finished;
    bool reverse;
    float elapsed;
    float lastRealTime;

    Vector3 startVec, endVec;
    Vector3[] path;
    object valueFrom, valueTo;

    // ---- building ----

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        // If the count of arguments is odd, this stub drops the last one without a word. The real
        // iTween.Hash logs an error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, false); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake, false); }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.paused = true;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.paused = false;
            t.lastRealTime = Time.realtimeSinceStartup;
        }
    }

    // A point on a smooth (Catmull-Rom) curve through the path's points; percent 0 is the first point, 1 the last.
    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        if (path.Length == 1) return path[0];
        Vector3[] pts = new Vector3[path.Length + 2];
        Array.Copy(path, 0, pts, 1, path.Length);
        pts[0] = path[0] + (path[0] - path[1]);
        pts[pts.Length - 1] = path[path.Length - 1] + (path[path.Length - 1] - path[path.Length - 2]);
        int sections = pts.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(percent * sections), sections - 1);
        if (cur < 0) cur = 0;
        float u = percent * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    // Drawn in the editor only: nothing here.
    public static void DrawLine(Vector3[] line, Color color) { }

    static void Launch(GameObject target, Hashtable raw, Kind kind, bool from)
    {
        Hashtable args = new Hashtable();
        foreach (DictionaryEntry e in raw) args[e.Key.ToString().ToLowerInvariant()] = e.Value;

        // A new move, rotation or scale replaces the one of its kind already running on the target.
        if (kind != Kind.Value)
            foreach (iTween old in target.GetComponents<iTween>())
                if (old.kind == kind && !old.finished) old.Finish();

        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.from = from;
        t.args = args;
        // A "speed" argument is ignored here, so the tween keeps its default of one second. The
        // real iTween works out the time from the distance and the speed.
        if (args.Contains("time")) t.time = ToFloat(args["time"]);
        if (args.Contains("delay")) t.delay = ToFloat(args["delay"]);
        // This stub casts the value directly, so an ease or loop type given as its name in a
        // string throws InvalidCastException. The real iTween also accepts the name and parses it.
        // The same holds for "looptype" on the next line.
        if (args.Contains("easetype")) t.easeType = (EaseType)args["easetype"];
        if (args.Contains("looptype")) t.loopType = (LoopType)args["looptype"];
        if (args.Contains("islocal")) t.isLocal = (bool)args["islocal"];
        if (args.Contains("ignoretimescale")) t.ignoreTimeScale = (bool)args["ignoretimescale"];
        t.lastRealTime = Time.realtimeSinceStartup;
        if (kind == Kind.Shake) t.easeType = EaseType.linear;
        // A "from" tween puts the target at the given values at once and tweens back to where it was.
        if (from) t.Begin();
    }

    static float ToFloat(object o) { return Convert.ToSingle(o); }

    // ---- running ----

    void Update()
    {
        if (finished || paused) return;
        float now = Time.realtimeSinceStartup;
        float dt = ignoreTimeScale ? now - lastRealTime : Time.deltaTime;
        lastRealTime = now;

        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        if (!started) Begin();

        elapsed += dt;
        if (time <= 0f || elapsed >= time)
        {
            Apply(reverse ? 0f : 1f);
            CallBack("onupdate");
            CallBack("oncomplete");
            if (finished || this == null) return;
            switch (loopType)
            {
                case LoopType.none:
                    Finish();
                    break;
                case LoopType.loop:
                    elapsed = 0f;
                    Apply(0f);
                    break;
                case LoopType.pingPong:
                    elapsed = 0f;
                    reverse = !reverse;
                    break;
            }
            return;
        }
        float p = elapsed / time;
        Apply(reverse ? 1f - p : p);
        CallBack("onupdate");
    }

    void Begin()
    {
        if (started) return;
        started = true;
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                startVec = isLocal ? tr.localPosition : tr.position;
                if (args.Contains("path"))
                {
                    path = PathOf(args["path"]);
                    Vector3[] full = new Vector3[path.Length + 1];
                    full[0] = startVec;
                    Array.Copy(path, 0, full, 1, path.Length);
                    path = full;
                    break;
                }
                endVec = Target(startVec, "position");
                break;
            case Kind.Rotate:
                startVec = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                endVec = Target(startVec, "rotation");
                break;
            case Kind.Scale:
                startVec = tr.localScale;
                endVec = Target(startVec, "scale");
                break;
            case Kind.Shake:
                startVec = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                endVec = args.Contains("amount") ? (Vector3)args["amount"]
                    : new Vector3(args.Contains("x") ? ToFloat(args["x"]) : 0f, args.Contains("y") ? ToFloat(args["y"]) : 0f, args.Contains("z") ? ToFloat(args["z"]) : 0f);
                break;
            case Kind.Value:
                valueFrom = args["from"];
                valueTo = args["to"];
                break;
        }
        if (from && kind != Kind.Value && path == null)
        {
            Vector3 s = startVec;
            startVec = endVec;
            endVec = s;
            SetVec(startVec);
        }
        CallBack("onstart");
    }

    // The end values: a Vector3 or Transform under key, else the start with "x"/"y"/"z" replaced.
    Vector3 Target(Vector3 start, string key)
    {
        if (args.Contains(key))
        {
            object v = args[key];
            Transform t = v as Transform;
            if (t != null)
            {
                if (kind == Kind.Scale) return t.localScale;
                if (kind == Kind.Rotate) return isLocal ? t.localEulerAngles : t.eulerAngles;
                return isLocal ? t.localPosition : t.position;
            }
            return (Vector3)v;
        }
        Vector3 r = start;
        if (args.Contains("x")) r.x = ToFloat(args["x"]);
        if (args.Contains("y")) r.y = ToFloat(args["y"]);
        if (args.Contains("z")) r.z = ToFloat(args["z"]);
        return r;
    }

    Vector3[] PathOf(object v)
    {
        Vector3[] vs = v as Vector3[];
        if (vs != null) return (Vector3[])vs.Clone();
        Transform[] ts = (Transform[])v;
        Vector3[] r = new Vector3[ts.Length];
        for (int i = 0; i < ts.Length; i++) r[i] = isLocal ? ts[i].localPosition : ts[i].position;
        return r;
    }

    void SetVec(Vector3 v)
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) tr.localPosition = v; else tr.position = v;
                break;
            case Kind.Rotate:
            case Kind.Shake:
                if (isLocal) tr.localEulerAngles = v; else tr.eulerAngles = v;
                break;
            case Kind.Scale:
                tr.localScale = v;
                break;
        }
    }

    object currentValue;

    void Apply(float p)
    {
        float e = Ease(easeType, p);
        switch (kind)
        {
            case Kind.Move:
                SetVec(path != null ? PointOnPath(path, e) : LerpVec(startVec, endVec, e));
                break;
            case Kind.Scale:
                SetVec(LerpVec(startVec, endVec, e));
                break;
            case Kind.Rotate:
                SetVec(new Vector3(Mathf.LerpAngle(startVec.x, endVec.x, e), Mathf.LerpAngle(startVec.y, endVec.y, e), Mathf.LerpAngle(startVec.z, endVec.z, e)));
                break;
            case Kind.Shake:
                if (p >= 1f)
                {
                    SetVec(startVec);
                    break;
                }
                float left = 1f - p;
                SetVec(startVec + new Vector3(endVec.x * UnityEngine.Random.Range(-1f, 1f), endVec.y * UnityEngine.Random.Range(-1f, 1f), endVec.z * UnityEngine.Random.Range(-1f, 1f)) * left);
                break;
            case Kind.Value:
                currentValue = LerpValue(valueFrom, valueTo, e);
                break;
        }
    }

    static Vector3 LerpVec(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }

    static object LerpValue(object a, object b, float t)
    {
        if (a is Vector3) return LerpVec((Vector3)a, (Vector3)b, t);
        if (a is Vector2)
        {
            Vector2 va = (Vector2)a, vb = (Vector2)b;
            return va + (vb - va) * t;
        }
        if (a is Color)
        {
            Color ca = (Color)a, cb = (Color)b;
            return new Color(ca.r + (cb.r - ca.r) * t, ca.g + (cb.g - ca.g) * t, ca.b + (cb.b - ca.b) * t, ca.a + (cb.a - ca.a) * t);
        }
        if (a is Rect)
        {
            Rect ra = (Rect)a, rb = (Rect)b;
            return new Rect(ra.x + (rb.x - ra.x) * t, ra.y + (rb.y - ra.y) * t, ra.width + (rb.width - ra.width) * t, ra.height + (rb.height - ra.height) * t);
        }
        float fa = ToFloat(a), fb = ToFloat(b);
        return fa + (fb - fa) * t;
    }

    // Calls the method named under key (onstart/onupdate/oncomplete) on key+"target" (else this object),
    // with key+"params", or the current value for a value tween's onupdate.
    void CallBack(string key)
    {
        if (!args.Contains(key)) return;
        string method = args[key] as string;
        if (string.IsNullOrEmpty(method)) return;
        GameObject target = args[key + "target"] as GameObject;
        if (target == null) target = gameObject;
        object param = key == "onupdate" && kind == Kind.Value ? currentValue : args[key + "params"];
        if (param == null) target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    void Finish()
    {
        finished = true;
        Destroy(this);
    }

    // ---- easing (t and result in 0..1) ----

    static float Ease(EaseType type, float t)
    {
        const float PI = Mathf.PI;
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return t * (2f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
            case EaseType.easeInOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
            case EaseType.easeInOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(PI * t) - 1f);
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.easeInOutCirc:
                return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
            case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
            case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case EaseType.easeInOutBack:
                {
                    const float s = 1.70158f * 1.525f;
                    float u = t * 2f;
                    if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                    u -= 2f;
                    return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                }
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInBounce: return 1f - Bounce(1f - t);
            case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
            case EaseType.easeOutElastic: return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * PI) / 0.3f) + 1f;
            case EaseType.easeInElastic: return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * PI) / 0.3f);
            case EaseType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return t;
                return t < 0.5f
                    ? -0.5f * Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI) / 4.5f)
                    : 0.5f * Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * PI) / 4.5f) + 1f;
            case EaseType.spring:
                return (Mathf.Sin(t * PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            case EaseType.punch:
                return t <= 0f || t >= 1f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * PI / 0.3f);
        }
        return t;
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
