/*
 * Keeps the client's session-wide state in one persistent MonoBehaviour reached through instance:
 * login identity, server addresses, the current table's GAME_INFO with the local seat, tournament
 * and shop data, and references to sibling manager components. Awake keeps the first instance
 * across scene loads. InitWithVariables creates the user records and caches the managers; Init
 * subscribes the packet handlers and loads the saved account, and InitReset removes those same
 * handlers. The account type is saved in PlayerPrefs under SITE_CODE_LAST, with guest or Facebook
 * IDs under SITE_GUEST or SITE_FB. Each packet handler decodes its stream, acts only when err is
 * ERR_SUCCESS, and overwrites the cached table and clock state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CYDARIA.Packet;
using SA.Common.Pattern;

public partial class DataManager : MonoBehaviour
{
    public ulong mUID;
    /// <summary>
    /// Server time in seconds taken from login or table entry; GetDBTimestamp adds the local time
    /// elapsed since mStartDateTime to it.
    /// </summary>
    ulong mDBTime;
    /// <summary>
    /// Local clock reading paired with mDBTime. It is reset on login, lobby entry and table entry;
    /// lobby entry resets it without changing mDBTime.
    /// </summary>
    DateTime mStartDateTime;
    bool mEnterLobby;
    public string mAuthToken = string.Empty;
    public string mAuthId = string.Empty;
    public string mAuthName = string.Empty;
    public string mAuthEmail = string.Empty;

    public string mDeviceName = string.Empty;
    public string mOSName = string.Empty;

    public string mVersion = string.Empty;

    public string mFaceUrl = string.Empty;

    public string mAccessToken = string.Empty;

    public string mServerIP;
    public string mLobbyServerIP = string.Empty;
    public int mLobbyServerPort;

    /// <summary>
    /// Index of the local player's entry in mMyGameInfo.players, or -1 until a table entry response
    /// finds it. The camera helpers index players with it directly.
    /// </summary>
    public int mMySeatNo = -1;

    public GAME_INFO mMyGameInfo;
    public TABLE_INFO mMyTableInfo;
    public PLAYER_INFO mVideoChatTarget;
    /// <summary>
    /// Raised right after mMySeatNo is set from a table or tournament entry response.
    /// </summary>
    public event Action eventOnSetMaySeat;
    public int mVideoChatUrl = -1;
    public SITE_CODE mSiteCode;

    public int mTMRound;
    public ulong mTMCreateTime;
    public TABLE_TYPE mMyTableType;

    public TOURNAMENT_INFO mMyTMInfo;
    public TOURNAMENT_RESULT_NOTI mTMResult;

    public List<PRODUCT_INFO> mStoreProduct;
    public List<PRODUCT_INFO> mStoreProductSpecialOffer;
    public List<TOURNAMENT_INFO> mTournamentsList;

    public UPDATE_TOURNAMENT_BLIND_NOTI mTournamentStakeInc;

    public Tournament mTournamentVo;
    public RankManager mRankDaily;

    public TaldaLor.Protocol.USER_INFO mMyInfo;
    public List<TOURNAMENT_STATS> mTournamentStatusInforMine;

    public TaldaLor.Protocol.USER_INFO mOtherInfo;
    public int mFriendState = 0;
    public TaldaLor.Protocol.GAME_STATUS mGameStats;
    public List<TOURNAMENT_STATS> mTournamentStatusInforOther;

    public GiftManager mGift;
    public FriendManager mFriend;

    public System.Object mCurrentAlertType;
    public MissionManager mMission;
    public DAILY_BONUS_INFO mDailyBonus;
    public GET_DAILY_BONUS_INFO_RES mDailyBonusList;
    public GET_TIME_BONUS_INFO_RES mTimeBonus;
    public CLAIM_TIME_BONUS_RES mTimeBonusClaimData;
    public MEGA_BONUS_INFO mMegaBonusSpinIndex;
    public List<MEGA_BONUS_INFO> mMegaBonusWheelInfo;
    
    public Maintenance mServerMaintenance;
    public ItemManager mItems;
    public DateChecker mDateChecker;

    /// <summary>
    /// Backing field for instance. It stays null until the first Awake finishes, which is what lets
    /// a later Awake detect a duplicate.
    /// </summary>
    private static DataManager dataManager;

    public static DataManager instance
    {
        get { return dataManager; }
    }

    // Called by Unity on initialization
    void Awake()
    {
        // A second DataManager, created when a scene holding one is loaded again, has the first
        // instance start the Facebook login flow and then removes itself, leaving the first in place.
        if(instance != null)
        {
            instance.ProcessLogin();
            DestroyImmediate(this.gameObject);
            return;
        }

        // With vsync off, targetFrameRate takes effect and caps rendering at 60 frames per second.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        mVersion = Application.version;

        // Keeps this object alive across scene loads, so a DataManager arriving with a reloaded
        // scene finds instance already set.
        DontDestroyOnLoad(this);

        // Starts OnSchedule1Sec at once and repeats it every second. The method is looked up by
        // name, so renaming it means changing this string too.
        InvokeRepeating("OnSchedule1Sec", 0f, 1f);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Assigned last, so the duplicate check in a later Awake only sees an instance whose setup
        // has finished.
        dataManager = this;
    }

    /// <summary>
    /// Creates empty user records and caches manager components from this same GameObject.
    /// GetComponent yields null for any missing component, and later calls such as
    /// mMission.CheckMissionReachLevel need these references set.
    /// </summary>
    public void InitWithVariables()
    {
        mMyInfo         = new TaldaLor.Protocol.USER_INFO();
        mOtherInfo      = new TaldaLor.Protocol.USER_INFO();
        mGameStats      = new TaldaLor.Protocol.GAME_STATUS();

        mItems          = this.GetComponent<ItemManager>();
        mGift           = this.GetComponent<GiftManager>();
        mFriend         = this.GetComponent<FriendManager>();
        mRankDaily      = this.GetComponent<RankManager>();
        mMission        = this.GetComponent<MissionManager>();
        mServerMaintenance  = this.GetComponent<Maintenance>();
        mDateChecker    = this.GetComponent<DateChecker>();
        mTournamentVo   = this.GetComponent<Tournament>();
    }

    
    public string GetServerIp()
    {
        return mServerIP;
    }

    /// <summary>
    /// Estimates current server time in seconds: the last mDBTime plus whole seconds elapsed
    /// locally since mStartDateTime. For mDBTime 1000 and 2.7 seconds elapsed, the cast truncates
    /// the sum to 1002.
    /// </summary>
    public ulong GetDBTimestamp()
    {
        DateTime now = DateTime.Now;
        TimeSpan span = now - mStartDateTime;

        return mDBTime + (ulong)span.TotalSeconds;
    }

    /// <summary>
    /// Refreshes the device model and operating system strings from SystemInfo on every tick of the
    /// one-second schedule.
    /// </summary>
    void OnSchedule1Sec()
    {
        mDeviceName = SystemInfo.deviceModel;
        mOSName = SystemInfo.operatingSystem;
    }

    
    /// <summary>
    /// Restores the last account type from PlayerPrefs, defaulting to guest, and clears the cached
    /// email and name. It then starts Facebook initialisation, and OnInitFB continues once that
    /// completes. This method is called from a duplicate's Awake.
    /// </summary>
    void ProcessLogin()
    {
        SITE_CODE result = (SITE_CODE)PlayerPrefs.GetInt("SITE_CODE_LAST", (int)SITE_CODE.SITE_CODE_GUEST);


        mSiteCode = result;

        mAuthEmail = string.Empty;

        mAuthName = string.Empty;


        // Subscribing before Init means the handler is in place whenever completion is reported;
        // OnInitFB unsubscribes itself.
        SPFacebook.OnInitCompleteAction += OnInitFB;
        SA.Common.Pattern.Singleton<SPFacebook>.Instance.Init();
    }

    /// <summary>
    /// Resets the saved account to a fresh guest. If Facebook was the last account type it logs out
    /// first, then deletes the three saved keys and stores a new random 32-digit guest ID. Because
    /// SITE_GUEST has just been deleted, mAuthId always receives the newly generated default.
    /// </summary>
    public void InitAccount()
    {
        SITE_CODE result = (SITE_CODE)PlayerPrefs.GetInt("SITE_CODE_LAST", (int)SITE_CODE.SITE_CODE_GUEST);

        if (SITE_CODE.SITE_CODE_FB == result)
        {
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.Logout();
        }

        PlayerPrefs.DeleteKey("SITE_CODE_LAST");

        PlayerPrefs.DeleteKey("SITE_GUEST");
        PlayerPrefs.DeleteKey("SITE_FB");

        mAuthId = string.Empty;

        mSiteCode = SITE_CODE.SITE_CODE_GUEST;

        mAuthToken = string.Empty;

        mAuthId = PlayerPrefs.GetString("SITE_GUEST", Common.GenerateRandomId());

        PlayerPrefs.SetInt("SITE_CODE_LAST", (int)mSiteCode);
        PlayerPrefs.SetString("SITE_GUEST", mAuthId);
    }

    /// <summary>
    /// After activating analytics, it proceeds only when the restored account type is guest. An
    /// existing Facebook session switches the account to Facebook with that user's ID and requests
    /// the user data. Otherwise an interactive login starts, and OnAuthFB handles the result.
    /// </summary>
    void OnInitFB()
    {
        SPFacebook.OnInitCompleteAction -= OnInitFB;

        SPFacebookAnalytics.ActivateApp();

        if (SITE_CODE.SITE_CODE_GUEST == mSiteCode)
        {
            if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
            {
                SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
                SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadUserData();

                mSiteCode = SITE_CODE.SITE_CODE_FB;
                mAuthId = SA.Common.Pattern.Singleton<SPFacebook>.Instance.FB.UserId;

                SA_StatusBar.text = "user already Login -> " + mAuthId;

                Debug.Log("user already Login -> " + mAuthId);
            }
            else
            {
                SPFacebook.OnAuthCompleteAction += OnAuthFB;
                SA.Common.Pattern.Singleton<SPFacebook>.Instance.Login();
            }
        }
    }

    /// <summary>
    /// On success it switches to the Facebook account, as OnInitFB does. On failure it falls back
    /// to the saved guest ID, or a new random one when none is saved; a new ID is not written to
    /// PlayerPrefs here.
    /// </summary>
    void OnAuthFB(FB_Result result)
    {
        SPFacebook.OnAuthCompleteAction -= OnAuthFB;

        if (SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn)
        {
            SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
            SA.Common.Pattern.Singleton<SPFacebook>.Instance.LoadUserData();

            mSiteCode = SITE_CODE.SITE_CODE_FB;
            mAuthId = SA.Common.Pattern.Singleton<SPFacebook>.Instance.FB.UserId;

            SA_StatusBar.text = "user already Login -> " + mAuthId;
        }
        else
        {
            mSiteCode = SITE_CODE.SITE_CODE_GUEST;
            mAuthId = PlayerPrefs.GetString("SITE_GUEST", Common.GenerateRandomId());
        }
    }

    /// <summary>
    /// Removes its own subscription so each LoadUserData request is handled once.
    /// </summary>
    void OnUserDataLoaded(FB_Result result)
    {
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;
    }

    /// <summary>
    /// Registers each handler under "net_" plus the packet's Key, then loads the saved account.
    /// InitReset must use the same keys and delegates for the removal to match.
    /// </summary>
    public void Init()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.LOGIN_RES.Key, LOGIN_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_LOBBY_RES.Key, ENTER_LOBBY_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.BUY_IN_NOTI.Key, BUY_IN_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_TABLE_RES.Key, ENTER_TABLE_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_PLAYER_NOTI.Key, ENTER_PLAYER_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.EXIT_PLAYER_NOTI.Key, EXIT_PLAYER_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.SHOWDOWN_NOTI.Key, SHOWDOWN_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.START_NEW_GAME_NOTI.Key, START_NEW_GAME_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key, ENTER_TOURNAMENT_GAME_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.UPDATE_USER_INFO_NOTI.Key, UPDATE_USER_INFO_NOTI);

        LoadAccountInfo();
    }

    public void InitReset()
    {
        EventManager.StopListening("net_" + CYDARIA.Packet.LOGIN_RES.Key, LOGIN_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_LOBBY_RES.Key, ENTER_LOBBY_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.BUY_IN_NOTI.Key, BUY_IN_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_TABLE_RES.Key, ENTER_TABLE_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_PLAYER_NOTI.Key, ENTER_PLAYER_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.EXIT_PLAYER_NOTI.Key, EXIT_PLAYER_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.SHOWDOWN_NOTI.Key, SHOWDOWN_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.START_NEW_GAME_NOTI.Key, START_NEW_GAME_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key, ENTER_TOURNAMENT_GAME_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.UPDATE_USER_INFO_NOTI.Key, UPDATE_USER_INFO_NOTI);
    }

    /// <summary>
    /// Reads the saved account type and its matching ID. With no saved type, it creates an unsaved
    /// guest with a random 32-digit ID and a name of GUEST plus three digits, such as GUEST482. A
    /// saved type other than guest or Facebook leaves mAuthId unchanged.
    /// </summary>
    void LoadAccountInfo()
    {
        if (PlayerPrefs.HasKey("SITE_CODE_LAST"))
        {
            mSiteCode = (SITE_CODE)PlayerPrefs.GetInt("SITE_CODE_LAST", (int) 0);
            mAuthName = string.Empty;

            switch (mSiteCode)
            {
                case SITE_CODE.SITE_CODE_GUEST:
                        mAuthId = PlayerPrefs.GetString("SITE_GUEST", string.Empty);
                        break;
                case SITE_CODE.SITE_CODE_FB:
                    mAuthId = PlayerPrefs.GetString("SITE_FB", string.Empty);
                    break;
            }
        }
        else
        {
            mSiteCode = SITE_CODE.SITE_CODE_GUEST;
            mAuthId = Common.GenerateRandomId();
            mAuthName = "GUEST" + Common.GenerateRandomId(3);
        }
    }

    #region Packet
    void LOGIN_RES(uint cmd, byte[] stream)
    {
        LOGIN_RES packet = new LOGIN_RES();
        packet.Decode(stream, 0);
        if (packet.err != (int)ERROR_CODE.ERR_SUCCESS)
        {
            // 오류가 나면  끝난다.
        }
        else
        {
            // Pairs the server's dbTime with the current local time so that GetDBTimestamp can
            // extrapolate from it; the auth token is kept for later requests.
            mDBTime         = packet.dbTime;
            mStartDateTime  = DateTime.Now;
            mAuthToken      = packet.auth_token;
        }
    }

    void ENTER_LOBBY_RES(uint cmd, byte[] stream)
    {
        ENTER_LOBBY_RES packet = new ENTER_LOBBY_RES();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            // Resets only the local reference time, leaving mDBTime at its last value.
            mStartDateTime = DateTime.Now;
            mEnterLobby = true;
        }
    }

    private void BUY_IN_NOTI(uint cmd, byte[] stream)
    {
        BUY_IN_NOTI packet = new BUY_IN_NOTI();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            if (DataManager.instance.mMyGameInfo != null)
            {
                // Replaces the whole entry at the packet's seat number, so seat_no must be a valid
                // index into players.
                DataManager.instance.mMyGameInfo.players[packet.player_info.seat_no] = packet.player_info;
            }
        }
    }

    /// <summary>
    /// Stores the table's game info and server time. If 9 or more other users are already seated it
    /// exits the game and loads the lobby. GetCurrentUserCount excludes the local uid, so
    /// mMyInfo.uid must already be set.
    /// </summary>
    private void ENTER_TABLE_RES(uint cmd, byte[] stream)
    {
        ENTER_TABLE_RES packet = new ENTER_TABLE_RES();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            mMyGameInfo = packet.game_info;

            mStartDateTime = DateTime.Now;
            mDBTime = packet.db_time;

            if (GetCurrentUserCount() >= 9)
            {
                ServerManager.instance.EXIT_GAME_REQ(() => {
                    SceneLoader.Instance.LoadScene(TypeScene.Lobby);
                });
                // Skips the seat lookup and the camera request after the exit has been requested.
                return;
            }

            // If no seat holds the local uid, mMySeatNo keeps its previous value.
            // RenewCameraOffInfo below reads players[mMySeatNo], so it depends on a seat being
            // found here or earlier.
            for (int i = 0; i < packet.game_info.players.Length; i++)
            {
                if (packet.game_info.players[i].uid == mMyInfo.uid)
                {
                    mMySeatNo = i;

                    if (eventOnSetMaySeat != null)
                    {
                        eventOnSetMaySeat();
                    }
                    break;
                }
            }

            // Sends a copy of the local seat's camera_info, with slot 0 set to 1 when the camera
            // is off and 0 when it is on.
            int[] cameraInfo = DataManager.instance.RenewCameraOffInfo(!GameData.IsCamOn);
            ServerManager.instance.SET_CAMERA_INFO_REQ(cameraInfo);
        }
    }

    /// <summary>
    /// Same seat lookup as ENTER_TABLE_RES, but it also records the tournament table type,
    /// tournament info, creation time and round. There is no occupancy check and no camera request.
    /// </summary>
    void ENTER_TOURNAMENT_GAME_RES(uint cmd, byte[] stream)
    {
        ENTER_TOURNAMENT_GAME_RES packet = new ENTER_TOURNAMENT_GAME_RES();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            mMyTableType    = TABLE_TYPE.TABLE_TYPE_TOURNAMENT;
            mMyGameInfo     = packet.game_info;
            mMyTMInfo       = packet.tm_info;

            mStartDateTime  = DateTime.Now;

            mTMCreateTime   = packet.tm_create_datetime;
            mTMRound        = packet.tm_round;
            mDBTime         = packet.db_time;

            for (int i = 0; i < packet.game_info.players.Length; i++)
            {
                if (packet.game_info.players[i].uid == mMyInfo.uid)
                {
                    mMySeatNo = i;

                    if (eventOnSetMaySeat != null)
                    {
                        eventOnSetMaySeat();
                    }
                    break;
                }
            }
        }
    }

    void START_NEW_GAME_NOTI(uint cmd, byte[] stream)
    {
        START_NEW_GAME_NOTI packet = new START_NEW_GAME_NOTI();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            Debug.Log("################## START NEW GAME NOTI in DATA");
            // Replaces the whole cached game info, so seat updates applied since the previous
            // snapshot are overwritten.
            DataManager.instance.mMyGameInfo = packet.game_info;
        }
    }

    void ENTER_PLAYER_NOTI(uint cmd, byte[] stream)
    {
        ENTER_PLAYER_NOTI packet = new ENTER_PLAYER_NOTI();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            if (DataManager.instance.mMyGameInfo != null)
            {
                // After the new player's entry is stored, the local camera state is sent again.
                DataManager.instance.mMyGameInfo.players[packet.player.seat_no] = packet.player;

                int[] cameraInfo = DataManager.instance.RenewCameraOffInfo(!GameData.IsCamOn);
                ServerManager.instance.SET_CAMERA_INFO_REQ(cameraInfo);
            }
        }
    }

    void EXIT_PLAYER_NOTI(uint cmd, byte[] stream)
    {
        EXIT_PLAYER_NOTI packet = new EXIT_PLAYER_NOTI();
        packet.Decode(stream, 0);
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            if (DataManager.instance.mMyGameInfo != null)
            {
                // The server's record for the departing seat replaces the old entry in place.
                DataManager.instance.mMyGameInfo.players[packet.player.seat_no] = packet.player;
            }
        }
    }



    void SHOWDOWN_NOTI(uint cmd, byte[] stream)
    {
        SHOWDOWN_NOTI packet = new SHOWDOWN_NOTI();
        packet.Decode(stream, 0);

        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            // Writes each showdown entry to the player at its seat_no; assumes mMyGameInfo is set
            // and every seat_no is a valid index into players.
            for (int i = 0; i < packet.showdown_players.Length; ++i)
            {
                // Copies the listed fields one by one rather than replacing the entry, so fields
                // not copied here, such as camera_info, keep their values.
                SHOWDOWN_PLAYER_INFO info = packet.showdown_players[i];
                int seat = info.seat_no;
                mMyGameInfo.players[seat].seat_no          = info.seat_no;
                mMyGameInfo.players[seat].uid              = info.uid;
                mMyGameInfo.players[seat].name             = info.name;
                mMyGameInfo.players[seat].face_url         = info.face_url;
                mMyGameInfo.players[seat].level            = info.level;
                mMyGameInfo.players[seat].country_code     = info.country_code;
                mMyGameInfo.players[seat].player_state     = info.player_state;
                mMyGameInfo.players[seat].table_chip       = info.table_chip;
            }
        }
    }

    void UPDATE_USER_INFO_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_USER_INFO_NOTI packet = new UPDATE_USER_INFO_NOTI();
        packet.Decode(stream, 0);

        // Chip and gem are assigned only when they differ. Level is applied only when it rises,
        // and then the mission level check runs, so a lower level from the server is ignored. The
        // remaining fields are copied unconditionally.
        if (packet.err == (int)ERROR_CODE.ERR_SUCCESS)
        {
            if(DataManager.instance.mMyInfo.Chip != packet.user_info.chip)
            {                
                DataManager.instance.mMyInfo.Chip = packet.user_info.chip;
            }

            if(DataManager.instance.mMyInfo.Gem != packet.user_info.gem)
            {
                DataManager.instance.mMyInfo.Gem = packet.user_info.gem;
            }

            //level이 up 되었는가?
            if(DataManager.instance.mMyInfo.Level < packet.user_info.level)
            {
                DataManager.instance.mMyInfo.Level = packet.user_info.level;

                // 미션의 level업 체크
                DataManager.instance.mMission.CheckMissionReachLevel();
            }

            DataManager.instance.mMyInfo.UserName           = packet.user_info.name;
            DataManager.instance.mMyInfo.FaceUrl            = packet.user_info.face_url;
            DataManager.instance.mMyInfo.Exp                = packet.user_info.exp;
            DataManager.instance.mMyInfo.country_code       = packet.user_info.country_code;
            DataManager.instance.mMyInfo.have_mega_bonus    = packet.user_info.have_mega_bonus;
            DataManager.instance.mMyInfo.last_time_bonus    = packet.user_info.last_time_bonus;
            DataManager.instance.mMyInfo.last_daily_bonus   = packet.user_info.last_daily_bonus;
            DataManager.instance.mMyInfo.daily_bonus_day    = packet.user_info.daily_bonus_day;
            DataManager.instance.mMyInfo.time_bonus_index   = packet.user_info.time_bonus_index;
        }
    }
    #endregion
}
