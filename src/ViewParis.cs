/*
 * Shows a tournament waiting panel. On enable it centres the panel and starts a coroutine that,
 * every frame, counts the seated players and shows how many are still missing and how long the
 * tournament has been open. Once the count reaches the maximum, the panel is moved off screen and
 * _eTournamentStart fires. The event is cleared after it fires, so each subscription runs only
 * once.
 */
using CYDARIA.Packet;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ViewParis : MonoBehaviour
{
  [SerializeField]
  private Text _textTitle;
  [SerializeField]
  private UiButton _btnClose;
  [SerializeField]
  private Text _textWaitingTime;
  [SerializeField]
  private Text _textWaitingPlayer;
  private Coroutine _corWaitTimer;
  private string TEXT_WAIT_FIRST = "MISSING ";
  private string TEXT_WAIT_SECOND = " PLAYER";
  private StringBuilder _builder = new StringBuilder();

  public static event Action _eTournamentStart;

  private void Awake()
  {
    this._btnClose.AddListener = new Action(this.OnPressedBtnClose);
  }

  private void OnEnable()
  {
    this.transform.localPosition = Vector3.zero;
    this._corWaitTimer = this.StartCoroutine(this.WaitingTimer());
    this._textTitle.text = DataManager.instance.mMyTMInfo.title;
  }

  private IEnumerator WaitingTimer()
  {
    int numPlayers = this.GetNumPlayers();
    int maxPlayers = DataManager.instance.mMyTMInfo.max_players;
    this.RefreshVIewAll(numPlayers, maxPlayers);
    // In round 2, unless the selected round is 1, the start event fires right away without waiting
    // for the seats to fill.
    if (DataManager.instance.mMyTMInfo.round == 2 && GameData.CurrentSelectedTmRound != 1)
      this.SetTournamnetSeat();
    while (numPlayers < maxPlayers)
    {
      numPlayers = this.GetNumPlayers();
      this.RefreshVIewAll(numPlayers, maxPlayers);
      yield return (object) null;
    }
    this.OnPressedBtnClose();
    this.SetTournamnetSeat();
  }

  private void SetTournamnetSeat()
  {
    if (ViewParis._eTournamentStart == null)
      return;
    ViewParis._eTournamentStart();
    // Clearing the event after invoking it means later calls do nothing until listeners subscribe
    // again.
    ViewParis._eTournamentStart = (Action) null;
  }

  public void RefreshVIewAll(int numPlayers, int maxPlayers)
  {
    // The elapsed time is the database timestamp minus the tournament creation time.
    ulong num = DataManager.instance.GetDBTimestamp() - DataManager.instance.mTMCreateTime;
    string str = Common.ConvertSecToTimeString(num, string.Empty);
    int length = maxPlayers - numPlayers;
    this._builder.Remove(0, this._builder.Length);
    // With 3 of 5 players seated, this produces "MISSING 2 PLAYER". The builder is cleared and
    // reused on each frame's refresh.
    this._builder.Append(this.TEXT_WAIT_FIRST).Append(length.ToString()).Append(this.TEXT_WAIT_SECOND);
    this._textWaitingPlayer.text = this._builder.ToString();
    this._textWaitingTime.text = str;
  }

  public int GetNumPlayers()
  {
    int num = 0;
    // Without game info, no players are counted, so the wait loop keeps going.
    if (DataManager.instance.mMyGameInfo == null)
      return 0;
    for (int index = 0; index < DataManager.instance.mMyGameInfo.players.Length; ++index)
    {
      PLAYER_INFO mPlayer = DataManager.instance.mMyGameInfo.players[index];
      // Only players whose state is neither 0 nor 1 count as seated.
      if (mPlayer.player_state != 0 && mPlayer.player_state != 1)
        ++num;
    }
    return num;
  }

  private void OnPressedBtnClose()
  {
    // Moves the panel 3000 units up instead of deactivating it, so the panel stays active and the
    // coroutine keeps running.
    this.transform.localPosition = Vector3.up * 3000f;
  }
}
