// Host-facing calls for the EZ GUI stand-in (not part of EZ GUI): tap a control as a touch would, list what shows.
using System.Collections.Generic;
using UnityEngine;

public static class EZGUIHost
{
    public static bool Tap(string nameOrPath, float along = 0.5f)
    {
        string result;
        return Tap(nameOrPath, out result, along);
    }

    // Touches the control whose object has this name or path (a full path, or its end after a '/'):
    // PRESS, TAP, RELEASE as a touch would, at the point `along` its width from its left edge (0.5 its middle).
    // A shown, enabled control outside dismissed panels is preferred among several of the name;
    // a hidden or disabled one, one in a dismissed panel, or blocked/locked input refuses the touch.
    // result says what happened ("tapped PATH", or why not).
    public static bool Tap(string nameOrPath, out string result, float along = 0.5f)
    {
        AutoSpriteControlBase best = null;
        foreach (Object o in Object.FindObjectsOfType(typeof(AutoSpriteControlBase)))
        {
            AutoSpriteControlBase c = (AutoSpriteControlBase)o;
            if (!Named(c.transform, nameOrPath)) continue;
            if (best == null || (!Tappable(best) && Tappable(c))) best = c;
        }
        if (best == null)
        {
            result = "no control " + nameOrPath;
            return false;
        }
        string at = PathOf(best.transform);
        if (best.IsHidden()) { result = "hidden: " + at; return false; }
        if (!best.controlIsEnabled) { result = "disabled: " + at; return false; }
        if (InDismissedPanel(best.transform)) { result = "in a dismissed panel: " + at; return false; }
        if (UIManager.instance.InputBlocked) { result = "input blocked: " + at; return false; }

        Vector3 touched = best.transform.position + new Vector3((along - 0.5f) * best.width, 0f, 0f);
        Vector3 devicePos = UIManager.instance.rayCamera.WorldToScreenPoint(touched);
        POINTER_INFO.INPUT_EVENT[] events = { POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP, POINTER_INFO.INPUT_EVENT.RELEASE };
        foreach (POINTER_INFO.INPUT_EVENT evt in events)
        {
            if (best == null) break;
            POINTER_INFO ptr = new POINTER_INFO();
            ptr.evt = evt;
            ptr.targetObj = best;
            ptr.devicePos = devicePos;
            ptr.layerMask = -1;
            best.OnInput(ref ptr);
        }
        result = "tapped " + at;
        return true;
    }

    // Types text into the shown text field with this name or path, as the device's keyboard would.
    public static bool Type(string nameOrPath, string text)
    {
        foreach (Object o in Object.FindObjectsOfType(typeof(UITextField)))
        {
            UITextField f = (UITextField)o;
            if (Named(f.transform, nameOrPath) && Tappable(f))
            {
                f.Text = f.maxLength > 0 && text.Length > f.maxLength ? text.Substring(0, f.maxLength) : text;
                return true;
            }
        }
        return false;
    }

    // What shows: the panels not dismissed ("panel PATH"), then the texts not hidden and not inside a
    // dismissed panel ("text PATH: TEXT").
    public static string[] ScreenLines()
    {
        List<string> lines = new List<string>();
        foreach (Object o in Object.FindObjectsOfType(typeof(UIPanelBase)))
        {
            UIPanelBase p = (UIPanelBase)o;
            if (!p.IsDismissed) lines.Add("panel " + PathOf(p.transform));
        }
        foreach (Object o in Object.FindObjectsOfType(typeof(SpriteText)))
        {
            SpriteText t = (SpriteText)o;
            string s = t.DisplayedText;
            if (t.IsHidden() || s.Trim().Length == 0 || InDismissedPanel(t.transform)) continue;
            lines.Add("text " + PathOf(t.transform) + ": " + s.Replace("\n", " / "));
        }
        foreach (Object o in Object.FindObjectsOfType(typeof(SysFontText)))
        {
            SysFontText t = (SysFontText)o;
            if (string.IsNullOrEmpty(t.Text) || InDismissedPanel(t.transform)) continue;
            lines.Add("text " + PathOf(t.transform) + ": " + t.Text.Replace("\n", " / "));
        }
        return lines.ToArray();
    }

    static bool Tappable(AutoSpriteControlBase c)
    {
        return !c.IsHidden() && c.controlIsEnabled && !InDismissedPanel(c.transform);
    }

    public static bool InDismissedPanel(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIPanelBase p = t.GetComponent<UIPanelBase>();
            if (p != null && p.IsDismissed) return true;
        }
        return false;
    }

    // Whether the object has this name or path (a full path, or its end after a '/').
    public static bool Named(Transform t, string nameOrPath)
    {
        string path = PathOf(t);
        return t.name == nameOrPath || path == nameOrPath.TrimStart('/') || path.EndsWith("/" + nameOrPath);
    }

    static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
        return path;
    }
}
