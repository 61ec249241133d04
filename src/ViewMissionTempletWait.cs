/*
 * Shows a countdown to the next mission to appear. CheckNextMission finds the earliest
 * create_datetime that is not yet past, among missions in state 1 other than code 10001. It then
 * starts a DateChecker that updates the wait text and stops once the DB timestamp reaches that
 * time. The class also keeps a running mission count and the local time of the last increase in
 * PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewMissionTempletWait : MonoBehaviour
{
	[SerializeField]
	private Text _textWaitTime;

	private DateChecker _dateChecker;

	/// <summary>
	/// Target DB timestamp for the countdown; 0 means no pending mission was found.
	/// </summary>
	private ulong _nextMissionTime2;

	private const int MAX_MISSION_COUNT = 3;

	public const string KEY_NEXT_MISSION_TIME = "KEY_NEXT_MISSION_TIME";

	public const string KEY_CURRENT_MISSION_COUNT = "KEY_CURRENT_MISSION_COUNT";

	private string _leftTimeFormat = "{0}h {1}m";

	private void Awake()
	{
		this._dateChecker = base.GetComponent<DateChecker>();
	}

	public void CheckNextMission()
	{
		List<CYDARIA.Packet.USER_MISSION_INFO> getMissions = DataManager.instance.mMission.GetMissions;
		ulong num = 0uL;
		for (int i = 0; i < getMissions.Count; i++)
		{
			if (getMissions[i].state == 1)
			{
				ulong dBTimestamp = DataManager.instance.GetDBTimestamp();
				// Only creation times at or after the current DB timestamp count. For example,
				// with now at 1000 and missions created at 1500 and 1200, num ends at 1200.
				if (dBTimestamp <= getMissions[i].create_datetime && getMissions[i].mission_info.mission_code != 10001)
				{
					if (num == 0uL || num > getMissions[i].create_datetime)
					{
						num = getMissions[i].create_datetime;
					}
				}
			}
		}
		this._nextMissionTime2 = num;
		this.StartMissionWaitTimer();
	}

	private void StartMissionWaitTimer()
	{
		this._dateChecker.SetDateChecker(this._nextMissionTime2, new Action<ulong>(this.UpdateTextTimer));
	}

	private void UpdateTextTimer(ulong leftTime)
	{
		string[] array = Common.ConvertSecToTimeString(leftTime, string.Empty).Split(new char[]
		{
			':'
		});
		this._textWaitTime.text = string.Format(this._leftTimeFormat, array[0], array[1]);
		// The subtraction is unsigned. Before the target it wraps around, and the cast to long
		// turns it into the negative gap, so the timer keeps running until the target is reached.
		long num = (long)(DataManager.instance.GetDBTimestamp() - this._nextMissionTime2);
		if (num >= 0L)
		{
			this._dateChecker.StopTimer();
		}
	}

	public void SetMissionCount(int addCount)
	{
		// A missing key reads as 0, so the first call stores addCount itself.
		int num = this.GetMissionCount();
		num += addCount;
		PlayerPrefs.SetInt("KEY_CURRENT_MISSION_COUNT", num);
		// Any positive addCount also saves the current local time as text.
		if (addCount >= 1)
		{
			this.SetNextMissionTimeSaveToLocal(DateTime.Now.ToString());
		}
	}

	private int GetMissionCount()
	{
		return PlayerPrefs.GetInt("KEY_CURRENT_MISSION_COUNT");
	}

	private void SetNextMissionTimeSaveToLocal(string nextMissionTime)
	{
		PlayerPrefs.SetString("KEY_NEXT_MISSION_TIME", nextMissionTime);
	}

	private DateTime GetNextMissionTimeFromLoad()
	{
		return DateTime.Parse(PlayerPrefs.GetString("KEY_NEXT_MISSION_TIME"));
	}
}
