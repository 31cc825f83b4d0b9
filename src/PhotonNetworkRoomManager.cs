using System.Collections.Generic;
using JsonParse;
using UnityEngine;
using System.Collections;
using System;


[RequireComponent(typeof(PhotonView))]
public class PhotonNetworkRoomManager : Photon.MonoBehaviour
{
    private const string CAMP = "camp";
    private const string READY = "ready";
    private bool connectFailed = false;
    private string roomName = "room";
    private Vector2 scrollPos = Vector2.zero, scrollPos2 = Vector2.zero;

    public UserInfo userInfo;

    public RoomStatus roomStatus = RoomStatus.Wait;
    //红蓝阵营队伍
    public List<int> RedSide = new List<int>(2);
    public List<int> BlueSide = new List<int>(2);
    //虚拟玩家
    public List<VirtualPlayer> virtualPlayers = new List<VirtualPlayer>(3);
    //现实玩家
    public List<PhotonPlayer> photonPlayers = new List<PhotonPlayer>(3);

    //房间最大玩家容量
    public int playerMaxNum = 4;

    private Hashtable roomProperty = new Hashtable();

    public bool isReady = false;

    public bool wantToConnect = false;

    public string kickedPlayerName = string.Empty;

    public bool banned = false;

    #region Const define

    private static PhotonNetworkRoomManager _instance = null;

    static int[] robotRank = new int[8] { 2, 5, 9, 14, 19, 24, 29, 34 };

    #endregion


    #region Unity callbacks


    public static PhotonNetworkRoomManager inst
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(PhotonNetworkRoomManager)) as PhotonNetworkRoomManager;

                if (_instance == null)
                {
                    Debug.Log(
                        "Could not locate a PhotonNetworkRoomManager object. You have to have exactly one PhotonNetworkRoomManager in the scene.");
                }
            }

            return _instance;
        }
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        PhotonNetwork.sendRate = 15;
        _instance = this;
    }


    /// <summary>
    /// OnDestroy is called when the script instance is being destroyed.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }

    #endregion

    #region Public PUN Methods
    public void SetPlayerCustomProperties()
    {
        if (!PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            Hashtable playerInfoProp = PhotonNetwork.player.customProperties;

            userInfo = new UserInfo(
                UserProfile.inst.UserId,
                UserProfile.inst.UserAlias,
                UserProfile.inst.CurrentAvatar,
                UserProfile.inst.CurrentFighter,
                UserProfile.inst.CurrentMissile,
                UserProfile.inst.CurrentCannon,
                UserProfile.inst.Level,
                UserProfile.inst.VSRating,
                UserProfile.inst.myCamp,
                PersonType.realyPerson
                );

            if (playerInfoProp.ContainsKey("UserInfo"))
                playerInfoProp["UserInfo"] = userInfo.ToString();
            else
                playerInfoProp.Add("UserInfo", userInfo.ToString());


            string scene = string.Empty;
            scene = LevelData.level;

            if (playerInfoProp.ContainsKey("Scene"))
                playerInfoProp["Scene"] = scene;
            else
                playerInfoProp.Add("Scene", scene);

            PhotonNetwork.player.SetCustomProperties(playerInfoProp);
        }
    }

    public void ConnectToPhoton()
    {
        wantToConnect = true;
        SetBannedFalse();
        PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
        PhotonNetwork.offlineMode = false;

#if UNITY_IPHONE || UNITY_ANDROID
        Debug.Log(PhotonNetwork.PhotonServerSettings.ServerAddress);
        PhotonNetwork.ConnectUsingSettings("12.0");
#endif

        PhotonNetwork.playerName = UserProfile.inst.UserAlias;
        roomName = "room" + UnityEngine.Random.Range(1, 9999);
    }

    /// <summary>
    /// Connected to photon.
    /// </summary>
    void OnConnectedToPhoton()
    {
        SetPlayerCustomProperties();
    }

    /// <summary>
    /// Joins the room.
    /// </summary>
    public void JoinRoom(RoomInfo room)
    {
        Debug.Log("Join Room");
        PhotonNetwork.JoinRoom(room);
    }

    /// <summary>
    /// Joins the rand room.
    /// </summary>
    public void JoinRandRoom()
    {
        Debug.Log("Join Rand Room");

        var props = new Hashtable();
        props.Add("RequireLevel", 0);
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Kicked the out room.
    /// </summary>
    /// <param name="player">Player.</param>
    public void KickedOutRoom(VirtualPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            Messenger<string>.Broadcast("KickOutVirtualPlayerInGame", player.gameObjectName);

            UnAllocationCamp(player.ID);
            virtualPlayers.Remove(player);

            photonView.RPC("ChangeVirtualPlayer_Remote", PhotonTargets.All,
                         Json.Serialize(RedSide), Json.Serialize(BlueSide), Json.Serialize(this.virtualPlayers));

            //重启定时刷新虚拟玩家
            StopAllCoroutines();
            StartTiming();
        }
    }

    /// <summary>
    /// Kicked the out room.
    /// </summary>
    /// <param name="player">Player.</param>
    public void KickedOutRoom(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.CloseConnection(player);
        }
    }

    /// <summary>
    /// Changes the scene.
    /// </summary>
    public void ChangeScene()
    {
        //房主控制所有的场景状态
        UserProfile.inst.gameInfo.terrainId = "3";//zebra
        UserProfile.inst.gameInfo.skyboxId = "3";//zebrySkyBox

        roomProperty = PhotonNetwork.room.customProperties;//ID和scene都存储在room里，都是需要global检索
        roomProperty["GameInfo"] = UserProfile.inst.gameInfo.ToString();
        PhotonNetwork.room.SetCustomProperties(roomProperty);

        photonView.RPC("ChangeScene_Remote", PhotonTargets.Others, UserProfile.inst.gameInfo.ToString());
    }

    void ChangeRoomProperty()
    {
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public void StartGame()
    {
        if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
        {
            PhotonNetwork.room.open = false;
        }
        if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_1v1)//随机匹配中的战斗
        {
            PhotonNetwork.room.open = false;
        }
        foreach (PhotonPlayer player in photonPlayers)
        {
          
            photonView.RPC("StartGame_Remote", player, "Level4");
        }
        photonView.RPC("StartGame_Remote", PhotonNetwork.player, "Level4");
    }

    /// <summary>
    /// Changes the camp.
    /// </summary>
    public void ChangeCamp()
    {
        if (PhotonNetwork.room == null) return;

        Debug.Log("ChangeCamp");
        //非满员时可切换队伍
        if (PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
        {
            string wantedCamp = string.Empty;

            //point要切换的队伍和现在在的队伍不一样，并且要加入的队伍不能人满为患
            switch (UserProfile.inst.myCamp)
            {
                case Camps.Red:
                    if (BlueSide.Count < playerMaxNum / 2)
                    {
                        wantedCamp = Camps.Blue.ToString();
                    }
                    else
                        return;
                    break;
                case Camps.Blue:
                    if (RedSide.Count < playerMaxNum / 2)
                    {
                        wantedCamp = Camps.Red.ToString();
                    }
                    else
                        return;
                    break;
                default:
                    break;
            }

            photonView.RPC("ChangeCamp_MasterServer", PhotonNetwork.masterClient, wantedCamp, PhotonNetwork.player);
        }
    }

    /// <summary>
    /// Leaves the room.
    /// </summary>
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
    }

    #endregion

    #region Remote Call
    [RPC]
    void StartGame_Remote(string levelName)
    {
        MonoSingleton<MusicManager>.inst.StopMusic();

        banned = true;

        UIManager.instance.blockInput = true;
        roomStatus = RoomStatus.Match;

        roomProperty = PhotonNetwork.room.customProperties;
        roomProperty["RoomStatus"] = roomStatus.ToString();
        PhotonNetwork.room.SetCustomProperties(roomProperty);

        PhotonNetwork.isMessageQueueRunning = false;

        LoadLevel(levelName + AppController.inst.deviceGen);

        Invoke("SetBannedFalse", 5f);
    }

    void SetBannedFalse()
    {
        banned = false;
    }
    /// <summary>
    /// Changes the scene_ re mote.
    /// </summary>
    /// <param name="param">scene</param>
    [RPC]
    public void ChangeScene_Remote(string param)
    {
        UserProfile.inst.gameInfo = new GameInfo(param);
    }

    [RPC]
    private void ChangeCamp_MasterServer(string wanted_camp, PhotonPlayer player)
    {
        string planned_camp = string.Empty;

        switch (wanted_camp)
        {
            case "Red":
                if (RedSide.Count < playerMaxNum / 2)
                {
                    RedSide.Add(player.ID);
                    BlueSide.Remove(player.ID);

                    planned_camp = wanted_camp;
                }
                else
                    return;
                break;
            case "Blue":
                if (BlueSide.Count < playerMaxNum / 2)
                {
                    BlueSide.Add(player.ID);
                    RedSide.Remove(player.ID);

                    planned_camp = wanted_camp;
                }
                else
                    return;
                break;
            default:
                break;
        }

        photonView.RPC("ChangeCamp_Remote", PhotonTargets.All,
            Json.Serialize(RedSide),
            Json.Serialize(BlueSide),
            planned_camp,
            player);
    }

    [RPC]
    public void ChangeCamp_Remote(string redSide, string blueSide, string camp, PhotonPlayer player)
    {
        RedSide.Clear();
        BlueSide.Clear();
        List<object> list = Json.Deserialize(redSide) as List<object>;
        foreach (var l in list)
        {
            RedSide.Add(int.Parse(l.ToString()));
        }
        list = Json.Deserialize(blueSide) as List<object>;
        foreach (var l in list)
        {
            BlueSide.Add(int.Parse(l.ToString()));
        }

        if (PhotonNetwork.player == player)
        {
            UserProfile.inst.myCamp = (Camps)Enum.Parse(typeof(Camps), camp, true);
            SetPlayerCustomProperties();
        }

        Messenger.Broadcast("UpdatePhotonPlayers");
    }
    void ResetCamp()
    {
        UserProfile.inst.myCamp = Camps.NULL;
    }
    #endregion

    #region Private PUN Methods

    void OnJoinedRoom()
    {
        ResetCamp();
        SetIsReady(false);

        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if (player != PhotonNetwork.player && player.customProperties.Contains("UserInfo"))
            {
                UserInfo info = new UserInfo(player.customProperties["UserInfo"].ToString());

                if (info.userId == UserProfile.inst.UserId)
                {
                    PhotonNetwork.LeaveRoom();
                    return;
                }
            }
        }

        roomStatus = (RoomStatus)(int)System.Enum.Parse(typeof(RoomStatus), PhotonNetwork.room.customProperties["RoomStatus"].ToString());
        playerMaxNum = PhotonNetwork.room.maxPlayers;

        UserProfile.inst.gameInfo = new GameInfo(PhotonNetwork.room.customProperties["GameInfo"].ToString());

        if (roomStatus == RoomStatus.Match)
        {
            PhotonNetwork.isMessageQueueRunning = false;
            StartGame_Remote("Level4");
        }
        else if (roomStatus == RoomStatus.Wait)
        {
            if (PhotonNetwork.isMasterClient)
            {
                AllocationMasterCamp();
                //红蓝阵营生成玩家ID
                photonView.RPC("ChangeCamp_Remote", PhotonTargets.All,
                    Json.Serialize(RedSide),
                    Json.Serialize(BlueSide),
                    string.Empty,
            null);

                StartTiming();
            }
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        Debug.Log("OnPhotonPlayerConnected : " + player + " ban : " + banned);

        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (p != PhotonNetwork.player && player.customProperties.Contains("UserInfo"))
            {
                UserInfo info = new UserInfo(player.customProperties["UserInfo"].ToString());

                if (info.userId == UserProfile.inst.UserId)
                {
                    return;
                }
            }
        }

        if (banned && PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.CloseConnection(player);
            return;
        }

        if (!banned && PhotonNetwork.isMasterClient)
        {
            photonPlayers.Add(player);
        }

        if (PhotonNetwork.player.isMasterClient)
        {
            for (int i = 0; i < virtualPlayers.Count; i++)
            {
                if (player.customProperties.ContainsKey("UserInfo"))
                {
                    string info = player.customProperties["UserInfo"].ToString();

                    UserInfo userInfo = new UserInfo(info);

                    if (virtualPlayers[i].AIAlias == userInfo.userAlias)
                    {
                        kickedPlayerName = virtualPlayers[i].gameObjectName;
                        KickedOutRoom(virtualPlayers[i]);
                    }
                }
            }

            //Room已满员足时踢出最后一位虚拟玩家
            if (PhotonNetwork.playerList.Length + virtualPlayers.Count > playerMaxNum
                && virtualPlayers.Count > 0)
            {
                kickedPlayerName = virtualPlayers[0].gameObjectName;

                KickedOutRoom(virtualPlayers[0]);
            }

            string camp = AllocationCamp(player.ID).ToString();

            //红蓝阵营生成玩家ID
            photonView.RPC("ChangeCamp_Remote", PhotonTargets.All,
                Json.Serialize(RedSide),
                Json.Serialize(BlueSide),
                camp,
                player);


            //每一个进房的玩家都将接受到其它玩家及自己的虚拟玩家的信息
            photonView.RPC("ChangeVirtualPlayer_Remote", player,
                Json.Serialize(RedSide),
                Json.Serialize(BlueSide),
                Json.Serialize(this.virtualPlayers));

            if (roomStatus == RoomStatus.Wait)
            {
                //重启定时刷新虚拟玩家
                StopAllCoroutines();
                StartTiming();
            }
            else
                StopAllCoroutines();

            Messenger<PhotonPlayer>.Broadcast("InitVirtualPlayerToRemote", player);
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        if (photonPlayers.Contains(player))
            photonPlayers.Remove(player);

        if (PhotonNetwork.player.isMasterClient)
        {
            UnAllocationCamp(player.ID);

            if (RedSide.Count == 0 && BlueSide.Count == 0)
            {
                AllocationMasterCamp();
            }

            photonView.RPC("ChangeCamp_Remote", PhotonTargets.All,
                Json.Serialize(RedSide),
                Json.Serialize(BlueSide),
                string.Empty,
                null);

            //重启定时刷新虚拟玩家
            StopAllCoroutines();
            StartTiming();
        }
    }

    void OnMasterClientSwitched(PhotonPlayer player)
    {
        if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null)
        {
            photonPlayers.Clear();
            photonPlayers.AddRange(PhotonNetwork.otherPlayers);

            Hashtable prop = PhotonNetwork.room.customProperties;

            if (prop.ContainsKey("MasterLevel"))
                prop["MasterLevel"] = UserProfile.inst.Level.ToString();

            PhotonNetwork.room.SetCustomProperties(prop);
        }

    }
    void OnLeftRoom()
    {
        Messenger.Broadcast("OnLeftRoom");

        StopAllCoroutines();

        RedSide.Clear();
        BlueSide.Clear();
        virtualPlayers.Clear();
        VirtualPlayer.count = 1000;
        photonPlayers.Clear();
        kickedPlayerName = string.Empty;

        CancelInvoke();
        SetBannedFalse();

        PhotonNetwork.lastAssingedViewId_Scene = PhotonNetwork.MAX_VIEW_IDS;
    }

    void OnPhotonMaxCccuReached()
    {
    }

    /// <summary>
    /// Raises the disconnected from photon event.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        //清空
        PhotonNetwork.lastAssingedViewId_Scene = PhotonNetwork.MAX_VIEW_IDS;
    }

    #endregion

    #region Private PUN Methods

    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="levelName">Level name.</param>
    void LoadLevel(string levelName)
    {
        Utils.LoadLevel_Photon(levelName);
    }

    /// <summary>
    /// Raises the level was loaded event.
    /// </summary>
    /// <param name="level">Level.</param>
    void OnLevelWasLoaded(int level)
    {
        //LevelData.level的名称中包含了AppController.inst.deviceGen
        if (LevelData.level == "Level2" + AppController.inst.deviceGen)
        {
            SetBannedFalse();

            //房间为null时返回主菜单会执行一次
            if (PhotonNetwork.room != null &&  PhotonNetwork.isMasterClient)
            {
                PhotonNetwork.room.open = true;

                //重启定时刷新虚拟玩家
                StopAllCoroutines();
                StartTiming();
            }
        }

        if (!PhotonNetwork.offlineMode && PhotonNetwork.connected)
        {
            SetPlayerCustomProperties();

            SetIsReady(false);
        }
    }

    #endregion

    #region Virtual Player

    IEnumerator TimingUp(float time)
    {
        while (time > 0)
        {
            yield return new WaitForSeconds(1);
            time--;
        }

        if (time <= 0)
        {
            WWWForm form = new WWWForm();
            string condition = string.Empty;
            foreach (VirtualPlayer vp in virtualPlayers)
            {
                condition += " and userAlias!='" + EscapeQuoted(vp.AIAlias) + "'";
            }

            foreach (PhotonPlayer realPlayer in PhotonNetwork.otherPlayers)
            {
                if (realPlayer.customProperties.ContainsKey("UserInfo"))
                {
                    UserInfo info = new UserInfo(realPlayer.customProperties["UserInfo"].ToString());

                    condition += " and userAlias!='" + EscapeQuoted(info.userAlias) + "'";
                }
            }

            form.AddField("userId", UserProfile.inst.UserId);
            form.AddField("condition", condition);
            form.AddField("level", UserProfile.inst.Level);//请求都请求当前玩家等级

            WWW www = new WWW(AppController.inst.config.url_getrobot_ios, form);

            float timeCount = 0;
            while (!www.isDone)
            {
                if (timeCount > 3f)
                    break;

                yield return null;

                timeCount += Time.deltaTime;
            }

            if (timeCount <= 3f)
            {
                if (www.error != null)
                {
                    Debug.Log(www.error);

                    if (PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
                        StartTiming();
                }
                else
                {
                    string data = www.text;

                    if (data.Contains(Convert.ToChar(0).ToString()))
                    {
                        data = data.Replace(Convert.ToChar(0).ToString(), string.Empty);
                    }

                    Dictionary<string, object> dict = Json.Deserialize(data) as Dictionary<string, object>;

                    if (dict != null && !dict.ContainsKey("state"))
                    {
                        VirtualPlayer player = GetVirtualPlayer(dict);

                        //创建虚拟玩家需考虑人满时的问题
                        if (PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
                        {
                            AddVirtualPlayer(player);

                            Messenger<VirtualPlayer>.Broadcast("InitVirtualPlayer", player);
                        }

                        //延时
                        yield return new WaitForSeconds(1f);

                        //生成虚拟玩家后如FULL则不再定时
                        if (PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
                            StartTiming();
                    }
                }
            }
            else
            {
                if (PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
                    StartTiming();
            }
        }
    }

    static string EscapeQuoted(string value)
    {
        if (value == null)
            return value;
        return value.Replace("'", "''");
    }

    public void StartTiming()
    {
        if (UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP
            &&roomStatus == RoomStatus.Wait
                && PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
        {
            StartCoroutine(TimingUp(8f));
        }
        if (UserProfile.inst.gameInfo.gameMode == GameModes.VER_1v1
            &&roomStatus == RoomStatus.Wait
                && PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
        {
            StartCoroutine(TimingUp(12f));
        }
        if(UserProfile.inst.gameInfo.gameMode == GameModes.VER_2v2
            && PhotonNetwork.room.open//只要房间open的时候即增加，防止外部玩家加入时被剔除
            && PhotonNetwork.playerList.Length + virtualPlayers.Count < playerMaxNum)
        {
            StartCoroutine(TimingUp(16f));
        }
    }

    void AddVirtualPlayer(VirtualPlayer player)
    {
        player.camp = AllocationCamp(player.ID);
        virtualPlayers.Add(player);
        photonView.RPC("ChangeVirtualPlayer_Remote", PhotonTargets.All,
            Json.Serialize(RedSide),
            Json.Serialize(BlueSide),
            Json.Serialize(this.virtualPlayers));
    }

    [RPC]
    void ChangeVirtualPlayer_Remote(string redSide, string blueSide, string param)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            virtualPlayers.Clear();
            RedSide.Clear();
            BlueSide.Clear();
            List<object> list = Json.Deserialize(param) as List<object>;
            foreach (var l in list)
            {
                virtualPlayers.Add(new VirtualPlayer(l.ToString()));
            }
            list = Json.Deserialize(redSide) as List<object>;
            foreach (var l in list)
            {
                RedSide.Add(int.Parse(l.ToString()));
            }
            list = Json.Deserialize(blueSide) as List<object>;
            foreach (var l in list)
            {
                BlueSide.Add(int.Parse(l.ToString()));
            }
        }

        Messenger.Broadcast("UpdateVirtualPlayers");
    }

    void UnAllocationCamp(int ID)
    {
        if (RedSide.Contains(ID))
        {
            RedSide.Remove(ID);
        }

        if (BlueSide.Contains(ID))
        {
            BlueSide.Remove(ID);
        }
    }

    Camps AllocationCamp(int ID)
    {
        if(UserProfile.inst.gameInfo.gameMode == GameModes.SUR_COOP)
        {
            RedSide.Add(ID);
            return Camps.Red;
        }
        else
        {
            if (RedSide.Count > BlueSide.Count)
            {
                BlueSide.Add(ID);
                return Camps.Blue;
            }
            else
            {
                RedSide.Add(ID);
                return Camps.Red;
            }
        }
    }

    Camps AllocationMasterCamp()
    {
        RedSide.Add(PhotonNetwork.player.ID);
        UserProfile.inst.myCamp = Camps.Red;
        SetPlayerCustomProperties();
        return Camps.Red;
    }

    public VirtualPlayer Find(int ID)
    {
        foreach (var player in virtualPlayers)
        {
            if (player.ID == ID)
                return player;
        }
        return null;
    }

    public VirtualPlayer Find(string gameObjectName)
    {
        foreach (var player in virtualPlayers)
        {
            if (player.gameObjectName == gameObjectName)
                return player;
        }
        return null;
    }

    void OnApplicationQuit()
    {
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();
        }
    }

    #endregion

    #region IsReady
    public void SetIsReady(bool isReady)
    {
        this.isReady = isReady;

        Hashtable prop = PhotonNetwork.player.customProperties;

        if (prop.ContainsKey("isReady"))
            prop["isReady"] = isReady.ToString();
        else
            prop.Add("isReady", isReady.ToString());

        PhotonNetwork.player.SetCustomProperties(prop);
    }

    public void SwitchIsReady()
    {
        this.isReady = !this.isReady;
        SetIsReady(this.isReady);
    }
    #endregion


    VirtualPlayer GetVirtualPlayer(Dictionary<string, object> dict)
    {
        string ID = "VirtualPlayer" + Guid.NewGuid().ToString("N");

        string userAlias = dict["userAlias"].ToString();

        string avatar = dict["currentAvatar"].ToString();
        string fighter = dict["currentFighter"].ToString();
        string missile = dict["currentMissile"].ToString();
        string cannon = dict["currentCannon"].ToString();
        int level = int.Parse(dict["level"].ToString());
        int vsRating = int.Parse(dict["vsRating"].ToString());

        int leagueLevel = 1;

        if (level > 34)
            leagueLevel = 8;
        else
        {
            for (int i = 0; i < robotRank.Length; i++)
            {
                if (i == 0)
                {
                    if (level <= robotRank[i])
                    {
                        leagueLevel = 1;
                    }
                }
                else if (level <= robotRank[i] && level > robotRank[i - 1])
                {
                    leagueLevel = i + 1;
                    break;
                }
            }
        }

        if (UserProfile.inst.gameInfo.cannonOnly)
        {
            if (level < 3)
                fighter = "CAMEL";
            else if (level < 15)
                fighter = "RedBaron";
            else
                fighter = "B17";
        }

        VirtualPlayer player = new VirtualPlayer(ID, userAlias, avatar, fighter, missile, cannon, leagueLevel, leagueLevel, vsRating, level);
        return player;
    }

}
