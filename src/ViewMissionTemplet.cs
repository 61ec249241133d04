/*
 * Renders one mission entry from a USER_MISSION_INFO: title, chip and optional gem reward, icon,
 * level label and progress bar. A MissionChecker applies each value to its widget. RefreshViewAll
 * must run first, because it stores the mission and caches the DateChecker that StartLeftTimer
 * relies on. The mission state decides whether the claim button and time text are shown. Claiming
 * calls a single registered callback with the mission slot and then sends the claim request.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ViewMissionTemplet : MonoBehaviour
{
	[SerializeField]
	private Image _spriteFill;

	[SerializeField]
	private Image _spriteIcon;

	[SerializeField]
	private UiButton _btnClaim;

	[Header("text")]
	[SerializeField]
	private Text _textLevel;

	[SerializeField]
	private Text _textTitle;

	[SerializeField]
	private Text _textRewardChip;

	[SerializeField]
	private Text _textRewardGem;

	[SerializeField]
	private Text _textTimeLeft;

	[SerializeField]
	private Text _textPrograss;

	/// <summary>
	/// Single callback slot; it runs once the countdown reaches zero.
	/// </summary>
	private Action _onCompletedTimer;

	/// <summary>
	/// Single callback slot; it receives the claimed mission's slot.
	/// </summary>
	private Action<int> _onCompletedClaim;

	private DateChecker _dateCheck;

	private CYDARIA.Packet.USER_MISSION_INFO _missionInfo;

	/// <summary>
	/// Hours and minutes placeholders, filled from the countdown string.
	/// </summary>
	private string formatLeftTime = "{0}h {1}m left";

	private string[] _spritePath = new string[]
    {
		"Bold Icon/ic_mis_level",
		"Bold Icon/ic_daily_win"
	};

	private string[] _spritePathTopHands = new string[]
	{
		"Bold Icon/ic_daily_hand07",
		"Bold Icon/ic_daily_hand06",
		"Bold Icon/ic_daily_hand05",
		"Bold Icon/ic_daily_hand04",
		"Bold Icon/ic_daily_hand03",
		"Bold Icon/ic_daily_hand02",
		"Bold Icon/ic_daily_hand01"
	};

	private MissionChecker _setter = new MissionChecker();

	private void Awake()
	{
		this._btnClaim.AddListener = new Action(this.OnPressedBtnClaim);
	}

	/// <summary>
	/// Replaces any earlier callback rather than adding to it.
	/// </summary>
	public void AddListener(Action<int> onCompletedClaim)
	{
		this._onCompletedClaim = onCompletedClaim;
	}

	public void AddListenerOnCompletedTime(Action onCompletedTimer)
	{
		this._onCompletedTimer = onCompletedTimer;
	}

	public void RefreshViewAll(CYDARIA.Packet.USER_MISSION_INFO mission)
	{
		// The DateChecker is fetched once and reused on later refreshes.
		if (this._dateCheck == null)
		{
			this._dateCheck = base.GetComponent<DateChecker>();
		}
		this._missionInfo = mission;
		this.SetMission();
		this.CheckState();
	}

	private void SetMission()
	{
		this._textLevel.gameObject.SetActive(false);
		this._setter.SetTitle(this._textTitle, this._missionInfo.mission_info.name);

		// Mission code 10001 gets its own chip formatting. Every other code uses
		// MoneyFormatter.ToString.
		if(this._missionInfo.mission_info.mission_code == 10001)
        {
			this._setter.SetRewardChip(this._textRewardChip, MoneyFormatter.ToStringActionBtns(this._missionInfo.mission_info.reward_chip));
		}
        else
        {
			this._setter.SetRewardChip(this._textRewardChip, MoneyFormatter.ToString(this._missionInfo.mission_info.reward_chip));
		}
		// A gem reward of 0 hides the gem label's whole parent group.
		if (this._missionInfo.mission_info.reward_gem != 0)
		{
			this._setter.SetRewardGem(this._textRewardGem, this._missionInfo.mission_info.reward_gem);
			this._textRewardGem.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			this._textRewardGem.transform.parent.gameObject.SetActive(false);
		}

		// Icon by code: 10001 uses ReachLevel with the player's level label, 10002 uses DailyWins,
		// and any other code uses TopHand with mission_param.
		if(this._missionInfo.mission_info.mission_code == 10001)
        {
			this._setter.SetIcon(this._spriteIcon, TypeIcon.ReachLevel, 0);
			this._setter.SetLevel(this._textLevel, "LV." + DataManager.instance.mMyInfo.Level);
		}
		else if (this._missionInfo.mission_info.mission_code == 10002)
        {
			this._setter.SetIcon(this._spriteIcon, TypeIcon.DailyWins, 1);
		}
        else
        {
			this._setter.SetIcon(this._spriteIcon, TypeIcon.TopHand, _missionInfo.mission_info.mission_param);
		}
	
		// For 10001, progress is the player's current level measured against param_1. Other
		// missions use their own value.
		if(this._missionInfo.mission_info.mission_code == 10001)
        {
			if (this._missionInfo.state == 99)
			{
				this._setter.SetPrograss(this._spriteFill, this._textPrograss, DataManager.instance.mMyInfo.Level, this._missionInfo.mission_info.param_1);
			}
			else
			{
				this._setter.SetPrograss(this._spriteFill, this._textPrograss, DataManager.instance.mMyInfo.Level, this._missionInfo.mission_info.param_1);
			}
		}
        else
        {
			this._setter.SetPrograss(this._spriteFill, this._textPrograss, this._missionInfo.value, this._missionInfo.mission_info.param_1);
		}
	}

	private void CheckState()
	{
		// State 1 hides only the claim button, state 2 shows it and hides the time text, and any
		// other state hides both.
		if (this._missionInfo.state == 1)
		{
			this._btnClaim.gameObject.SetActive(false);
		}
		else if (this._missionInfo.state == 2)
		{
			this._btnClaim.gameObject.SetActive(true);
			this._textTimeLeft.gameObject.SetActive(false);
		}
		else
		{
			this._btnClaim.gameObject.SetActive(false);
			this._textTimeLeft.gameObject.SetActive(false);
		}
	}

	public void StartLeftTimer()
	{
		this._dateCheck.SetDateChecker(this._missionInfo.expire_datetime, delegate(ulong leftTime)
		{
			// Uses the first two ':'-separated fields of the converted time as hours and minutes.
			// For example, "05:30:12" becomes "05h 30m left".
			string[] array = Common.ConvertSecToTimeString(leftTime, string.Empty).Split(new char[]
			{
				':'
			});
			this._textTimeLeft.text = string.Format(this.formatLeftTime, array[0], array[1]);
			long num = (long)leftTime;
			// Stops the timer and fires the completion callback at zero. A value above
			// long.MaxValue becomes negative after the cast and is also treated as expired.
			if (num <= 0L)
			{
				this._dateCheck.StopTimer();
				if (this._onCompletedTimer != null)
				{
					this._onCompletedTimer();
				}
			}
		});
	}

	private Sprite SetSprite(string path)
	{
		return Resources.Load<Sprite>(path);
	}

	private void OnPressedBtnClaim()
	{
		// The callback runs first and is given the slot, before the lobby flags and the server
		// request.
		if (this._onCompletedClaim != null)
		{
			this._onCompletedClaim(this._missionInfo.mission_slot);
		}
		// Tells the lobby which of chip and gem text to update, according to which rewards are
		// non-zero.
		UiLobby.aUpdateTextChipOrGemPreventOnce(this._missionInfo.mission_info.reward_chip != 0uL, this._missionInfo.mission_info.reward_gem != 0);
		if (this._missionInfo == null)
		{
			UiAlert.ShowUiAlert<UiWindow>("missioninfo : " + this._missionInfo.mission_info, null);
		}
		ServerManager.instance.CLAIM_USER_MISSION_REQ(this._missionInfo.mission_slot);
	}
}
