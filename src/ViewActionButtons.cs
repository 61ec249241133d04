/*
 * Drives the three child action buttons of a betting table from TableManager notifications. OnNoti
 * updates shared turn flags and, outside the seat's turn, lays out preselect buttons. On the
 * seat's own BET_START it either fires an already preselected button or lays out the real actions
 * from the allowed bet states. Presses go through OnPressedBtnAction, which moves a preselection
 * or forwards an index to CommandPre, opening ViewRaise first for a raise amount. _doAction blocks
 * a second send in one turn, and Start must run before anything else because it collects the
 * buttons and registers every listener.
 */
using DG.Tweening;
using CYDARIA.Packet;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ViewActionButtons : MonoBehaviour
{
  /// <summary>
  /// Shows the joined guide text; its parent object is visible only while laying out the seat's own
  /// turn.
  /// </summary>
  [SerializeField]
  private Text _textWinsRank;
  [SerializeField]
  private CommandPre _present;
  [SerializeField]
  private ViewRaise _viewRaise;
  public AiIngame _aiIngame;
  /// <summary>
  /// Filled in Start in child order; indices 0, 1 and 2 are used as the first, second and third
  /// button everywhere below.
  /// </summary>
  private List<ActionButton> _actionBtns = new List<ActionButton>();
  private GuideText _guideText = new GuideText();
  /// <summary>
  /// Call amount last shown on the preselect row; when the owed amount differs from it,
  /// SetButtonsOnAfterOtherTurn rebuilds the row.
  /// </summary>
  private ulong _preCallChip;
  private bool _isMyTurn;
  private bool _isBigBlind;
  private bool _isAlreadyBet;
  private bool _doAction;
  /// <summary>
  /// Set when a preselected button is fired at turn start; it makes CommandPre wait 0.5 s before
  /// sending.
  /// </summary>
  private bool _isPrebutton;
  private bool _isAllinToCall;
  private bool _isAllinToRaise;
  /// <summary>
  /// Set on the seat's first own bet in a street, so only that bet checks bet_state 8 when
  /// rebuilding the preselect row.
  /// </summary>
  private bool _isPassedMyTurn;
  /// <summary>
  /// Lets OnEnable subscribe only after Start, since Start subscribes on the first enable itself.
  /// </summary>
  private bool _isStarted;
  /// <summary>
  /// Static hook pointed in Start at this instance's timeout handler; the last instance to start
  /// owns it.
  /// </summary>
  public static ViewActionButtons.DeleBeforTimeoutCheck _dOnCompleteListenerBeforTimeout;

  private void Start()
  {
    for (int index = 0; index < this.transform.childCount; ++index)
    {
      this._actionBtns.Add(this.transform.GetChild(index).GetComponent<ActionButton>());
      this._actionBtns[index].AddListener(new Action<int, bool>(this.OnPressedBtnAction));
    }
    this._viewRaise.AddListener(new Action<bool, bool>(this.RaiseViewChangeListener));
    // Buttons start hidden and appear only when a notification lays them out.
    TableManager.eNotiListener += new Action<uint, object>(this.OnNoti);
    this._isStarted = true;
    ViewActionButtons._dOnCompleteListenerBeforTimeout = new ViewActionButtons.DeleBeforTimeoutCheck(this.OnCompleteListenerBeforeTimeout);
    this.SetInitializeButton(false);
  }

  private void OnEnable()
  {
    if (this._isStarted)
      TableManager.eNotiListener += new Action<uint, object>(this.OnNoti);
  }

  private void OnDisable()
  {
    // Removing a new delegate for the same method works because delegate equality compares target
    // and method; tweens tagged with this object's id are killed as well.
    TableManager.eNotiListener -= new Action<uint, object>(this.OnNoti);
    DOTween.Kill((object) this.gameObject.GetInstanceID());
  }

  /// <summary>
  /// START_NEW_GAME and BET_FINISH are checked on their own, while BET_START, BET_NOTI, a dealt
  /// street and SHOWDOWN form one exclusive chain.
  /// </summary>
  private void OnNoti(uint key, object data)
  {
    // A new hand clears every turn flag and preselection. The big blind starts with _preCallChip
    // at the blind.
    if (key == START_NEW_GAME_NOTI.Key)
    {
      this._isBigBlind = DataManager.instance.mMySeatNo == DataManager.instance.mMyGameInfo.bb_seat_no;
      this._isMyTurn = false;
      this._isAlreadyBet = false;
      this._isPrebutton = false;
      this._isAllinToCall = false;
      this._isAllinToRaise = false;
      this.SetInitializeButton(true);
      this._guideText.ResetGuideText();
      this._doAction = false;
      this._preCallChip = 0UL;
      this._isPassedMyTurn = false;
      this.SetReleasePreObjectAll();
      if (this._isBigBlind)
        this._preCallChip = DataManager.instance.mMyGameInfo.bb_chip;
    }
    if (key == BET_FINISH_NOTI.Key)
      this.UpdateViewGuideText(string.Empty);
    if (key == BET_START_NOTI.Key)
    {
      BET_START_NOTI beTstartNoti = data as BET_START_NOTI;
      if (DataManager.instance.mMySeatNo == (int) beTstartNoti.seat_no)
      {
        this._doAction = false;
        this._isMyTurn = true;
        this.SetButtonsOnMyTurn(beTstartNoti.available_bet_states);
        // The AI's chosen index is pressed like a user press; index 2 is pressed twice so the
        // first press opens the raise view and the second confirms it.
        this._aiIngame.DoActionButton((Action<int>) (buttonIndex =>
        {
          this.OnPressedBtnAction(buttonIndex);
          if (buttonIndex != 2)
            return;
          this.OnPressedBtnAction(buttonIndex);
        }));
        // Returning here leaves _isMyTurn true until another seat's BET_START or a new street
        // clears it.
        return;
      }
      this._isMyTurn = false;
      this._doAction = false;
    }
    else if (key == BET_NOTI.Key)
    {
      BET_NOTI betNoti = data as BET_NOTI;
      // Any bet closes the raise view, whoever made it.
      if (this._viewRaise.gameObject.activeInHierarchy)
        this._viewRaise.gameObject.SetActive(false);
      if (this.DisableAllButtonOnNotInGame())
        return;
      if (DataManager.instance.mMySeatNo != (int) betNoti.seat_no)
      {
        this.SetButtonsOnAfterOtherTurn(betNoti.bet_chip, (int) betNoti.bet_state);
        return;
      }
      // After the seat's own bet its preselection is cleared and the preselect row is rebuilt for
      // the rest of the street, or every button is hidden when no chips are left.
      this.SetReleasePreObjectAll();
      if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip <= 0UL)
      {
        this.SetInitializeButton(false);
      }
      else if (!this._isPassedMyTurn)
      {
        this._isPassedMyTurn = true;
        // Only the first own bet of a street with bet_state 8 keeps CHECK active; every other own
        // bet greys the second button.
        if ((int) betNoti.bet_state == 8)
          this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY);
        else
          this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY, false);
      }
      else if (betNoti.bet_chip == 0UL)
      {
        this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY, false);
      }
      else
      {
        this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY, false);
      }
      // Storing the seat's own bet here gives the next SetButtonsOnAfterOtherTurn a baseline to
      // compare the owed amount against.
      this._preCallChip = betNoti.bet_chip;
    }
    else
    {
      if (key == DEAL_FLOP_CARD_NOTI.Key || key == DEAL_TURN_CARD_NOTI.Key || key == DEAL_RIVER_CARD_NOTI.Key)
      {
        // A new street resets every turn flag; the preselect row is rebuilt only for a seat in
        // player_state 3 that still has chips.
        if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state == 3 && DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip > 0UL)
          this.SetInitilizePreButtons();
        this._isMyTurn = false;
        this._doAction = false;
        this._preCallChip = 0UL;
        this._isPrebutton = false;
        this._isAlreadyBet = false;
        this._isPassedMyTurn = false;
        this.SetReleasePreObjectAll();
        if (!this._viewRaise.gameObject.activeInHierarchy)
          return;
        this._viewRaise.gameObject.SetActive(false);
        return;
      }
      if (key != SHOWDOWN_NOTI.Key)
        return;
      this.SetReleasePreObjectAll();
      this.SetInitializeButton(false);
      this._aiIngame.ShowdownNoti();
    }
  }

  /// <summary>
  /// Lays out the seat's real actions for this turn. num1 counts players in state 3 with no chips;
  /// when it equals the active count minus one, flag is set and raising is later disabled.
  /// </summary>
  private void SetButtonsOnMyTurn(List<int> available_bet_states)
  {
    this._guideText.ResetGuideText();
    this._isAllinToCall = false;
    this._isAllinToRaise = false;
    GAME_INFO mMyGameInfo = DataManager.instance.mMyGameInfo;
    int num1 = 0;
    int activePlayerCount = DataManager.instance.GetActivePlayerCount();
    bool flag = false;
    foreach (PLAYER_INFO player in mMyGameInfo.players)
    {
      if (player.player_state == 3 && player.table_chip <= 0UL)
        ++num1;
    }
    if (num1 == activePlayerCount - 1)
      flag = true;
    // num2 is the amount to call and num3 is twice it, each capped at the stack; e.g. call 200, in
    // 50, stack 250 gives num2 150 and num3 300, so _isAllinToRaise is set and num3 becomes 250.
    ulong num2 = mMyGameInfo.call_chip - mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip;
    ulong num3 = num2 + num2;
    if (num2 >= mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip)
    {
      this._isAllinToCall = true;
      num2 = mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip;
    }
    if (num3 >= mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip)
    {
      this._isAllinToRaise = true;
      num3 = mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip;
    }
    // A preselected button is pressed instead, so no layout or guide text is shown this turn.
    if (this.IsActivePreButton())
      return;
    for (int index = 0; index < available_bet_states.Count; ++index)
    {
      BET_STATE availableBetState = (BET_STATE) available_bet_states[index];
      // CHECK is skipped while a call is owed and CALL while none is; either one then fills the
      // second button.
      if (availableBetState != BET_STATE.BET_STATE_CHECK || mMyGameInfo.call_chip == 0UL)
      {
        if (availableBetState != BET_STATE.BET_STATE_CALL || mMyGameInfo.call_chip != 0UL)
        {
          switch (availableBetState)
          {
            case BET_STATE.BET_STATE_FOLD:
              this.SetButtonText(BtnSequence.Frist, "FOLD");
              continue;
            case BET_STATE.BET_STATE_CHECK:
            case BET_STATE.BET_STATE_CALL:
              if (num2 == 0UL)
              {
                this.SetButtonText(BtnSequence.Second, "CHECK");
                this._guideText.AppendGuideText("CHECK");
                continue;
              }
              // When calling would take the whole stack, the second button is greyed and the third
              // button shows ALLIN instead.
              if (this._isAllinToCall)
              {
                this.SetButtonText(BtnSequence.Second, "CHECK", false);
                continue;
              }
              this.SetButtonText(BtnSequence.Second, "CALL\n" + num2.ToStringActionBtns());
              this._guideText.AppendGuideText("CALL");
              continue;
            case BET_STATE.BET_STATE_BET:
            case BET_STATE.BET_STATE_RAISE:
              if (this._isAllinToCall || this._isAllinToRaise)
              {
                this.SetButtonText(BtnSequence.Third, "ALLIN");
                this._guideText.AppendGuideText("ALLIN");
              }
              else if (num2 == 0UL || !this._isAlreadyBet)
              {
                this.SetButtonText(BtnSequence.Third, "BET");
                this._guideText.AppendGuideText("BET");
              }
              else
              {
                this.SetButtonText(BtnSequence.Third, "RAISE");
                this._guideText.AppendGuideText("RAISE");
              }
              // With flag set and no all-in call, the third button is greyed as RAISE, its label
              // is dropped and the method returns before showing the guide text, so later states
              // in the list are not laid out.
              if (!flag || this._isAllinToCall)
                continue;
              this.SetButtonText(BtnSequence.Third, "RAISE", false);
              this._guideText.RemoveGuideText("RAISE");
              return;
            default:
              continue;
          }
        }
      }
    }
    this.UpdateViewGuideText(this._guideText.GetGuideText(), true);
  }

  /// <summary>
  /// Runs after another seat's bet. A positive bet in states 3, 5, 6, 7 or 8 marks that the street
  /// already has a bet. If the owed amount covers the stack, the second button is greyed and
  /// unselected. Otherwise a changed amount rebuilds the row as FOLD/CALL/CALL ANY, and the second
  /// button shows the owed amount; e.g. owed 80, stack 500, _preCallChip 0 shows "CALL" with 80.
  /// </summary>
  private void SetButtonsOnAfterOtherTurn(ulong bet_chip, int betState)
  {
    if (this.DisableAllButtonOnNotInGame())
      return;
    if (bet_chip > 0UL)
    {
      switch (betState)
      {
        case 3:
        case 5:
        case 6:
        case 7:
        case 8:
          this._isAlreadyBet = true;
          break;
      }
      ulong num = DataManager.instance.mMyGameInfo.call_chip - DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip;
      if (num >= DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip)
      {
        this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY, false);
        this.SetReleasePreObjectCallOrCheck(false);
      }
      else if (num > 0UL)
      {
        if ((long) this._preCallChip != (long) num)
        {
          this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CALL, BtnPreAction.CALL_ANY);
          this.SetReleasePreObjectCallOrCheck(false);
        }
        this.UpdatePreButtonCallOrCheck("CALL\n" + num.ToStringActionBtns(), true);
        this._preCallChip = num;
      }
    }
  }

  private void UpdateViewGuideText(string guideValue, bool isMyTurn = false)
  {
    this._textWinsRank.text = guideValue;
    this._textWinsRank.color = Color.white;
    // BET_FINISH passes the default isMyTurn, which hides the guide panel until the next turn
    // layout.
    this._textWinsRank.transform.parent.gameObject.SetActive(isMyTurn);
  }

  private void SetInitializeButton(bool active)
  {
    using (List<ActionButton>.Enumerator enumerator = this._actionBtns.GetEnumerator())
    {
      while (enumerator.MoveNext())
        enumerator.Current.SetButtonActive(active);
    }
  }

  private void SetButtonText(BtnSequence target, string msg, bool isActive = true) => this._actionBtns[(int) target].SetButtonText(msg, isActive, false, BtnPreAction.NONE);

  /// <summary>
  /// Returns true when the caller should stop. With no chips or bet_state 1 it also clears and
  /// hides every button; otherwise it returns true without changes when player_state is not 3.
  /// </summary>
  private bool DisableAllButtonOnNotInGame()
  {
    PLAYER_INFO player = DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo];
    if (player.table_chip <= 0UL || (int) player.bet_state == 1)
    {
      this.SetReleasePreObjectAll();
      this.SetInitializeButton(false);
      return true;
    }
    return (int) player.player_state != 3;
  }

  private void SetInitilizePreButtons() => this.UpdatePreButtons(BtnPreAction.FOLD, BtnPreAction.CHECK, BtnPreAction.CALL_ANY);

  private bool IsActivePreButton()
  {
    // The scan runs from the last button, so the highest preselected index wins; e.g. with buttons
    // 1 and 2 both preselected, 2 is pressed.
    for (int index = this._actionBtns.Count - 1; index >= 0; --index)
    {
      if (this._actionBtns[index].CurrentSelectedStatus)
      {
        this._isPrebutton = true;
        // A preselected fold or check/fold becomes a check (index 1) when nothing is owed.
        if (index == 0 && (this._actionBtns[index].CurrentPreAction == BtnPreAction.FOLD || this._actionBtns[index].CurrentPreAction == BtnPreAction.CHECK_FOLD))
        {
          GAME_INFO mMyGameInfo = DataManager.instance.mMyGameInfo;
          index = mMyGameInfo.call_chip == mMyGameInfo.players[DataManager.instance.mMySeatNo].current_bet_chip ? 1 : 0;
        }
        this.OnPressedBtnAction(index);
        return true;
      }
    }
    return false;
  }

  private void UpdatePreButtons(BtnPreAction btnFirst, BtnPreAction btnSecond, BtnPreAction btnThird, bool isActiveSecond = true)
  {
    string str = btnFirst.ToString();
    bool flag = true;
    // The first button becomes CHECK/FOLD only when the second is an active CHECK and either
    // game_state is at least 2 or the seat is the big blind.
    if (DataManager.instance.mMyGameInfo.game_state < 2 && !this._isBigBlind)
      flag = false;
    if (flag && btnSecond.ToString().Equals("CHECK") && isActiveSecond)
    {
      str = "CHECK\n/ FOLD";
      btnFirst = BtnPreAction.CHECK_FOLD;
    }
    this._actionBtns[0].SetButtonText(str, true, true, btnFirst);
    // The second and third buttons carry CHECK and CALL_ANY as their pre-actions whatever labels
    // they show.
    this._actionBtns[1].SetButtonText(btnSecond.ToString(), isActiveSecond, true, BtnPreAction.CHECK);
    this._actionBtns[2].SetButtonText(btnThird != BtnPreAction.CALL_ANY ? btnThird.ToString() : "CALL ANY", true, true, BtnPreAction.CALL_ANY);
  }

  private void UpdatePreButtonCallOrCheck(string msg, bool isActiveSecond) => this._actionBtns[1].SetButtonText(msg, isActiveSecond, false, BtnPreAction.NONE);

  private void SetReleasePreObjectAll()
  {
    using (List<ActionButton>.Enumerator enumerator = this._actionBtns.GetEnumerator())
    {
      while (enumerator.MoveNext())
        enumerator.Current.SetButtonPrecheck(false);
    }
  }

  private void SetReleasePreObjectCallOrCheck(bool isActiveSecond) => this._actionBtns[1].SetButtonPrecheck(isActiveSecond);

  /// <summary>
  /// Pressing a button selects only that one and clears the preselection on the others.
  /// </summary>
  private void SetPreButtonToggle(int pressedIndex)
  {
    for (int index = 0; index < this._actionBtns.Count; ++index)
      this._actionBtns[index].SetButtonPrecheck(index == pressedIndex);
  }

  private void SetPressedButtonOnMyturn(int pressedIndex)
  {
    for (int index = 0; index < this._actionBtns.Count; ++index)
      this._actionBtns[index].SetButtonActiveWithActiveObject(index == pressedIndex);
  }

  /// <summary>
  /// Outside the seat's turn a press only moves the preselection. On the turn, indices 0 and 1 send
  /// at once, while index 2 opens ViewRaise on the first press and sends its amount on the second.
  /// </summary>
  private void OnPressedBtnAction(int selectedIndex, bool isBeforeTimeOut = false)
  {
    if (!this._isMyTurn)
    {
      this.SetPreButtonToggle(selectedIndex);
    }
    else
    {
      if (!this._isMyTurn || this._doAction)
        return;
      if (this._doAction)
      {
        this.RaiseViewChangeListener(false, false);
      }
      else
      {
        if (this._isPrebutton)
          this.SetReleasePreObjectAll();
        if (selectedIndex == 0)
        {
          this._doAction = true;
          this.SetPressedButtonOnMyturn(0);
          this._viewRaise.gameObject.SetActive(false);
          // Fold skips the send delay when pressed from the timeout handler; check or call always
          // goes through the delay.
          this._present.DoAction(selectedIndex, isDirectMessage: isBeforeTimeOut, isPrecheck: this._isPrebutton);
        }
        else if (selectedIndex == 1)
        {
          this._doAction = true;
          this.SetPressedButtonOnMyturn(1);
          this._present.DoAction(selectedIndex, isPrecheck: this._isPrebutton);
          this._viewRaise.gameObject.SetActive(false);
        }
        else if (selectedIndex == 2 && !this._viewRaise.gameObject.activeInHierarchy)
        {
          if (this._isPrebutton)
          {
            this._doAction = true;
            this.SetPressedButtonOnMyturn(2);
            // A preselected third button, tagged CALL_ANY, sends index 1 so it takes the check or
            // call path.
            this._present.DoAction(selectedIndex - 1, isDirectMessage: isBeforeTimeOut, isPrecheck: this._isPrebutton);
            Debug.Log((object) " is raise : go to prebutton");
          }
          else if (this._isAllinToCall || this._isAllinToRaise)
          {
            this._doAction = true;
            this.SetPressedButtonOnMyturn(2);
            // Index 3 makes CommandPre send the whole table_chip.
            this._present.DoAction(selectedIndex + 1, isDirectMessage: isBeforeTimeOut, isPrecheck: this._isPrebutton);
            Debug.Log((object) " is allin to call ||  is allin to raise : go to all in ");
          }
          else
          {
            this._viewRaise.gameObject.SetActive(true);
            Debug.Log((object) " is raise : open raise bard ");
          }
          this._isPrebutton = false;
        }
        else
        {
          if (selectedIndex != 2 || !this._viewRaise.gameObject.activeInHierarchy)
            return;
          this._doAction = true;
          this.SetPressedButtonOnMyturn(2);
          this._viewRaise.gameObject.SetActive(false);
          // If the raise view chose all in, index 3 is sent; otherwise index 2 goes out with the
          // chosen amount.
          selectedIndex = this._viewRaise.IsAllIn ? selectedIndex + 1 : selectedIndex;
          this._present.DoAction(selectedIndex, this._viewRaise.GetRaiseMoney, isPrecheck: this._isPrebutton);
          Debug.Log((object) " is users selected ");
        }
      }
    }
  }

  /// <summary>
  /// ViewRaise reports its state here. The third button reads CONFIRM while raising and ALLIN
  /// otherwise, and it goes back to RAISE with its press released when neither applies.
  /// </summary>
  private void RaiseViewChangeListener(bool isRaise, bool isAllin)
  {
    this._actionBtns[2].SetAllInButton(isRaise, isAllin);
    this._actionBtns[2].SetButtonText(!isRaise ? "ALLIN" : "CONFIRM", true, false, BtnPreAction.NONE);
    if (isRaise || isAllin)
      return;
    this._actionBtns[2].SetButtonText("RAISE", true, false, BtnPreAction.NONE);
    this._actionBtns[2].ReleasePressedObject();
  }

  /// <summary>
  /// Reached through the static delegate before timeout. An open raise view is confirmed with a
  /// direct send; otherwise _doAction is set so any later press this turn is ignored.
  /// </summary>
  private void OnCompleteListenerBeforeTimeout()
  {
    if (this._viewRaise.gameObject.activeInHierarchy)
    {
      this.OnPressedBtnAction(2, true);
    }
    else
    {
      if (this._doAction)
        return;
      this._doAction = true;
    }
  }

  public delegate void DeleBeforTimeoutCheck();
}
