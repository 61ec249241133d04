/*
 * Drives the lobby time bonus button. On enable it requests bonus info. Each info response first
 * makes the button inert; if a time bonus or mega bonus is ready, it shows the ready sprite and
 * text and makes the button clickable again. Otherwise it runs a countdown through DateChecker and
 * requests info again once the four-hour window has passed. After the chips are collected,
 * TimeBonusPre's event resets the button and requests info, so the cycle repeats. Pressing the
 * button opens the daily time bonus window.
 */
using CYDARIA.Packet;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ViewTimeBonusTimer : MonoBehaviour, IReceive
{
  [SerializeField]
  private UiButton _btnSelf;
  [SerializeField]
  private Text _textTimeBonus;
  [SerializeField]
  private CanvasGroup _canvasGroup;
  [SerializeField]
  private GameObject _completSprite;
  private DateChecker _dateChecker;
  private Timer _limitTimer;
  private const string TEXT_COMPLETE_TIME_BONUS = "Collect Free Chips!";
  private const string TEXT_COMPLETE_MEGA_BONUS = "Collect Mega Bonus!";
  private const string TEXT_DOING_TIME_BONUS = " chips in ";
  private const string TEXT_DOING_MEGA_BONUS = "Mega Bonus in ";
  private Coroutine _corTimeText;
  private StringBuilder _builderTimer = new StringBuilder();

  private void Awake()
  {
    this._dateChecker = this.GetComponent<DateChecker>();
    this._btnSelf.AddListener = new Action(this.OnPressedBtnTimeBonus);
  }

  private void OnEnable()
  {
    ServerManager.instance._eReceiveResData += new Action<TypeProtocol>(this.OnReceive);
    TimeBonusPre.eOnCompletGetChips += new Action(this.OnCompletListenerGetChips);
    ServerManager.instance.GET_TIME_BONUS_INFO_REQ();
  }

  private void OnDisable()
  {
    ServerManager.instance._eReceiveResData -= new Action<TypeProtocol>(this.OnReceive);
    TimeBonusPre.eOnCompletGetChips -= new Action(this.OnCompletListenerGetChips);
  }

  public void OnReceive(TypeProtocol receiveType)
  {
    if (!receiveType.Equals((object) TypeProtocol.BONUS_TIME_INFO_RES))
      return;
    // The button stays unclickable unless a bonus turns out to be ready below.
    this._canvasGroup.interactable = false;
    this._canvasGroup.blocksRaycasts = false;
    Debug.Log((object) ("@@ time bonus index : " + (object) DataManager.instance.mTimeBonus.time_bonus_index + " // is time bonus : " + (object) DataManager.instance.mTimeBonus.is_time_bonus + " // is mega bonus : " + (object) DataManager.instance.mTimeBonus.is_mega_bonus));
    // The time bonus is checked first, so if both flags are 1 the free chips text is shown.
    if (DataManager.instance.mTimeBonus.is_time_bonus == 1)
    {
      this.SetCompletedUi("Collect Free Chips!");
    }
    else if (DataManager.instance.mTimeBonus.is_mega_bonus == 1)
      this.SetCompletedUi("Collect Mega Bonus!");
    else
    {
      // 14400 seconds is four hours. With last_time_bonus 1000, nextTime is 15400.
      ulong nextTime = DataManager.instance.mTimeBonus.last_time_bonus + 14400UL;
      this._dateChecker.SetDateCheckerWithInterval(DataManager.instance.mTimeBonus.last_time_bonus, 4f, (Action<ulong>) (leftTime =>
      {
        // Below index 4 the text counts down to the next chip bonus. At 4 or more it counts down
        // to the mega bonus.
        if (DataManager.instance.mTimeBonus.time_bonus_index < 4)
          this._textTimeBonus.text = MoneyFormatter.ToString((double) DataManager.instance.mTimeBonus.chip) + " chips in " + Common.ConvertSecToTimeString(leftTime, string.Empty);
        else
          this._textTimeBonus.text = "Mega Bonus in " + Common.ConvertSecToTimeString(leftTime, string.Empty);
        // The comparison is strict, so the refresh happens only once the timestamp is past
        // nextTime, for example at 15401.
        if (DataManager.instance.GetDBTimestamp() <= nextTime)
          return;
        this._dateChecker.StopTimer();
        // The new info response comes back through OnReceive and chooses the display again.
        ServerManager.instance.GET_TIME_BONUS_INFO_REQ();
      }));
    }
  }

  private void SetCompletedUi(string completedValue)
  {
    this._completSprite.SetActive(true);
    this._textTimeBonus.text = completedValue;
    this._canvasGroup.interactable = true;
    this._canvasGroup.blocksRaycasts = true;
  }

  private void OnCompletListenerGetChips()
  {
    // Runs when TimeBonusPre starts crediting chips. It clears the ready state until the new info
    // response arrives.
    this._completSprite.SetActive(false);
    this._canvasGroup.interactable = false;
    this._canvasGroup.blocksRaycasts = false;
    ServerManager.instance.GET_TIME_BONUS_INFO_REQ();
  }

  private void OnPressedBtnTimeBonus()
  {
    Ui.ShowUi<UiWindow>(TypeUiPop.DAILY_TIME_BONUS, (string) null, (Action) null);
  }
}
