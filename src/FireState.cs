/*
 * Abstract base whose static Instance picks the concrete fire state from the user profile's game
 * mode: AIFireState for CLASSIC and SUR_COOP, RobotFireState for any other mode.
 */
using UnityEngine;

public abstract class FireState : State
{
    private static FireState single = null;

    public abstract void AIEnter(AIEntity aiObj);
    public abstract bool AIExcute(ref AIEntity aiObj);
    public abstract void AIExit(AIEntity aiObj);

    protected FireState() {}

    public static FireState Instance()
    {
        if (single == null)
        {
            // The mode is read only on the first call, so clearObj must run before the mode
            // changes.
            if(MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.CLASSIC ||
                MonoSingleton<UserProfile>.inst.gameInfo.gameMode == GameModes.SUR_COOP)
            {
                single = AIFireState.Instance();
            }
            else
            {
                single = RobotFireState.Instance();
            }
        }
        return single;
    }

    public static void clearObj()
    {
        single = null;
    }
}
