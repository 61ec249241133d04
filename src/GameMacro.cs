/*
 * Collects the game's shared enums for animations, buttons, login, scenes, items, emoticons,
 * products, server replies, alerts, popups and toasts. Several set explicit values that leave gaps
 * or break declaration order, and some declare aliases sharing an earlier member's value. Members
 * after an explicit value keep counting from it, so inserting or reordering members silently
 * renumbers later ones wherever these are stored as integers.
 */
using UnityEngine;

/// <summary>
/// Four maintenance states numbered 0 to 3; SM_NOT is last, so a zeroed value reads SM_ING rather
/// than SM_NOT.
/// </summary>
public enum TypeMainternace { SM_ING, SM_LESS_TEN_MIN, SM_MORE_TEN_MIN, SM_NOT }
/// <summary>
/// Animation codes spaced in steps of 100, from ANI_CARD_HAND at 100 to ANI_USER_BET at 700, with
/// ANI_NONE at 0.
/// </summary>
public enum TypeAnimation
{
    ANI_NONE,
    ANI_CARD_HAND = 100,
    ANI_CARD_FLOP = 200,
    ANI_CARD_TURN = 300,
    ANI_CARD_RIVER = 400,
    ANI_CARD_SHOWDOWN = 500,
    ANI_USER_TURN = 600,
    ANI_USER_BET = 700,
}

public enum TypeButton
{
    Normal,
    Raise, //Minus Plus
    Allin, //Minus Plus Allin
    None
}
public enum TypeTitleCode
{
    NONE,
    ONLINE,
    OFFLINE,
    NO_ONLINE_FRIEND
}
public enum TypeConnectCam
{
    Connecting,
    Connected,
    LessItem,
    CamOff,
    AlreadySee,
    OnError,
    LeftGame,
    Wait
}

public enum TypeLogin
{
    FB,
    GUEST,
    AUTO,
    FIRST,
    NONE
}

public enum TypeScene
{
    Intro,
    Lobby,
    Game,
    Tournament
}

public enum TypeAddInfo
{
    DEALER, //Dealer
    TOURNAMENT_WINNER, //ToUnamentWinner
    ALLIN_NO_CHIP, //AllIn/NoChip
    CAM_MY_ON,
    CAM_MY_OFF
}


public enum TypeEffect
{
    Bet,
    Btn,
    Check,
    Chip_collect,
    Clock,
    Fold,
    Mission_comp,
    MyTurn,
    SendCard,
    Slider,
    TakeCard,
    WheelStart,
    WheelFinish
}

/// <summary>
/// Declared out of numeric order: MONKEY 1, GIRL 2, MAN 3, STRENGHT 10; no member is 0, so
/// default(TypeItem) matches none.
/// </summary>
public enum TypeItem
{
    ITEM_STRENGHT = 10,
    ITEM_MONKEY = 1,
    ITEM_GIRL = 2,
    ITEM_MAN = 3
}
    
/// <summary>
/// Base members are NONE 0, Monkey 1, Girl 2 and Man 3, followed by M-prefixed 11 to 16, W-prefixed
/// 21 to 26 and G-prefixed 31 to 36; Enum.GetValues returns them sorted by value, not in
/// declaration order.
/// </summary>
public enum TypeEmoticon
{
    NONE,
    Monkey = 1, // 1 : 원숭이
    MA = 11, //개절해 (동의)
    MH = 12, //도망가
    MM = 13, //10초 연장
    MO = 14, //ok
    MSA = 15, //개절해
    MSM = 16, //잘했어
    Girl = 2, // : 2 아가씨
    GA = 31,
    GH = 32,
    GM = 33,
    GO = 34,
    GSA = 35,
    GSM = 36,
    Man = 3, // : 3 아저씨
    WA = 21,
    WH = 22,
    WM = 23,
    WO = 24,
    WSA = 25,
    WSM = 26
}
/// <summary>
/// MissionType aliases ReachLevel at 0, so ToString on 0 may yield either name.
/// </summary>
public enum TypeIcon
{
    ReachLevel, // : 레벨
    DailyWins, //승 데일리
    TopHand, //핸드 최고
    MissionType = ReachLevel,
}

/// <summary>
/// PRO_CHIP_700M through PRO_SP_03 take 0 to 11, then the TM entries jump to 103 and 104, so the
/// implicit NONE becomes 105.
/// </summary>
public enum TypeProduct
{
    PRO_CHIP_700M,
    PRO_CHIP_250M,
    PRO_CHIP_100M,
    PRO_CHIP_20M,
    PRO_CHIP_5M,
    PRO_CHIP_500K,
    PRO_GEM_200,
    PRO_GEM_70,
    PRO_GEM_11,
    PRO_SP_01,
    PRO_SP_02,
    PRO_SP_03,
    PRO_TM_103 = 103,
    PRO_TM_104 = 104,
    NONE
}
/// <summary>
/// Codes count up from MY_INFOR at 0 to CHIP_RES_LOBBY at 42; USER_INFO is an alias for 0, not a
/// new code.
/// </summary>
public enum TypeProtocol
{
    MY_INFOR,
    ENTER_LOBBY_RES,
    CHANGE_USER_NAME_RES_COMPLETE,
    CHANGE_USER_NAME_RES_BAD_WORLD,
    CHANGE_GUEST_TO_FB_COMPLETED,
    CHANGE_CAM_STATUS,
    ENTER_TABLE_NORMAL_RES,
    ENTER_TABLE_TOURNAMENT_RES,
    TOURNAMENT_BADGE,
    GAME_STATUS,
    GAME_STATUS_OTHER,
    TOURNAMENT_LIST,
    TOURNAMENT_DETAIL,
    STORE_BUY_CHIP_RES,
    STORE_PRODUCT_LIST_REQ,
    STORE_PRODUCT_LIST_SP_REQ,
    STORE_PURCHASE_RES,
    STORE_USE_ITEM_RES,
    STORE_VALIDATION_RES,
    DAILY_RANK_RES,
    DAILY_RANK_CLAIM_RES,
    FRIENDS_LIST_REQ,
    MISSION_LIST_REQ,
    MISSION_CLAIM_RES,
    BONUS_DAILY_INFO_RES,
    BONUS_DAILY_CLAIM_RES,
    BONUS_TIME_INFO_RES,
    BONUS_TIME_CLAIM_RES,
    GET_MEGA_BONUS_SPIN_INFO_RES,
    BONUS_MEGE_SPIN_INDEX_RES,
    GIFT_LIST_REQ,
    GIFT_SEND_RES,
    GIFT_RECEIVE_RES,
    GIFT_CLAIM_RES,
    JOIN_TO_FRIEND_TABLE,
    FRIEND_INVITE_RES,
    FRIEND_ADD_RES,
    FRIEND_DELETE_RES,
    FRIEND_REQUEST_RES,
    FRIEND_UPDATE_RES,
    FRIEND_REQ_REFUSEL_RES,
    FRIEND_REQ_ACCEPTL_RES,
    CHIP_RES_LOBBY,
    USER_INFO = MY_INFOR
}
public enum TypeTmNext { TM_NONE, TM_HAVE_NEXT, TM_NORMAL_LOCAL, TM_NORMAL_WORLD }
public enum TypeTmTexture { BG, CHIP_WINNER, CHIP_GAME, PRIZE_LOBBY, PRIZE_INGAME }
/// <summary>
/// Alert codes are counted by position, ending with HAVE_NO_FRIENDS_GUEST at 23; inserting mid-list
/// shifts every later code.
/// </summary>
public enum TypeSysAlert
{
    FRIEND_REQUEST_COMPLETE, //친구 요청 보냈습니다 왜 보냈지?
    FRIEND_REMOVE_COMPLETE, //친구를 삭제 했습니다
    DO_NOT_REMOVE_FB_FRIEND, //페이스 북 친구는 삭제 할 수 없습니다
    ALREADY_SENT_CHIP,
    INVITED_ERR, //이미 초대됐습니다
    AUTO_FOLD_THREE_COUNT, //3회 행동 미실시로 게임풀딩 출력
    CONNECTION_FAIL, //게임 접속 실패 - 확인을 누르면 종료
    NOT_ENOUGH_CHIP, //칩 부족
    NOT_ENOUGH_USER, //인실 부족
    AUTH_FAIL, //로그인 실패
    YOUR_CAM_FIRST,
    CAM_GRANT_NOT,
    RETRY_AFTER_SECONDS, //iap 없어
    IAB_COMPLETED, //구매복구
    IAB_PENDING, //구매복기 적립중
    IAB_RESOTRED, //구매적립
    SERVER_REQ_FAILD,
    MAINTENANCE_DOING, //점검중 : 점검을 종료합니다
    MAINTENANCE_LESS_TEN, //잠시 서버와 연결이 끊어졌습니다. MIN 후에 재시도 해주세요 : 접속 할 수 없음
    MAINTENANCE_TOURNAMENT, //점검전 - 진행중인 게임에 나가서 토너먼트 해야함
    LOGIN_FAIL, //로그인 실패 : 게임을 종료합니다
    UPDATE_REQUIRED,
    ERROR_SERVER,
	HAVE_NO_FRIENDS_GUEST
}
/// <summary>
/// Popup identifiers numbered by position from PLAY_NOW at 0 to GAMBLE at 35.
/// </summary>
public enum TypeUiPop
{
    PLAY_NOW,
    COUNTRY_CHOOSE,
    CHANGE_USER_NAME,
    DAILY_MISSION,
    DAILY_RANKING,
    DAILY_BONUS,
    DAILY_TIME_BONUS,
    HOLDEM_TABLE_SELECT,
    HOLDEM_TABLE_BUYIN,
    FACEOFF_ALERT,
    USERINFO_MINE,
    USERINFO_OTHER,
    FRIEND_REQUEST,
    FRIEND_INVITATION,
    FRIEND_HAVE_NOT_FB,
    FRIEND_REMOVE_CHECK,
    FRIEND_PLAY_TOGETHER,
    FRIEND_UNABLE_TO_JOIN,
    TOURNAMENT_RULE,
    TOURNAMENT_RESULT,
    TOURNAMENT_DETAIL,
    TOURNAMENT_STAKES_INCREASE,
    TABLE_EXIT,
    TABLE_IN_NORMAL,
    TABLE_IN_TOURNAMENT,
    STORE_ALL,
    STORE_GEM,
    STORE_STRENGHT,
    STORE_SPECIAL_OFFER,
    MENU_OPTION,
    MENU_OPTION_LIST,
    CAM_MANAGE,
    CHAT_PANNEL,
    EMOTICON_PANNEL,
    FRIEND_INVITATION_TO_GAME,
    GAMBLE
}
/// <summary>
/// Three toast kinds: Mission 0, Ranking 1, ServerNoti 2.
/// </summary>
public enum TypeUiToast
{
    Mission,
    Ranking,
    ServerNoti,

}
