/*
 * Fetches leaderboard rankings from a server for one of four stat fields and caches, per field,
 * the full list, the friends list and the player's rank. RefershLeaderboard cancels any running
 * request and starts a coroutine that posts the player's own value for that field, waits up to ten
 * seconds, parses the JSON reply and stores the results. Listeners learn of new data through the
 * UpdateLeaderboard message, sent after every attempt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonParse;

public class LeaderboardManager : MonoBehaviour
{
    /// <summary>
    /// Member names are sent as text in the request, so renaming one changes what the server
    /// receives.
    /// </summary>
    public enum SortField
    {
        totleFlyTimes,
        killsNpc,
        killsPlayerInBattle,
        vsRating,
    }

    public SortField defaultSortField;
    public List<object> leaderboard_AllPlayers_FlyTime = new List<object>();
    public List<object> leaderboard_AllPlayers_KillsNpc = new List<object>();
    public List<object> leaderboard_AllPlayers_KillsPlayerInBattle = new List<object>();
    public List<object> leaderboard_AllPlayers_VSRating = new List<object>();

    public List<object> leaderboard_Friends_FlyTime = new List<object>();
    public List<object> leaderboard_Friends_KillsNpc = new List<object>();
    public List<object> leaderboard_Friends_KillsPlayerInBattle = new List<object>();
    public List<object> leaderboard_Friends_VSRating = new List<object>();

    public int myRank_vsRating = 0;
    public int myRank_totleFlyTimes = 0;
    public int myRank_killsPlayerInBattle = 0;
    public int myRank_killsNpc = 0;

    private static LeaderboardManager _instance = null;

    /// <summary>
    /// Lazily finds the scene instance on first access; when none exists it logs and returns null,
    /// so callers must handle null.
    /// </summary>
    public static LeaderboardManager inst
    {
        get
        {
            if (_instance == null)
            {
                //First we try to find the object in the scene
                _instance = FindObjectOfType(typeof(LeaderboardManager)) as LeaderboardManager;

				if (_instance == null)
				{
					//Now we present an error in the console
					Debug.Log( "Could not locate a LeaderboardManager object. You have to have exactly one LeaderboardManager in the scene.");
				}
            }
            return _instance;
        }
    }


    void OnDestroy()
    {
        StopAllCoroutines();
        // Clearing the static reference makes the next access search the scene again instead of
        // returning a destroyed object.
        _instance = null;
    }

    public void RefershLeaderboard(SortField sortField)
    {
        EtceteraPlatformBinding.HideActivityView();
        // Stopping every coroutine leaves only one request running, so an earlier, slower reply
        // can't overwrite data or broadcast after a newer one.
        StopAllCoroutines();
        StartCoroutine(GetLeaderboard(sortField));
    }

    private IEnumerator GetLeaderboard(SortField sortField)
    {
        // The player's own stat is sent as a float; an unknown field sends 0.
        float sortValue = 0f;
        switch (sortField)
        {
            case SortField.killsNpc:
                sortValue = UserProfile.inst.KillsNpc;
                break;
            case SortField.killsPlayerInBattle:
                sortValue = UserProfile.inst.KillsPlayerInBattle;
                break;
            case SortField.totleFlyTimes:
                sortValue = UserProfile.inst.TotleFlyTime;
                break;
            case SortField.vsRating:
                sortValue = UserProfile.inst.VSRating;
                break;
            default:
                break;
        }
        WWWForm form = new WWWForm();
        // The app ID is encrypted with the server key before it is posted.
        form.AddField("AppId", Utils.PassportEncrypt(AppController.inst.config.appId, AppController.inst.config.serverKey));
        form.AddField("sortField", sortField.ToString());
        form.AddField("sortValue", sortValue.ToString());
        WWW www = new WWW(AppController.inst.config.url_leaderboard, form);
        EtceteraPlatformBinding.ShowActivityView();
        float timeCount = 0;
        // The timeout counts frame time: past ten seconds the request is disposed and the loop
        // exits with timeCount above 10, so parsing is skipped.
        while (!www.isDone)
        {
            if (timeCount > 10)
            {
                www.Dispose();
                break;
            }
            yield return null;
            timeCount += Time.deltaTime;
        }
        EtceteraPlatformBinding.HideActivityView();
        if (timeCount <= 10)
        {
            if (www.error != null)
            {
                print(www.error);
            }
            else
            {
                if (Json.Deserialize(www.text) != null)
                {
                    Dictionary<string, object> dict = Json.Deserialize(www.text) as Dictionary<string, object>;

                    // All three keys must be present or nothing is updated; only the cache for the
                    // requested field changes.
                    if (dict.ContainsKey("list") && dict.ContainsKey("rank") && dict.ContainsKey("friends"))
                    {
                        switch (sortField)
                        {
                            case SortField.killsNpc:
                                leaderboard_AllPlayers_KillsNpc = dict["list"] as List<object>;
                                leaderboard_Friends_KillsNpc = dict["friends"] as List<object>;
                                // The returned rank is reduced by one before storing, so a rank of
                                // 1 becomes 0.
                                myRank_killsNpc = int.Parse(dict["rank"].ToString()) - 1;
                                break;
                            case SortField.killsPlayerInBattle:
                                leaderboard_AllPlayers_KillsPlayerInBattle = dict["list"] as List<object>;
                                leaderboard_Friends_KillsPlayerInBattle = dict["friends"] as List<object>;
                                myRank_killsPlayerInBattle = int.Parse(dict["rank"].ToString()) - 1;
                                break;
                            case SortField.totleFlyTimes:
                                leaderboard_AllPlayers_FlyTime = dict["list"] as List<object>;
                                leaderboard_Friends_FlyTime = dict["friends"] as List<object>;
                                myRank_totleFlyTimes = int.Parse(dict["rank"].ToString()) - 1;
                                break;
                            case SortField.vsRating:
                                leaderboard_AllPlayers_VSRating = dict["list"] as List<object>;
                                leaderboard_Friends_VSRating = dict["friends"] as List<object>;
                                myRank_vsRating = int.Parse(dict["rank"].ToString()) - 1;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        // Broadcast even after a timeout, an error or an unusable reply, so listeners may see the
        // previous cached data.
        Messenger.Broadcast("UpdateLeaderboard");
    }

}
