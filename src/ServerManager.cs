/*
 * Runs the client side of a request-and-reply protocol with the lobby, game and account
 * connections, and lives as one persistent object for the whole session. Most request methods
 * first register a handler on EventManager under "net_" plus the reply packet's Key, then fill a
 * packet with DataManager's auth token and pass it to Network.instance.Send. The handler decodes
 * the bytes and, on err 0, updates DataManager or GameData and then raises _eReceiveResData with a
 * TypeProtocol value or runs a one-shot callback; most handlers then remove their own listener.
 * Notifications registered in InitWithServerConnection stay subscribed until OnDestroy, table
 * notifications are added by InitGame and removed by EXIT_GAME_RESET, and most table traffic goes
 * undecoded to TableManager.aTableListener. InitWithServer has to run before lobby replies arrive,
 * because several handlers use the mapper it creates.
 */
using Byn.Net;
using DG.Tweening.Core;
using CYDARIA.Packet;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Only one instance is kept: Awake keeps the first one across scene loads and destroys any later
/// copy, and callers reach the survivor through the static instance property.
/// </summary>
public class ServerManager : MonoBehaviour
{

    /// <summary>
    /// Returns the object stored by Awake; it is null until the first ServerManager has woken, and
    /// Awake relies on that null to decide which object survives.
    /// </summary>
    public static ServerManager instance
    {
        get
        {
            return _servermanager;
        }
    }

    /// <summary>
    /// Raised after a reply's data has been stored, and carries the TypeProtocol value that
    /// finished; every raise is guarded by a null check, so with no subscribers the data is still
    /// stored but nothing is notified.
    /// </summary>
    public event Action<TypeProtocol> _eReceiveResData;

    private static ServerManager _servermanager;

    /// <summary>
    /// Created in InitWithServer; ENTER_LOBBY_RES, GET_MYINFO_RES, OTHER_USERINFO_RES and the
    /// tournament handlers call ConvertDataFromServer on it, so it must exist before those replies
    /// come in.
    /// </summary>
    private MapperProcessor _mapperProcess;

    /// <summary>
    /// Set by the login methods and run once by LOGIN_RES on err 0, then cleared; a second login
    /// call made before the reply replaces the first caller's action.
    /// </summary>
    private Action _onCompletedLogin;
    /// <summary>
    /// Run once by OTHER_USERINFO_RES on success, before _eReceiveResData fires; when it is null,
    /// only the event is raised.
    /// </summary>
    private Action _onCompleteOtherInforRes;
    /// <summary>
    /// Run once on a successful BUY_IN_RES. BUY_IN_REQ overwrites it on every call, so the
    /// argument-less calls made by CheckBuyIn set it to null.
    /// </summary>
    private Action _onCompleteListenerBuyInReq;
    /// <summary>
    /// Handle of the running CheckBuyIn coroutine, kept so ENTER_TABLE_RES can stop an older loop
    /// before it starts a new one.
    /// </summary>
    private Coroutine _corCheckBuyin;

    /// <summary>
    /// Run by BeChangeLobby at the end of the exit sequence, whatever err EXIT_TABLE_RES reported.
    /// </summary>
    private Action _onCompleteListenerExitGame;
    /// <summary>
    /// Run once inside the game-server connect callback of TOURNAMENT_ENTER_RES, after InitGame has
    /// sent ENTER_TABLE_REQ.
    /// </summary>
    private Action _onCompleteListenerEnterTournament;

    /// <summary>
    /// Receives the decoded TABLE_INFO from GET_TABLE_INFO_RES on success and is then cleared.
    /// </summary>
    private Action<TABLE_INFO> _onCompleteGetTableInfo;

    /// <summary>
    /// Static counter used in TEST_MODE by GET_DAILY_RANKING_RES. It starts at 0 and the fixed
    /// prize applies while it is 0 or 1, so only the first two test-mode replies get that prize.
    /// </summary>
    private static int tt;

    /// <summary>
    /// Called by VIDEO_CHAT_RES with true when err is 0 and false otherwise; unlike the other
    /// callbacks, it is not cleared after use.
    /// </summary>
    private Action<bool> _onCompletRtcReq;

    private void Awake()
    {
        // When an instance already exists, this new object is the duplicate: it is destroyed at
        // once and returns before DontDestroyOnLoad or the assignment can replace the original.
        if (instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }
        // The object is marked to persist across scene loads before _servermanager is assigned, so
        // instance never points at a destroyed duplicate.
        DontDestroyOnLoad(this);
        _servermanager = this;
    }

    private void OnDestroy()
    {
        // Removes the listeners registered with this as owner, which are the
        // InitWithServerConnection set and the AUTO_FOLD_NOTI listener; listeners registered
        // without an owner are removed by their own handlers or by EXIT_GAME_RESET.
        EventManager.StopListening(this);
    }

    /// <summary>
    /// Starts a connection session: it registers the long-lived notification listeners and then
    /// builds the mapper that the lobby reply handlers use. Call it before any login method,
    /// because LOGIN_RES and ENTER_LOBBY_RES are only listened for after this runs.
    /// </summary>
    public void InitWithServer()
    {
        InitWithServerConnection();
        _mapperProcess = new MapperProcessor();
    }

    /// <summary>
    /// Maps a server error code to a client reaction. Code 1 shows the AUTH_FAIL alert, whose
    /// confirm action quits the application; code 7 loads the Lobby scene; every other code is
    /// ignored.
    /// </summary>
    public void CheckErrorMsg(int errCode)
    {
        if (errCode == 1) // AUTH_FAIL
        {
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.AUTH_FAIL.ToString(), () =>
            {
                Application.Quit();
            });
        }
        else if (errCode == 7)
        {
            SceneLoader.Instance.LoadScene(TypeScene.Lobby);
        }
    }

    void InitWithServerConnection()
    {
        // DataManager is initialised before any listener is attached, so handlers that write to it
        // find it ready.
        DataManager.instance.Init();

        // These subscriptions pass this as owner and are never removed per request; they cover
        // replies and notices that can arrive at any time during the session.
        EventManager.StartListening(this, "net_" + CYDARIA.Packet.DISCONNECT_NOTI.Key, DISCONNECT_NOTI);

        EventManager.StartListening(this, "net_" + CYDARIA.Packet.LOGIN_RES.Key, LOGIN_RES);

        EventManager.StartListening(this, "net_" + CYDARIA.Packet.ENTER_LOBBY_RES.Key, ENTER_LOBBY_RES);

        EventManager.StartListening(this, "net_" + CYDARIA.Packet.BUY_IN_NOTI.Key, BUY_IN_NOTI);
        // INVITE_FRIEND_NOTI is routed to REQUEST_FRIEND_NOTI; the packet and the handler have
        // different names, so trace friend requests by the packet key.
        EventManager.StartListening(this, "net_" + INVITE_FRIEND_NOTI.Key, REQUEST_FRIEND_NOTI);
        EventManager.StartListening(this, "net_" + CYDARIA.Packet.UPDATE_FRIEND_NOTI.Key, UPDATE_FRIEND_NOTI);

        EventManager.StartListening(this, "net_" + CYDARIA.Packet.INVITE_FRIEND_TO_TABLE_NOTI.Key, INVITE_FRIEND_TO_TABLE_NOTI);
        EventManager.StartListening(this, "net_" + CYDARIA.Packet.UPDATE_GIFT_NOTI.Key, UPDATE_GIFT_NOTI);

        EventManager.StartListening(this, "net_" + CYDARIA.Packet.UPDATE_USER_MISSION_NOTI.Key, UPDATE_USER_MISSION_NOTI);
    }

    /// <summary>
    /// Stores the callback, switches the site code to guest and opens the connection. No login
    /// packet is built here: the exchange happens behind StartConnect, and LOGIN_RES runs the
    /// callback.
    /// </summary>
    public void GUEST_LOGIN_REQ(Action onCompleteListenerLogin)
    {
        _onCompletedLogin = onCompleteListenerLogin;

        DataManager.instance.mSiteCode = SITE_CODE.SITE_CODE_GUEST;
        Network.instance.StartConnect();
    }

    /// <summary>
    /// When isGuestToFacebook is true, the stored login callback is left as it is, so a callback
    /// that is still pending survives; the site code is set to Facebook in both cases before
    /// connecting.
    /// </summary>
    public void FB_LOGIN_REQ(bool isGuestToFacebook = false, Action onCompleteListenerLogin = null)
    {
        if (!isGuestToFacebook)
        {
            _onCompletedLogin = onCompleteListenerLogin;
        }

        DataManager.instance.mSiteCode = SITE_CODE.SITE_CODE_FB;
        Network.instance.StartConnect();
    }

    /// <summary>
    /// Leaves mSiteCode unchanged, so the connection uses whichever site code was stored before.
    /// </summary>
    public void AUTO_LOGIN_REQ(Action onCompleteListenerLogin)
    {
        _onCompletedLogin = onCompleteListenerLogin;

        Network.instance.StartConnect();
    }

    void DISCONNECT_NOTI(uint cmd, byte[] stream)
    {
        DISCONNECT_NOTI packetRes = new DISCONNECT_NOTI();
        packetRes.Decode(stream, 0);

        // Only an err of 0 closes the connections; any other value leaves them open and does
        // nothing else.
        if (packetRes.err == 0)
        {
            Network.instance.CloseAllConnection();
        }
    }

    void LOGIN_RES(uint cmd, byte[] stream)
    {
        LOGIN_RES packetRes = new LOGIN_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The callback runs at most once because it is cleared right after running; a failed
            // LOGIN_RES leaves it stored for a later successful reply.
            if (_onCompletedLogin != null)
            {
                _onCompletedLogin();
                _onCompletedLogin = null;
            }
        }
    }

    void ENTER_LOBBY_RES(uint cmd, byte[] stream)
    {
        ENTER_LOBBY_RES packetRes = new ENTER_LOBBY_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Order matters here: my_info is mapped and the maintenance list is stored before
            // either event fires, so MY_INFOR listeners read fresh data, and MY_INFOR is always
            // raised before ENTER_LOBBY_RES.
            _mapperProcess.ConvertDataFromServer(packetRes.my_info, TypeProtocol.MY_INFOR);

            DataManager.instance.mServerMaintenance.SetMaintenanceInfo(packetRes.maintenance_list);

            if (null != _eReceiveResData)
            {
                // 내 정보
                _eReceiveResData(TypeProtocol.MY_INFOR);

                _eReceiveResData(TypeProtocol.ENTER_LOBBY_RES);
            }
        }
    }

    public void GET_MYINFOR_REQ()
    {
        // The listener is added before Send so the reply cannot arrive unheard; the handler
        // removes it after the first reply, success or not, which keeps each request one-shot.
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_MYINFO_RES.Key, GET_MYINFO_RES);

        GET_MYINFO_REQ packetReq = new GET_MYINFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_MYINFO_RES(uint cmd, byte[] stream)
    {
        GET_MYINFO_RES packetRes = new GET_MYINFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Converted under GAME_STATUS and announced with the same value, so subscribers to
            // GAME_STATUS read the mapped data.
            _mapperProcess.ConvertDataFromServer(packetRes, TypeProtocol.GAME_STATUS);

            if (null != _eReceiveResData)
            {
                // 내 정보
                _eReceiveResData(TypeProtocol.GAME_STATUS);
            }
        }

        // Runs after both success and failure, so a failed reply also ends the subscription.
        EventManager.StopListening("net_" + CYDARIA.Packet.GET_MYINFO_RES.Key, GET_MYINFO_RES);
    }

    public void CHANGE_USERNAME_REQ(string newName)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CHANGE_USERNAME_RES.Key, CHANGE_USERNAME_RES);

        CHANGE_USERNAME_REQ packetReq = new CHANGE_USERNAME_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.user_name = newName;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void CHANGE_USERNAME_RES(uint cmd, byte[] stream)
    {
        CHANGE_USERNAME_RES packetRes = new CHANGE_USERNAME_RES();
        packetRes.Decode(stream, 0);

        // err 0 raises CHANGE_USER_NAME_RES_COMPLETE, err 28 raises
        // CHANGE_USER_NAME_RES_BAD_WORLD, and any other err raises nothing, so a caller waiting on
        // the event gets no signal for other failures.
        if (packetRes.err == 0)
        {
            if (null != _eReceiveResData)
            {
                // 이름 변경 완료
                _eReceiveResData(TypeProtocol.CHANGE_USER_NAME_RES_COMPLETE);
            }
        }
        else if (packetRes.err == 28)
        {
            if (null != _eReceiveResData)
            {
                _eReceiveResData(TypeProtocol.CHANGE_USER_NAME_RES_BAD_WORLD);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CHANGE_USERNAME_RES.Key, CHANGE_USERNAME_RES);
    }

    public void GET_OTHERINFOR_REQ(ulong targetUserUid, Action onCompleteOtherInforRes = null)
    {
        // The callback defaults to null and is stored even when it is null, so a call without one
        // replaces any callback left by an earlier call that has not been answered.
        _onCompleteOtherInforRes = onCompleteOtherInforRes;

        EventManager.StartListening("net_" + CYDARIA.Packet.GET_OTHERINFO_RES.Key, OTHER_USERINFO_RES);

        GET_OTHERINFO_REQ packetReq = new GET_OTHERINFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.other_uid = targetUserUid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void OTHER_USERINFO_RES(uint cmd, byte[] stream)
    {
        GET_OTHERINFO_RES packetRes = new GET_OTHERINFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The mapper converts the packet first; then the callback runs, then GAME_STATUS_OTHER
            // is raised, so both see the converted data.
            _mapperProcess.ConvertDataFromServer(packetRes, TypeProtocol.GAME_STATUS_OTHER);

            if (_onCompleteOtherInforRes != null)
            {
                _onCompleteOtherInforRes();
                _onCompleteOtherInforRes = null;
            }

            if (null != _eReceiveResData)
            {
                _eReceiveResData(TypeProtocol.GAME_STATUS_OTHER);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_OTHERINFO_RES.Key, OTHER_USERINFO_RES);
    }


    public void CHANGE_COUNTRY_REQ(string countryCode)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CHOOSE_COUNTRY_RES.Key, CHANGE_COUNTRY_RES);

        CHOOSE_COUNTRY_REQ packetReq = new CHOOSE_COUNTRY_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.country_code = countryCode;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    /// <summary>
    /// Decodes the reply and unsubscribes; nothing is stored and no event is raised for either
    /// outcome.
    /// </summary>
    void CHANGE_COUNTRY_RES(uint cmd, byte[] stream)
    {
        CHOOSE_COUNTRY_RES packetRes = new CHOOSE_COUNTRY_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CHOOSE_COUNTRY_RES.Key, CHANGE_COUNTRY_RES);
    }

    public void GET_PRODUCT_LIST_REQ(STORE_TYPE storeType)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_PRODUCT_LIST_RES.Key, GET_PRODUCT_LIST_RES);

        GET_PRODUCT_LIST_REQ packetReq = new GET_PRODUCT_LIST_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // The store type enum is sent as its int value.
        packetReq.store_type = (int)storeType;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    public void GET_PRODUCT_LIST_RES(uint cmd, byte[] stream)
    {
        GET_PRODUCT_LIST_RES packetRes = new GET_PRODUCT_LIST_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The first product's type alone decides where the whole list goes. Type 3 stores it
            // as the special-offer list and raises STORE_PRODUCT_LIST_SP_REQ; any other type
            // replaces mStoreProduct, runs StoreManager.InitProduct and raises
            // STORE_PRODUCT_LIST_REQ. The list must hold at least one element for this check.
            if (packetRes.products[0].type == 3) //해당 번호는 스페셜 오퍼 유무
            {
                DataManager.instance.mStoreProductSpecialOffer = packetRes.products;

                if (_eReceiveResData != null)
                {
                    _eReceiveResData(TypeProtocol.STORE_PRODUCT_LIST_SP_REQ);
                }
            }
            else
            {
                DataManager.instance.mStoreProduct = packetRes.products;
                Singleton<StoreManager>.Instance.InitProduct();

                if (_eReceiveResData != null)
                {
                    _eReceiveResData(TypeProtocol.STORE_PRODUCT_LIST_REQ);
                }
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_PRODUCT_LIST_RES.Key, GET_PRODUCT_LIST_RES);
    }

    public void PURCHASE_PRODUCT_REQ(string productCode)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.PURCHASE_PRODUCT_RES.Key, PURCHASE_PRODUCT_RES);

        PURCHASE_PRODUCT_REQ packetReq = new PURCHASE_PRODUCT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // Only the product code is sent; the reply raises STORE_PURCHASE_RES on success and stores
        // nothing.
        packetReq.product_code = productCode;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    public void PURCHASE_PRODUCT_RES(uint cmd, byte[] stream)
    {
        PURCHASE_PRODUCT_RES packetRes = new PURCHASE_PRODUCT_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            if (null != _eReceiveResData)
            {
                _eReceiveResData(TypeProtocol.STORE_PURCHASE_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.PURCHASE_PRODUCT_RES.Key, PURCHASE_PRODUCT_RES);
    }

    /// <summary>
    /// Unsubscribes both table-selection reply handlers; after this call, a late reply to
    /// PLAY_NOW_REQ or SELECT_TABLE_REQ is not handled here.
    /// </summary>
    public void PLAY_RES_RESET()
    {
        EventManager.StopListening("net_" + CYDARIA.Packet.PLAY_NOW_RES.Key, PLAY_NOW_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.SELECT_TABLE_RES.Key, SELECT_TABLE_RES);
    }

    public void PLAY_NOW_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.PLAY_NOW_RES.Key, PLAY_NOW_RES);

        PLAY_NOW_REQ packetReq = new PLAY_NOW_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void PLAY_NOW_RES(uint cmd, byte[] stream)
    {
        PLAY_NOW_RES packetRes = new PLAY_NOW_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The table info is stored before the game server connects, so code that runs in the
            // connect callback can read it.
            DataManager.instance.mMyTableInfo = packetRes.table_info;
            GameData.CurrentSelectedTableBuyin = (ulong)0;

            // table_code counts from 1 while stakes count from 0. For example, table_code 3 gives
            // stakes 2, and the buy-in becomes the BuyinMin of DataDIc.GetBuyInMoney(2).
            GameData.CurrentSelectedTableBuyin = (ulong)DataDIc.GetBuyInMoney((int)packetRes.table_info.table_code - 1).BuyinMin;
            GameData.CurrentSelectedTableStakes = (int)packetRes.table_info.table_code - 1;

            // InitGame runs only after the game-server connection completes, and here it runs
            // before the table window is shown; SELECT_TABLE_RES and JOIN_TABLE_RES show the
            // window first.
            Network.instance.ConnectGameServer(delegate ()
            {
                InitGame();

                Ui.ShowUi<UiWindow>(TypeUiPop.TABLE_IN_NORMAL);
            });
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.PLAY_NOW_RES.Key, PLAY_NOW_RES);
    }

    public void SELECT_TABLE_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.SELECT_TABLE_RES.Key, SELECT_TABLE_RES);

        SELECT_TABLE_REQ packetReq = new SELECT_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // Turns the 0-based stakes back into table_code by adding 1; for example, stakes 2 sends
        // table_code 3.
        packetReq.table_code = GameData.CurrentSelectedTableStakes + 1;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void SELECT_TABLE_RES(uint cmd, byte[] stream)
    {
        SELECT_TABLE_RES packetRes = new SELECT_TABLE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            DataManager.instance.mMyTableInfo = packetRes.table_info;
            // Unlike PLAY_NOW_RES, this does not change CurrentSelectedTableBuyin, so BUY_IN_REQ
            // uses whatever value it last held, or 10000 when that value is 0.
            GameData.CurrentSelectedTableStakes = (int)packetRes.table_info.table_code - 1;
            Network.instance.ConnectGameServer(delegate ()
            {
                Ui.ShowUi<UiWindow>(TypeUiPop.TABLE_IN_NORMAL);

                InitGame();
            });
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.SELECT_TABLE_RES.Key, SELECT_TABLE_RES);
    }

    public void BUY_IN_REQ(Action onCompleteListenerBuyInReq = null)
    {
        // Always overwrites the stored callback, including with null when no argument is given.
        _onCompleteListenerBuyInReq = onCompleteListenerBuyInReq;

        EventManager.StartListening("net_" + CYDARIA.Packet.BUY_IN_RES.Key, BUY_IN_RES);

        BUY_IN_REQ packetReq = new BUY_IN_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        ulong minChip = (ulong)DataDIc.GetBuyInMoney(GameData.CurrentSelectedTableStakes).BuyinMin;
        // The chip amount sent is CurrentSelectedTableBuyin, or 10000 when that is 0. For example,
        // after PLAY_NOW_RES sets it to a BuyinMin of 2000, the request asks for 2000.
        ulong maxChip = (ulong)((GameData.CurrentSelectedTableBuyin != 0) ? (long)GameData.CurrentSelectedTableBuyin : 10000L);
        packetReq.buyin_chip = maxChip;
        // The auto-rebuy and auto-top-up flags are read from GameData at send time.
        packetReq.is_auto_rebuy = GameData.IsAutoRebuy;
        packetReq.is_auto_topup = GameData.IsAutoTopOff;

        // Sent on the game connection, so it depends on ConnectGameServer having completed.
        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void BUY_IN_RES(uint cmd, byte[] stream)
    {
        BUY_IN_RES packetRes = new BUY_IN_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Both flags become true: IsBuyIn ends CheckBuyIn's wait early, and IsBuyInComplted
            // stops ENTER_TABLE_RES from starting another CheckBuyIn loop.
            GameData.IsBuyIn = true;
            GameData.IsBuyInComplted = true;

            if (_onCompleteListenerBuyInReq != null)
            {
                _onCompleteListenerBuyInReq();
                _onCompleteListenerBuyInReq = null;
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.BUY_IN_RES.Key, BUY_IN_RES);
    }

    public void BUY_CHIP_REQ(ulong purchaseChip)
    {
        // Game-connection variant; its reply raises STORE_BUY_CHIP_RES.
        EventManager.StartListening("net_" + CYDARIA.Packet.BUY_CHIP_RES.Key, BUY_CHIP_RES);

        BUY_CHIP_REQ packetReq = new BUY_CHIP_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.delta_chip = purchaseChip;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void BUY_CHIP_RES(uint cmd, byte[] stream)
    {
        BUY_CHIP_RES packetRes = new BUY_CHIP_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The chip total is replaced with the server's value; it is not adjusted by delta_chip
            // on the client.
            DataManager.instance.mMyInfo.Chip = packetRes.chip;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.STORE_BUY_CHIP_RES);
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.BUY_CHIP_RES.Key, BUY_CHIP_RES);
    }

    public void BUY_CHIP_REQ_LOBBY(ulong purchaseChip)
    {
        // Lobby-connection variant of BUY_CHIP_REQ. It sends the same packet but shows the
        // indicator, and its reply goes to BUY_CHIP_RES_LOBBY, which raises CHIP_RES_LOBBY
        // instead.
        SceneLoader.Instance.SetIndicator(true);
        EventManager.StartListening("net_" + CYDARIA.Packet.BUY_CHIP_RES.Key, BUY_CHIP_RES_LOBBY);

        BUY_CHIP_REQ packetReq = new BUY_CHIP_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.delta_chip = purchaseChip;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void BUY_CHIP_RES_LOBBY(uint cmd, byte[] stream)
    {
        // The indicator is hidden before decoding, so it is cleared on failed replies too.
        SceneLoader.Instance.SetIndicator(false);

        BUY_CHIP_RES packetRes = new BUY_CHIP_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            DataManager.instance.mMyInfo.Chip = packetRes.chip;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.CHIP_RES_LOBBY);
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.BUY_CHIP_RES.Key, BUY_CHIP_RES_LOBBY);
    }

    public void BUY_GEM_REQ_LOBBY(long purchaseGem)
    {
        EventManager.StartListening("net_" + ADD_GEM_RES.Key, BUY_GEM_RES_LOBBY);

        ADD_GEM_REQ packetReq = new ADD_GEM_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.delta_gem = purchaseGem;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void BUY_GEM_RES_LOBBY(uint cmd, byte[] stream)
    {
        ADD_GEM_RES packetRes = new ADD_GEM_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // On success the gem count is overwritten with the server total; no event is raised
            // for this reply.
            DataManager.instance.mMyInfo.Gem = packetRes.gem;
        }
        EventManager.StopListening("net_" + ADD_GEM_RES.Key, BUY_GEM_RES_LOBBY);
    }

    /// <summary>
    /// Subscribes to every table notification and to the table-entry replies before sending
    /// ENTER_TABLE_REQ, so nothing the game server sends right after entry is missed;
    /// EXIT_GAME_RESET removes the same set. Every caller in this class runs it inside a
    /// ConnectGameServer callback, so the game connection is open when the request goes out.
    /// </summary>
    void InitGame()
    {
        Debug.Log("############## enter table req ");

        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_PLAYER_NOTI.Key, ENTER_PLAYER_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.EXIT_PLAYER_NOTI.Key, EXIT_PLAYER_NOTI);

        EventManager.StartListening("net_" + CYDARIA.Packet.START_NEW_GAME_NOTI.Key, START_NEW_GAME_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.DEAL_HAND_CARD_NOTI.Key, DEAL_HAND_CARD_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.DEAL_FLOP_CARD_NOTI.Key, DEAL_FLOP_CARD_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.DEAL_TURN_CARD_NOTI.Key, DEAL_TURN_CARD_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.DEAL_RIVER_CARD_NOTI.Key, DEAL_RIVER_CARD_NOTI);

        EventManager.StartListening("net_" + CYDARIA.Packet.BET_START_NOTI.Key, BET_START_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.BET_NOTI.Key, BET_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.BET_FINISH_NOTI.Key, BET_FINISH_NOTI);

        EventManager.StartListening("net_" + CYDARIA.Packet.SHOWDOWN_NOTI.Key, SHOWDOWN_NOTI);

        EventManager.StartListening("net_" + VIDEO_CHAT_START_NOTI.Key, VIDEO_CHAT_NOTI);

        EventManager.StartListening("net_" + EMOTICON_SHOW_NOTI.Key, EMOTICON_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.CHAT_NOTI.Key, CHAT_NOTI);

        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_TABLE_RES.Key, ENTER_TABLE_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key, ENTER_TOURNAMENT_GAME_RES);
        EventManager.StartListening("net_" + CYDARIA.Packet.TOURNAMENT_RESULT_NOTI.Key, TOURNAMENT_RESULT_NOTI);
        EventManager.StartListening("net_" + CYDARIA.Packet.UPDATE_TOURNAMENT_BLIND_NOTI.Key, UPDATE_TOURNAMENT_BLIND_NOTI);

        EventManager.StartListening("net_" + CYDARIA.Packet.UPDATE_PLAYER_NOTI.Key, UPDATE_PLAYER_NOTI);

        // The only table listener registered with this as owner; EXIT_GAME_RESET still removes it
        // by key and handler.
        EventManager.StartListening(this, "net_" + CYDARIA.Packet.AUTO_FOLD_NOTI.Key, AUTOFOLD_NOTI);

        ENTER_TABLE_REQ packetReq = new ENTER_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // is_reconnect is always sent as 0 from here.
        packetReq.is_reconnect = 0;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void ENTER_PLAYER_NOTI(uint cmd, byte[] stream)
    {
        // Passes the packet Key, cmd and raw bytes to TableManager.aTableListener without decoding
        // them here.
        TableManager.aTableListener(CYDARIA.Packet.ENTER_PLAYER_NOTI.Key, cmd, stream);
    }

    void EXIT_PLAYER_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.EXIT_PLAYER_NOTI.Key, cmd, stream);
    }

    /// <summary>
    /// This handler does not unsubscribe itself; EXIT_GAME_RESET does, so every ENTER_TABLE_RES
    /// during one table session reaches it.
    /// </summary>
    void ENTER_TABLE_RES(uint cmd, byte[] stream)
    {
        ENTER_TABLE_RES packetRes = new ENTER_TABLE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Starts the automatic buy-in loop once per cycle: any older loop is stopped first,
            // and the flag is set right after the start, so a later ENTER_TABLE_RES skips this
            // block until the flag is cleared elsewhere.
            if (!GameData.IsBuyInComplted)
            {
                if (_corCheckBuyin != null)
                {
                    StopCoroutine(_corCheckBuyin);
                    _corCheckBuyin = null;
                }

                _corCheckBuyin = StartCoroutine(CheckBuyIn());
                GameData.IsBuyInComplted = true;

            }
            // The table listener gets the packet after the buy-in check, and only when err is 0.
            TableManager.aTableListener(CYDARIA.Packet.ENTER_TABLE_RES.Key, cmd, stream);
        }
    }

    /// <summary>
    /// Keeps buying in while the local seat's table_chip is 0. Each pass sends BUY_IN_REQ, waits 1
    /// second, then waits frame by frame until IsBuyIn is true or about 3 seconds of deltaTime have
    /// passed, and checks the chips again, so one pass takes roughly 1 to 4 seconds. mMySeatNo must
    /// be a valid index into players while this runs.
    /// </summary>
    IEnumerator CheckBuyIn()
    {
        while (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip == 0)
        {
            // Called without a callback, which clears any callback stored by an earlier
            // BUY_IN_REQ.
            BUY_IN_REQ();

            yield return new WaitForSeconds(1f);
            float waitTime = 0f;
            // Once IsBuyIn is true this wait ends at once, so later passes spend only the 1-second
            // delay before the chip check.
            while (!GameData.IsBuyIn)
            {
                if (waitTime >= 3f)
                {
                    break;
                }

                waitTime += Time.deltaTime;
                yield return null;
            }

        }
    }

    void ENTER_TOURNAMENT_GAME_RES(uint cmd, byte[] stream)
    {
        // Passed through undecoded, like the other table packets.
        TableManager.aTableListener(CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key, cmd, stream);
    }

    void TOURNAMENT_RESULT_NOTI(uint cmd, byte[] stream)
    {
        TOURNAMENT_RESULT_NOTI packetRes = new TOURNAMENT_RESULT_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The result is stored in mTMResult before it is forwarded, so it is already in
            // DataManager when the table listener runs.
            DataManager.instance.mTMResult = packetRes;
            TableManager.aTableListener(CYDARIA.Packet.TOURNAMENT_RESULT_NOTI.Key, cmd, stream);
        }
    }

    void UPDATE_TOURNAMENT_BLIND_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_TOURNAMENT_BLIND_NOTI packetRes = new UPDATE_TOURNAMENT_BLIND_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Stores the blind update and opens the stakes-increase popup; this packet is not
            // forwarded to TableManager.
            DataManager.instance.mTournamentStakeInc = packetRes;

            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_STAKES_INCREASE);
        }
    }

    /// <summary>
    /// Mirrors InitGame's subscriptions so that no table packet reaches this class after the player
    /// leaves; EXIT_TABLE_RES is not part of this set because EXIT_GAME_REQ subscribes to it
    /// afterwards.
    /// </summary>
    public void EXIT_GAME_RESET()
    {
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_PLAYER_NOTI.Key, ENTER_PLAYER_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.EXIT_PLAYER_NOTI.Key, EXIT_PLAYER_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.START_NEW_GAME_NOTI.Key, START_NEW_GAME_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.DEAL_HAND_CARD_NOTI.Key, DEAL_HAND_CARD_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.DEAL_FLOP_CARD_NOTI.Key, DEAL_FLOP_CARD_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.DEAL_TURN_CARD_NOTI.Key, DEAL_TURN_CARD_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.DEAL_RIVER_CARD_NOTI.Key, DEAL_RIVER_CARD_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.BET_START_NOTI.Key, BET_START_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.BET_NOTI.Key, BET_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.BET_FINISH_NOTI.Key, BET_FINISH_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.SHOWDOWN_NOTI.Key, SHOWDOWN_NOTI);

        EventManager.StopListening("net_" + VIDEO_CHAT_START_NOTI.Key, VIDEO_CHAT_NOTI);

        EventManager.StopListening("net_" + EMOTICON_SHOW_NOTI.Key, EMOTICON_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.CHAT_NOTI.Key, CHAT_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.TOURNAMENT_RESULT_NOTI.Key, TOURNAMENT_RESULT_NOTI);
        EventManager.StopListening("net_" + CYDARIA.Packet.UPDATE_TOURNAMENT_BLIND_NOTI.Key, UPDATE_TOURNAMENT_BLIND_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.UPDATE_PLAYER_NOTI.Key, UPDATE_PLAYER_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.AUTO_FOLD_NOTI.Key, AUTOFOLD_NOTI);

        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_TABLE_RES.Key, ENTER_TABLE_RES);
        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key, ENTER_TOURNAMENT_GAME_RES);
    }

    public void EXIT_GAME_REQ(Action onCompleteListenerExitGame)
    {
        Debug.Log("########### EXIT_GAME_REQ : " + DateTime.Now);

        // The indicator is shown for the whole exit sequence.
        SceneLoader.Instance.SetIndicator(true);

        _onCompleteListenerExitGame = onCompleteListenerExitGame;

        // Video chat is hung up only when mMySeatNo is not -1.
        if (DataManager.instance.mMySeatNo != -1)
        {
            VideoChatFacade.HangUp();
        }

        // Table listeners are dropped before EXIT_TABLE_REQ is sent, so table packets that arrive
        // during the exit are no longer forwarded.
        EXIT_GAME_RESET();

        EventManager.StartListening("net_" + CYDARIA.Packet.EXIT_TABLE_RES.Key, EXIT_TABLE_RES);

        EXIT_TABLE_REQ packetReq = new EXIT_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        // The first exit request goes over the game connection; BeChangeLobby sends a second one
        // over the lobby connection.
        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void EXIT_TABLE_RES(uint cmd, byte[] stream)
    {
        Debug.Log("########### EXIT_TABLE_RES : " + DateTime.Now);

        EXIT_TABLE_RES packetRes = new EXIT_TABLE_RES();
        packetRes.Decode(stream, 0);

        // On success the game connection is closed; in both branches the listener is removed and
        // the connection check follows, so the exit always continues to BeChangeLobby.
        if (packetRes.err == 0)
        {
            Network.instance.CloseConnection(Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);

            EventManager.StopListening("net_" + CYDARIA.Packet.EXIT_TABLE_RES.Key, EXIT_TABLE_RES);
        }
        else
        {
            EventManager.StopListening("net_" + CYDARIA.Packet.EXIT_TABLE_RES.Key, EXIT_TABLE_RES);
        }


        // BeChangeLobby is set as the completion function before the check starts, so the check's
        // result is delivered to it.
        ConnectionChecker.Instance.SetCompleteFunction(BeChangeLobby);
        ConnectionChecker.Instance.DoConnectionCheck();
    }

    /// <summary>
    /// Ignores connectionResult: it always sends EXIT_TABLE_REQ again on the lobby connection, then
    /// runs and clears the exit callback.
    /// </summary>
    void BeChangeLobby(bool connectionResult)
    {
        Debug.Log("@@@@@@@@@@@ BeChangeLobby");

        EXIT_TABLE_REQ packetReq = new EXIT_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);

        if (null != _onCompleteListenerExitGame)
        {
            _onCompleteListenerExitGame();
            _onCompleteListenerExitGame = null;
        }
    }

    /// <summary>
    /// The game-stage notifications from here through showdown are all passed undecoded to
    /// TableManager.aTableListener with their packet Key.
    /// </summary>
    void START_NEW_GAME_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.START_NEW_GAME_NOTI.Key, cmd, stream);
    }

    void DEAL_HAND_CARD_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.DEAL_HAND_CARD_NOTI.Key, cmd, stream);
    }

    void DEAL_FLOP_CARD_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.DEAL_FLOP_CARD_NOTI.Key, cmd, stream);
    }

    void DEAL_TURN_CARD_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.DEAL_TURN_CARD_NOTI.Key, cmd, stream);
    }

    void DEAL_RIVER_CARD_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.DEAL_RIVER_CARD_NOTI.Key, cmd, stream);
    }

    void BET_START_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.BET_START_NOTI.Key, cmd, stream);
    }

    void BET_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.BET_NOTI.Key, cmd, stream);
    }

    void BET_FINISH_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.BET_FINISH_NOTI.Key, cmd, stream);
    }

    void SHOWDOWN_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.SHOWDOWN_NOTI.Key, cmd, stream);
    }

    /// <summary>
    /// Registered in InitWithServerConnection rather than InitGame, so it stays subscribed outside
    /// table sessions and EXIT_GAME_RESET does not remove it.
    /// </summary>
    void BUY_IN_NOTI(uint cmd, byte[] stream)
    {
        TableManager.aTableListener(CYDARIA.Packet.BUY_IN_NOTI.Key, cmd, stream);
    }

    public void TOURNAMENT_LIST_REQ()
    {
        EventManager.StartListening("net_" + GET_TOURNAMENT_LIST_RES.Key, TOURNAMENT_LIST_RES);

        GET_TOURNAMENT_LIST_REQ packetReq = new GET_TOURNAMENT_LIST_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void TOURNAMENT_LIST_RES(uint cmd, byte[] stream)
    {
        GET_TOURNAMENT_LIST_RES packetRes = new GET_TOURNAMENT_LIST_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The raw tournament list is stored in DataManager and is also converted by the mapper
            // before the event fires.
            DataManager.instance.mTournamentsList = packetRes.tournaments;
            _mapperProcess.ConvertDataFromServer(packetRes, TypeProtocol.TOURNAMENT_LIST);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.TOURNAMENT_LIST);
            }
        }
        EventManager.StopListening("net_" + GET_TOURNAMENT_LIST_RES.Key, TOURNAMENT_LIST_RES);
    }

    public void TOURNAMENT_DETAIL_REQ()
    {
        EventManager.StartListening("net_" + GET_TOURNAMENT_INFO_RES.Key, TOURNAMET_DETAIL_RES);

        GET_TOURNAMENT_INFO_REQ packetReq = new GET_TOURNAMENT_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // Reads tm_code from the mapped list at index CurrentSelectedTournament, so the tournament
        // list must already have been received and the index must be in range.
        packetReq.tm_code = Singleton<DataMap>.Instance.Tournaments.tournamentsList[GameData.CurrentSelectedTournament].tm_code;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void TOURNAMET_DETAIL_RES(uint cmd, byte[] stream)
    {
        GET_TOURNAMENT_INFO_RES packetRes = new GET_TOURNAMENT_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            _mapperProcess.ConvertDataFromServer(packetRes, TypeProtocol.TOURNAMENT_DETAIL);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.TOURNAMENT_DETAIL);
            }
        }
        EventManager.StopListening("net_" + GET_TOURNAMENT_INFO_RES.Key, TOURNAMET_DETAIL_RES);
    }

    public void TOURNAMENT_ENTER_REQ(int round, Action onCompleteListenerEnterTournament)
    {
        // Stored now and run only after the game server connects and InitGame has sent
        // ENTER_TABLE_REQ.
        _onCompleteListenerEnterTournament = onCompleteListenerEnterTournament;

        EventManager.StartListening("net_" + ENTER_TOURNAMENT_RES.Key, TOURNAMENT_ENTER_RES);

        ENTER_TOURNAMENT_REQ packetReq = new ENTER_TOURNAMENT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.tm_code = Singleton<DataMap>.Instance.Tournaments.tournamentsList[GameData.CurrentSelectedTournament].tm_code;
        // round is passed through unchanged as tm_round.
        packetReq.tm_round = round;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void TOURNAMENT_ENTER_RES(uint cmd, byte[] stream)
    {
        ENTER_TOURNAMENT_RES packetRes = new ENTER_TOURNAMENT_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Tournament and table info are stored before the connection starts, so they are
            // already in DataManager when the connect callback and later table handlers run.
            DataManager.instance.mMyTMInfo = packetRes.tm_info;
            DataManager.instance.mMyTableInfo = packetRes.table_info;

            Network.instance.ConnectGameServer(delegate ()
            {
                InitGame();

                if (_onCompleteListenerEnterTournament != null)
                {
                    _onCompleteListenerEnterTournament();
                    _onCompleteListenerEnterTournament = null;
                }
            });
        }

        EventManager.StopListening("net_" + ENTER_TOURNAMENT_RES.Key, TOURNAMENT_ENTER_RES);
    }

    public void GET_DAILY_RANKING_REQ(int reqDate, bool isRankNow = true)
    {
        // A nonzero reqDate is shifted by 1 when isRankNow is false; for example, -2 becomes -1,
        // and 0 is never shifted.
        if (reqDate != 0 && !isRankNow)
        {
            reqDate += 1;
        }

        // Nonzero dates that are already cached are served from mRankDaily without a request. The
        // return sits inside the subscriber check, so with no subscriber the request is still
        // sent.
        if (reqDate != 0 && DataManager.instance.mRankDaily.HasAlreadyReqdate((ulong)reqDate))
        {
            DataManager.instance.mRankDaily.SetRankTable((ulong)reqDate);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.DAILY_RANK_RES);
                return;
            }
        }

        EventManager.StartListening("net_" + CYDARIA.Packet.GET_DAILY_RANKING_RES.Key, GET_DAILY_RANKING_RES);

        GET_DAILY_RANKING_REQ packetReq = new GET_DAILY_RANKING_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        // After a ranking has been received, the uid sent is relative: the stored uid plus
        // reqDate, so 120 and -1 give 119. Before that, reqDate itself is sent as the uid.
        if (DataManager.instance.mRankDaily.GetRankInforOther != null)
        {
            packetReq.daily_ranking_uid = (ulong)((int)DataManager.instance.mRankDaily.GetDailyRankUid + reqDate);
        }
        else
        {
            packetReq.daily_ranking_uid = (ulong)reqDate;
        }

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_DAILY_RANKING_RES(uint cmd, byte[] stream)
    {
        GET_DAILY_RANKING_RES packetRes = new GET_DAILY_RANKING_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The stored uid is replaced only while it equals 99999; once a reply has set it,
            // later replies keep it, and it stays the base that GET_DAILY_RANKING_REQ adds reqDate
            // to.
            if (DataManager.instance.mRankDaily.GetDailyRankUid == 99999)
            {
                DataManager.instance.mRankDaily.GetDailyRankUid = packetRes.daily_ranking.daily_ranking_uid;
            }

            DataManager.instance.mRankDaily.GetRankInforMine = packetRes.my_ranking;
            DataManager.instance.mRankDaily.GetRankInforOther = packetRes.daily_ranking;

            // In TEST_MODE the first two replies use a fixed RankPrize and advance tt; after that,
            // and always outside TEST_MODE, the prize comes from the reply's prize fields.
            if (SceneLoader.Instance.TEST_MODE && tt <= 1)
            {
                tt += 1;
                DataManager.instance.mRankDaily.GetPrize = new RankPrize(1, 2, 500000, 3);
            }
            else
            {
                DataManager.instance.mRankDaily.GetPrize = new RankPrize(packetRes.prize_daily_ranking_uid, packetRes.prize_ranking, packetRes.prize_chip, packetRes.prize_gem);
            }

            // Added to the cached tables after the mine, other and prize fields are set.
            DataManager.instance.mRankDaily.AddNewRankTable(packetRes);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.DAILY_RANK_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_DAILY_RANKING_RES.Key, GET_DAILY_RANKING_RES);
    }

    public void CLAIM_DAILY_RANKING_PRIZE_REQ()
    {
        // In TEST_MODE the prize status is updated locally and the event is raised without a
        // request. As in GET_DAILY_RANKING_REQ, the return is inside the subscriber check, so
        // without subscribers the request is sent as well.
        if (SceneLoader.Instance.TEST_MODE)
        {
            DataManager.instance.mRankDaily.UpdatePrizeStatus();

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.DAILY_RANK_CLAIM_RES);
                return;
            }
        }

        EventManager.StartListening("net_" + CYDARIA.Packet.CLAIM_DAILY_RANKING_PRIZE_RES.Key, CLAIM_DAILY_RANKING_PRIZE_RES);

        CLAIM_DAILY_RANKING_PRIZE_REQ packetReq = new CLAIM_DAILY_RANKING_PRIZE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void CLAIM_DAILY_RANKING_PRIZE_RES(uint cmd, byte[] stream)
    {
        CLAIM_DAILY_RANKING_PRIZE_RES packetRes = new CLAIM_DAILY_RANKING_PRIZE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The prize status changes only after the server confirms with err 0.
            DataManager.instance.mRankDaily.UpdatePrizeStatus();

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.DAILY_RANK_CLAIM_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CLAIM_DAILY_RANKING_PRIZE_RES.Key, CLAIM_DAILY_RANKING_PRIZE_RES);
    }

    void UPDATE_DAILY_RANKING_BONUS_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_DAILY_RANKING_BONUS_NOTI packetRes = new UPDATE_DAILY_RANKING_BONUS_NOTI();
        packetRes.Decode(stream, 0);

        // Decodes the bonus notification; nothing is stored for either outcome.
        if (packetRes.err == 0)
        {

        }
    }

    public void GET_FRIEND_LIST_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_FRIEND_LIST_RES.Key, GET_FRIEND_LIST_RES);

        GET_FRIEND_LIST_REQ packetReq = new GET_FRIEND_LIST_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_FRIEND_LIST_RES(uint cmd, byte[] stream)
    {
        GET_FRIEND_LIST_RES packetRes = new GET_FRIEND_LIST_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The whole friend list goes through mFriend.ConvertFriendDataFromServer before
            // FRIENDS_LIST_REQ is raised.
            DataManager.instance.mFriend.ConvertFriendDataFromServer(packetRes);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.FRIENDS_LIST_REQ);
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.GET_FRIEND_LIST_RES.Key, GET_FRIEND_LIST_RES);
    }

    public void REQUEST_FRIEND_REQ(ulong uidFriend)
    {
        // The reply is handled by REQUEST_FRIEND_RES, which shows FRIEND_REQUEST_COMPLETE before
        // raising FRIEND_REQUEST_RES.
        EventManager.StartListening("net_" + INVITE_FRIEND_RES.Key, REQUEST_FRIEND_RES);

        INVITE_FRIEND_REQ packetReq = new INVITE_FRIEND_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = uidFriend;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void REQUEST_FRIEND_RES(uint cmd, byte[] stream)
    {
        INVITE_FRIEND_RES packetRes = new INVITE_FRIEND_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.FRIEND_REQUEST_COMPLETE.ToString(), null);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.FRIEND_REQUEST_RES);
            }
        }

        EventManager.StopListening("net_" + INVITE_FRIEND_RES.Key, REQUEST_FRIEND_RES);
    }

    public void ACCEPT_FRIEND_REQ(ulong uid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.ACCEPT_FRIEND_RES.Key, ACCEPT_FRIEND_RES);

        ACCEPT_FRIEND_REQ packetReq = new ACCEPT_FRIEND_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = uid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void ACCEPT_FRIEND_RES(uint cmd, byte[] stream)
    {
        ACCEPT_FRIEND_RES packetRes = new ACCEPT_FRIEND_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Accepting changes no local friend data here; subscribers to FRIEND_REQ_ACCEPTL_RES
            // have to refresh it.
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.FRIEND_REQ_ACCEPTL_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.ACCEPT_FRIEND_RES.Key, ACCEPT_FRIEND_RES);
    }

    public void REFUSE_FRIEND_REQ(ulong uid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.REFUSE_FRIEND_RES.Key, REFUSE_FRIEND_RES);

        REFUSE_FRIEND_REQ packetReq = new REFUSE_FRIEND_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = uid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void REFUSE_FRIEND_RES(uint cmd, byte[] stream)
    {
        REFUSE_FRIEND_RES packetRes = new REFUSE_FRIEND_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Refusing also leaves local data untouched and only raises FRIEND_REQ_REFUSEL_RES.
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.FRIEND_REQ_REFUSEL_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.REFUSE_FRIEND_RES.Key, REFUSE_FRIEND_RES);
    }

    public void DELETE_FRIEND_REQ(ulong uid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.DELETE_FRIEND_RES.Key, DELETE_FRIEND_RES);

        DELETE_FRIEND_REQ packetReq = new DELETE_FRIEND_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = uid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void DELETE_FRIEND_RES(uint cmd, byte[] stream)
    {
        DELETE_FRIEND_RES packetRes = new DELETE_FRIEND_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Removes the friend by GameData.CurrentSelectedOtherUserUid, not by the uid sent in
            // DELETE_FRIEND_REQ, so that field must still name the same user when the reply
            // arrives.
            DataManager.instance.mFriend.UpdateDeleteFriend(GameData.CurrentSelectedOtherUserUid);

            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.FRIEND_REMOVE_COMPLETE.ToString(), null);
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.DELETE_FRIEND_RES.Key, DELETE_FRIEND_RES);
    }

    void REQUEST_FRIEND_NOTI(uint cmd, byte[] stream)
    {
        INVITE_FRIEND_NOTI packetRes = new INVITE_FRIEND_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The pending request is recorded in every scene; only showing the window depends on
            // the scene.
            DataManager.instance.mFriend.UpdateReqFriend(packetRes.user_info);

            if (GameData.CurrentScene == TypeScene.Lobby)
            {
                // In the Lobby, an open FRIEND_REQUEST window (IsActive returns 1) is hidden first
                // so that ShowUi opens it again; outside the Lobby only the data is updated.
                if (Ui.IsActive<UiWindow>(TypeUiPop.FRIEND_REQUEST) == 1)
                {
                    Ui.HideUi<UiWindow>(TypeUiPop.FRIEND_REQUEST);
                }

                Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_REQUEST);
            }
        }
    }

    void UPDATE_FRIEND_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_FRIEND_NOTI packetRes = new UPDATE_FRIEND_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Friend status changes are applied through mFriend, and no event is raised.
            DataManager.instance.mFriend.UpdateFriendStateFromNotiType(packetRes);
        }
    }

    public void JOIN_TABLE_REQ(ulong tableUid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.JOIN_TABLE_RES.Key, JOIN_TABLE_RES);

        JOIN_TABLE_REQ packetReq = new JOIN_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.table_uid = tableUid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void JOIN_TABLE_RES(uint cmd, byte[] stream)
    {
        JOIN_TABLE_RES packetRes = new JOIN_TABLE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Same flow as SELECT_TABLE_RES: store the table info, derive the 0-based stakes from
            // table_code, connect to the game server, then show the table window and send the
            // entry request.
            DataManager.instance.mMyTableInfo = packetRes.table_info;
            GameData.CurrentSelectedTableStakes = (int)packetRes.table_info.table_code - 1;

            Network.instance.ConnectGameServer(delegate ()
            {
                Ui.ShowUi<UiWindow>(TypeUiPop.TABLE_IN_NORMAL);

                InitGame();
            });
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.JOIN_TABLE_RES.Key, JOIN_TABLE_RES);
    }

    public void INVITE_FRIEND_TO_TABLE_REQ(ulong friendUid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.INVITE_FRIEND_TO_TABLE_RES.Key, INVITE_FRIEND_TO_TABLE_RES);

        INVITE_FRIEND_TO_TABLE_REQ packetReq = new INVITE_FRIEND_TO_TABLE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = friendUid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void INVITE_FRIEND_TO_TABLE_RES(uint cmd, byte[] stream)
    {
        INVITE_FRIEND_TO_TABLE_RES packetRes = new INVITE_FRIEND_TO_TABLE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {

        }
        // Only unsubscribes; the reply's result is not acted on.
        EventManager.StopListening("net_" + CYDARIA.Packet.INVITE_FRIEND_TO_TABLE_RES.Key, INVITE_FRIEND_TO_TABLE_RES);
    }

    void INVITE_FRIEND_TO_TABLE_NOTI(uint cmd, byte[] stream)
    {
        INVITE_FRIEND_TO_TABLE_NOTI packetRes = new INVITE_FRIEND_TO_TABLE_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Invitations that arrive outside the Lobby scene are dropped; in the Lobby the
            // inviter is stored in GameData.InvitationFriend before the FRIEND_INVITATION window
            // opens.
            if (GameData.CurrentScene == TypeScene.Lobby)
            {
                GameData.InvitationFriend = packetRes.user_info;

                Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_INVITATION);
            }
        }
    }

    public void GET_TABLE_INFO_REQ(ulong tableUid, Action<TABLE_INFO> onCompleteGetTableInfo)
    {
        // Uses a callback instead of the event, so the TABLE_INFO goes straight to the caller; a
        // failed reply leaves the callback stored until a later success.
        _onCompleteGetTableInfo = onCompleteGetTableInfo;

        EventManager.StartListening("net_" + CYDARIA.Packet.GET_TABLE_INFO_RES.Key, GET_TABLE_INFO_RES);

        GET_TABLE_INFO_REQ packetReq = new GET_TABLE_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.table_uid = tableUid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_TABLE_INFO_RES(uint cmd, byte[] stream)
    {
        GET_TABLE_INFO_RES packetRes = new GET_TABLE_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            if (_onCompleteGetTableInfo != null)
            {
                _onCompleteGetTableInfo(packetRes.table_info);
                _onCompleteGetTableInfo = null;
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.GET_TABLE_INFO_RES.Key, GET_TABLE_INFO_RES);
    }


    public void GET_GIFT_LIST_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_GIFT_LIST_RES.Key, GET_GIFT_LIST_RES);

        GET_GIFT_LIST_REQ packetReq = new GET_GIFT_LIST_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_GIFT_LIST_RES(uint cmd, byte[] stream)
    {
        GET_GIFT_LIST_RES packetRes = new GET_GIFT_LIST_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The received gift list replaces the stored one before GIFT_LIST_REQ is raised.
            DataManager.instance.mGift.GetGifts = packetRes.gifts;
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.GIFT_LIST_REQ);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_GIFT_LIST_RES.Key, GET_GIFT_LIST_RES);
    }

    void UPDATE_GIFT_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_GIFT_NOTI packetRes = new UPDATE_GIFT_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Pushed gift changes are applied according to noti_type, then GIFT_RECEIVE_RES is
            // raised.
            DataManager.instance.mGift.UpdateGift(packetRes.noti_type, packetRes.gift_info);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.GIFT_RECEIVE_RES);
            }
        }
    }

    public void SEND_GIFT_REQ(ulong friendUid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.SEND_GIFT_RES.Key, SEND_GIFT_RES);

        SEND_GIFT_REQ packetReq = new SEND_GIFT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.friend_uid = friendUid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void SEND_GIFT_RES(uint cmd, byte[] stream)
    {
        SEND_GIFT_RES packetRes = new SEND_GIFT_RES();
        packetRes.Decode(stream, 0);

        // A sent gift changes no local data; the event is the only outcome.
        if (packetRes.err == 0)
        {
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.GIFT_SEND_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.SEND_GIFT_RES.Key, SEND_GIFT_RES);
    }

    public void CLAIM_GIFT_REQ(ulong uid)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CLAIM_GIFT_RES.Key, CLAIM_GIFT_RES);

        CLAIM_GIFT_REQ packetReq = new CLAIM_GIFT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.gift_uid = uid;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void CLAIM_GIFT_RES(uint cmd, byte[] stream)
    {
        CLAIM_GIFT_RES packetRes = new CLAIM_GIFT_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Claiming a gift raises GIFT_CLAIM_RES without updating mGift here.
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.GIFT_CLAIM_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CLAIM_GIFT_RES.Key, CLAIM_GIFT_RES);
    }


    public void GET_USER_MISSION_LIST_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_USER_MISSION_LIST_RES.Key, GET_USER_MISSION_LIST_RES);

        GET_USER_MISSION_LIST_REQ packetReq = new GET_USER_MISSION_LIST_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_USER_MISSION_LIST_RES(uint cmd, byte[] stream)
    {
        GET_USER_MISSION_LIST_RES packetRes = new GET_USER_MISSION_LIST_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The mission list is replaced as a whole before MISSION_LIST_REQ is raised.
            DataManager.instance.mMission.GetMissions = packetRes.user_missions;
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.MISSION_LIST_REQ);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_USER_MISSION_LIST_RES.Key, GET_USER_MISSION_LIST_RES);
    }

    public void CLAIM_USER_MISSION_REQ(int missionSlot)
    {
        // The indicator is shown before the claim is sent.
        SceneLoader.Instance.SetIndicator(true);
        EventManager.StartListening("net_" + CYDARIA.Packet.CLAIM_USER_MISSION_RES.Key, CLAIM_USER_MISSION_RES);

        CLAIM_USER_MISSION_REQ packetReq = new CLAIM_USER_MISSION_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.mission_slot = missionSlot;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    public void CLAIM_USER_MISSION_RES(uint cmd, byte[] stream)
    {
        CLAIM_USER_MISSION_RES packetRes = new CLAIM_USER_MISSION_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // On success the claimed mission is applied locally and the full list is requested
            // again, so MISSION_LIST_REQ follows a successful claim; a failed claim triggers no
            // refresh.
            DataManager.instance.mMission.ClaimMission(packetRes.user_mission);

            GET_USER_MISSION_LIST_REQ();
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CLAIM_USER_MISSION_RES.Key, CLAIM_USER_MISSION_RES);
    }

    public void UPDATE_USER_MISSION_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_USER_MISSION_NOTI packetRes = new UPDATE_USER_MISSION_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The mission is stored as mCurrentAlertType and merged into mMission; the toast
            // appears only in the Game scene.
            DataManager.instance.mCurrentAlertType = packetRes.user_mission;
            DataManager.instance.mMission.UpdateMission(packetRes.user_mission);
            if (GameData.CurrentScene == TypeScene.Game)
            {
                Ui.ShowToast<IToast>(TypeUiToast.Mission);
            }
        }
    }

    // emotocon
    public void EMOTOCON_REQ(int code)
    {
        // Sent without a reply listener; the visible result comes back as EMOTICON_SHOW_NOTI,
        // which InitGame routes to the table.
        EMOTICON_SHOW_REQ packetReq = new EMOTICON_SHOW_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.emoticon_code = code;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void EMOTICON_NOTI(uint cmd, byte[] stream)
    {
        // 쏴주기
        TableManager.aTableListener(EMOTICON_SHOW_NOTI.Key, cmd, stream);
    }

    // 채팅
    public void CHAT_REQ(string msg)
    {
        // Also sent without a reply listener; the message returns through CHAT_NOTI.
        CHAT_REQ packetReq = new CHAT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.msg = msg;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void CHAT_NOTI(uint cmd, byte[] stream)
    {
        // 채팅 리스트로 쏴주기
        TableManager.aTableListener(CYDARIA.Packet.CHAT_NOTI.Key, cmd, stream);
        // Chat notices go to both listeners, TableManager first and then ChatManager.
        ChatManager.aChatListener(CYDARIA.Packet.CHAT_NOTI.Key, cmd, stream);
    }

    // vediochat
    public void VIDEO_CHAT_REQ(ulong toUid, Action<bool> onCompletRtcReq)
    {
        EventManager.StartListening("net_" + VIDEO_CHAT_START_RES.Key, VIDEO_CHAT_RES);

        VIDEO_CHAT_START_REQ packetReq = new VIDEO_CHAT_START_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.to_uid = toUid;
        // With int bounds Random.Range excludes the upper bound, so the id is between 0 and 9999;
        // it is also kept in mVideoChatUrl.
        packetReq.video_chat_id = UnityEngine.Random.Range(0, 10000);

        DataManager.instance.mVideoChatUrl = packetReq.video_chat_id;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);

        // The callback is stored after Send, and VIDEO_CHAT_RES reads it.
        _onCompletRtcReq = onCompletRtcReq;
    }

    void VIDEO_CHAT_RES(uint cmd, byte[] stream)
    {
        VIDEO_CHAT_START_RES packetRes = new VIDEO_CHAT_START_RES();
        packetRes.Decode(stream, 0);

        // The callback is called for both outcomes with err == 0 as its argument; it is not
        // null-checked, so VIDEO_CHAT_REQ has to be given a non-null callback.
        _onCompletRtcReq(packetRes.err == 0);

        EventManager.StopListening("net_" + VIDEO_CHAT_START_RES.Key, VIDEO_CHAT_RES);
    }

    void VIDEO_CHAT_NOTI(uint cmd, byte[] stream)
    {
        // Incoming video chat notices go only to ChatManager, not to TableManager.
        ChatManager.aChatListener(VIDEO_CHAT_START_NOTI.Key, cmd, stream);
    }

    public void VIDEO_CHAT_CONNECTED_REQ()
    {
        EventManager.StartListening("net_" + VIDEO_CHAT_CONNETED_RES.Key, VIDEO_CHAT_CONNECTED_RES);

        VIDEO_CHAT_CONNETED_REQ packetReq = new VIDEO_CHAT_CONNETED_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void VIDEO_CHAT_CONNECTED_RES(uint cmd, byte[] stream)
    {
        VIDEO_CHAT_CONNETED_RES packetRes = new VIDEO_CHAT_CONNETED_RES();
        packetRes.Decode(stream, 0);

        // Decodes the confirmation and unsubscribes; the result is not acted on.
        EventManager.StopListening("net_" + VIDEO_CHAT_CONNETED_RES.Key, VIDEO_CHAT_CONNECTED_RES);
    }

    public void GET_DAILY_BONUS_INFO_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_DAILY_BONUS_INFO_RES.Key, GET_DAILY_BONUS_INFO_RES);

        GET_DAILY_BONUS_INFO_REQ packetReq = new GET_DAILY_BONUS_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_DAILY_BONUS_INFO_RES(uint cmd, byte[] stream)
    {
        GET_DAILY_BONUS_INFO_RES packetRes = new GET_DAILY_BONUS_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The whole reply is stored, not one field of it, and BONUS_DAILY_INFO_RES follows.
            DataManager.instance.mDailyBonusList = packetRes;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.BONUS_DAILY_INFO_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_DAILY_BONUS_INFO_RES.Key, GET_DAILY_BONUS_INFO_RES);
    }

    public void CLAIM_DAILY_BONUS_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CLAIM_DAILY_BONUS_RES.Key, CLAIM_DAILY_BONUS_RES);

        CLAIM_DAILY_BONUS_REQ packetReq = new CLAIM_DAILY_BONUS_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void CLAIM_DAILY_BONUS_RES(uint cmd, byte[] stream)
    {
        CLAIM_DAILY_BONUS_RES packetRes = new CLAIM_DAILY_BONUS_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Only the daily_bonus part of the claim reply is kept.
            DataManager.instance.mDailyBonus = packetRes.daily_bonus;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.BONUS_DAILY_CLAIM_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CLAIM_DAILY_BONUS_RES.Key, CLAIM_DAILY_BONUS_RES);
    }

    public void GET_TIME_BONUS_INFO_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_TIME_BONUS_INFO_RES.Key, GET_TIME_BONUS_INFO_RES);

        GET_TIME_BONUS_INFO_REQ packetReq = new GET_TIME_BONUS_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_TIME_BONUS_INFO_RES(uint cmd, byte[] stream)
    {
        GET_TIME_BONUS_INFO_RES packetRes = new GET_TIME_BONUS_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // As with the daily bonus info, the whole reply is stored.
            DataManager.instance.mTimeBonus = packetRes;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.BONUS_TIME_INFO_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_TIME_BONUS_INFO_RES.Key, GET_TIME_BONUS_INFO_RES);
    }

    public void CLAIM_TIME_BONUS_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CLAIM_TIME_BONUS_RES.Key, CLAIM_TIME_BONUS_RES);

        CLAIM_TIME_BONUS_REQ packetReq = new CLAIM_TIME_BONUS_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void CLAIM_TIME_BONUS_RES(uint cmd, byte[] stream)
    {
        CLAIM_TIME_BONUS_RES packetRes = new CLAIM_TIME_BONUS_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The claim reply is kept in its own field, separate from mTimeBonus, so claiming does
            // not overwrite the info data.
            DataManager.instance.mTimeBonusClaimData = packetRes;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.BONUS_TIME_CLAIM_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CLAIM_TIME_BONUS_RES.Key, CLAIM_TIME_BONUS_RES);
    }

    public void GET_MEGA_BONUS_SPIN_INFO_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.GET_MEGA_BONUS_SPIN_INFO_RES.Key, GET_MEGA_BONUS_SPIN_INFO_RES);

        GET_MEGA_BONUS_SPIN_INFO_REQ packetReq = new GET_MEGA_BONUS_SPIN_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void GET_MEGA_BONUS_SPIN_INFO_RES(uint cmd, byte[] stream)
    {
        GET_MEGA_BONUS_SPIN_INFO_RES packetRes = new GET_MEGA_BONUS_SPIN_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The spin list is stored before GET_MEGA_BONUS_SPIN_INFO_RES is raised.
            DataManager.instance.mMegaBonusWheelInfo = packetRes.spins;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.GET_MEGA_BONUS_SPIN_INFO_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.GET_MEGA_BONUS_SPIN_INFO_RES.Key, GET_MEGA_BONUS_SPIN_INFO_RES);
    }

    public void SPIN_MEGA_BONUS_SPIN_REQ()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.SPIN_MEGA_BONUS_SPIN_RES.Key, SPIN_MEGA_BONUS_SPIN_RES);

        SPIN_MEGA_BONUS_SPIN_REQ packetReq = new SPIN_MEGA_BONUS_SPIN_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
    }

    void SPIN_MEGA_BONUS_SPIN_RES(uint cmd, byte[] stream)
    {
        SPIN_MEGA_BONUS_SPIN_RES packetRes = new SPIN_MEGA_BONUS_SPIN_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // The spin result is stored before BONUS_MEGE_SPIN_INDEX_RES is raised, so subscribers
            // can read it.
            DataManager.instance.mMegaBonusSpinIndex = packetRes.spin_info;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.BONUS_MEGE_SPIN_INDEX_RES);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.SPIN_MEGA_BONUS_SPIN_RES.Key, SPIN_MEGA_BONUS_SPIN_RES);
    }




    /// <summary>
    /// Sends the current auth token, access token, country, device, OS, site identity, site code
    /// and version from DataManager over the account connection.
    /// </summary>
    public void CHANGE_GUEST_TO_FACEBOOK()
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.CONNECT_RES.Key, CONNECT_RES);

        CONNECT_REQ packetReq = new CONNECT_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.access_token = DataManager.instance.mAccessToken;
        packetReq.country_code = DataManager.instance.mMyInfo.country_code;
        packetReq.device = DataManager.instance.mDeviceName;
        packetReq.os = DataManager.instance.mOSName;
        packetReq.site_id = DataManager.instance.mAuthId;
        packetReq.face_url = DataManager.instance.mFaceUrl;
        packetReq.site_name = DataManager.instance.mAuthName;
        packetReq.site_code = (int)DataManager.instance.mSiteCode;
        packetReq.site_email = DataManager.instance.mAuthEmail;
        packetReq.version = DataManager.instance.mVersion;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_ACCOUNT);
    }

    private void CONNECT_RES(uint cmd, byte[] stream)
    {
        CONNECT_RES packetRes = new CONNECT_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // Success only raises CHANGE_GUEST_TO_FB_COMPLETED; no local data changes here.
            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.CHANGE_GUEST_TO_FB_COMPLETED);
            }
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.CONNECT_RES.Key, CONNECT_RES);
    }

    private void UPDATE_PLAYER_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_PLAYER_NOTI packetRes = new UPDATE_PLAYER_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // seat_no indexes players directly, so it must be inside the array. The player entry
            // is replaced before the CHANGE_CAM_STATUS event and the table forward, so both see
            // the new data.
            DataManager.instance.mMyGameInfo.players[packetRes.player_info.seat_no] = packetRes.player_info;

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.CHANGE_CAM_STATUS);
            }

            TableManager.aTableListener(CYDARIA.Packet.UPDATE_PLAYER_NOTI.Key, cmd, stream);
        }
    }


    void AUTOFOLD_NOTI(uint cmd, byte[] stream)
    {
        AUTO_FOLD_NOTI packetRes = new AUTO_FOLD_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // TimeOutFoldCount is set to 3, then the normal exit runs and loads the Lobby when it
            // finishes; EXIT_GAME_RESET inside that exit also unsubscribes this handler.
            GameData.TimeOutFoldCount = 3;

            instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Lobby);
            });
        }
    }

    public void SET_CAMERA_STATE_REQ(int isCamon)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.SET_CAMERA_STATE_RES.Key, SET_CAMERA_STATE_RES);

        SET_CAMERA_STATE_REQ packetReq = new SET_CAMERA_STATE_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // The flag sent is the inverse of the argument: 0 sends 1, and any other value sends 0.
        packetReq.is_camera_on = (isCamon == 0) ? 1 : 0;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    private void SET_CAMERA_STATE_RES(uint cmd, byte[] stream)
    {
        SET_CAMERA_STATE_RES packetRes = new SET_CAMERA_STATE_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.SET_CAMERA_STATE_RES.Key, SET_CAMERA_STATE_RES);
    }

    public void SET_CAMERA_INFO_REQ(int[] cam_info)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.SET_CAMERA_INFO_RES.Key, SET_CAMERA_INFO_RES);

        SET_CAMERA_INFO_REQ packetReq = new SET_CAMERA_INFO_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        // The camera info array is sent as given; its reply is only decoded and unsubscribed.
        packetReq.camera_info = cam_info;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    private void SET_CAMERA_INFO_RES(uint cmd, byte[] stream)
    {
        SET_CAMERA_INFO_RES packetRes = new SET_CAMERA_INFO_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.SET_CAMERA_INFO_RES.Key, SET_CAMERA_INFO_RES);
    }

    public void USE_ITEM_REQ(int itemCode)
    {
        EventManager.StartListening("net_" + CYDARIA.Packet.USE_ITEM_RES.Key, USE_ITEM_RES);

        USE_ITEM_REQ packetReq = new USE_ITEM_REQ();
        packetReq.auth_token = DataManager.instance.mAuthToken;
        packetReq.item_code = itemCode;

        Network.instance.Send(packetReq, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
    }

    void USE_ITEM_RES(uint cmd, byte[] stream)
    {
        USE_ITEM_RES packetRes = new USE_ITEM_RES();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // using_items replaces the item status before STORE_USE_ITEM_RES is raised.
            DataManager.instance.mItems.UpdateItemStatus(packetRes.using_items);

            if (_eReceiveResData != null)
            {
                _eReceiveResData(TypeProtocol.STORE_USE_ITEM_RES);
            }
        }
        EventManager.StopListening("net_" + CYDARIA.Packet.USE_ITEM_RES.Key, USE_ITEM_RES);
    }

    void UPDATE_MAINTENANCE_NOTI(uint cmd, byte[] stream)
    {
        UPDATE_MAINTENANCE_NOTI packetRes = new UPDATE_MAINTENANCE_NOTI();
        packetRes.Decode(stream, 0);

        if (packetRes.err == 0)
        {
            // On success, noti_type and the maintenance entry are passed to mServerMaintenance.
            DataManager.instance.mServerMaintenance.UpdateServerMaintenance(packetRes.noti_type, packetRes.maintenance_info);
        }
    }

    public void IAB_VALIDATION_REQ_ANDROID(GooglePurchaseData.ReceiptData receiptData)
    {
        // Only shows the indicator; IAB_VALIDATION_RES hides it.
        SceneLoader.Instance.SetIndicator(true);
    }

    public void IAB_VALIDATION_REQ_IOS()
    {
        // Only shows the indicator, like the Android variant.
        SceneLoader.Instance.SetIndicator(true);
    }

    void IAB_VALIDATION_RES(uint cmd, byte[] stream)
    {
        // Hides the indicator that the validation request methods showed.
        SceneLoader.Instance.SetIndicator(false);
    }
}
