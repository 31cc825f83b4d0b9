// Stand-in for EZ GUI's UIPanelBase and UIPanel: a panel brought in or dismissed, calling its temporary transition delegates when the transition ends (the next frame).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
    public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

    [SerializeField] bool m_dismissed;
    TransitionCompleteDelegate tempTransCompleteDelegate;
    EZTransition runningTransition;

    // Brought in (or never dismissed), as the host's screen listing reads it; a scene sets it for the panels that
    // start out of view.
    public bool IsDismissed { get { return m_dismissed; } set { m_dismissed = value; } }

    public void BringIn() { StartTransition("Bring In Forward", false); }

    public void BringInBack() { StartTransition("Bring In Back", false); }

    public void Dismiss() { StartTransition("Dismiss Forward", true); }

    // Called once, at the end of the next transition, then dropped.
    public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { tempTransCompleteDelegate += del; }

    void StartTransition(string name, bool dismiss)
    {
        if (runningTransition != null) TransitionCompleted();
        m_dismissed = dismiss;
        runningTransition = new EZTransition(name);
        EZAnimator.Add(this);
    }

    internal void TransitionCompleted()
    {
        EZTransition t = runningTransition;
        if (t == null) return;
        runningTransition = null;
        TransitionCompleteDelegate del = tempTransCompleteDelegate;
        tempTransCompleteDelegate = null;
        if (del != null) del(this, t);
    }
}

public class UIPanel : UIPanelBase
{
}

// Stand-in for EZ GUI's EZAnimator: ends the panels' transitions in the player loop, whether the panel's object runs or not.
public class EZAnimator : MonoBehaviour
{
    static EZAnimator instance;
    static List<UIPanelBase> running = new List<UIPanelBase>();

    internal static void Add(UIPanelBase panel)
    {
        if (!running.Contains(panel)) running.Add(panel);
        if (instance == null)
        {
            GameObject go = new GameObject("EZAnimator");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<EZAnimator>();
        }
    }

    void Update()
    {
        UIPanelBase[] now = running.ToArray();
        running.Clear();
        foreach (UIPanelBase p in now)
            if (p != null) p.TransitionCompleted();
    }
}
