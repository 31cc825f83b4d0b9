// Stand-in for EZ GUI's AutoSpriteControlBase: a control's shared state (enabled, text, delegates) and the reaction to a touch.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public abstract class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    // The scene's wiring of a button to a method: invoked by name when the touch event whenToInvoke arrives.
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;

    [SerializeField] protected bool m_controlIsEnabled = true;
    [SerializeField] protected SpriteText m_spriteText;

    protected EZInputDelegate inputDelegate;
    protected EZValueChangedDelegate changeDelegate;

    public bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { m_controlIsEnabled = value; }
    }

    // The control's label; made on first use on the control's own GameObject.
    public SpriteText spriteText
    {
        get
        {
            if (m_spriteText == null)
            {
                m_spriteText = gameObject.AddComponent<SpriteText>();
                m_spriteText.Hide(m_hidden);
            }
            return m_spriteText;
        }
        set { m_spriteText = value; }
    }

    public virtual string Text
    {
        get { return m_spriteText == null ? "" : m_spriteText.Text; }
        set { spriteText.Text = value; }
    }

    public override void Hide(bool tf)
    {
        base.Hide(tf);
        if (m_spriteText != null) m_spriteText.Hide(tf);
    }

    public Vector2 TopLeft { get { return new Vector2(-width * 0.5f, height * 0.5f); } }

    public Vector2 BottomRight { get { return new Vector2(width * 0.5f, -height * 0.5f); } }

    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }

    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }

    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate -= del; }

    // A touch event on this control: the input delegates, then (on whenToInvoke) the control's own reaction and the scene's method.
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!m_controlIsEnabled || m_hidden) return;
        if (inputDelegate != null) inputDelegate(ref ptr);
        if (this == null || !m_controlIsEnabled || m_hidden) return;
        if (ptr.evt == whenToInvoke)
        {
            OnInvoke();
            InvokeMethod();
        }
    }

    // What the control itself does when invoked (a radio button turns on, a toggle flips...).
    protected virtual void OnInvoke() { }

    protected void CallChangeDelegate()
    {
        if (changeDelegate != null) changeDelegate(this);
    }

    void InvokeMethod()
    {
        if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) return;
        MethodInfo m = null;
        for (Type t = scriptWithMethodToInvoke.GetType(); t != null && m == null; t = t.BaseType)
            m = t.GetMethod(methodToInvoke, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        if (m == null)
        {
            Debug.LogError("Trying to Invoke method: " + scriptWithMethodToInvoke.GetType().Name + "." + methodToInvoke + " couldn't be called.");
            return;
        }
        try
        {
            object r = m.Invoke(scriptWithMethodToInvoke, null);
            System.Collections.IEnumerator co = r as System.Collections.IEnumerator;
            if (co != null) scriptWithMethodToInvoke.StartCoroutine(co);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
