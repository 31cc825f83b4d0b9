/// <summary>
/// Holds one missile's stats behind plain get/set properties with no checks. These are the initial
/// speed, the name of the flight it is attached to, damage (default 20), hit probability (default
/// 0.5) and reload time (default 4).
/// </summary>
public class MissleData
{
    //导弹初速
    public float speed;


    //—————————————构造——————————————//
    public MissleData()
    {
       
    }

    //-----------------------------------

    string attachedFlightName;
    public string AttachedFlightName
    {
        get { return attachedFlightName; }
        set { attachedFlightName = value; }
    }

    // 伤害
    float damage = 20f;
    public float Damage
    {
        get { return damage; }
        set { damage = value; }
    }

    // 命中概率
    float hitProbability = 0.5f;
    public float HitProbability
    {
        get { return hitProbability; }
        set { hitProbability = value; }
    }

    //导弹装填时间
    float reloadTime = 4f;
    public float ReloadTime
    {
        get { return reloadTime; }
        set { reloadTime = value; }
    }

}
