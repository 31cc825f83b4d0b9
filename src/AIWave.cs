/*
 * Serializable asset describing up to 40 waves, each holding a count, a max count and the fighter
 * entries to spawn.
 */
using System;
using UnityEngine;

[Serializable]
public class AIWave : ScriptableObject
{
    public int maxWave = 40;
    public WaveData[] waveDatas;

    /// <summary>
    /// Sizes the wave array to maxWave; its elements stay null until filled.
    /// </summary>
    public AIWave()
    {
        maxWave = 40;
        waveDatas = new WaveData[maxWave];
    }
}

[Serializable]
public class WaveData
{
    public int count;
    public int maxCount;
    public AIFighterData[] fighterDatas;

    public WaveData()
    {
        count = 1;
        maxCount = 1;
        fighterDatas = new AIFighterData[1];
    }
}

[Serializable]
public class AIFighterData
{
    public Camps camp;
    public string fighterName;
    public string missileName;
    public string cannonName;
    public int grade;
    public int intelligence;

    /// <summary>
    /// Defaults: one random fighter with V10 missiles and G230 cannon at grade and intelligence 1.
    /// </summary>
    public AIFighterData()
    {
        this.fighterName = "Random";
        this.missileName = "V10";
        this.cannonName = "G230";
        this.grade = 1;
        this.intelligence = 1;
    }

    public AIFighterData(string fighterName, string missileName, string cannonName, int grade, int intelligence)
    {
        this.fighterName = fighterName;
        this.missileName = missileName;
        this.cannonName = cannonName;
        this.grade = grade;
        this.intelligence = intelligence;
    }

    /// <summary>
    /// Joins the fields with commas, e.g. "Random,V10,G230,1,1".
    /// </summary>
    public override string ToString()
    {
        return fighterName + "," + missileName + "," + cannonName + "," + grade + "," + intelligence;
    }
}
