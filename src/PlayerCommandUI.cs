/*
 * Drives the three action buttons of a Hold'em player panel through a small state machine and
 * hands the player's choice to the public fold, check, call and raise callbacks. Awake maps each
 * State except None to a handler, and SetState stores the new state before running that handler;
 * Init must run first to bind the buttons and sub-panels. While waiting, the three buttons act as
 * mutually exclusive toggles whose pressed flags become a reserved command; on the player's turn a
 * reserved command fires after a short coroutine delay, and otherwise clicks act directly. Every
 * action goes through _DoAction, which clears the toggles, moves to Next and sets the action flag
 * until EndTurn clears it and returns to Wait.
 */
using Holdem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCommandUI : MonoBehaviour
{
    /// <summary>
    /// Command chosen before the player's turn; UpdateReservedCommand derives it from the pressed
    /// toggle and the current state.
    /// </summary>
    public enum ReservedCommand
    {
        None,
        CheckOrFold,
        Check,
        Call,
        CallAny,
        Fold
    }
    /// <summary>
    /// None (-1) is only the starting value and has no handler in actions.
    /// </summary>
    public enum State
    {
        None = -1,
        WaitNoBet,
        MyTurnNoBet,
        WaitBet,
        MyTurnBet,
        Next,
        Wait
    }

    public Action foldAction;
    public Action checkAction;
    public Action callAction;
    public Action<int> raiseAction;

    /// <summary>
    /// Filled once in Awake; SetState looks the handler up here.
    /// </summary>
    private Dictionary<State, System.Action> actions = new Dictionary<State, System.Action>();
    private State state = State.None;

    ReservedCommand reservedCommand;

    Button btn1, btn2, btn3;
    Button emoBtn, chatBtn;

    Table table;
    EmoticonUI emoUI;

    /// <summary>
    /// press1..press3 mirror the toggle highlights, and ToggleButton keeps at most one of them set.
    /// action is set by _DoAction and cleared by EndTurn.
    /// </summary>
    bool press1, press2, press3, action;

    RaiseUI raiseUI;
    HandStrengthUI hsUI;
    EmoticonListUI emoListUI;
    ChattingUI chatUI;

    private void Awake()
    {
        actions.Add(State.WaitNoBet, OnSetState_WaitNoBet);
        actions.Add(State.MyTurnNoBet, OnSetState_MyTurnNoBet);
        actions.Add(State.WaitBet, OnSetState_WaitBet);
        actions.Add(State.MyTurnBet, OnSetState_MyTurnBet);
        actions.Add(State.Next, OnSetState_Next);
        actions.Add(State.Wait, OnSetState_Wait);
    }

    /// <summary>
    /// White at 30% alpha, used for the labels of disabled buttons.
    /// </summary>
    Color GetDisableColor()
    {
        Color c = Color.white;
        c.a = 0.3f;
        return c;
    }

    void SetText(Button target, string childName, string dest)
    {
        SetText(target, childName, dest, Color.white);
    }

    /// <summary>
    /// childName is a path under the button, so nested children such as "2Line_text_on/Text" work.
    /// </summary>
    void SetText(Button target, string childName, string dest, Color c)
    {
        var t = target.transform.Find(childName).GetComponent<Text>();
        t.text = dest;
        t.color = c;
    }

    /// <summary>
    /// Hides the btn_b and btn_g overlays that the raise panel uses. It also ties btn_n's
    /// visibility and the button's interactable flag to normal, so a disabled button ignores
    /// clicks.
    /// </summary>
    void SetNormalButton(Button target, bool normal)
    {
        target.transform.Find("btn_b").gameObject.SetActive(false);
        target.transform.Find("btn_g").gameObject.SetActive(false);
        target.transform.Find("btn_n").gameObject.SetActive(normal);
        if (!normal)
            target.interactable = false;
        else
            target.interactable = true;
    }

    void DisableButtonHighlight(Button target)
    {
        target.transform.Find("Btn_high_d_on").gameObject.SetActive(false);
        target.transform.Find("Btn_high_d_off").gameObject.SetActive(false);
        target.transform.Find("btn_high_s").gameObject.SetActive(false);
        target.transform.Find("btn_high_d").gameObject.SetActive(false);
    }

    /// <summary>
    /// red selects the Btn_high_d_on/off pair, which UpdateToggleButtons also uses for btn1;
    /// otherwise it selects the btn_high_s/btn_high_d pair used for btn2 and btn3. press shows the
    /// on image and hides the off one.
    /// </summary>
    void InitButtonHighlight(Button target, bool red, bool press)
    {
        if (red)
        {
            target.transform.Find("Btn_high_d_on").gameObject.SetActive(press);
            target.transform.Find("Btn_high_d_off").gameObject.SetActive(!press);
        }
        else
        {
            target.transform.Find("btn_high_s").gameObject.SetActive(press);
            target.transform.Find("btn_high_d").gameObject.SetActive(!press);
        }
    }

    /// <summary>
    /// m true switches to the two-line layout that SetCall uses to show the amount under its label.
    /// </summary>
    void InitMultilineText(Button target, bool m)
    {
        target.transform.Find("1Line_text").gameObject.SetActive(!m);
        target.transform.Find("2Line_text_on").gameObject.SetActive(m);
    }

    void SetCheckFold(Button target, bool press)
    {
        SetNormalButton(target, true);
        SetText(target, "1Line_text", "Check / Fold");                
        InitButtonHighlight(target, true, press);
    }

    void SetFold(Button target, bool press)
    {
        SetNormalButton(target, true);
        SetText(target, "1Line_text", "Fold");
        InitButtonHighlight(target, true, press);
    }

    void SetDFold(Button target)
    {
        SetNormalButton(target, false);
        SetText(target, "1Line_text", "Fold", GetDisableColor());
        DisableButtonHighlight(target);
    }

    void SetCheck(Button target, bool press)
    {
        SetNormalButton(target, true);
        InitMultilineText(target, false);
        SetText(target, "1Line_text", "Check");
        InitButtonHighlight(target, false, press);
    }

    void SetDCheck(Button target)
    {
        SetNormalButton(target, false);
        InitMultilineText(target, false);
        SetText(target, "1Line_text", "Check", GetDisableColor());
        DisableButtonHighlight(target);
    }

    void SetCall(Button target, bool press)
    {
        SetNormalButton(target, true);
        // The amount comes from the table entry at index 0 and the current pot.
        int call = table[0].getAmountToCall(table.getPot());
        InitMultilineText(target, true);        
        SetText(target, "2Line_text_on/Text", "Call");
        SetText(target, "2Line_text_on/Number", MoneyFormatter.ToString(call));        
        InitButtonHighlight(target, false, press);
    }

    void SetCallAny(Button target, bool press)
    {
        SetNormalButton(target, true);
        SetText(target, "1Line_text", "Call Any");
        InitButtonHighlight(target, false, press);
    }

    void SetBet(Button target)
    {
        SetNormalButton(target, true);
        SetText(target, "1Line_text", "Bet");
        InitButtonHighlight(target, false, false);
    }

    void SetRaise(Button target)
    {
        SetNormalButton(target, true);
        SetText(target, "1Line_text", "Raise");
        InitButtonHighlight(target, false, false);
    }

    void SetDRaise(Button target)
    {
        SetNormalButton(target, false);
        SetText(target, "1Line_text", "Raise", GetDisableColor());
        DisableButtonHighlight(target);
    }

    void SwitchConfirm(Button target)
    {
        target.transform.Find("btn_b").gameObject.SetActive(false);
        target.transform.Find("btn_n").gameObject.SetActive(false);
        target.transform.Find("btn_g").gameObject.SetActive(true);
        SetText(target, "1Line_text", "Confirm");
        DisableButtonHighlight(target);
    }

    void SwitchAllIn(Button target)
    {
        target.transform.Find("btn_b").gameObject.SetActive(true);
        target.transform.Find("btn_n").gameObject.SetActive(false);
        target.transform.Find("btn_g").gameObject.SetActive(false);
        SetText(target, "1Line_text", "All-In");
        DisableButtonHighlight(target);
    }

    /// <summary>
    /// Returns a fresh array in btn1..btn3 order, so changing it does not touch the flags.
    /// </summary>
    public bool[] GetPressState()
    {
        return new bool[] { press1, press2, press3 };
    }

    /// <summary>
    /// Clears the reservation and all flags, then redraws only the highlight images; the state is
    /// left unchanged.
    /// </summary>
    void ResetToggleButtons()
    {
        reservedCommand = ReservedCommand.None;
        press1 = false;
        press2 = false;
        press3 = false;

        UpdateToggleButtons();
    }

    /// <summary>
    /// Skipped while action is set, so after the player acts the buttons keep the look Next gave
    /// them until EndTurn. The press flags are passed through, so a reservation stays highlighted.
    /// </summary>
    void OnSetState_WaitNoBet()
    {
        if (action)
            return;

        SetCheckFold(btn1, press1);
        SetCheck(btn2, press2);
        SetCallAny(btn3, press3);
    }

    /// <summary>
    /// A reservation made while waiting runs instead of the turn buttons being drawn; otherwise
    /// Fold, Check and Bet are drawn unpressed.
    /// </summary>
    void OnSetState_MyTurnNoBet()
    {
        if (reservedCommand != ReservedCommand.None)
        {
            DoReservedCommand();
            return;
        }

        SetFold(btn1, false);
        SetCheck(btn2, false);
        SetBet(btn3);        
    }

    void OnSetState_WaitBet()
    {
        if (action)
            return;

        // A Check or Call reservation is held on press2, and entering WaitBet drops it. A Check
        // chosen before a bet, or a Call chosen in an earlier WaitBet, is therefore not carried
        // forward; Fold and CallAny stay.
        if (reservedCommand == ReservedCommand.Check || reservedCommand == ReservedCommand.Call)
        {
            if (press2)
                ResetToggleButtons();
        }  

        SetFold(btn1, press1);
        SetCall(btn2, press2);
        SetCallAny(btn3, press3);
    }

    void OnSetState_MyTurnBet()
    {
        if (reservedCommand != ReservedCommand.None)
        {
            DoReservedCommand();
            return;
        }

        SetFold(btn1, false);
        SetCall(btn2, false);
        SetRaise(btn3);
    }

    /// <summary>
    /// Drawn by _DoAction right after an action; OnClickBtn1 and OnClickBtn3 ignore clicks in Next
    /// even though their buttons look active.
    /// </summary>
    void OnSetState_Next()
    {
        SetFold(btn1, false);
        SetDCheck(btn2);        
        SetCallAny(btn3, false);
    }

    void OnSetState_Wait()
    {
        SetDFold(btn1);
        SetDCheck(btn2);
        SetDRaise(btn3);
    }

    /// <summary>
    /// Reads state before DoAction moves it to Next, so the turn state decides: fold when facing a
    /// bet, check otherwise.
    /// </summary>
    void DoCheckOrFold()
    {
        if (state == State.MyTurnBet)
            DoAction(foldAction);
        else
            DoAction(checkAction);
    }

    void DoCheckOrCall()
    {
        if (state == State.MyTurnBet)
            DoAction(callAction);
        else
            DoAction(checkAction);
    }

    /// <summary>
    /// Waits 0.1 s before acting. The reservation stays set during the delay, so the click handlers
    /// return early on the turn and cannot act a second time. None falls to the default case and
    /// throws.
    /// </summary>
    IEnumerator CoroutineDoReservedCommand(ReservedCommand rc)
    {
        yield return new WaitForSeconds(0.1f);

        switch (rc)
        {
            case ReservedCommand.Fold:
                DoAction(foldAction);
                break;
            case ReservedCommand.CheckOrFold:
                DoCheckOrFold();
                break;
            case ReservedCommand.Check:
                DoAction(checkAction);
                break;
            case ReservedCommand.Call:
                DoAction(callAction);
                break;
            case ReservedCommand.CallAny:
                DoCheckOrCall();
                break;
            default:
                throw new Exception();
        }
    }

    /// <summary>
    /// The current value is copied into the coroutine, so later changes to reservedCommand during
    /// the delay do not change which command runs.
    /// </summary>
    void DoReservedCommand()
    {
        if (reservedCommand == ReservedCommand.None)
            throw new Exception();

        StartCoroutine(CoroutineDoReservedCommand(reservedCommand));
    }

    /// <summary>
    /// Order matters: the toggles are cleared before Next is drawn, and action is set last so that
    /// later WaitNoBet or WaitBet states leave the buttons alone until EndTurn.
    /// </summary>
    void _DoAction()
    {
        ResetToggleButtons();
        SetState(State.Next);
        action = true;
    }

    /// <summary>
    /// The UI is reset before the null check, so a null callback still leaves the panel in Next.
    /// The raise panel and btn3's overlays are hidden after the callback runs.
    /// </summary>
    void DoAction(Action a)
    {
        _DoAction();

        if (a == null)
            throw new Exception();

        a();
        HideRaiseUI();
    }

    /// <summary>
    /// Used for raises. The caller has already evaluated param; in OnClickBtn3 it comes from
    /// HideRaiseUI, which also closed the panel.
    /// </summary>
    void DoAction(Action<int> a, int param)
    {
        _DoAction();

        if (a == null)
            throw new Exception();

        a(param);
    }

    /// <summary>
    /// Reuses an existing Button and adds the click listener only when the component had to be
    /// added, so a Button already on the object keeps just its own listeners.
    /// </summary>
    void InitButton(ref Button dest, Transform root, string btnName, UnityEngine.Events.UnityAction action)
    {
        var p = root.Find(btnName);

        dest = p.gameObject.GetComponent<Button>();
        if (dest == null)
        {
            dest = p.gameObject.AddComponent<Button>();
            dest.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// Returns the component already on root if there is one; otherwise it adds a new one.
    /// </summary>
    void InitSubUI<T>(ref T t, Transform root) where T : Component
    {
        var ui = root.GetComponent<T>();
        if (ui != null)
        {
            t = ui;
            return;
        }

        t = root.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// After disable is set, SetState and EndTurn return immediately, until Init starts the next
    /// hand.
    /// </summary>
    public void SetDisable()
    {
        HideRaiseUI();
        SetState(State.Wait);        
        disable = true;
    }

    /// <summary>
    /// Must run before any SetState, because every state handler draws on btn1..btn3. The main
    /// buttons are looked up under root, and emoticon, chat and the sub-panels under root's parent.
    /// Clearing disable re-enables SetState and EndTurn.
    /// </summary>
    public void Init(Transform root, Table t, EmoticonUI ui)
    {
        table = t;
        emoUI = ui;
        disable = false;

        InitButton(ref btn1, root, "Btn_01", OnClickBtn1);
        InitButton(ref btn2, root, "Btn_02", OnClickBtn2);
        InitButton(ref btn3, root, "Btn_03", OnClickBtn3);
        InitButton(ref emoBtn, root.parent, "Bg_Minipop/Ic_emoticon", OnClickEmoticon);
        InitButton(ref chatBtn, root.parent, "Bg_Minipop/Chat", OnClickChat);
                
        InitSubUI(ref raiseUI, root.parent.Find("bg_raise"));
        InitSubUI(ref hsUI, root.parent.Find("Hand Strength"));
        InitSubUI(ref emoListUI, root.parent.Find("bg_minipop_emoticon"));
        InitSubUI(ref chatUI, root.parent.Find("bg_minipop_chat"));
    }

    /// <summary>
    /// Refreshes the hand strength display, then clears action before the reset and the Wait state,
    /// so the next wait state redraws the buttons.
    /// </summary>
    public void EndTurn()
    {
        if (disable)
            return;

        hsUI.Do(table);
        action = false;
        ResetToggleButtons();
        SetState(State.Wait);
    }

    void OpenRaiseUI()
    {
        SwitchConfirm(btn3);
    }

    void UpdateToggleButtons()
    {        
        UpdateToggleButton(btn1, "Btn_high_d_on", "Btn_high_d_off", press1);
        UpdateToggleButton(btn2, "btn_high_s", "btn_high_d", press2);
        UpdateToggleButton(btn3, "btn_high_s", "btn_high_d", press3);
    }

    /// <summary>
    /// Example: press1 in WaitNoBet gives CheckOrFold and in WaitBet gives Fold; press2 gives Check
    /// or Call the same way; press3 always gives CallAny.
    /// </summary>
    void UpdateReservedCommand()
    {
        reservedCommand = ReservedCommand.None;

        if (press1)
        {
            if (state == State.WaitNoBet)
                reservedCommand = ReservedCommand.CheckOrFold;
            else
                reservedCommand = ReservedCommand.Fold;            
        }
        else if (press2)
        {
            if (state == State.WaitNoBet)
                reservedCommand = ReservedCommand.Check;
            else
                reservedCommand = ReservedCommand.Call;        
        }
        else if (press3)
        {
            reservedCommand = ReservedCommand.CallAny;
        }
    }

    /// <summary>
    /// press is one of the three fields passed by ref. Its new value is taken before all flags are
    /// cleared, so pressing a set toggle turns it off and pressing another moves the selection.
    /// Example: press2 set and btn2 clicked gives v false, all flags false, and reservation None.
    /// </summary>
    void ToggleButton(ref bool press)
    {
        bool v = !press;

        press1 = false;
        press2 = false;
        press3 = false;
        press = v;

        UpdateToggleButtons();
        UpdateReservedCommand();
    }

    void UpdateToggleButton(Button target, string on, string off, bool press)
    {
        target.transform.Find(on).gameObject.SetActive(press);
        target.transform.Find(off).gameObject.SetActive(!press);
    }

    void OnClickChat()
    {
        chatUI.Show();
    }

    void OnClickEmoticon()
    {
        emoListUI.Show(emoUI);
    }

    /// <summary>
    /// In the wait states a click only toggles the reservation; on the turn it folds at once unless
    /// a reserved command is pending.
    /// </summary>
    void OnClickBtn1()    
    {
        if (state == State.Wait || state == State.Next)
            return;

        if (state == State.WaitBet || state == State.WaitNoBet)
        {
            ToggleButton(ref press1);
            return;
        }

        if (state == State.MyTurnBet || state == State.MyTurnNoBet)
        {
            if (reservedCommand != ReservedCommand.None)
                return;

            DoAction(foldAction);
        }
        else
        {
            throw new Exception();
        }
    }

    /// <summary>
    /// On the turn this calls when facing a bet and checks otherwise, again unless a reservation is
    /// pending.
    /// </summary>
    void OnClickBtn2()
    {
        if (state == State.Wait)
            return;

        if (state == State.WaitBet || state == State.WaitNoBet)
        {
            ToggleButton(ref press2);
            return;
        }

        if (state == State.MyTurnBet)
        {
            if (reservedCommand != ReservedCommand.None)
                return;

            DoAction(callAction);
        }
        else if (state == State.MyTurnNoBet)
        {
            if (reservedCommand != ReservedCommand.None)
                return;

            DoAction(checkAction);
        }
        else
        {
            throw new Exception();
        }
    }

    /// <summary>
    /// Returns the amount RaiseUI last held, which OnClickBtn3 passes to raiseAction.
    /// </summary>
    int HideRaiseUI()
    {
        btn3.transform.Find("btn_g").gameObject.SetActive(false);
        btn3.transform.Find("btn_b").gameObject.SetActive(false);

        return raiseUI.Hide();
    }

    void OnClickBtn3()
    {
        if (state == State.Wait || state == State.Next)
            return;

        if (state == State.WaitBet || state == State.WaitNoBet)
        {
            ToggleButton(ref press3);
            return;
        }

        if (state == State.MyTurnBet || state == State.MyTurnNoBet)
        {
            if (reservedCommand != ReservedCommand.None)
                return;

            // The first click opens the raise panel with btn_g off and btn_b on. RaiseUI keeps
            // these overlays and btn3's label to switch between Raise and All-In. A click while
            // the panel is open hides it and sends its amount.
            if (!raiseUI.gameObject.activeInHierarchy)
            {
                GameObject[] cmd = new GameObject[]
                {
                    btn3.transform.Find("btn_g").gameObject,
                    btn3.transform.Find("btn_b").gameObject
                };

                cmd[0].SetActive(false);
                cmd[1].SetActive(true);

                raiseUI.Show(table, cmd, btn3.transform.Find("1Line_text").GetComponent<Text>());
            }
            else
            {
                DoAction(raiseAction, HideRaiseUI());
            }
        }
        else
        {
            throw new Exception();
        }
    }

    bool disable;

    /// <summary>
    /// state is assigned before the handler runs, so the handlers and the reserved-command code see
    /// the new value. Passing None throws KeyNotFoundException because actions has no entry for it.
    /// </summary>
    public void SetState(State s)
    {
        if (disable)
            return;

        Debug.Log(state.ToString() + " -> " + s.ToString());        
        state = s;
        actions[s]();
    }
}
