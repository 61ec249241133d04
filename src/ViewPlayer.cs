/*
 * Drives one seat's view at the poker table: profile, chips, the bet marker and chip, the turn
 * timer, held cards, showdown, win effects and tournament results. It reads seat data from
 * DataManager.instance.mMyGameInfo.players indexed by _mSeatNo, so InitSeatNumber must run before
 * any method that uses the seat. Action markers are child objects of _userActionParent, indexed by
 * BET_STATE values and extra indexes. Only one marker is visible at a time, tracked in
 * _betIndexPre. Per-seat badges and camera icons are handed to ViewPlayerAddInfo, and animations
 * are queued through EffectManager.
 */
using DG.Tweening;
using CYDARIA.Packet;
using TaldaLor;
using MoreMountains.NiceVibrations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static ViewActionButtons;

public class ViewPlayer : MonoBehaviour
{

    #region user information
    [Header("user information")]
    [SerializeField] Text _textLevel;
    [SerializeField] Text _textMoney;
    [SerializeField] Text _textUsername;
    [SerializeField] Image _spriteRing;
    [SerializeField] UiButton _btnUserProfile;
    [SerializeField] GameObject _spriteCammOn;
    [SerializeField] GameObject _spriteCammOff;
    [SerializeField] RawImage _spriteProfile;
    #endregion

    #region bet
    [Header("bet")]
    [SerializeField] Text _textMoneyBet;
    [SerializeField] Image _spriteLimit;
    [SerializeField] GameObject _betObject;
    [SerializeField] Transform _userActionParent;
    #endregion

    #region show down
    [Header("show down")]
    [SerializeField] GameObject _showdownObject;
    #endregion

    #region etc
    [Header("etc")]
    [SerializeField] Text _textChat;
    [SerializeField] Image _spriteCam;
    [SerializeField] Image _spriteDealer;
    [SerializeField] Image _spriteNoChips;
    [SerializeField] GameObject _spriteAllin;
    [SerializeField] CanvasGroup _canvasGroup;
    [SerializeField] ViewEmoticonShower _emoticonShower = null;
    #endregion

    #region win object
    [Header("win object")]
    [SerializeField] GameObject _winFx;
    [SerializeField] GameObject _winSprite;
    #endregion

    #region card position
    [Header("card position")]
    [SerializeField] Transform _cardTargetFirst;
    [SerializeField] Transform _cardTargetSecond;
    [SerializeField] Transform _cardTarShowdownFirst;
    [SerializeField] Transform _cardTarShowdownSecond;
    #endregion

    #region win object
    [Header("win object")]
    [SerializeField] UiButton _btnInvited;
    [SerializeField] GameObject _userObject;
    #endregion



    /// <summary>
    /// Children of _userActionParent in hierarchy order. SetBetUiOn indexes this list by bet state,
    /// and by 9 and 10 for results, so child order must match those indexes.
    /// </summary>
    private List<GameObject> _userActionList = new List<GameObject>();
    /// <summary>
    /// Card views for this seat, in the order they were dealt. Index 0 and index 1 are the two hole
    /// cards.
    /// </summary>
    private List<ViewCard>      _cards = new List<ViewCard>();

    public int _mSeatNo = -1;
    private ulong _mBetEndTime = 0;
    /// <summary>
    /// Index of the currently shown action marker, or -1 when none is shown.
    /// </summary>
    private int _betIndexPre = -1;
    private Vector3 _betOriginPosition = Vector3.zero;
    public int _tournamentRank = 0;
    private Coroutine _corLimitTimer;


    /// <summary>
    /// While set, SetBetUiOff leaves the markers alone. Reset clears it first, so Reset can still
    /// hide them.
    /// </summary>
    private bool _isAllin = false;
    /// <summary>
    /// Lets the first fold keep an already visible bet chip on screen. Reset re-arms it.
    /// </summary>
    bool _isFirstFold = false;
    private ChatShower _chatShower;
    private DownloadTexture _downloader;
    private ViewPlayerAddInfo _addInfor;
    float totalTime = 0;
    public List<ViewCard> GetCard { get { return _cards; } }

    #region life cycle function

    private void Awake()
    {
        _chatShower = this.GetComponent<ChatShower>();
        _downloader = this.GetComponent<DownloadTexture>();
        _addInfor = transform.Find("Main/Infor/profile/AddInfo").GetComponent<ViewPlayerAddInfo>();

        // Collects and hides every marker once, so later code only switches single entries on.
        for (int i = 0; i < _userActionParent.childCount; i++)
        {
            _userActionList.Add(_userActionParent.GetChild(i).gameObject);
            _userActionList[i].SetActive(false);
        }

        // The invite button is optional on some seats. The profile button is required.
        if (null != _btnInvited)
        {
            _btnInvited.AddListener = OnPressedBtnInvited;
        }
        _btnUserProfile.AddListener = OnPressedBtnUserProfile;
    }

    private void Start()
    {
        // Captured once so that UpdatePlayerStatus can put the bet chip back after animations move
        // it.
        _betOriginPosition = _betObject.transform.localPosition;
    }

    public void InitSeatNumber( int seatNo )
    {
        // Seat numbers 9 and above fold back by one table length. For example, 11 becomes 2, while
        // 18 becomes 9.
        if (seatNo >= 9)
            seatNo = seatNo - 9;
        
        this._mSeatNo = seatNo;
    }

    public void InitSeatNumderAddInfo(int zeroIndex)
    {
        // The seat equal to zeroIndex is the zero position, which skips camera icons in
        // ViewPlayerAddInfo.
        _addInfor.InitAddInfo( _mSeatNo,  _mSeatNo == zeroIndex ? true : false);
    }

    public void SetTableChip(ulong tableChip)
    {
        _textMoney.text = MoneyFormatter.ToString(tableChip);
    }

    #region exporting from ui entertable
    public void InitWithInformationEnterTableMine()
    {
        _spriteProfile.texture = DataManager.instance.mMyInfo.SpriteProfile;
        _textLevel.text = DataManager.instance.mMyInfo.level.ToString();
        string buyinText = MoneyFormatter.ToString(GameData.CurrentSelectedTableBuyin);
        // A zero buy-in that formats as "$0" is shown as an empty field.
        _textMoney.text = buyinText.Equals("$0") ? string.Empty : buyinText;
        _userObject.SetActive(true);
    }

    public void InitWithInformationEnterTableOther(PLAYER_INFO player)
    {
        // The own seat keeps the profile texture set by InitWithInformationEnterTableMine. Other
        // seats use the SpriteManager cache keyed by uid, and on a miss they download the texture
        // and store it for later seats.
        if (_mSeatNo != DataManager.instance.mMySeatNo)
        {
            var newTextrue = Singleton<SpriteManager>.Instance.GetUserProfile(player.uid);
            if (newTextrue != null)
            {
                _spriteProfile.texture = newTextrue;
            }
            else
            {
                _downloader.DownLoadTextrue(player.face_url, (textrue) =>
                {
                    _spriteProfile.texture = textrue;
                    Singleton<SpriteManager>.Instance.SetUserProfile(player.uid, textrue);
                });
            }
        }

        _textUsername.text = player.name;
        _textLevel.text = player.level.ToString();
        _textMoney.text = MoneyFormatter.ToString(player.table_chip);


        InitUserProfileBtn();
        // Refreshes the camera icons and the tournament badge for the new occupant.
        _addInfor.OnReceive(TypeProtocol.CHANGE_CAM_STATUS);

       

        _addInfor.OnReceive(TypeProtocol.TOURNAMENT_BADGE);
    }

    public void InitUserProfileBtn( bool isActivePlayerProfile = true, bool isDisableAll = false )
    {
        if (null != _userObject)
        {
            // isDisableAll hides both the profile and the invite button. Otherwise exactly one of
            // them is shown. The bet chip is hidden in every case.
            _userObject.SetActive(isDisableAll ? false : isActivePlayerProfile);
        }
        if (null != _btnInvited)
        {
            _btnInvited.gameObject.SetActive(!isDisableAll && !isActivePlayerProfile);
        }
        _betObject.SetActive(false);
    }
    #endregion

    public void Reset()
    {
        _tournamentRank = 0;
        _isFirstFold = true;
        _isAllin = false;
        // Card objects are destroyed, not pooled, so views fetched through GetCard become invalid
        // after a reset.
        for (int i = 0; i < _cards.Count; i++)
        {
            Destroy(_cards[i].gameObject);
        }
        _cards.Clear();
        _winFx.SetActive(false);
        _showdownObject.SetActive(false);
        SetBetUiOff();
        _addInfor.OffAddinfoAll();
        // A seat dimmed to 0.3 stays dimmed across hands. Any other alpha value is restored to 1.
        _canvasGroup.alpha = _canvasGroup.alpha == 0.3f ? 0.3f : 1;
    }

    void OnEnable()
    {
        SceneLoader.Instance._eOnPause += OnPauseListener;
    }

    void OnDisable()
    {

        SceneLoader.Instance._eOnPause -= OnPauseListener;
        // Kills tweens that use this GameObject's instance id as their id, then clears the hand
        // state, so a disabled seat shows nothing stale when it is enabled again.
        DOTween.Kill(gameObject.GetInstanceID());
        Reset();
    }
    #endregion

    public void UpdatePlayerStatusFoldForLateUser(PLAYER_INFO player)
    {
        // A late joiner sees this seat as already folded: the first-fold exception is turned off,
        // the seat is dimmed, and marker child 1 is shown.
        _isFirstFold = false;

        _canvasGroup.alpha = 0.3f;
        var betUI = SetBetUiOn(1);
    }

    public void UpdatePlayerStatus(PLAYER_INFO player = null, bool isUpdateOnlyStatus = false)
    {
        if (null == player)
        {
            // With no player passed in, the current table snapshot for this seat is used.
            player = DataManager.instance.mMyGameInfo.players[_mSeatNo];
        }

        if (_mSeatNo == DataManager.instance.mMySeatNo)
        {

            _textLevel.text = DataManager.instance.mMyInfo.Level.ToString();
        }
        else
        {
            _textLevel.text = player.level.ToString();
        }

        // Out-of-seat states, and every state valued at or below STANDUP, dim the seat to 0.3.
        if (player.player_state == (int)PLAYER_STATE.OUT_SEAT || player.player_state <= (int)PLAYER_STATE.STANDUP)
        {
            _canvasGroup.alpha = 0.3f;
        }
        else
        {
            _canvasGroup.alpha = 1f;
        }

        // A status-only update stops here, after the level and alpha, and leaves the chips and bet
        // UI untouched.
        if (isUpdateOnlyStatus)
        {
            return;
        }


        _textMoney.text = MoneyFormatter.ToString(player.table_chip);
        Debug.Log(" @@@@ name : " + player.name + " // chip : " + player.table_chip + " // chip2 : " + _textMoney.text);

        // The marker shown is chosen by casting bet_state to an index, even when the state is
        // NONE.
        var actionLocation = SetBetUiOn((int)player.bet_state);

        if ((BET_STATE)player.bet_state != BET_STATE.NONE)
        {
            // The own seat's folded cards are tinted with true and other seats with false. Both
            // cards must exist.
            if ((BET_STATE)player.bet_state == BET_STATE.FOLD && _cards.Count >= 2 && _cards != null)
            {
                var isColor = _mSeatNo == DataManager.instance.mMySeatNo ? true : false;
                _cards[0].SetColorFolded(isColor);
                _cards[1].SetColorFolded(isColor);
            }

            _betObject.transform.localPosition = _betOriginPosition;

            if (player.bet_state == (int)BET_STATE.ALLIN)
            {
                _isAllin = true;
            }

            if ((BET_STATE)player.bet_state == BET_STATE.CHECK || (BET_STATE)player.bet_state == BET_STATE.FOLD)
            {
                // On the first fold, the bet chip stays visible only if it was already active, and
                // the flag is then spent. Any later fold or check hides the chip. Either way the
                // chip animation runs with its flag set to true.
                if (_isFirstFold && (BET_STATE)player.bet_state == BET_STATE.FOLD)
                {
                    if (_betObject.activeInHierarchy)
                    {
                        _betObject.SetActive(true);
                        _isFirstFold = false;
                    }
                }
                else
                {
                    _betObject.SetActive(false);
                }

                EffectManager.Instance.StartAnimationBetOrTurn(new AniBetChip(actionLocation, _betObject.transform, true));
            }
            else
            {
                // Every other bet state shows the current bet amount and animates the chip with
                // the flag set to false.
                _textMoneyBet.text = MoneyFormatter.ToString(player.current_bet_chip);
                _betObject.transform.localPosition = _betOriginPosition;
                _betObject.SetActive(true);
                EffectManager.Instance.StartAnimationBetOrTurn(new AniBetChip(actionLocation, _betObject.transform, false));
            }
        }
        else
        {
            _betObject.SetActive(false);
        }
    }

    public void SetMyTurnUiWithBet(int res_SeatNo, ulong endTime)
    {
        // Only the seat whose turn it is stores the deadline and starts the ring animation. The
        // local countdown coroutine runs only on the player's own seat, and a running one is
        // stopped first so two timers never overlap.
        if (_mSeatNo == res_SeatNo)
        {
            _mBetEndTime = endTime;

            if (_mSeatNo == DataManager.instance.mMySeatNo)
            {
                if (null != _corLimitTimer)
                {
                    StopCoroutine(_corLimitTimer);
                    _corLimitTimer = null;
                }

                _corLimitTimer = StartCoroutine(BetLimitTimer());
            }

            EffectManager.Instance.StartAnimationBetOrTurn(new AniRotateProfile(_btnUserProfile.transform, _spriteLimit, endTime));
        }

        // Called for every seat regardless of the match above. SetVibe itself limits the haptic to
        // the player's own turn, and only when vibration is enabled.
        SetVibe(res_SeatNo);
    }

    private void SetVibe( int res_SeatNo)
    {
        if(DataManager.instance.mMySeatNo == res_SeatNo && GameData.isVibOnOff)
		{
            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
        }
    }

    /// <summary>
    /// Polls the server timestamp each frame until the stored end time is passed. The thresholds
    /// read _spriteLimit.fillAmount, which this loop never writes.
    /// </summary>
    IEnumerator BetLimitTimer()
    {
        bool isSoundFirst = true;
        bool isRaiseFirst = true;

        var dbTime = DataManager.instance.GetDBTimestamp();

        while (_mBetEndTime >= dbTime)
        {
            dbTime = DataManager.instance.GetDBTimestamp();
            var remainTime = _mBetEndTime - dbTime;
            yield return null;

            // At or below 45% fill, the clock sound starts once.
            if (isSoundFirst)
            {
                if (_spriteLimit.fillAmount <= 0.45f)
                {
                    isSoundFirst = false;
                    Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Clock);
                }
            }

            if (isRaiseFirst)
            {
                // At or below 2.5% fill, the pre-timeout callback
                // _dOnCompleteListenerBeforTimeout, resolved through the static import, is invoked
                // once.
                if (_spriteLimit.fillAmount <= 0.025f)
                {
                    isRaiseFirst = false;
                    _dOnCompleteListenerBeforTimeout();
                }
            }

            // Below 0.1% fill, the clock is stopped on every frame until the loop ends.
            if (_spriteLimit.fillAmount <= 0.001f)
            {
                Singleton<SoundManager>.Instance.StopEffect(TypeEffect.Clock);
            }
        }
        Debug.Log("fold count : " + GameData.TimeOutFoldCount);
        Singleton<SoundManager>.Instance.StopEffect(TypeEffect.Clock);
    }

    public void EndBet()
    {
        // Setting the end time to zero also makes a running loop's condition false once the server
        // time is above zero.
        _mBetEndTime = 0;

        if (null != _corLimitTimer)
        {
            Singleton<SoundManager>.Instance.StopEffect(TypeEffect.Clock);
            StopCoroutine(_corLimitTimer);
            _corLimitTimer = null;
        }

        _spriteLimit.gameObject.SetActive(false);
    }

    private void OnPauseListener(bool isPause, float pausedTime)
    {
        if (isPause == false)
        {
            if (_mSeatNo == DataManager.instance.mMySeatNo)
            {
                // Pause time is added to totalTime only on resume, and only for the player's own
                // seat.
                totalTime += pausedTime;
            }
        }
    }

    public Transform SetBetUiOn(int betIndex)
    {
        // Hides the previous marker before showing the new one, so at most one marker is visible.
        // The returned transform is the start point for chip animations.
        if (_betIndexPre != -1)
            _userActionList[_betIndexPre].SetActive(false);

        _userActionList[betIndex].gameObject.SetActive(true);
        _betIndexPre = betIndex;
        return _userActionList[betIndex].transform;
    }

    public void SetBetUiOff()
    {
        if (_isAllin)
            return;

        for (int i = 0; i < _userActionList.Count; i++)
            _userActionList[i].gameObject.SetActive(false);

        _betIndexPre = -1;
        _betObject.SetActive(false);
    }

    #region add info
    public void UpdateDealerStatus()
    {
        _addInfor.SetAddInfo(TypeAddInfo.DEALER);
    }

    public void UpdateAllinStatus()
    {
        // A stack below the big blind counts as all-in with no chips. In the Game scene the seat
        // is dimmed and the badge is shown. In other scenes a short stack changes nothing here. A
        // covered stack hides the badge.
        if (DataManager.instance.mMyGameInfo.players[_mSeatNo].table_chip < DataManager.instance.mMyGameInfo.bb_chip)
        {
            if (GameData.CurrentScene == TypeScene.Game)
            {
                _canvasGroup.alpha = 0.3f;
                _addInfor.SetAddInfo(TypeAddInfo.ALLIN_NO_CHIP);
            }
        }
        else
        {
            _addInfor.OffAddInfo(TypeAddInfo.ALLIN_NO_CHIP);
        }
    }
    #endregion

    #region chat, emoticon
    public void SetChatMsg(string msg)
    {
        _chatShower.InitMsg(_textChat, msg);
    }

    public void SetEmoticnos(int type)
    {
        _emoticonShower.SetEmoticons(type);
    }

    public Text GetTableChipText()
    {
        return _textMoney;
    }
    #endregion

    #region showdown
    public void SetUiForWinner(bool isOnlyOneWinner, bool isDraw = false)
    {
        _winFx.SetActive(true);
        // Marker index 9 is used for a draw and 10 for a win.
        SetBetUiOn(isDraw ? 9 : 10);
        _showdownObject.SetActive(true);
        EffectManager.Instance.StartAnimation(new AniWinnerBack(_winFx.transform, isOnlyOneWinner), TypeAnimation.ANI_CARD_SHOWDOWN);
    }
    #endregion

    public void SetStatusCam(int seatNo, bool value)
    {
        if (_mSeatNo == seatNo)
        {
            if (_spriteCam != null)
                _spriteCam.gameObject.SetActive(value);
        }
    }

    #region card
    /// <summary>
    /// 받은 카드의 위치를 반환. 
    /// </summary>
    /// <returns></returns>
    public Transform GetCardTarget()
    {
        // The first slot is returned only when exactly one card is held. An empty list, two cards,
        // or more all map to the second slot.
        if (_cards.Count == 1)
            return _cardTargetFirst;

        return _cardTargetSecond;
    }

    public void SetCardView(ViewCard newCards)
    {
        _cards.Add(newCards);
    }

    public void SetCardMyHand(HAND_INFO hands)
    {
        var card = new Card((RANK)hands.number, (CARD_SYMBOL)hands.symbol);
        // Gives a face to the most recently added card view, so it must run after SetCardView. It
        // throws on an empty list.
        _cards[_cards.Count - 1].SetCard(card);
    }

    public void SetCardForLateEnteredUser(ViewCard newCard)
    {
        _cards.Add(newCard);
        // The parent is picked after the card is added, so the first card lands in the first slot
        // and every later card in the second.
        newCard.transform.SetParent((_cards.Count == 1) ? _cardTargetFirst : _cardTargetSecond);
        newCard.transform.localScale = Vector3.one;
        newCard.transform.localPosition = Vector3.zero;
        newCard.transform.localRotation = Quaternion.identity;
    }

    public void SetCardwWithShowdown(params HAND_INFO[] hands)
    {
        if (_cards != null && hands != null)
        {
            // Only opponents' cards are revealed, and only when both card views exist. The hands
            // array needs at least two entries.
            if (_mSeatNo != DataManager.instance.mMySeatNo && _cards.Count >= 2)
            {
                _cards[0].SetCard(new Card((RANK)hands[0].number, (CARD_SYMBOL)hands[0].symbol));
                _cards[1].SetCard(new Card((RANK)hands[1].number, (CARD_SYMBOL)hands[1].symbol));
            }
        }
    }

    public void ShowdownCardOpen()
    {
        // Only seats still playing, all-in or winning (SHOWDOWN, written by DataManager just
        // before) reveal cards, and at least two cards must exist.
        if (DataManager.instance.mMyGameInfo.players[_mSeatNo].player_state == (int)PLAYER_STATE.PLAY || DataManager.instance.mMyGameInfo.players[_mSeatNo].player_state == (int)PLAYER_STATE.ALLIN || DataManager.instance.mMyGameInfo.players[_mSeatNo].player_state == (int)PLAYER_STATE.SHOWDOWN)
        {
            // The own seat returns before any reparenting, so the player's own cards keep their
            // table position.
            if (_mSeatNo == DataManager.instance.mMySeatNo)
            {
                return;
            }

            _showdownObject.SetActive(true);

            // Reparenting to the showdown anchors before the open animation. Both cards must
            // exist, or these indexes throw.
            _cards[0].transform.SetParent(_cardTarShowdownFirst);
            _cards[1].transform.SetParent(_cardTarShowdownSecond);

            _cards[0].transform.localScale = Vector3.one;
            _cards[1].transform.localScale = Vector3.one;

            if (_mSeatNo != DataManager.instance.mMySeatNo)
            {
                EffectManager.Instance.StartAnimation(new AniCardOpen(_cardTarShowdownFirst, _cardTarShowdownSecond, (_cards[0].transform), (_cards[1].transform)), TypeAnimation.ANI_CARD_SHOWDOWN);
            }
        }
    }
    #endregion

    public void ShowDownCheckAllin(int seatNo, ulong tableChip, ulong uid)
    {
        if (seatNo == DataManager.instance.mMySeatNo)
        {
            // auto rebuy logic
            ulong buyin = DataManager.instance.mMyGameInfo.players[seatNo].buyin_chip;
            // True when the account chips cover this seat's buy-in. For example, an account chip
            // total of 500 against a buy-in of 300 gives true.
            bool isTopoffChip = DataManager.instance.mMyInfo.Chip < buyin ? false : true;

            var maxbuyin = (ulong)DataDIc.GetBuyInMoney(GameData.CurrentSelectedTableStakes).StakeMax;
            // The Game scene is checked below the table's maximum buy-in. If the account can cover
            // a rebuy, the buy-in window opens unless auto rebuy is ON. If it cannot, the store
            // offer opens instead.
            if ((GameData.CurrentScene == TypeScene.Game) && (tableChip < maxbuyin))
            {
                if (isTopoffChip)
                {
                    if (GameData.IsAutoRebuy != (int)AUTO_REBUY_TYPE.ON)
                    {
                        UpdateAllinStatus();
                        Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
                    }
                }
                else
                {
                    UpdateAllinStatus();
                    Ui.ShowUi<UiWindow>(TypeUiPop.STORE_SPECIAL_OFFER);
                }
            }
            else if ((GameData.CurrentScene == TypeScene.Game) && GameData.IsAutoTopOff == (int)AUTO_REBUY_TYPE.ON)
            {
                var res = DataManager.instance.mMyInfo.Chip + tableChip;

                if (((res) < GameData.CurrentSelectedTableBuyin))
                {
                    Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
                }
            }
            else if ((GameData.CurrentScene == TypeScene.Tournament) && (tableChip < DataManager.instance.mMyGameInfo.bb_chip))
            {
                _tournamentRank = DataManager.instance.GetMyRank();

                if ( _tournamentRank < (int)TournamentResult._3RD )
                {
                    GameData.CurrentTournamentRank = (int)TournamentResult.NONE_OUT;
                    EffectManager.Instance.StartAnimation(new AniTmResult(seatNo, DataManager.instance.GetWinnerCount(), transform, _tournamentRank), TypeAnimation.ANI_CARD_SHOWDOWN);
                }
                else if (_tournamentRank >= (int)TournamentResult._3RD)
                {
                    GameData.CurrentTournamentRank = _tournamentRank;
                    EffectManager.Instance.StartAnimation(new AniTmResult(seatNo, DataManager.instance.GetWinnerCount(), transform, -1), TypeAnimation.ANI_CARD_SHOWDOWN);
                }
            }
        }
    }

    public void SetTournamentResultBoard()
    {
        if (_mSeatNo == DataManager.instance.mMySeatNo)
        {
            // The own seat is marked Champion for the animation, while the stored rank is set to
            // NONE_OUT.
            _tournamentRank = (int)TournamentResult.Champion;

            GameData.CurrentTournamentRank = (int)TournamentResult.NONE_OUT;
            EffectManager.Instance.StartAnimation(new AniTmResult(_mSeatNo, DataManager.instance.GetWinnerCount(), transform, _tournamentRank), TypeAnimation.ANI_CARD_SHOWDOWN);
        }
    }

    #region receive

    private void OnPressedBtnInvited()
    {
        if (GameData.IsStartTournament)
        {
            return;
        }

        Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_INVITATION_TO_GAME);
    }

    void OnPressedBtnUserProfile()
    {
        if (_mSeatNo != DataManager.instance.mMySeatNo)
        {
            GameData.CurrentSelectedOtherUserUid = DataManager.instance.mMyGameInfo.players[_mSeatNo].uid;
            // A uid of 0 means the seat is empty, so no target is stored.
            if (GameData.CurrentSelectedOtherUserUid == 0)
            {
                Debug.Log(DataManager.instance.mVideoChatTarget);
                return;
            }
            // This stored player becomes the target that VideoChatFacade.Listen uses for its seat
            // and uid before the camera window opens.
            DataManager.instance.mVideoChatTarget = (DataManager.instance.mMyGameInfo.players[_mSeatNo]);
            Ui.ShowUi<UiWindow>(TypeUiPop.CAM_MANAGE);
        }
    }
    #endregion
}
