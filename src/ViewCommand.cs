/*
 * Drives the local player's three betting buttons (fold, check or call, raise) and their
 * pre-action markers, which queue an action before the player's turn. preCheck picks the mode:
 * None lets presses act at once through _present.DoAction, while the other states make presses
 * only toggle one marker. OnNoti, fed by TableManager notifications, re-arms the markers on each
 * deal, rewrites the call label when another player bets, and on the player's own BET_START runs
 * the queued action or drops to None. UpdateBtnsAndText relabels the buttons only while preCheck
 * is None.
 */
using System;
using UnityEngine;
using CYDARIA.Packet;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 유저 전용 커멘드 View.
/// </summary>
public class ViewCommand : MonoBehaviour
{
    //버튼.
    [Header ("buttons")]
    [SerializeField] private UiButton _btnFold;
    [SerializeField] private UiButton _btnCheckOrCall;
    [SerializeField] private UiButtonObjChange _btnRaise;

    //버튼 밑 설명 text.
    [Header ("text")]
    [SerializeField] private Text _textFold;
    [SerializeField] private Text _textCheckOrCall;
    [SerializeField] private Text _textRaise;

    //버튼 컨테이너의 알파값 변경 옵션.
    [Header ("canvas group")]
    private CanvasGroup _groupFirst;
    private CanvasGroup _groupSecond;
    private CanvasGroup _groupThird;

    //프리체크 버튼.
    [Header("pre action")]
    [SerializeField] private GameObject _preFold;
    [SerializeField] private GameObject _preCallOrCheck;
    [SerializeField] private GameObject _preCallAny;

    [Header("btns")]
    //레이즈버튼의 버튼들을 돌림.
    [SerializeField] private GameObject _btnGreen;
    [SerializeField] private GameObject _btnBlue;

    [Header("sprite")]
    //active/deactive가 되었을때의 버튼 이미지.
    [SerializeField] private Sprite _spriteBtnNormal;
    [SerializeField] private Sprite _spriteBtnDisable;

    //폴드 했을 경우.
    private bool _isFold;

    //프리체크중일때, 한번 누른 call 값과, 재한될 call 값이 동일하지 않으면 pre가 초기화된다.
    private ulong _preCheckCallMoney;

    //raise == on, allin == off
    //raise
    private bool isPressedBtnRaise;

    [SerializeField] private CommandPre _present;
    [SerializeField] private ViewRaise _viewRaise;

    /// <summary>
    /// Inited follows a deal with no bet to answer, Updated follows another player's bet, Next
    /// follows the player's own action, and None makes the buttons act directly.
    /// </summary>
    enum PreCheckState
    {
        None,
        Inited,
        Updated,
        Next
    }

    private PreCheckState preCheck;

    private void Awake()
    {
        // The groups come from children named btnFold, btnCall and btnRaise; renaming those
        // children makes these lookups fail with a null reference.
        _groupFirst = transform.Find("btnFold").GetComponent<CanvasGroup>();
        _groupSecond = transform.Find("btnCall").GetComponent<CanvasGroup>();
        _groupThird = transform.Find("btnRaise").GetComponent<CanvasGroup>();

        _btnFold.AddListener = OnPressedBtnFold;
        _btnRaise.AddListener = OnPressedBtnRaise;
        _btnCheckOrCall.AddListener = OnPressedBtnCheckOrCall;

        // Unsubscribing first keeps each handler attached once; OnDestroy removes them so the
        // static events stop calling into a destroyed view.
        TableManager.eUpdateViewCommand -= UpdateBtnsAndText;
        TableManager.eUpdateViewCommand += UpdateBtnsAndText;

        TableManager.eNotiListener -= OnNoti;
        TableManager.eNotiListener += OnNoti;
    }

    private void OnDestroy()
    {
        TableManager.eNotiListener -= OnNoti;
        TableManager.eUpdateViewCommand -= UpdateBtnsAndText;
    }

    #region pre check modules

    private void SetPreCheckFirst (string t) { SetFold (t);                         SetGroupAlpha (_groupFirst, true); }
    private void SetPreCheckSecond(string t) { SetPreCheckSecond (t, true); }
    /// <summary>
    /// With active false the call group is dimmed, which also blocks toggling its marker.
    /// </summary>
    private void SetPreCheckSecond(string t, bool active) { SetCheckOrCall (t); SetGroupAlpha (_groupSecond, active); }
    private void SetPreCheckThrid (string t) { SetRaise (t);                        SetGroupAlpha (_groupThird, true); }

    private void InitPreCheck()
    {
        _preCheckCallMoney = 0ul;
        Debug.Log ("InitPreCheck");
        // A queued fold survives a re-init; the other two markers are cleared.
        var foldon = _preFold.activeSelf;

        EnableAllButtons();

        ReleaseAllPreButtons();

        if (foldon) { _preFold.SetActive (true); }

        // While Inited a queued fold is reported as a check by CheckPreCheck, matching this
        // CHECK/FOLD label.
        SetPreCheckFirst ("CHECK/FOLD");
        SetPreCheckSecond ("CHECK");
        SetPreCheckThrid ("CALL ANY");

        preCheck = PreCheckState.Inited;
    }

    private void UpdatePreCheck(string call)
    {
        Debug.Log ("UpdatePreCheck");
        //이정보가 들어오기전에. 초기화한 데이터를 다른 이놈이 유지하는 것을 방지함.
        if (preCheck == PreCheckState.Updated) { return; }

        // A queued fold and call-any survive; the check/call marker is cleared because its label
        // now shows a new amount.
        var foldon = _preFold.activeSelf;
        var callanyon = _preCallAny.activeSelf;

        EnableAllButtons();

        ReleaseAllPreButtons();

        if (foldon) { _preFold.SetActive (true); }
        if (callanyon) { _preCallAny.SetActive (true); }

        SetPreCheckFirst ("FOLD");
        SetPreCheckSecond (call);
        SetPreCheckThrid ("CALL ANY");

        preCheck = PreCheckState.Updated;
    }

    private void NextPreCheck()
    {
        Debug.Log ("NextPreCheck");

        EnableAllButtons();

        ReleaseAllPreButtons();

        SetPreCheckFirst ("FOLD");
        // After acting the check/call group is dimmed until the next InitPreCheck or
        // UpdatePreCheck; fold and call-any stay available.
        SetPreCheckSecond ("CHECK", false);
        SetPreCheckThrid ("CALL ANY");

        preCheck = PreCheckState.Next;
    }

    private void SwitchPreCheck(GameObject highlight, params GameObject[] uns)
    {
        SwitchPreCheck (highlight, true, uns);
    }

    private void SwitchPreCheck(GameObject highlight, bool check, params GameObject[] uns)
    {
        // OnPressedBtnCheckOrCall passes false while the call group is dimmed, so the toggle is
        // skipped.
        if (check == false) { return; }

        //끔->켬, 꺼짐->꺼버림.
        highlight.SetActive (!highlight.activeSelf);

        // Lighting one marker turns the others off, so at most one pre-action is queued.
        if (highlight.activeSelf == true) {
            foreach (var i in uns) {
                i.SetActive (false);
            }
        }
    }

    private BET_STATE CheckPreCheck()
    {
        // Priority is fold, then check/call, then call-any; a fold queued while Inited becomes a
        // check since nothing has been bet.
        if (_preFold.activeSelf)                 { if (preCheck == PreCheckState.Inited)  { return BET_STATE.BET_STATE_CHECK; } return BET_STATE.BET_STATE_FOLD; }
        // This marker maps to check only in Inited and to call only in Updated; any other state
        // throws.
        if (_preCallOrCheck.activeSelf) {
            if (preCheck       == PreCheckState.Inited) { return BET_STATE.BET_STATE_CHECK; }
            if (preCheck       == PreCheckState.Updated){ return BET_STATE.BET_STATE_CALL; }
            throw new Exception();
        }
        if (_preCallAny.activeSelf) { return BET_STATE.BET_STATE_CALL; }
        return BET_STATE.BET_STATE_NOT_BET;
    }

    private void ActionPreCheck(BET_STATE bs)
    {
        switch (bs) {
            case BET_STATE.BET_STATE_FOLD:                      DoFold(); break;
            case BET_STATE.BET_STATE_CHECK:
            // Moving to Next after acting stops the same action from being replayed.
            case BET_STATE.BET_STATE_CALL:                      DoCheckOrCall(); NextPreCheck(); break;
            // OnNoti returns on NOT_BET before calling, so any other value throws.
            default: throw new Exception ();
        }
    }

    #endregion

    private void OnNoti (uint key, object data)
    {
        //항상 초기화.
        if (key == START_NEW_GAME_NOTI.Key) { _isFold = false; }

        //툴 안켜진 상태에서, 폴드를 했을 경우엔 아무것도 하지 않는다.
        if (_isFold == true) {
            // While folded, every notification except the new-game one re-inits the markers and
            // then dims and locks all buttons.
            InitPreCheck();
            DisableAllButtons();
            return;
        }

        //턴시작.
        if (key == BET_START_NOTI.Key)
        {
            var packet = data as BET_START_NOTI;

            //다른 사람의 데이터이면, 무쓸모.
            if (DataManager.instance.mMySeatNo != packet.seat_no) {
                return;
            }

            // A queued action runs on the player's own BET_START; with none queued preCheck drops
            // to None so presses act directly.
            var bs = CheckPreCheck();

            //프리체크가 되어 있지 않음.
            if (bs == BET_STATE.BET_STATE_NOT_BET) { preCheck = PreCheckState.None; return; }

            //프리체크 체크 되어있는 놈 진행.
            ActionPreCheck (bs);
        }
        //베팅 진행중.
        else if (key == BET_NOTI.Key)
        {
            var packet = data as BET_NOTI;

            //자기 데이터이면, 무쓸모.
            if (DataManager.instance.mMySeatNo != packet.seat_no) {
                // Only other players' bets with chips change what calling costs.
                if (packet.bet_chip > 0) {
                    // Example: call_chip 200 and current_bet_chip 50 give 150; with table_chip 100
                    // the call group is dimmed and its marker cleared, otherwise the label becomes
                    // CALL with 150 formatted by Common.ConvertCommaNumber.
                    var callMoney = DataManager.instance.mMyGameInfo.call_chip - DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip;

                    //call 금액이 보유금보다 높은 상황.
                    if (callMoney > DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip) {
                        SetGroupAlpha (_groupSecond, false);
                        _preCallOrCheck.SetActive (false);
                        // Moving Inited to Updated keeps a queued fold from being read as a check
                        // now that a bet is open.
                        if (preCheck == PreCheckState.Inited) { preCheck = PreCheckState.Updated; }
                        return;
                    }

                    if (callMoney > 0) {
                        // A stored amount that differs means the price moved, so a queued call is
                        // dropped; after a deal the stored amount is 0 and the label is updated.
                        if (_preCheckCallMoney != 0 && _preCheckCallMoney != callMoney) { _preCallOrCheck.SetActive (false); }
                        else {
                            UpdatePreCheck ("CALL\n$" + Common.ConvertCommaNumber (callMoney));
                        }
                        _preCheckCallMoney = callMoney;
                    }
                    else {
                        UpdatePreCheck ("CHECK");
                    }
                }
            }
        }
        //새로운 카드 갈린날.
        else if (key == DEAL_HAND_CARD_NOTI .Key
              || key == DEAL_FLOP_CARD_NOTI .Key
              || key == DEAL_TURN_CARD_NOTI .Key
              || key == DEAL_RIVER_CARD_NOTI.Key) {
            // Each deal re-arms the markers and resets the stored call amount.
            InitPreCheck();
        }

    }

    /// <summary>
    /// 애니 끝나고, 옵션값 갱신.
    /// </summary>
    private void UpdateBtnsAndText (BET_STATE userCommand, string value)
    {
        //프리체크 중엔 상태값 유지.
        if (preCheck != PreCheckState.None) { return; }

        switch (userCommand) {
            case BET_STATE.BET_STATE_FOLD:                      SetFold (value);                           break;
            case BET_STATE.BET_STATE_CHECK:                     SetCheckOrCall (value);                    break;
            case BET_STATE.BET_STATE_CALL:                      SetCheckOrCall (value);                    break;
            case BET_STATE.BET_STATE_RAISE: case BET_STATE.BET_STATE_BET: SetRaise       (value);                    break;
            case BET_STATE.BET_STATE_ALLIN:                     SetGroupAlpha (_groupSecond, false); SetRaise (value); break;
        }

        EnableAllButtons();

        // EnableAllButtons resets every alpha to 1, so the all-in dim must be reapplied here.
        if (userCommand == BET_STATE.BET_STATE_ALLIN) { SetGroupAlpha (_groupSecond, false); }

        // Pending markers are cleared whenever labels change in direct mode.
        ReleaseAllPreButtons();
    }

    //fold.
    private void SetFold (string value)
    {
        _textFold.text = value;
    }

    //check, call
    private void SetCheckOrCall (string value)
    {
        _textCheckOrCall.text = value;
    }

    //raise
    private void SetRaise (string value)
    {
        _textRaise.text = value;
    }

    /// <summary>
    /// Writes the same label as SetRaise.
    /// </summary>
    private void SetCallAny(string value)
    {
        _textRaise.text = value;
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //fold.
    private void DoFold()
    {
        // The flag makes later notifications keep the buttons disabled until START_NEW_GAME resets
        // it.
        _isFold = true;

        _present.DoAction (UserCommand.Fold, 0);

        DisableAllButtons();
    }

    private void OnPressedBtnFold()
    {
        // Outside direct mode a press only toggles the fold marker.
        if (preCheck != PreCheckState.None) { SwitchPreCheck (_preFold, _preCallOrCheck, _preCallAny); return; }

        DoFold();

        //레이즈 슬라이더 off.
        OffTheRaiseSlider();
    }

    //checkOrCall
    private void DoCheckOrCall ()
    {
	    _present.DoAction (UserCommand.CheckOrCall, 0);
    }

    private void OnPressedBtnCheckOrCall ()
    {
        // The marker toggles only while the call group is fully lit; dimmed groups have alpha 0.3.
        if (preCheck != PreCheckState.None) { SwitchPreCheck (_preCallOrCheck, _groupSecond.alpha == 1, _preFold, _preCallAny); return; }

        // A dimmed call group ignores direct presses as well.
        if (_groupSecond.alpha <= 0.5f) { return; }

        DoCheckOrCall ();

        // Moving to Next makes later presses toggle markers instead of acting, until a BET_START
        // with nothing queued sets None.
        NextPreCheck();

        //레이즈 슬라이더 off.
        OffTheRaiseSlider();
    }

    //raise
    private void DoRaise()
    {
        // The label decides the action: ALLIN goes all-in at once; otherwise the first press opens
        // the slider and shows CONFIRM, and the second bets the slider amount.
        if (_textRaise.text.Equals ("ALLIN"))
        {
            OffTheRaiseSlider();

            _present.DoAction (UserCommand.Allin, 0);

            NextPreCheck();
        }
        else
        {
            isPressedBtnRaise = !isPressedBtnRaise;

            //balanceValue == 0f 값이 active시 갱신되게끔 setactive전에 갱신.
            if (isPressedBtnRaise.Equals (true))
            {
                _viewRaise.gameObject.SetActive (true);
                OnRaiseChangeListener (true, false);
            }
            else
            {
                OffTheRaiseSlider();

                _present.DoAction (UserCommand.Bet, _viewRaise.GetRaiseMoney);

                NextPreCheck();
            }
        }
    }

    private void OnPressedBtnRaise()
    {
        // Outside direct mode the raise button toggles the call-any marker.
        if (preCheck != PreCheckState.None) { SwitchPreCheck (_preCallAny, _preFold, _preCallOrCheck); return; }

        DoRaise();
    }

    //raise슬라이더의 인식이 raise(true)인지 allin(false)인지.
    private void OnRaiseChangeListener(bool isGreen, bool isAllin)
    {
        _btnRaise.SetButton (isGreen, isAllin);

        // isGreen wins over isAllin; with both false the label is left as it was.
        if (isGreen == true) { _textRaise.text = "CONFIRM"; }
        else if (isAllin)   { _textRaise.text = "ALLIN"; }
    }

    private void OffTheRaiseSlider()
    {
        // Resetting the toggle makes the next raise press open the slider again.
        isPressedBtnRaise = false;

        _viewRaise.gameObject.SetActive (false);

        OnRaiseChangeListener (false, false);
    }

    //////////////////////////////////////////////////////////////////////////////////////////////////////
    //active / unactive 알파값에 의한 관리 + 인터렉티브 컨트롤.
    private void EnableAllButtons()
    {
        _groupFirst.alpha  = 1f;
        _groupSecond.alpha = 1f;
        _groupThird.alpha  = 1f;
        SetInteractableButtons (true, true, true);
    }

    private void DisableAllButtons()
    {
        _groupFirst.alpha   = 0.3f;
        _groupSecond.alpha  = 0.3f;
        _groupThird.alpha   = 0.3f;
        SetInteractableButtons (false, false, false);

        // Disabling also drops every queued pre-action.
        ReleaseAllPreButtons();
    }

    private void SetGroupAlpha (CanvasGroup group, bool isOn)
    {
        // Off means alpha 0.3, which the call-button checks treat as dimmed.
        group.alpha = isOn ? 1f : 0.3f;
    }

    private void SetInteractableButtons (bool first, bool second, bool third)
    {
        _groupFirst.interactable  = first;
        _groupSecond.interactable = second;
        _groupThird.interactable  = third;
    }

    private void ReleaseAllPreButtons()
    {
        _preFold.SetActive (false);
        _preCallOrCheck.SetActive (false);
        _preCallAny.SetActive (false);
    }
}
