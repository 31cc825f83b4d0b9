/*
 * Abstract base for target-choosing states. Its static Instance picks and caches a concrete
 * singleton based on the profile's game mode: the co-op class for SUR_COOP and the 2v2 class for
 * VER_2v2. In NORMAL or any other mode it returns null and checks the mode again on the next call.
 * clearObj drops the cached choice so the mode is read again.
 */
using UnityEngine;

public abstract class ChangeTargetState:State
{
    private static ChangeTargetState single;
    protected ChangeTargetState()
    {
    }

    public static ChangeTargetState Instance()
    {
        if (single == null)
        {
            switch (MonoSingleton<UserProfile>.inst.gameInfo.gameMode)
            {
                case GameModes.NORMAL:
                    break;
                case GameModes.SUR_COOP:
                    single = ChangeTargetStateCoop.Instance();
                    break;
                case GameModes.VER_2v2:
                    single = ChangeTargetStateVER_2v2.Instance();
                    break;
            }
        }
        return single;
    }

    public static void clearObj()
    {
        single = null;
    }

    public abstract void AIEnter(AIEntity aiObj);

    public abstract bool AIExcute(ref AIEntity aiObj);

    public abstract void AIExit(AIEntity aiObj);

}
