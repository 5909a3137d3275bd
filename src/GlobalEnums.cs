// Small enums of the global namespace, each named by the files that use it.

public enum StateMove
{
    Normal,
    NavMesh
}

public enum ResponseInvite
{
    NONE,
    ACCEPT,
    FREE,
    OFFLINE,
    IN_SAME_ROOM,
    IN_ANOTHER_ROOM
}

public enum AccessSpeed
{
    UNKNOW,
    LOW,
    HIGH
}

public enum AnimationName
{
    SHOOT
}

public enum SalingAnimationName
{
    SAILING,
    BOAT_SITTING,
    CHAIR_SITTING,
    FLAG_WAVING
}

public enum AreaClick
{
    MiniMap,
    UI,
    Background,
    Slider
}

public enum BECategoryName
{
    LEVEL,
    RICH,
    TYPING_WPM,
    ACHIEVEMENT,
    USE_GOLD
}

public enum ButtonRankingName
{
}

public enum CanUnlockState
{
    UN_KNOWN,
    CAN_UNLOCK,
    NOT_CAN_UNLOCK
}

public enum checkUnlock
{
    OK,
    NOT_ENOUGH_LEVEL,
    NOT_ENOUGH_GOLD,
    NOT_KNOWN
}

public enum ColorBasic
{
    WHITE,
    BLUE,
    WEAK_BLUE,
    YELLOW
}

public enum DialogType
{
    LIBRARY,
    MATH,
    RANKING,
    TYPING_OFFLINE,
    TYPING_ONLINE
}

public enum EQuestType
{
    DailyQuest,
    Achievement
}

/// <summary>Cast from the quest's int type sent by the server; 1-based, as the type is also the quest's
/// 1-based icon index (BESingleDailyQuest.indexIcon, DailyQuest.ToDataForInit).</summary>
public enum ETypeQuest
{
    VisitMap = 1,
    MathBattle,
    ShootScore,
    GiftFriend
}

public enum FriendTab
{
    MyFriend,
    MyRequest,
    MyReceive,
    Find
}

/// <summary>Also the index of the gift button's sprite.</summary>
public enum GiftBtnStatus
{
    NOTRECEIVED,
    RECEIVEDNOTSENT,
    RECEIVEDSENT
}

public enum INVENTORY_MODE
{
    UNKNOW,
    FULL,
    WINDOW
}

public enum MenuMode
{
}

public enum Region
{
}

public enum RegisterType
{
    USER_NAME,
    PASSWORD,
    CONFIRM_PASSWORD,
    NONE
}

public enum RoomMode
{
    NORMAL,
    TICKET,
    COMPETITION
}

public enum SceneStatus
{
    IN_LOGIN_SCENE,
    IS_LOADING_LOGIN_SCENE,
    IS_LOADING_MAIN_SCENE,
    IS_JOINED_MAIN_SCENE,
    IS_RUNNING_MAIN_SCENE,
    IN_MAIN_SCENE,
    IS_LEAVING_MAIN_SCENE,
    IN_MATH_BATTLE_GAME,
    IN_TYPING_GAME
}
