using System.Collections.Generic;

/// <summary>
/// The AI's state machine: global states run every frame in the order they were added, then the
/// current state. A state returning true from AIExcute has taken this frame, so the states after
/// it are skipped.
/// </summary>
public class StateMachine
{
    private AIEntity owner;
    private List<State> globalStates = new List<State>();
    private State currentState;

    public StateMachine(AIEntity owner)
    {
        this.owner = owner;
    }

    /// <summary>
    /// Null is ignored: some modes have no state for a slot (ChangeTargetState.Instance()).
    /// </summary>
    public void AddGlobalState(State state)
    {
        if (state != null)
        {
            globalStates.Add(state);
        }
    }

    public void ChangeState(State newState)
    {
        if (currentState != null)
        {
            currentState.AIExit(owner);
        }
        currentState = newState;
        if (currentState != null)
        {
            currentState.AIEnter(owner);
        }
    }

    public void machineExcute()
    {
        for (int i = 0; i < globalStates.Count; i++)
        {
            if (globalStates[i].AIExcute(ref owner))
            {
                return;
            }
        }
        if (currentState != null)
        {
            currentState.AIExcute(ref owner);
        }
    }
}
