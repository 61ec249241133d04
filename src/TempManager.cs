/*
 * Shows the daily bonus popup at most once per calendar day and at most five times in total. The
 * last shown date and the claim count are kept as strings in PlayerPrefs. CheckDailyBonus decides
 * whether the popup is due, and OpenUi shows it and writes both keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TempManager : MonoBehaviour {
	const string KEY_DAILY_BONUS_DATE = "KEY_DAILY_BONUS_DATE";
	const string KEY_DAILY_BONUS_COUNT = "KEY_DAILY_BONUS_COUNT";

	const string KEY_MEGA_BONUS = "KEY_MEGA_BONUS";
	const string KEY_TIME_BONUS = "KEY_TIME_BONUS";

	void Start () {
	}

	IEnumerator CheckDailyBonus()
	{
		yield return new WaitForSeconds (3f);

		//load data
		var loadDateString = PlayerPrefs.GetString (KEY_DAILY_BONUS_DATE);
		var loadCountString = PlayerPrefs.GetString (KEY_DAILY_BONUS_COUNT);

		// Both keys empty means the bonus was never shown, so the first popup opens with a count
		// of 0 and OpenUi stores a count of 1.
		if (loadDateString.Equals (string.Empty) && loadCountString.Equals (string.Empty)) {
			OpenUi (0);
		} else {
			// parsing
			var clickCount = int.Parse (loadCountString);

			if (clickCount >= 5) {
				yield break;
			}

			DateTime before = new DateTime ();
			DateTime now = DateTime.Now;
			TimeSpan diffDay = new TimeSpan ();

			if (DateTime.TryParse (loadDateString, out before)) {
				diffDay = now - before;
			}

			// The stored date has no time part, so it parses as that day's midnight and Days
			// reaches 1 from the next day on. If parsing fails, diffDay stays zero and nothing
			// opens.
			if (diffDay.Days >= 1) {
				OpenUi (clickCount);
			}
		}



	}

	void OpenUi(int claimCount)
	{
		Ui.ShowUi<UiWindow>(TypeUiPop.DAILY_BONUS,claimCount.ToString());

		SetData (KEY_DAILY_BONUS_DATE, DateTime.Now.ToString ("yyyy/M/dd"));
		claimCount++;
		SetData (KEY_DAILY_BONUS_COUNT, claimCount.ToString());
	}

	void SetData(string key , string value)
	{
		PlayerPrefs.SetString (key, value);
	}
}
