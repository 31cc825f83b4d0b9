/*
 * Drives the HUD's short-lived texts. Each Show or Add method writes its text, unhides a backing
 * sprite or panel and records a timer, and Update blanks the text through ClearText once that
 * timer lapses. A separate list keeps recent network player messages, each dropped eight seconds
 * after it arrives. Other code reaches the component through the static inst property and the
 * "SetAutoPilotInfo" message.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the timed in-game notices. Each notice logs its start time and how long it stays in eventTimes,
/// and Update clears the text once that time has passed.
/// </summary>
public class TextManager : MonoBehaviour
{
    public GameObject UI;
    public SpriteText XPText;
    public SpriteText waveText;
    public SpriteText infoText;
    public SpriteText networkInfo;
    public SpriteText incomingText;
    public SpriteText autopilotText;
    public SpriteText spectatorText;
    public SpriteText critText;
    public SpriteText trainingText;
    public SpriteText wonderTrainingText;
    public SpriteText reduceText;

    public SpriteText netPlayerInfo;

    public PackedSprite reduceBack;
    public PackedSprite infoBack;
    public PackedSprite comingBack;
    public PackedSprite critBack;
    public PackedSprite autoBack;

    /// <summary>
    /// The key is the event name given to LogEventTime and must match a case in ClearText. The
    /// value is {start time, seconds to keep}, and the start becomes -1 once the notice is cleared.
    /// </summary>
    private Dictionary<string, float[]> eventTimes = new Dictionary<string, float[]>(8);

    /// <summary>
    /// Recent network messages in arrival order; netPlayerInfo shows them one per line.
    /// </summary>
    private List<NetInfos> netInfos = new List<NetInfos>(3);
    private static Dictionary<string, int> ds;
    static private TextManager _instance = null;
    static public TextManager inst
    {
        get
        {
            // Found once with FindObjectOfType and cached. If none exists, the getter warns,
            // returns null and searches again on the next call. OnDestroy resets the cache, so a
            // later scene finds its own instance.
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(TextManager)) as TextManager;
                if (_instance == null)
                {
                    Debug.LogWarning("TextManager not exit in this scene");
                }
                // Otherwise it is correctly initialized with an object to reference
            }
            return _instance;
        }
    }

    void Start()
    {
        netPlayerInfo.Text = string.Empty;
        // The handler must stay a Callback<string>, because broadcasting this event with other
        // argument types throws.
        Messenger<string>.AddListener("SetAutoPilotInfo", this.SetAutoPilotInfo);
        //默认隐藏所有文字背景
        HideAllBack();
    }

    public void Hide()
    {
        // Moves the object 2000 units up rather than disabling it, so Update keeps running.
        transform.Translate(new Vector3(0, 2000, 0));
        netInfos.Clear();
        HideAllBack();
    }

    void HideAllBack()
    {
        infoBack.Hide(true);
        comingBack.Hide(true);
        critBack.Hide(true);
        autoBack.Hide(true);
        reduceBack.Hide(true);
    }

    void OnDestroy()
    {
        Messenger<string>.RemoveListener("SetAutoPilotInfo", this.SetAutoPilotInfo);
        _instance = null;
    }

    void SetAutoPilotInfo(string info)
    {
        autopilotText.Text = info;
    }

    public void AddXP(int addXP)
    {
        // Re-logging restarts the three-second timer, so repeated gains keep the text up three
        // seconds past the last one.
        LogEventTime("AddXP", Time.time, 3);
        this.XPText.Text = "+" + addXP + "XP";
        XPText.transform.GetComponent<UIPanel>().BringIn();
    }

    public void AddBossXP(int addXP, int awardNum, string weaponName)
    {
        LogEventTime("AddXP", Time.time, 3);
        this.XPText.Text = "+" + addXP + "XP";

        // Listeners for this event must be registered through Messenger<int, string>, or the
        // broadcast throws.
        Messenger<int, string>.Broadcast("BringInBossBonusPage", awardNum, weaponName);
        XPText.transform.GetComponent<UIPanel>().BringIn();
    }

    public void ShowWaveInfo(string text)
    {
        LogEventTime("ShowWaveInfo", Time.time, 2);
        waveText.Text = text;
        waveText.transform.GetComponent<UIPanel>().BringIn();
        infoBack.Hide(false);
        infoBack.transform.GetComponent<UIPanel>().BringIn();
    }

    public void ShowGameInfo(string text)
    {
        LogEventTime("ShowGameInfo", Time.time, 2);
        infoText.Text = text;
        infoText.transform.GetComponent<UIPanel>().BringIn();
        infoBack.Hide(false);
        infoBack.transform.GetComponent<UIPanel>().BringIn();
    }

    public void ShowNetworkInfo(string text)
    {
        LogEventTime("ShowNetworkInfo", Time.time, 2);
        networkInfo.Text = text;
    }

    public void AddNetInfo(string text)
    {
        NetInfos net = new NetInfos();
        net.str = text;
        net.time = Time.time;
        netInfos.Add(net);
        // The display is rebuilt before the oldest entry is trimmed, so it can show four lines
        // until the next rebuild.
        netPlayerInfo.Text = string.Empty;
        foreach (NetInfos info in netInfos)
        {
            netPlayerInfo.Text += info.str + "\n";
        }
        if (netInfos.Count > 3)
        {
            netInfos.RemoveAt(0);
        }
    }

    public void ShowIncoming(string text)
    {
        incomingText.Text = text;
        // comingBack also backs the wonder training text, so it is hidden only when both texts are
        // empty.
        if (wonderTrainingText.Text.Length == 0 && text.Length == 0)
        {
            comingBack.Hide(true);
        }
        else
        {
            comingBack.Hide(false);
        }
    }

    public void SetIncomingColor(Color color)
    {
        incomingText.SetColor(color);
    }

    public void ShowAutopilotText(bool hide)
    {
        autopilotText.Hide(hide);
        autoBack.Hide(hide);
    }

    public void ShowSpectatorText(bool hide)
    {
        spectatorText.Hide(hide);
    }

    public void ShowX2DamageMessage()
    {
        LogEventTime("ShowX2DamageMessage", Time.time, 2);
        critText.Text = "BOOM!DAMAGE X2!";
        critBack.Hide(false);
    }

    public void ShowReduceMessage()
    {
        LogEventTime("ShowReduceMessage", Time.time, 2);
        reduceText.Text = "Damage Reduced!";
        reduceBack.Hide(false);
    }

    /// <summary>
    /// time is how many seconds the text stays. Wonder texts use their own timer key and the shared
    /// comingBack sprite.
    /// </summary>
    public void ShowTrainingText(string text, float time, bool isWonder = false)
    {
        if (isWonder)
        {
            LogEventTime("ShowWonderTrainingText", Time.time, time);
            wonderTrainingText.Text = text;
            comingBack.Hide(false);
        }
        else
        {
            LogEventTime("ShowTrainingText", Time.time, time);
            trainingText.Text = text;
        }
    }

    void Update()
    {
        foreach (KeyValuePair<string, float[]> pair in eventTimes)
        {
            // A notice expires on the first frame after keepTime seconds have passed. For example,
            // one shown at 5.0 with keep 2 clears on the first frame after 7.0. The -1 start makes
            // it clear only once until it is logged again.
            if (pair.Value[0] > 0 && Time.time - pair.Value[0] > pair.Value[1])
            {
                // Only the array's contents change, not the dictionary, so the foreach over eventTimes
                // stays valid.
                pair.Value[0] = -1;
                ClearText(pair.Key);
            }
        }

        // "temp" marks that nothing has expired. If several entries expired, the last one found is
        // removed, one per frame.
        NetInfos removeInfo = new NetInfos();
        removeInfo.str = "temp";
        foreach (NetInfos info in netInfos)
        {
            // Entries last eight seconds: one added at 10 is removed on the first frame after 18.
            if (Time.time > info.time + 1 * 8f)
            {
                removeInfo = info;
            }
        }

        if (removeInfo.str != "temp")
        {
            netInfos.Remove(removeInfo);
            netPlayerInfo.Text = string.Empty;
            foreach (NetInfos info in netInfos)
            {
                netPlayerInfo.Text += info.str + "\n";
            }
        }
    }

    void LogEventTime(string eventName, float time, float keepTime)
    {
        if (eventTimes.ContainsKey(eventName))
        {
            // Replacing the array resets both the start and the keep time, so a repeated notice
            // gets its full duration again.
            eventTimes[eventName] = new float[] { time, keepTime };
        }
        else
        {
            eventTimes.Add(eventName, new float[] { time, keepTime });
        }
    }

    void ClearText(string eventName)
    {
        // Names without a case are ignored, so an event logged under another name is never
        // blanked.
        switch (eventName)
        {
            case "AddXP":
                XPText.Text = string.Empty;
                autoBack.Hide(true);
                break;
            case "ShowWaveInfo":
                waveText.Text = string.Empty;
                infoBack.Hide(true);
                break;
            case "ShowGameInfo":
                infoText.Text = string.Empty;
                infoBack.Hide(true);
                break;
            case "ShowNetworkInfo":
                networkInfo.Text = string.Empty;
                infoBack.Hide(true);
                break;
            case "ShowX2DamageMessage":
                critText.Text = string.Empty;
                critBack.Hide(true);
                break;
            case "ShowReduceMessage":
                reduceText.Text = string.Empty;
                reduceBack.Hide(true);
                break;
            case "ShowTrainingText":
                trainingText.Text = string.Empty;
                // This is a zero-argument event, so its listeners must be registered through the
                // plain Messenger.
                Messenger.Broadcast("ClearTrainingText");
                break;
            case "ShowWonderTrainingText":
                wonderTrainingText.Text = string.Empty;
                comingBack.Hide(true);
                break;
            default:
                break;
        }
    }
}
