/*
 * Drives the poker table view from server packets. Awake collects the seat views and
 * community-card slots from child transforms and publishes DoListener through the static
 * aTableListener. DoListener picks a handler by packet key, and the handler decodes the bytes and
 * updates the seat views, community cards, pot and the shared game state in
 * DataManager.instance.mMyGameInfo. Server seat numbers are rotated by GetNewSeatNo so the local
 * player lands in view slot 0. Most handlers also raise eNotiListener with the packet key and
 * decoded packet. A hand runs from START_NEW_GAME_NOTI through dealing and betting notices to
 * SHOWDOWN_NOTI, whose animation callback calls ResetAll.
 */
using CYDARIA.Packet;
using TaldaLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake fetches Showdown and TournamentChecker with GetComponent, so both are expected on the same
/// GameObject; the showdown and new-game handlers call them directly.
/// </summary>
public class TableManager : MonoBehaviour
{
    [Header("table")]
    [SerializeField]
    private Pot _pot;
    [SerializeField]
    private Text _textWinsRank;
    [SerializeField]
    private GameObject _cardTemplet;
    [SerializeField]
    private CardAnimationPool _cardAniPool;

    [Header("player ui")]
    [SerializeField]
    private Transform _playerListParent;

    [Header("comunity card")]
    [SerializeField]
    private Transform _communitiCardParent;

    /// <summary>
    /// View slots in child order under _playerListParent. Slot 0 is the local player's seat after
    /// GetNewSeatNo rotation, and that rotation can index up to slot 8, so the parent is expected
    /// to hold nine seat views.
    /// </summary>
    private List<ViewPlayer> _playerUiList = new List<ViewPlayer>();
    /// <summary>
    /// Community card views on the table in dealing order (flop 0 to 2, turn 3, river 4). ResetAll
    /// destroys and clears them, and showdown hands the list to Showdown.
    /// </summary>
    private List<ViewCard> _communitiCardList = new List<ViewCard>();
    /// <summary>
    /// Filled in Awake with the slot transforms under _communitiCardParent; the dealing methods
    /// read the slots through GetChild instead.
    /// </summary>
    private List<Transform> _communitiCardTargetList = new List<Transform>();

    /// <summary>
    /// Raised after a handler has updated DataManager, so subscribers see the new state. Handlers
    /// invoke it directly, so a subscriber must be attached before packets arrive.
    /// </summary>
    public static event Action<uint, object> eNotiListener;
    /// <summary>
    /// A plain static field rather than an event. Awake overwrites it with DoListener, so the
    /// instance that woke last receives every table packet.
    /// </summary>
    public static Action<uint, uint, byte[]> aTableListener;
    /// <summary>
    /// Receives "direct" on the first bet start of a hand, an empty string on each new street and
    /// "reset" from ResetAll.
    /// </summary>
    public static event Action<string> eUpdateStrenght;
    /// <summary>
    /// Raised on every bet start: true when the acting seat is the local seat, false otherwise.
    /// </summary>
    public static event Action<bool> _eMyTurnListener;
    public static event Action<BET_STATE, string> eUpdateViewCommand;

    StringBuilder _builderGuide = new StringBuilder();

    private bool _isGaming;
    /// <summary>
    /// Set by START_NEW_GAME_NOTI and cleared by the first OpenMyHandcard, so the local hole cards
    /// flip once per hand.
    /// </summary>
    private bool _isFirstTurninGame;
    /// <summary>
    /// Awake points these static delegates at this instance, so other components can read the seat
    /// views without a scene reference.
    /// </summary>
    public delegate List<ViewPlayer> deleGetPlayerList();
    public delegate ViewPlayer deleGetPlayerView();
    public static deleGetPlayerList dGetPlayerList;
    public static deleGetPlayerView dGetPlayerView;
    private bool _autoTimeOutChecker;

    private Showdown _showdownWinners;
    private TournamentChecker _tournamentChecker;

    public List<ViewPlayer> GetPlayerList()
    {
        return _playerUiList;
    }

    /// <summary>
    /// Slot 0 holds the local player's seat, because GetNewSeatNo maps mMySeatNo to 0.
    /// </summary>
    public ViewPlayer GetPlayer()
    {
        return _playerUiList[0];
    }

    /// <summary>
    /// The lists are built first because SetPlayersInitilize and GetPlayer index slot 0. The static
    /// hooks are set here, so no packet reaches this instance before Awake has run.
    /// </summary>
    void Awake()
    {
        InitPlayerList();
        InitCommunityLIst();

        aTableListener = DoListener;

        dGetPlayerView = GetPlayer;
        dGetPlayerList = GetPlayerList;
        _showdownWinners = GetComponent<Showdown>();
        _tournamentChecker = GetComponent<TournamentChecker>();

        SetPlayersInitilize();
    }

    private void SetPlayersInitilize()
    {
        _playerUiList[0].InitWithInformationEnterTableMine();
    }

    private void InitPlayerList()
    {
        for (int n = 0; n < _playerListParent.childCount; n++)
        {
            // GetComponent yields null for a child without ViewPlayer, which leaves a null entry;
            // ResetAll is the only loop here that checks for it.
            _playerUiList.Add(_playerListParent.GetChild(n).GetComponent<ViewPlayer>());
        }
    }

    private void InitCommunityLIst()
    {
        for (int n = 0; n < _communitiCardParent.childCount; n++)
        {
            _communitiCardTargetList.Add(_communitiCardParent.GetChild(n).GetComponent<Transform>());
        }
    }

    /// <summary>
    /// Paired with the removals in OnDisable, so a disabled table stops reacting to seat assignment
    /// and tournament start.
    /// </summary>
    void OnEnable()
    {
        DataManager.instance.eventOnSetMaySeat += OnSetMySeat;
        ViewParis._eTournamentStart += TournamentStartListener;
    }

    /// <summary>
    /// Returns pooled chips and running animations, kills DOTween tweens whose id is this
    /// GameObject's instance id, then unsubscribes.
    /// </summary>
    void OnDisable()
    {
        if (ChipManager.Instance != null)
        {
            ChipManager.Instance.ReleaseChipAll(true);
        }
        if (EffectManager.Instance)
        {
            EffectManager.Instance.ReleaseAllAnimation();
        }

        DG.Tweening.DOTween.Kill(this.gameObject.GetInstanceID(), false);
        DataManager.instance.eventOnSetMaySeat -= OnSetMySeat;
        ViewParis._eTournamentStart -= TournamentStartListener;
    }

    void TournamentStartListener()
    {
        UpdateViewSeatOnOff();
    }

    /// <summary>
    /// Numbers each slot as its index offset by the local seat, so slot 0 gets mMySeatNo to match
    /// GetNewSeatNo. Every slot then receives slot 0's seat number, the late-join sync runs against
    /// the stored game info, and the loading indicator is hidden.
    /// </summary>
    void OnSetMySeat()
    {
        // Both branches give n + mMySeatNo; the first is the zero-offset case.
        if (DataManager.instance.mMySeatNo == 0)
        {
            for (int n = 0; n < _playerUiList.Count; n++)
            {
                _playerUiList[n].InitSeatNumber(n);
            }
        }
        else
        {
            for (int n = 0; n < _playerUiList.Count; n++)
            {
                _playerUiList[n].InitSeatNumber(n + DataManager.instance.mMySeatNo);
            }
        }

        for (int i = 0; i < _playerUiList.Count; i++)
        {
            _playerUiList[i].InitSeatNumderAddInfo(_playerUiList[0]._mSeatNo);

        }

        SetLatedUser();

        SceneLoader.Instance.SetIndicator(false);
    }

    private void SetLatedUser()
    {
        // The pot is shown only once game_state is 2 or more; seat views and community cards are
        // rebuilt in every case.
        if (DataManager.instance.mMyGameInfo.game_state >= 2)
        {
            UpdateViewTextPotMoney();
        }
        UpdatewViewPlayerForLateEnterdUser();
        UpdateViewCommnityCardForLateEnteredUser();
    }

    /// <summary>
    /// Rotates a server seat (0 to 8) so the local seat maps to slot 0, with the others following
    /// in seat order and wrapping after 8. Example with mMySeatNo 3: diffVal is 6, so seat 3 gives
    /// 9, which wraps to 0. Seat 5 gives 11, which wraps to 2, and seat 1 gives 7 unchanged. With
    /// mMySeatNo 0, diffVal is 9 and every seat wraps back to itself.
    /// </summary>
    private int GetNewSeatNo(int seat_no)
    {
        int diffVal = 9 - DataManager.instance.mMySeatNo;
        int newSeat = seat_no + diffVal;
        if (newSeat >= 9)
        {
            newSeat -= 9;
        }

        return newSeat;
    }

    /// <summary>
    /// Indexes the slot list directly: a seat outside 0 to 8 throws ArgumentOutOfRangeException,
    /// and a null slot is returned as null.
    /// </summary>
    private ViewPlayer FindValidPlayer(int seat_no)
    {
        int newSeat = GetNewSeatNo(seat_no);
        return _playerUiList[newSeat];
    }

    #region listener

    /// <summary>
    /// Does no decoding itself. It compares key with each packet type's Key and hands cmd and
    /// stream to the matching handler. Keys that are not listed are ignored.
    /// </summary>
    private void DoListener(uint key, uint cmd, byte[] stream)
    {
        #region enter table

        // While the tournament result popup is open, every table packet is dropped, including the
        // entry responses.
        if (Ui.IsActive<UiWindow>(TypeUiPop.TOURNAMENT_RESULT) == 1)
        {
            return;
        }

        if (key.Equals(CYDARIA.Packet.ENTER_TABLE_RES.Key))
        {
            ENTER_TABLE_RES(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES.Key))
        {
            ENTER_TOURNAMENT_GAME_RES(cmd, stream);
        }

        #endregion

        else if (key.Equals(CYDARIA.Packet.START_NEW_GAME_NOTI.Key))
        {
            START_NEW_GAME_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.ENTER_PLAYER_NOTI.Key))
        {
            PLAYER_ENTER_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.EXIT_PLAYER_NOTI.Key))
        {
            PLAYER_EXIT_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.DEAL_HAND_CARD_NOTI.Key))
        {
            DEAL_HAND_CARD_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.DEAL_FLOP_CARD_NOTI.Key))
        {
            DEAL_FLOP_CARD_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.DEAL_TURN_CARD_NOTI.Key))
        {
            DEAL_TURN_CARD_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.DEAL_RIVER_CARD_NOTI.Key))
        {
            DEAL_RIVER_CARD_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.BET_FINISH_NOTI.Key))
        {
            BET_FINISH_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.BUY_IN_NOTI.Key))
        {
            BUY_IN_NOTI(cmd, stream);
        }

        else if (key.Equals(CYDARIA.Packet.BET_START_NOTI.Key))
        {
            BET_START_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.BET_NOTI.Key))
        {
            BET_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.CHAT_NOTI.Key))
        {
            CHAT_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.EMOTICON_SHOW_NOTI.Key))
        {
            EMOTICON_SHOW_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.UPDATE_PLAYER_NOTI.Key))
        {
            UPDATE_PLAYER_NOTI(cmd, stream);
        }
        else if (key.Equals(CYDARIA.Packet.TOURNAMENT_RESULT_NOTI.Key))
        {
            TOURNAMENT_RESULT_NOTI();
        }
        else if (key.Equals(CYDARIA.Packet.SHOWDOWN_NOTI.Key))
        {
            SHOWDOWN_NOTI(cmd, stream);
            // Showdown is also forwarded to eNotiListener with cmd as the key and the raw byte
            // stream instead of a decoded packet. This happens even when SHOWDOWN_NOTI returned
            // early.
            eNotiListener(cmd, stream);
        }
    }

    /// <summary>
    /// Refreshes one seat's camera badge after checking that seat's video call for hang-up. The
    /// badge shows the camera on if the local seat is that seat's video target. Otherwise it shows
    /// off for any other seat, and the local seat's own badge is left as is.
    /// </summary>
    private void UPDATE_PLAYER_NOTI(uint cmd, byte[] stream)
    {


        CYDARIA.Packet.UPDATE_PLAYER_NOTI res = new CYDARIA.Packet.UPDATE_PLAYER_NOTI();
        res.Decode(stream, 0);

        ViewPlayer player = FindValidPlayer(res.player_info.seat_no);
        if (player == null)
        {
            return;
        }
        VideoChatFacade.CheckHangUp(res.player_info.seat_no);

        int target = DataManager.instance.GetVideoTargetInfo(res.player_info.seat_no);



        if (DataManager.instance.mMySeatNo == target)
        {
            player.SetStatusCam(res.player_info.seat_no, true);
        }
        else if (DataManager.instance.mMySeatNo != res.player_info.seat_no)
        {
            player.SetStatusCam(res.player_info.seat_no, false);
        }
    }



    #region base table



    private void ENTER_TABLE_RES(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.ENTER_TABLE_RES res = new CYDARIA.Packet.ENTER_TABLE_RES();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            if (DataManager.instance.GetCurrentUserCount() >= 9)
            {
                return;
            }

            if (DataManager.instance.mMyGameInfo.game_state >= 2 && DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state >= (int)PLAYER_STATE.HAND)
            {
                PLAYER_INFO player = DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo];
                ViewPlayer viewPlayer = FindValidPlayer(DataManager.instance.mMySeatNo);

            }
        }
    }

    /// <summary>
    /// Opens the tournament table window unless it is already shown. It then finds the local
    /// player's entry by uid among the non-empty entries (player_state not 0) and puts that entry's
    /// chips on slot 0.
    /// </summary>
    private void ENTER_TOURNAMENT_GAME_RES(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES res = new CYDARIA.Packet.ENTER_TOURNAMENT_GAME_RES();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            if (Ui.IsActive<UiWindow>(TypeUiPop.TABLE_IN_TOURNAMENT) <= 0)
            {
                Ui.ShowUi<UiWindow>(TypeUiPop.TABLE_IN_TOURNAMENT, null, null);
            }

            for (int i = 0; i < res.game_info.players.Length; i++)
            {
                PLAYER_INFO player = res.game_info.players[i];
                if (player.player_state != 0 && player.uid == DataManager.instance.mMyInfo.uid)
                {
                    _playerUiList[0].SetTableChip(player.table_chip);
                }
            }
        }
    }

    /// <summary>
    /// Public, unlike the other handlers, but also reached through DoListener. It refreshes the
    /// buying seat's status and all-in badge.
    /// </summary>
    public void BUY_IN_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.BUY_IN_NOTI res = new CYDARIA.Packet.BUY_IN_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            ViewPlayer viewPlayer = FindValidPlayer(res.player_info.seat_no);
            viewPlayer.UpdatePlayerStatus(res.player_info, false);
            viewPlayer.UpdateAllinStatus();
        }
    }

    private void START_NEW_GAME_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.START_NEW_GAME_NOTI res = new CYDARIA.Packet.START_NEW_GAME_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            _isGaming = true;
            _showdownWinners.CheckStartNewGame();
            // Switching the animation type to hand dealing also makes a pending OnCompleteShowDown
            // skip its reset, because that callback resets only while the showdown type is
            // current.
            EffectManager.Instance.SetToAnimation(TypeAnimation.ANI_CARD_HAND);

            Debug.Log("-- START NEW GAME --\n");

            // ResetAll runs before the new game info is stored and before eNotiListener fires, so
            // subscribers see a cleared table with the new state. The flag set next lets the first
            // BET_START_NOTI flip the local hole cards.
            ResetAll();
            _isFirstTurninGame = true;
            DataManager.instance.mMyGameInfo = res.game_info;
            eNotiListener(CYDARIA.Packet.START_NEW_GAME_NOTI.Key, res);

            ViewPlayer dealerPlayer = FindValidPlayer(res.game_info.dealer_seat_no);
            dealerPlayer.UpdateDealerStatus();

            // The loop index is not used as a seat; each entry's own seat_no picks the view. Every
            // non-empty entry gets its all-in badge and chips, and entries at HAND or above also
            // get their status refreshed.
            for (int seat_no = 0; seat_no < res.game_info.players.Length; seat_no++)
            {
                PLAYER_INFO player = res.game_info.players[seat_no];
                ViewPlayer viewPlayer = FindValidPlayer(player.seat_no);
                if (player.player_state > 0)
                {
                    viewPlayer.UpdateAllinStatus();
                }

                if (player.player_state >= (int)PLAYER_STATE.HAND)
                {
                    viewPlayer.UpdatePlayerStatus(player, true);
                }
                if (player.player_state > 0)
                {
                    viewPlayer.SetTableChip(player.table_chip);
                }
            }

            // The buy-in popup is closed once the local seat is dealt into this hand.
            if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state == (int)PLAYER_STATE.HAND && Ui.IsActive<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN)==1)
            {
                Ui.HideUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
            }
        }
    }

    /// <summary>
    /// Resets the slot before filling it, so nothing from a previous occupant remains.
    /// </summary>
    private void PLAYER_ENTER_NOTI(uint cmd, byte[] stream)
    {

        CYDARIA.Packet.ENTER_PLAYER_NOTI res = new CYDARIA.Packet.ENTER_PLAYER_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            PLAYER_INFO player_info = res.player;
            ViewPlayer viewPlayer = FindValidPlayer(player_info.seat_no);
            viewPlayer.Reset();
            viewPlayer.InitWithInformationEnterTableOther(player_info);
            viewPlayer.UpdatePlayerStatus(player_info, false);
        }
    }

    /// <summary>
    /// Stops listening to that seat's video first, then clears the slot and turns its profile
    /// button off.
    /// </summary>
    private void PLAYER_EXIT_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.EXIT_PLAYER_NOTI res = new CYDARIA.Packet.EXIT_PLAYER_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            PLAYER_INFO player_info = res.player;
            VideoChatFacade.CheckCancelListening(player_info.seat_no);
            ViewPlayer viewPlayer = FindValidPlayer(player_info.seat_no);
            viewPlayer.Reset();
            viewPlayer.InitUserProfileBtn(false, false);
        }
    }

    /// <summary>
    /// Each notice deals one card to one seat. It spawns a card back from the template, parents it
    /// under the seat's card target and animates it there. Only the local seat gets face values,
    /// through SetCardMyHand.
    /// </summary>
    private void DEAL_HAND_CARD_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.DEAL_HAND_CARD_NOTI res = new CYDARIA.Packet.DEAL_HAND_CARD_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            ViewPlayer player = FindValidPlayer(res.seat_no);

            // 리콘 대비 4장째 차단.
            if (res.seat_no == DataManager.instance.mMySeatNo && player.GetCard.Count >= 2)
            {
                return;
            }

            eNotiListener(CYDARIA.Packet.DEAL_HAND_CARD_NOTI.Key, res);

            // SetCardView registers the card with the seat before it is moved under the seat's
            // card target.
            ViewCard card = CopyCard(_cardTemplet.transform);
            player.SetCardView(card);
            Transform target = player.GetCardTarget();
            card.transform.SetParent(target);

            EffectManager.Instance.StartAnimation(new AniHandCard(target, card.transform), TypeAnimation.ANI_CARD_HAND);

            if (res.seat_no == DataManager.instance.mMySeatNo)
            {
                player.SetCardMyHand(res.hand);
            }
        }
    }

    private void DEAL_FLOP_CARD_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.DEAL_FLOP_CARD_NOTI res = new CYDARIA.Packet.DEAL_FLOP_CARD_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            Debug.Log("############DEAL_FLOP_CARD_NOTI############# : " + DateTime.Now + DateTime.Now.Millisecond);

            // The three cards must be stored in community_cards before SetCardFlop runs, because
            // CreateCommnunitiCard reads face values from mMyGameInfo rather than from the packet.
            for (int i = 0; i < 3; i++)
            {
                DataManager.instance.mMyGameInfo.community_cards[i] = res.hand[i];
            }
            EffectManager.Instance.SetToAnimation(TypeAnimation.ANI_CARD_FLOP);
            eNotiListener(CYDARIA.Packet.DEAL_FLOP_CARD_NOTI.Key, res);
            SetCardFlop();
        }
    }

    private void DEAL_TURN_CARD_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.DEAL_TURN_CARD_NOTI res = new CYDARIA.Packet.DEAL_TURN_CARD_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            Debug.Log("############DEAL_TURN_CARD_NOTI############# : " + DateTime.Now + DateTime.Now.Millisecond);

            EffectManager.Instance.SetToAnimation(TypeAnimation.ANI_CARD_TURN);
            // The turn card goes into index 3 before SetCardTurn reads it.
            DataManager.instance.mMyGameInfo.community_cards[3] = res.hand;
            eNotiListener(CYDARIA.Packet.DEAL_TURN_CARD_NOTI.Key, res);
            SetCardTurn();
        }
    }

    private void DEAL_RIVER_CARD_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.DEAL_RIVER_CARD_NOTI res = new CYDARIA.Packet.DEAL_RIVER_CARD_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            Debug.Log("############DEAL_RIVER_CARD_NOTI############# : " + DateTime.Now + DateTime.Now.Millisecond);

            EffectManager.Instance.SetToAnimation(TypeAnimation.ANI_CARD_RIVER);
            // The river card goes into index 4 before SetCardRiver reads it.
            DataManager.instance.mMyGameInfo.community_cards[4] = res.hand;
            eNotiListener(CYDARIA.Packet.DEAL_RIVER_CARD_NOTI.Key, res);
            SetCardRiver();
        }
    }

    private void BET_START_NOTI(uint cmd, byte[] stream)
    {

        CYDARIA.Packet.BET_START_NOTI res = new CYDARIA.Packet.BET_START_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            Debug.Log("############ BET - START ############# : " + DataManager.instance.mMyGameInfo.players[res.seat_no].name + " // " + DateTime.Now + DateTime.Now.Millisecond);

            UpdateViewGuideText(string.Empty);
            eNotiListener(CYDARIA.Packet.BET_START_NOTI.Key, res);

            ViewPlayer viewPlayer = FindValidPlayer(res.seat_no);
            viewPlayer.SetMyTurnUiWithBet(res.seat_no, res.bet_end_time);
            // Chips come from the stored game info indexed by server seat, while the view is found
            // through the rotated slot.
            viewPlayer.SetTableChip(DataManager.instance.mMyGameInfo.players[res.seat_no].table_chip);

            // This has an effect only on the first bet start of a hand.
            OpenMyHandcard();


            if (DataManager.instance.mMySeatNo == res.seat_no)
            {
                if (_eMyTurnListener != null)
                {
                    _eMyTurnListener(true);
                }
            }
            else
            {
                if (_eMyTurnListener != null)
                {
                    _eMyTurnListener(false);
                }
            }

        }
    }

    /// <summary>
    /// Flips the two local cards with an animation when at least two have been dealt. The flag is
    /// cleared even when fewer exist, so that hand's cards are not flipped on a later turn.
    /// </summary>
    private void OpenMyHandcard()
    {
        ViewPlayer viewPlayer = FindValidPlayer(DataManager.instance.mMySeatNo);

        if (_isFirstTurninGame)
        {
            if (viewPlayer.GetCard.Count >= 2)
            {
                EffectManager.Instance.StartAnimation(new AniCardOpenMine(new Transform[] { viewPlayer.GetCard[0].transform, viewPlayer.GetCard[1].transform }), TypeAnimation.ANI_CARD_HAND);
            }

            _isFirstTurninGame = false;

            if (eUpdateStrenght != null)
            {
                eUpdateStrenght("direct");
            }
        }

    }

    /// <summary>
    /// Replaces the whole shared game info with the packet's copy, then closes the acting seat's
    /// turn UI. The players array is indexed by server seat_no.
    /// </summary>
    private void BET_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.BET_NOTI res = new CYDARIA.Packet.BET_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            DataManager.instance.mMyGameInfo = res.game_info;
            eNotiListener(CYDARIA.Packet.BET_NOTI.Key, res);

            ViewPlayer viewPlayer = FindValidPlayer(res.seat_no);
            viewPlayer.EndBet();
            viewPlayer.UpdatePlayerStatus(res.game_info.players[res.seat_no], false);
        }
    }

    /// <summary>
    /// Waits one frame, then asks the server to leave; the lobby is loaded only in the server's
    /// callback.
    /// </summary>
    IEnumerator ExitGameTable()
    {
        yield return null;

        ServerManager.instance.EXIT_GAME_REQ(() =>
        {
            SceneLoader.Instance.LoadScene(TypeScene.Lobby);
        });
    }

    /// <summary>
    /// Only forwards and logs; no view changes here.
    /// </summary>
    private void BET_FINISH_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.BET_FINISH_NOTI res = new CYDARIA.Packet.BET_FINISH_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            eNotiListener(CYDARIA.Packet.BET_FINISH_NOTI.Key, res);
            Debug.Log("############BET_FINISH_NOTI############# : " + DateTime.Now + DateTime.Now.Millisecond);
        }
    }

    private void SHOWDOWN_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.SHOWDOWN_NOTI res = new CYDARIA.Packet.SHOWDOWN_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            // A showdown that arrives while the showdown animation type is current is ignored, so
            // the table is not processed twice.
            if (EffectManager.Instance.GetCurrentTypeAnimation() == TypeAnimation.ANI_CARD_SHOWDOWN)
            {
                return;
            }

            Debug.Log("############SHOW DOWN IN TABLE MANAGER#############  : " + DateTime.Now + DateTime.Now.Millisecond);
            _tournamentChecker.CHECK_TOURNAMENT();

            UpdateViewTextPotMoney();

            _isGaming = false;
            _showdownWinners.SetShowdown(_communitiCardList, res.showdown_pots);
            EffectManager.Instance.SetToAnimation(TypeAnimation.ANI_CARD_SHOWDOWN);

            // Counts the entries that are folded, empty or in raw state 1 or 2. When the count
            // equals the length minus one, a single contender remains and cardNotOpening
            // suppresses revealing hands. Example: 9 entries with 8 counted gives 8 == 8, so no
            // cards open; with 7 counted, cards open.
            int foldOrLeave = 0;
            bool cardNotOpening = false;

            for (int i = 0; i < res.showdown_players.Length; ++i)
            {
                SHOWDOWN_PLAYER_INFO showdown = res.showdown_players[i];
                if (showdown.player_state == (int)PLAYER_STATE.FOLD ||
                    showdown.player_state == (int)PLAYER_STATE.EMPTY ||
                    showdown.player_state == 1 ||
                    showdown.player_state == 2)
                {
                    foldOrLeave++;
                }
            }

            if (foldOrLeave == res.showdown_players.Length - 1)
            {
                cardNotOpening = true;
            }

            // Entries at raw state 2 or below are skipped. Every other seat gets its status
            // refreshed and its bet UI and turn closed.
            for (int i = 0; i < res.showdown_players.Length; ++i)
            {
                SHOWDOWN_PLAYER_INFO showdown = res.showdown_players[i];
                if (showdown.player_state <= 2)
                {
                    continue;
                }

                ViewPlayer player = FindValidPlayer(showdown.seat_no);

                player.UpdatePlayerStatus(null, true);
                player.SetBetUiOff();
                player.EndBet();

                // Seats in the showdown state are registered with Showdown as winner candidates,
                // and for the local seat the daily wins mission is also checked.
                if (showdown.player_state == (int)PLAYER_STATE.SHOWDOWN)
                {
                    _showdownWinners.SetShowdownPlayer(new WinnerPlayer(player, showdown));

                    if (showdown.seat_no == DataManager.instance.mMySeatNo)
                    {
                        DataManager.instance.mMission.CheckMissionDailyWins();
                    }
                }

                if (showdown.player_state >= (int)PLAYER_STATE.HAND)
                {
                    player.ShowDownCheckAllin(showdown.seat_no, showdown.table_chip, showdown.uid);
                    player.UpdateAllinStatus();
                }

                // Cards are set for HAND and SHOWDOWN seats but are turned face up only when
                // cardNotOpening is false.
                if (showdown.player_state == (int)PLAYER_STATE.HAND || showdown.player_state == (int)PLAYER_STATE.SHOWDOWN)
                {
                    player.SetCardwWithShowdown(showdown.hands);
                    if (!cardNotOpening)
                    {
                        player.ShowdownCardOpen();
                    }
                }
            }

            // Showdown calls OnCompleteShowDown when its animation finishes.
            _showdownWinners.StartShowdownAnimation(cardNotOpening, OnCompleteShowDown);
        }
    }

    /// <summary>
    /// Marks the first seat whose uid matches the tournament result and whose chips exceed the big
    /// blind; if none qualifies, no seat is marked.
    /// </summary>
    private void TOURNAMENT_RESULT_NOTI()
    {
        for (int i = 0; i < DataManager.instance.mMyGameInfo.players.Length; i++)
        {
            PLAYER_INFO player = DataManager.instance.mMyGameInfo.players[i];
            if (player.uid == DataManager.instance.mTMResult.tm_stats.uid && player.table_chip > DataManager.instance.mMyGameInfo.bb_chip)
            {
                ViewPlayer viewPlayer = FindValidPlayer(player.seat_no);
                viewPlayer.SetTournamentResultBoard();
                break;
            }
        }
    }

    /// <summary>
    /// Resets only if the showdown animation type is still current. If START_NEW_GAME_NOTI has
    /// already switched to hand dealing, it has reset the table itself.
    /// </summary>
    private void OnCompleteShowDown()
    {
        if (EffectManager.Instance.GetCurrentTypeAnimation() == TypeAnimation.ANI_CARD_SHOWDOWN)
        {
            ResetAll();
        }
    }

    /// <summary>
    /// Returns animations and chips to their pools and destroys every community card object. It
    /// then resets each active seat view, clears the pot and hides the guide text. Null or inactive
    /// slots are left untouched.
    /// </summary>
    private void ResetAll()
    {
        Debug.Log("reset all - start");
        EffectManager.Instance.ReleaseAllAnimation();
        ChipManager.Instance.ReleaseChipAll(true);
        if (eUpdateStrenght != null)
        {
            eUpdateStrenght("reset");
        }

        for (int n = 0; n < _communitiCardList.Count; n++)
        {
            GameObject.DestroyObject(_communitiCardList[n].gameObject);
        }
        _communitiCardList.Clear();


        for (int n = 0; n < _playerUiList.Count; n++)
        {

            if (_playerUiList[n] != null && _playerUiList[n].gameObject.activeInHierarchy)
            {
                _playerUiList[n].Reset();
            }
        }

        _pot.Reset();
        UpdateViewGuideText(string.Empty);
        _textWinsRank.transform.parent.gameObject.SetActive(false);
        Debug.Log("reset all - completed");
    }

    private void UpdateViewTextPotMoney(bool isShowdown = false)
    {
        _pot.SetPot(isShowdown, -1, null);
    }

    /// <summary>
    /// The guide panel is shown only when isMyTurn is true, so the default call with an empty
    /// string hides it.
    /// </summary>
    private void UpdateViewGuideText(string guideValue, bool isMyTurn = false)
    {
        _textWinsRank.text = guideValue;
        _textWinsRank.transform.parent.gameObject.SetActive(isMyTurn);

    }

    /// <summary>
    /// Calls InitUserProfileBtn(false, true) for each empty seat and leaves occupied seats as they
    /// are.
    /// </summary>
    private void UpdateViewSeatOnOff(bool isFirstRound = true)
    {
        foreach (PLAYER_INFO player in DataManager.instance.mMyGameInfo.players)
        {
            if (player.player_state == (int)PLAYER_STATE.EMPTY)
            {
                ViewPlayer viewPlayer = FindValidPlayer(player.seat_no);
                viewPlayer.InitUserProfileBtn(false, true);
            }
        }
    }

    /// <summary>
    /// Rebuilds the seat views from the stored game info for a player who joins mid-hand.
    /// </summary>
    private void UpdatewViewPlayerForLateEnterdUser()
    {

        bool is_engaged_previous_hand = false;
        // A local seat at raw state 3 or above counts as engaged. Its view is then kept instead of
        // reset, so its existing cards stay.
        if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state >= 3)
        {
            is_engaged_previous_hand = true;
        }



        for (int n = 0; n < DataManager.instance.mMyGameInfo.players.Length; n++)
        {
            PLAYER_INFO player = DataManager.instance.mMyGameInfo.players[n];

            if (player.player_state == (int)CYDARIA.Packet.PLAYER_STATE.EMPTY)
            {
                continue;
            }

            ViewPlayer viewPlayer = FindValidPlayer(player.seat_no);
            var is_me = viewPlayer._mSeatNo == DataManager.instance.mMySeatNo ? true : false;

            if (is_me == false)
            {
                viewPlayer.Reset();
            }
            else if (is_engaged_previous_hand == false)
            {
                viewPlayer.Reset();
            }

            // Other seats still in HAND get two card backs created from the template without face
            // values.
            if (player.player_state == (int)PLAYER_STATE.HAND && is_me == false)
            {
                for (int i = 0; i < 2; i++)
                {
                    ViewCard card = CopyCard(_cardTemplet.transform);
                    viewPlayer.SetCardForLateEnteredUser(card);
                }
            }

            // me는 처리했기에 배제.
            if (player.uid != DataManager.instance.mMyInfo.uid)
            {
                // Folded seats use the fold-specific update. Other seats at HAND or below get the
                // normal status update and their all-in badge.
                viewPlayer.InitWithInformationEnterTableOther(player);

                if (player.player_state == (int)PLAYER_STATE.FOLD)
                {
                    viewPlayer.UpdatePlayerStatusFoldForLateUser(player);
                }
                else if (player.player_state <= (int)PLAYER_STATE.HAND)
                {
                    viewPlayer.UpdatePlayerStatus(player, false);
                }

                if (player.player_state <= (int)PLAYER_STATE.HAND)
                {
                    viewPlayer.UpdateAllinStatus();
                }
            }
        }
    }
    /// <summary>
    /// Stops at the first entry whose number and symbol are both 0, which marks an undealt card.
    /// Example: after the flop, index 3 is zero, so three cards are placed. Cards are set straight
    /// into their slots with no animation and added to _communitiCardList.
    /// </summary>
    private void UpdateViewCommnityCardForLateEnteredUser()
    {
        for (int n = 0; n < DataManager.instance.mMyGameInfo.community_cards.Length; n++)
        {
            HAND_INFO card = DataManager.instance.mMyGameInfo.community_cards[n];
            if (card.number == 0 && card.symbol == 0)
            {
                break;
            }

            ViewCard viewCard = CreateCommnunitiCard(n);
            viewCard.SetCardSprite();
            viewCard.transform.SetParent(_communitiCardParent.GetChild(n));
            viewCard.transform.localPosition = Vector3.zero;
            viewCard.transform.localScale = Vector3.one;
            viewCard.transform.localRotation = Quaternion.identity;
            _communitiCardList.Add(viewCard);
        }
    }

    /// <summary>
    /// Shows the emoticon on the sending seat's view.
    /// </summary>
    private void EMOTICON_SHOW_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.EMOTICON_SHOW_NOTI res = new CYDARIA.Packet.EMOTICON_SHOW_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            int seat_no = res.seat_no;
            ViewPlayer viewPlayer = FindValidPlayer(seat_no);
            viewPlayer.SetEmoticnos(res.emoticon_code);
        }
    }

    /// <summary>
    /// Shows the chat message on the sending seat's view.
    /// </summary>
    private void CHAT_NOTI(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.CHAT_NOTI res = new CYDARIA.Packet.CHAT_NOTI();
        res.Decode(stream, 0);

        if (res.err == 0)
        {
            int seat_no = res.seat_no;
            ViewPlayer viewPlayer = FindValidPlayer(seat_no);
            viewPlayer.SetChatMsg(res.msg);
        }
    }

    /// <summary>
    /// The pot text is refreshed first. The three cards are parented to their slots, and AniFlop
    /// moves them to the slot positions. TurnStartCommon then clears the bet UI for the new street.
    /// </summary>
    private void SetCardFlop()
    {
        UpdateViewTextPotMoney();

        for (int n = 0; n < 3; n++)
        {
            ViewCard card = CreateCommnunitiCard(n);

            _communitiCardList.Add(card);
            card.transform.SetParent(_communitiCardParent.GetChild(n));
            card.transform.localScale = Vector3.one;
        }

        EffectManager.Instance.StartAnimation(
               new AniFlop(
                   _communitiCardParent.GetChild(0).position,
                   _communitiCardParent.GetChild(1).position,
                   _communitiCardParent.GetChild(2).position,
                   _communitiCardList[0].transform,
                   _communitiCardList[1].transform,
                   _communitiCardList[2].transform
                   )
               , TypeAnimation.ANI_CARD_FLOP);

        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.TakeCard);

        TurnStartCommon();
    }

    private void SetCardTurn()
    {
        UpdateViewTextPotMoney();
        ViewCard card = CreateCommnunitiCard(3);
        _communitiCardList.Add(card);
        card.transform.SetParent(_communitiCardParent.GetChild(3));
        card.transform.localScale = Vector3.one;

        EffectManager.Instance.StartAnimation(new AniTurn(_communitiCardParent.GetChild(3).position, card.transform), TypeAnimation.ANI_CARD_TURN);

        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.TakeCard);

        TurnStartCommon();
    }

    private void SetCardRiver()
    {
        UpdateViewTextPotMoney();
        ViewCard card = CreateCommnunitiCard(4);
        // Unlike the flop and turn, the river animation is started before the card is added to the
        // list and reparented.
        EffectManager.Instance.StartAnimation(new AniRiver(_communitiCardParent.GetChild(4).position, card.transform), TypeAnimation.ANI_CARD_RIVER);
        _communitiCardList.Add(card);
        card.transform.SetParent(_communitiCardParent.GetChild(4));
        card.transform.localScale = Vector3.one;

        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.TakeCard);

        TurnStartCommon();
    }

    /// <summary>
    /// Signals a new street to strength listeners with an empty string and hides the bet UI of
    /// every seat at HAND or above.
    /// </summary>
    private void TurnStartCommon()
    {
        if (eUpdateStrenght != null)
        {
            eUpdateStrenght(string.Empty);
        }

        for (int n = 0; n < DataManager.instance.mMyGameInfo.players.Length; ++n)
        {
            PLAYER_INFO player_info = DataManager.instance.mMyGameInfo.players[n];

            if (player_info.player_state >= (int)PLAYER_STATE.HAND)
            {
                ViewPlayer viewPlayer = FindValidPlayer(player_info.seat_no);
                viewPlayer.SetBetUiOff();
            }
        }
    }

    #endregion
    #region common card

    /// <summary>
    /// Reads face values from mMyGameInfo.community_cards[index], so callers must store the card
    /// there first. The card is sized to 70 by 98.
    /// </summary>
    private ViewCard CreateCommnunitiCard(int index)
    {
        ViewCard card = CopyCard(_cardTemplet.transform);
        card.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 98f);
        card.transform.localPosition = Vector3.zero;
        card.SetCard(new Card((RANK)DataManager.instance.mMyGameInfo.community_cards[index].number, (CARD_SYMBOL)DataManager.instance.mMyGameInfo.community_cards[index].symbol));
        return card;
    }

    /// <summary>
    /// Instantiates _cardTemplet whatever parent is passed. Every caller passes the template's own
    /// transform, so new cards start as children of the template until the callers reparent them.
    /// </summary>
    private ViewCard CopyCard(Transform parent)
    {
        GameObject cardObj = GameObject.Instantiate(_cardTemplet);
        cardObj.transform.SetParent(parent);
        cardObj.transform.localScale = Vector3.one;
        cardObj.transform.localPosition = Vector3.zero;

        return cardObj.GetComponent<ViewCard>();
    }



    #endregion
    #endregion
}
