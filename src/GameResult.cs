using System;
using System.Globalization;

/// <summary>
/// One player's tally for a match: rewards earned, kills, assists, deaths and time in battle.
/// Sent between clients as one pipe-separated line via ToString and the string constructor.
/// </summary>
[Serializable]
public class GameResult
{
    public int Credit;
    public int EXP;
    public int KillsNpc;
    public int KillsPlayerInBattle;
    public int AssistPlayer;
    public int Deaths;
    public int BeKilled;
    public int CritCount;
    public float GameTime;

    public GameResult()
    {
    }

    /// <summary>
    /// Parses the line made by ToString: nine fields in fixed order.
    /// </summary>
    public GameResult(string str)
    {
        string[] strArray = str.Split(new char[] { '|' });
        this.Credit = int.Parse(strArray[0]);
        this.EXP = int.Parse(strArray[1]);
        this.KillsNpc = int.Parse(strArray[2]);
        this.KillsPlayerInBattle = int.Parse(strArray[3]);
        this.AssistPlayer = int.Parse(strArray[4]);
        this.Deaths = int.Parse(strArray[5]);
        this.BeKilled = int.Parse(strArray[6]);
        this.CritCount = int.Parse(strArray[7]);
        this.GameTime = float.Parse(strArray[8], CultureInfo.InvariantCulture);
    }

    public void AddCredit(int value)
    {
        Credit += value;
    }

    public void AddExp(int value)
    {
        EXP += value;
    }

    public void AddKillsNpc(int value)
    {
        KillsNpc += value;
    }

    public void AddKillsPlayerInBattle(int value)
    {
        KillsPlayerInBattle += value;
    }

    public void AddAssistPlayer(int value)
    {
        AssistPlayer += value;
    }

    public void AdddDeaths(int value)
    {
        Deaths += value;
    }

    public void AddBeKilled(int value)
    {
        BeKilled += value;
    }

    public void AddCritCount(int value)
    {
        CritCount += value;
    }

    /// <summary>
    /// Adds another player's tally to this one (the camp's results of players who left).
    /// </summary>
    public void AddResult(GameResult result)
    {
        Credit += result.Credit;
        EXP += result.EXP;
        KillsNpc += result.KillsNpc;
        KillsPlayerInBattle += result.KillsPlayerInBattle;
        AssistPlayer += result.AssistPlayer;
        Deaths += result.Deaths;
        BeKilled += result.BeKilled;
        CritCount += result.CritCount;
        GameTime += result.GameTime;
    }

    public void ClearResult()
    {
        Credit = 0;
        EXP = 0;
        KillsNpc = 0;
        KillsPlayerInBattle = 0;
        AssistPlayer = 0;
        Deaths = 0;
        BeKilled = 0;
        CritCount = 0;
        GameTime = 0;
    }

    /// <summary>
    /// Field order must match the string constructor.
    /// </summary>
    public override string ToString()
    {
        return Credit + "|" + EXP + "|" + KillsNpc + "|" + KillsPlayerInBattle + "|" + AssistPlayer + "|" + Deaths + "|" + BeKilled + "|" + CritCount + "|" + GameTime.ToString("R", CultureInfo.InvariantCulture);
    }
}
