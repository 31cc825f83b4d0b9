//      方向盘操作模式
public enum ControlType
{
    ACCELERATION,
    JOYSTICK,
}
/// <summary>
/// 游戏模式
/// </summary>
public enum GameModes
{
    SUR_SINGLE,
    SUR_COOP,
    VER_1v1,
    VER_2v2,
    Training,//练习 AI
    /// <summary>
    /// NULL is last, so a default GameModes value is SUR_SINGLE, not NULL.
    /// </summary>
    NULL,
    NORMAL,
    CLASSIC
}
public enum GameModeGroups : uint
{
    /// <summary>
    /// Each group value sets only the upper 16 bits and leaves the lower 16 clear; the two differ
    /// in every set bit, so a mask of 0xFFFF0000 separates them.
    /// </summary>
    Battle = 0x11110000,
    Cooperation = 0x22220000
}
/// <summary>
/// 阵营
/// </summary>
public enum Camps
{
    /// <summary>
    /// Blue and Red are pinned to 0 and 1, so NULL takes 2 by position; adding a camp before NULL
    /// shifts its value.
    /// </summary>
    Blue = 0,// 好人阵营
    Red = 1,// 坏人阵营
    NULL
}
/// <summary>
/// 网络模式
/// </summary>
public enum NetModes
{
    WIFI,
    BLUETOOTH,
    GAMECENTER, 
    PHOTON,  // 网络对战
    LOCAL    // 单机模式
}
/// <summary>
/// GAME状态
/// </summary>
public enum GameState
{
    GameStart,
    InGame,
    GameOver,
    WaitingForPlayers
}
/// <summary>
/// 公放位置
/// </summary>
public enum ScreenPosition
{
    UpperLeft,
    UpperMiddle,
    UpperRight,
    Left,
    Middle,
    Right,
    LowerLeft,
    LowerMiddle,
    LowerRight
}
/// <summary>
/// 窗口类型
/// </summary>
public enum Popups
{
    AchievementUnlock,
    LevelUp,
    MoreGold,
    MoreCredit,
    AwardsTotleFlyTimeSuccess,
    AwardsTotleFlyTimeFailed,
    AwardsTotayFlyTimeSuccess,
    AwardsTotayFlyTimeFailed,
    AwardsVSRatingSuccess,
    AwardsVSRatingFailed,
    VSRating,
    Waiting,
    WaitingNoCancel,
    CancelWaiting,
    Disconnected,
    PlayAgain,
    CancelPlayAgain,
    ConnectFailed,
    // 增加 debug 模式
    PhotonInfo
}
public enum MaskType
{
    First,
    Second,
    Third,
    Null
}
public enum UnLockRequirements
{
    /// <summary>
    /// Null is first, so a default UnLockRequirements means no requirement rather than VSRating.
    /// </summary>
    Null,
    VSRating,
    Achievement,
    Level,
    // One value under three names: an item bought outright, with no requirement (avatars, planes).
    Default = Null, Free = Null, Money = Null
}
public enum MessengerMode
{
    /// <summary>
    /// Messenger 会帮助我们自动管理消息，当没有消息需要时，会自动删除消息
    /// </summary>
    DONT_REQUIRE_LISTENER,
    /// <summary>
    /// 监听者，如果没有监听对象会给出警告
    /// </summary>
    REQUIRE_LISTENER,
}
public enum PersonType
{
    realyPerson,
    virtualPerson,
    AI
}
public enum PlayerType
{
    /// <summary>
    /// NULL is first, so a default-initialized PlayerType reads as NULL until it is set.
    /// </summary>
    NULL,//插入的太快了，这个还没执行
    /// <summary>
    /// 敌机
    /// </summary>
    Enemy,
    /// <summary>
    /// 自己
    /// </summary>
    Friend,
}
public enum MoreMoney
{
    MoreGold,
    MoreSilver,
    Null
}
/// <summary>
/// 音乐类型
/// </summary>
public enum MusicType
{
    Menu,
    Versu,
    Survice
}
public enum Quality
{
    /// <summary>
    /// Members carry explicit non-sequential values, so casting an int that is not one of 200, 210,
    /// 300 or 500 gives an unnamed Quality; insert new levels with an explicit value.
    /// </summary>
    Low = 200,
    Medium = 210,
    High = 300,
    Highest = 500
}
public enum AvatarType
{
    /// <summary>
    /// 玩家的头像
    /// </summary>
    Exclusive,
    /// <summary>
    /// 国旗图
    /// </summary>
    Flag,
    /// <summary>
    /// 队伍的队标
    /// </summary>
    Character
}
public enum Direction
{
    // 由左到右
    LtoR,
    // 由右到左
    RtoL
}
/// <summary>
/// 可购买、装备、解锁、未解锁、修理
/// </summary>
public enum PlaneButtonState
{
    Buy,
    Equip,
    Unlock,
    NotUnlock,
    Repair,
    Null//空的
}
/// <summary>
/// 游戏中每一期的时长
/// </summary>
public enum Period
{
    Two,
    Four,
    Six
}
public enum TechState
{
    CanUpgrade,
    CanNotUpgrade,
    DotNeedUpgrade,
    Upgrading,// 升级中 但是没有完成
    CompletedUpgrade
}
public enum Forward
{
    Clockwise,
    Counterclockwise
}
/// <summary>
/// 兑换类型
/// </summary>
public enum ExChangeType
{
    ExChangeCredits,
    ExChangeGolds,
    ExChangeMoney
}
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);
public delegate void Callback<T, U, V, K>(T arg1, U arg2, V arg3, K arg4);
public delegate void Callback<T, U, V, K, Z>(T arg1, U arg2, V arg3, K arg4, Z arg5);
public delegate void Callback<T, U, V, K, Z, X, Y>(T arg1, U arg2, V arg3, K arg4, Z arg5, X arg6, Y arg7);
/// <summary>
/// TapjoyDisplayAd allows implementation of: http://dev.tapjoy.com/developer-docs/ios/tapjoydisplayad-ios/
/// Call TJDisplayAdManager.showTJAdWithSize() via Unity unless you need further control.
/// </summary>
public enum TapjoyDisplayAdSize
{
    /// <summary>
    /// The size string sits in a Description attribute and is only reachable by reflection; the
    /// member name alone does not carry it.
    /// </summary>
    [System.ComponentModel.Description("320x50")]
    SIZE_320X50            ,
    [System.ComponentModel.Description("640x100")]
    SIZE_640X100           ,
    [System.ComponentModel.Description("768x90")]
    SIZE_768X90            ,//上面是ios的

}
/// <summary>
/// battleSituation
/// </summary>
public enum BattleSituation
{
    Victory,
    Failure,
    Tie,
    Disconnect,
    Null
}
/// <summary>
/// 游戏内设备类型
/// </summary>
public enum DeviceGen
{
    _2x,
    _hd,
    X1,
    ipad,
}
/// <summary>
/// 设备类型
/// </summary>
public enum DeviceTypeOfIOS
{
    iphone,
    ipad
}
/// <summary>
/// 真实设备类型
/// </summary>
public enum RealDeviceGen
{
    ipad,
    iph4,
    iph5
}
/// <summary>
/// 平台类型
/// </summary>
public enum PlatformType
{
    IOS,
    ANDROID,
}
public enum PhotonLogLevel
{
    ErrorsOnly,
    Informational,
    Full,
}
/// <summary>
/// photon 服务器返回类型
/// </summary>
internal enum JoinType
{
    CreateGame,
    JoinGame,
    JoinRandomGame
}
/// <summary>
/// 断开连接类型
/// </summary>
public enum DisconnectCause
{
    /// <summary>
    /// Values are explicit and out of declaration order, so code that stores or compares these as
    /// integers depends on the numbers, not the position.
    /// </summary>
    ExceptionOnConnect = 1023,
    TimeoutDisconnect = 1040,
    InternalReceiveException = 1039,
    DisconnectByServer = 1041,
    //
    // 摘要:
    //     The server disconnected this client from within the room's logic (the C# code).
    DisconnectByServerLogic = 1043,
    DisconnectByServerUserLimit = 1042,
    Exception = 1026,
}
public enum ConnectionState
{
    // Summary:
    //     Offline or not connected to Photon yet.
    Disconnected = 0,
    //
    // Summary:
    //     Connecting to Photon server.
    Connecting = 1,
    //
    // Summary:
    //     Connected to Photon server.
    Connected = 2,
    //
    // Summary:
    //     Disconnecting from Photon server.
    Disconnecting = 3,
    InitializingApplication = 4,
}
public enum PlayerAttributes : uint
{
    /// <summary>
    /// Server covers the upper 16 bits and Client the lower 16, so the two masks never overlap and
    /// OR together to 0xFFFFFFFF.
    /// </summary>
    Server = 0xFFFF0000,
    Client = 0x0000FFFF,
}
public enum RoomStatus
{
    /// <summary>
    /// 正在匹配
    /// </summary>
    Match,
    /// <summary>
    /// 匹配成功，等待开始游戏
    /// </summary>
    Wait,
    Closed
}
/// <summary>
/// 武器系统 连续攻击的武器枚举
/// </summary>
public enum Weapon
{
    Cannon,
    Missile,
}
/// <summary>
/// 飞机系列
/// </summary>
[System.Serializable]
public enum PlaneType
{
    Attack,//攻击
    Defense,//防御
    Agile,//灵巧
    Normal,
}
public enum ItemState
{
    /// <summary>
    /// 当前装备的
    /// </summary>
    Active,
    Owner,
    Locked,
    Buy,
}
public enum BigType
{
    EquipmentType,
    TechniqueType,
    PlaneType,
}
public enum OnSerializeTransform
{
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All,
}
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All,
}
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
}
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
}
public enum ConnectingMode
{
    Connecting,
    Searching,
}
/// <summary>
/// Serializable lets Unity show and store the int array in the inspector; indexes is null until
/// assigned or deserialized.
/// </summary>
[System.Serializable]
public class ArrayIndexes { public int[] indexes; }
/// <summary>
/// AI的状态机，这里需要添加行为
/// 1. 攻击 （速战 寻战 火力压制）
/// 2. A星寻路（攻击1的前提）
/// 3. 走位（当AI攻击的时候有一定的概率调整方位）
/// 4. 尝试逃跑（）
/// 5. 尝试躲避子弹
/// </summary>
public interface State
{
    void AIEnter(AIEntity aiObj);
    /// <summary>
    /// aiObj is passed by ref, so an implementation may replace the caller's reference, while
    /// AIEnter and AIExit get a copy of the reference.
    /// </summary>
    bool AIExcute(ref AIEntity aiObj);
    void AIExit(AIEntity aiObj);
}
