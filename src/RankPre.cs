/*
 * Drives the daily ranking popup: it picks a day offset, requests that day's ranking from the
 * server and, when the response arrives, fills the time label, the arrow buttons and the child
 * ViewRank. OnEnable subscribes to server responses and OnDisable unsubscribes, so both response
 * kinds are handled only while the popup is open. The arrow buttons move the offset between six
 * days back and today and re-request, and a claim response resets to today and reloads. Closing
 * plays the chip-gain animation once if a claimed amount is recorded in ClaimChips.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class RankPre : UiWindow, IReceive
{

    [Header("TIme text")]
    [SerializeField] private Text            _textTime        = null;
    [SerializeField] private Text            _textStart       = null;
    [SerializeField] private Text            _textTimePredate = null;

    [Header("Etc")]
    [SerializeField] private ViewRank        _view            = null;
    [SerializeField] private UiButton        _btnPre          = null;
    [SerializeField] private UiButton        _btnNext         = null;
    [SerializeField] private UiButton        _btnClose        = null;
    [SerializeField] private UiButton        _btnReload       = null;
    [SerializeField] private UiAnimator      _animatorTime    = null;

    private CanvasGroup _groupBtnPre;
    private CanvasGroup _groupBtnNext;

    /// <summary>
    /// Day offset relative to today: 0 is today and negative values are past days. The arrow
    /// buttons keep it within DATE_PRE_LAST..DATE_CUR, which is seven days.
    /// </summary>
    private int _reqDate;
    private const int DATE_CUR      = 0;
    private const int DATE_PRE_LAST = -6;

    private LoadIndicator _loader;

    private string _formatStartOn = "{0}m";
    private string _formatEndin   = "{0}h {1}m";

    /// <summary>
    /// Set by SetDateTime and passed to ViewRank. _isRankNow is left unchanged when a past day is
    /// shown, so a reload on a past day sends the last value computed for today.
    /// </summary>
    private bool _isToday   = true;
    private bool _isRankNow = true;

    // ########################################################################
    // 초기화.
    // ########################################################################

    private void Awake()
    {

        _loader = new LoadIndicator();

        _btnPre.AddListener    = OnPressedBtnPre   ;
        _btnNext.AddListener   = OnPressedBtnNext  ;
        _btnClose.AddListener  = OnPressedBtnClose ;
        _btnReload.AddListener = OnPressedBtnReload;
        _groupBtnPre  = _btnPre .transform.GetComponent<CanvasGroup>();
        _groupBtnNext = _btnNext.transform.GetComponent<CanvasGroup>();
    }

    // ########################################################################
    // 활성화.
    // ########################################################################

    private void OnEnable()
    {

        _reqDate = DATE_CUR;

        // When a prize is waiting, open on the day it belongs to. For example, a current uid of
        // 105 and a prize uid of 104 give 105 - 104 = 1, which is negated to -1, meaning
        // yesterday.
        if (DataManager.instance.mRankDaily.HasThrPrize())
        {
            _reqDate = (int)(DataManager.instance.mRankDaily.GetDailyRankUid - DataManager.instance.mRankDaily.GetPrize._prize_daily_ranking_uid);
            _reqDate *= -1;
        }

        // The loader receives the wait, ranking and finished panels along with a failure callback
        // that hides the popup.
        _loader.LoadStart(OnLoadFaild, transform.Find("bg_popup/rankWait").gameObject, transform.Find("bg_popup/ranking").gameObject, transform.Find("bg_popup/rankFinished").gameObject);
        // The handler must be subscribed before the request is sent so the response cannot be
        // missed.
        ServerManager.instance._eReceiveResData += OnReceive;
        ServerManager.instance.GET_DAILY_RANKING_REQ(_reqDate, true);
    }

    // ########################################################################
    // 비활성화.
    // ########################################################################

    private void OnDisable()
    {

        ServerManager.instance._eReceiveResData -= OnReceive;
    }

    // ########################################################################
    // 상속.
    // ########################################################################

    private void OnLoadFaild()
    {

        Hide();
    }

    // ########################################################################
    // 랭킹 데이터 갱신.
    // ########################################################################

    private void InitRankTable()
    {

        // SetDateTime must run first, because it sets _isToday and _isRankNow, and the view
        // refresh below reads both.
        SetDateTime();
        SetButtonActive();
        _view.RefreshViewAll(_isRankNow, _isToday);
    }

    // ########################################################################
    // 통신.
    // ########################################################################

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.DAILY_RANK_RES))
        {
            InitRankTable();
            // The loader is completed only after the table has been filled.
            _loader.LoadCompleted();
        }
        else if (receiveType.Equals(TypeProtocol.DAILY_RANK_CLAIM_RES))
        {
            // After a prize is claimed, the view returns to today and fetches fresh data.
            _reqDate = 0;
            OnPressedBtnReload();
        }
    }

    // ########################################################################
    // 랭킹 시간 갱신.
    // ########################################################################

    private void SetDateTime()
    {

        DateTime now = DateTime.Now;

        // For a past day, only its date is shown. For example, an offset of -2 shows the calendar
        // date two days ago as yyyy/M/dd, and the countdown animation is stopped.
        if (_reqDate != 0)
        {
            _isToday = false;
            now = now.AddDays(_reqDate);
            UpdateTimeText(now.ToString("yyyy/M/dd", CultureInfo.InvariantCulture), false, true);
            _animatorTime.StopAnimation();
            return;
        }
        else
        {
            _isToday = true;
            _animatorTime.StartAnimation();
        }

        // Once the server time has reached end_datetime, the time left until the next ranking (end
        // plus 3600 seconds) is only logged.
        if (DataManager.instance.GetDBTimestamp() >= DataManager.instance.mRankDaily.GetRankInforOther.end_datetime)
        {

            ulong waitTime = DataManager.instance.mRankDaily.GetRankInforOther.end_datetime + 3600ul - DataManager.instance.GetDBTimestamp();
            Debug.Log(" wait rank -  " + Common.ConvertSecToTimeString(waitTime));
        }

        // While the ranking is running, the remaining seconds are formatted by
        // Common.ConvertSecToTimeString and split on ':'. The first two fields fill "{0}h {1}m"
        // under "End in".
        if (DataManager.instance.mRankDaily.GetRankInforOther.end_datetime > DataManager.instance.GetDBTimestamp())
        {
            _isRankNow = true;
            string[] splitedTime = Common.ConvertSecToTimeString(DataManager.instance.mRankDaily.GetRankInforOther.end_datetime - DataManager.instance.GetDBTimestamp()).Split(':');
            UpdateTimeText(string.Format(_formatEndin, splitedTime[0], splitedTime[1]));
        }
        else
        {
            _isRankNow = false;
            // Between rankings, the countdown runs to end_datetime + 3600, and only the second ':'
            // field is shown, as "{0}m" under "Start on".
            ulong timeWait = DataManager.instance.mRankDaily.GetRankInforOther.end_datetime + 3600ul;
            string[] splitedTime = Common.ConvertSecToTimeString(timeWait - DataManager.instance.GetDBTimestamp()).Split(':');
            UpdateTimeText(string.Format(_formatStartOn, splitedTime[1]), false);
        }
    }

    /// <summary>
    /// Shows either the label-and-time pair or the single past-date label, never both. isRankOn
    /// only chooses between "End in" and "Start on".
    /// </summary>
    private void UpdateTimeText(string time, bool isRankOn = true, bool isPreDate = false)
    {
        if (!isPreDate)
        {
            _textStart.text = isRankOn ? "End in" : "Start on";
            _textTime.text  = time;
        }
        else
            _textTimePredate.text = time;

        _textStart.gameObject       .SetActive(!isPreDate);
        _textTime .gameObject       .SetActive(!isPreDate);
        _textTimePredate.gameObject .SetActive(isPreDate);
    }

    // ########################################################################
    // 버튼 갱신.
    // ########################################################################

    private void SetButtonActive()
    {

        // Pre stays enabled while an earlier day exists, and Next while the view is before today.
        // For example, at -6 Pre is disabled and Next is enabled, and at 0 the reverse holds.
        SetButtonStatus(_reqDate > DATE_PRE_LAST, _reqDate < DATE_CUR);
        // A pending prize locks navigation on the prize day, overriding the statuses set above.
        if (DataManager.instance.mRankDaily.HasThrPrize())
        {
            SetButtonStatus(false, false);
        }
        _btnReload.gameObject.SetActive(_reqDate == DATE_CUR);
    }

    /// <summary>
    /// A disabled button is dimmed to 30% alpha and also stops receiving raycasts and input, so it
    /// cannot be pressed.
    /// </summary>
    private void SetButtonStatus(bool isPreBtn, bool isNextBtn)
    {

        _groupBtnPre.alpha = isPreBtn ? 1f : 0.3f;
        _groupBtnPre.blocksRaycasts = isPreBtn;
        _groupBtnPre.interactable = isPreBtn;

        _groupBtnNext.alpha = isNextBtn ? 1f : 0.3f;
        _groupBtnNext.blocksRaycasts = isNextBtn;
        _groupBtnNext.interactable = isNextBtn;
    }

    // ########################################################################
    // 이벤트.
    // ########################################################################

    private void OnPressedBtnReload()
    {
        // The sub-views that were turned on are cleared before the new request, so stale rows do
        // not show while loading.
        _view.DisableObject();
        ServerManager.instance.GET_DAILY_RANKING_REQ(_reqDate, _isRankNow);
        _loader.ReLoad();
    }

    private void OnPressedBtnNext()
    {

        // This check repeats the button lock, so the offset can never go past today.
        if (_reqDate + 1 > DATE_CUR)
            return;
        _reqDate += 1;
        OnPressedBtnReload();
    }

    private void OnPressedBtnPre()
    {

        // The offset can never go below the six-day limit.
        if (_reqDate - 1 < DATE_PRE_LAST)
            return;
        _reqDate -= 1;
        OnPressedBtnReload();
    }

    private void OnPressedBtnClose()
    {
        // Animates the chip counter from Chip - ClaimChips up to Chip. ClaimChips is then zeroed
        // so the animation plays only once per claim.
        if(DataManager.instance.mRankDaily.ClaimChips != 0)
        {
            new AniChipSend(Ui.GetChipAnimationTarget().position, Singleton<ChipManager>.Instance.GetCurrentChip().gameObject, Ui.GetChipAnimationWaitTarget()).StartAnimation();
            Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(DataManager.instance.mMyInfo.Chip, DataManager.instance.mMyInfo.Chip - DataManager.instance.mRankDaily.ClaimChips, true);

            DataManager.instance.mRankDaily.ClaimChips = 0;

        }
        Hide();
    }
}
