/*
 * Fills the play-statistics panel from a GAME_STATUS record. It shows fold rates per street, raise
 * and hand counts, average and biggest winnings, summed tournament wins, most played and highest
 * stakes, and the best hand with card images. Numbers pass through CheckData or CheckDataToComma,
 * so zero shows as a dash, and then through SetText, which adds no suffix to a dash. SetText and
 * SetBestCard share one StringBuilder, and each clears it before use.
 */
using UnityEngine;
using UnityEngine.UI;
using TaldaLor.Protocol;
using System.Text;
using System.Collections.Generic;
using CYDARIA.Packet;

public class PlayHistoryView : MonoBehaviour {

	/// <summary>
	/// The play history.
	/// </summary>
	[Header("fold infor")]
	[SerializeField]
	private Text _textFoldPreflop;

	[SerializeField]
	private Text _textFoldflop;

	[SerializeField]
	private Text _textFoldTurn;

	[SerializeField]
	private Text _textFoldRiver;

	[Header("history")]
	[SerializeField]
	private Text _textRaiseFrequency;

	[SerializeField]
	private Text _textTotalHansPlayed;

	[SerializeField]
	private Text _textAverageWinning;

	[SerializeField]
	private Text _textBiggestPot;

	[SerializeField]
	private Text _textBestHand;

	[SerializeField]
	private Text _textHighestStake;

	[SerializeField]
	private Text _textMostPlayed;

	[SerializeField]
	private Text _textTournWin;

	[SerializeField]
	private Transform _parentOfBesthand;

	[Header("tooltip")]
	[SerializeField]
	private Toggle _toggleTooptip;

	[SerializeField]
	private GameObject _toggleTarget;

	StringBuilder _builder = new StringBuilder();

	void Awake() {
		_toggleTooptip.onValueChanged.AddListener(OnValueChanged);
	}

    /// <summary>
    /// Refreshes the view all.
    /// </summary>
    /// <param name="gameStats">Game stats.</param>
    public void RefreshViewAll(GAME_STATUS gameStats) {

		// total_played is the divisor for every fold percentage and the average winning below.
		int totalWinningByGameType = gameStats.total_played;

		ulong curPreFlopVal = 0;
		ulong curFlopVal = 0;
		ulong curTurnVal = 0;
		ulong curRiverVal = 0;

		// Each count is scaled by 100 before it is divided by hands played, then floored to a
		// whole percentage. For example, 7 preflop folds over 40 hands gives 700 / 40, which is
		// 17. With zero hands played, all four values stay 0 and show as dashes.
		if(totalWinningByGameType != 0) {
			curPreFlopVal = (ulong)Mathf.FloorToInt(gameStats.num_folded_preflop * 100 / totalWinningByGameType);
			curFlopVal = (ulong)Mathf.FloorToInt(gameStats.num_folded_flop * 100 / totalWinningByGameType);
			curTurnVal = (ulong)Mathf.FloorToInt(gameStats.num_folded_turn * 100 / totalWinningByGameType);
			curRiverVal = (ulong)Mathf.FloorToInt(gameStats.num_folded_river * 100 / totalWinningByGameType);
		}

		SetText(_textFoldPreflop, CheckData(curPreFlopVal), "%");
		SetText(_textFoldflop, CheckData(curFlopVal), "%");
		SetText(_textFoldTurn, CheckData(curTurnVal), "%");
		SetText(_textFoldRiver, CheckData(curRiverVal), "%");

		SetText(_textRaiseFrequency, CheckData((ulong)gameStats.num_raise), "%");
		
		SetText(_textTotalHansPlayed, CheckData((ulong)gameStats.total_played), string.Empty);
		// Average winning uses integer division of total winnings by hands played. For example,
		// 1,000 over 40 hands gives 25 per hand.
		SetText(_textAverageWinning, CheckDataToComma(totalWinningByGameType != 0 ? gameStats.total_winning / (ulong)totalWinningByGameType : 0), "/Hand");

		SetText(_textBiggestPot, CheckDataToComma(gameStats.biggest_winning), string.Empty);

		// The list is this user's or the viewed user's, chosen by GameData.IsPressedMyInfor.
		// num_win is summed over every entry.
		List<CYDARIA.Packet.TOURNAMENT_STATS> listTournStatus = new List<CYDARIA.Packet.TOURNAMENT_STATS>();
        listTournStatus = GameData.IsPressedMyInfor ? DataManager.instance.mTournamentStatusInforMine : DataManager.instance.mTournamentStatusInforOther;


		int totalTournWin = 0;
		foreach(var tournStatus in listTournStatus)     
		{
			totalTournWin += tournStatus.num_win;
		}
        
		SetText(_textTournWin, CheckData((ulong)totalTournWin), string.Empty);

		string curStakesHand = gameStats.num_played_stakes;

		// num_played_stakes loses its first and last character and is then split on commas into
		// per-stake counts. A string of 10 characters or fewer counts as no data, and all three
		// texts become dashes.
		if(curStakesHand == null || curStakesHand.Equals(string.Empty) || curStakesHand.Length <= 10) {
			_textBestHand.text = "-";
			_textMostPlayed.text = "-";
			_textHighestStake.text = "-";
		} else {
			curStakesHand = curStakesHand.Remove(0, 1);
			curStakesHand = curStakesHand.Remove(curStakesHand.Length - 1, 1);
			int curPlayedMax = -1;

			// Example: "[0,4,7,7,2,0]" becomes six entries. The scan skips "0" entries and the
			// last entry, and keeps the largest count. Ties go to the later index because of <=,
			// so index 3 beats index 2. The buy-in entry read is that index minus one.
			var spilitTemp = curStakesHand.Split(',');

			for(int i = 0; i < spilitTemp.Length - 1; i++) {
				if(!spilitTemp[i].Equals("0")) {
					if (curPlayedMax == -1) {
						curPlayedMax = i;
					} else if (int.Parse(spilitTemp[curPlayedMax]) <= int.Parse(spilitTemp[i])) {
						curPlayedMax = i;
					}
				}
			}

			var buyInTemp = DataDIc.GetBuyInMoney(curPlayedMax - 1);
			_textMostPlayed.text = MoneyFormatter.ToString(buyInTemp.StakeMin) + "/" + MoneyFormatter.ToString(buyInTemp.StakeMax);

			int curHightPlayStake = 0;
			// The highest stake is the last entry that is not "0", found by scanning from the end.
			// In the example above that is index 4, which reads buy-in entry 3.
			for(int i = spilitTemp.Length - 1; i >= 0; i--) {
				if(!spilitTemp[i].Equals("0")) {
					curHightPlayStake = i;
					break;
				}
			}

			var buyInTemp2 = DataDIc.GetBuyInMoney(curHightPlayStake - 1);
			_textHighestStake.text = MoneyFormatter.ToString(buyInTemp2.StakeMin) + "/" + MoneyFormatter.ToString(buyInTemp2.StakeMax);
			SetText(_textBestHand, gameStats.best_hand.ToString(), string.Empty);
			SetBestCard(gameStats.best_hand);
		}
	}

	/// <summary>
	/// A value of "17" with "%" becomes "17%", but "-" stays "-".
	/// </summary>
	private void SetText(Text textTarget,string data ,string format){
		_builder.Remove(0 , _builder.Length);
		_builder.Append(data);
		if(data.Equals("-")){
			_builder.Append(string.Empty);
		} else{
			_builder.Append(format);
		}
		textTarget.text = _builder.ToString();
	}

	/// <summary>
	/// Checks the data.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="value">Value.</param>
	private string CheckData(ulong value) {
		return value != 0 ? value.ToString() : "-";
	}

	/// <summary>
	/// Checks the data to comma.
	/// </summary>
	/// <returns>The data to comma.</returns>
	/// <param name="value">Value.</param>
	private string CheckDataToComma(ulong value) {
		return value != 0 ? MoneyFormatter.ToStringComma(value, true) : "-";
	}

	/// <summary>
	/// Sets the best cards.
	/// </summary>
	/// <param name="value">Value.</param>
	private void SetBestCard(string value) {

		// A string of 10 characters or fewer sets all five slots to card backs, unless the first
		// slot already shows a card back.
		if(value.Length <= 10 || value.Equals(string.Empty) || value.Equals(string.Empty)) {
			if(_parentOfBesthand.GetChild(0).GetComponent<Image>().sprite.name.Contains("card_back") == false)  {
				SetCardBack();
			}
			return;
		}

		_builder.Remove(0, _builder.Length);

		// The first field is cast to HAND_RANKING. Its enum name, without "HR_" and with
		// underscores turned into spaces, becomes the label. The remaining fields alternate suit
		// code and rank, so 1|14|2|13 yields the sprites "card_s_01" and "card_h_13". Empty fields
		// are skipped but still count toward the odd/even position.
		string[] spilitTemp = value.Split('|');
        
		int imageIndex = int.Parse(spilitTemp[0]);

		string bestHandName = ((HAND_RANKING)imageIndex).ToString();
		bestHandName = bestHandName.Replace("HR_", string.Empty);
		bestHandName = bestHandName.Replace("_", " ");
		_textBestHand.text = bestHandName;

		int cardIndex = 0;

		for(int i = 1; i < spilitTemp.Length; i++) {
			if(spilitTemp[i].Equals(string.Empty)) continue;

			if(i % 2 != 0) {
				_builder.Append("card");
				_builder.Append(GetCardSymbol(spilitTemp[i]));
			} else {
				int cardValue = int.Parse(spilitTemp[i]);
				if(cardValue == 14) {
					cardValue = 1; //Ace;
				}
				// Ranks are zero-padded to two digits so they match the sprite names.
				_builder.Append(cardValue.ToString("00"));
				SetCard(cardIndex++, _builder.ToString());
				_builder.Remove(0, _builder.Length);
			}
		}
	}

	private string GetCardSymbol(string symbolValue) {
		int intSymbolValue = int.Parse(symbolValue);
		string symbol = string.Empty;
		switch(intSymbolValue) {
			case 1: symbol = "_s_"; break;
			case 2: symbol = "_h_"; break;
			case 3: symbol = "_d_"; break;
			case 4: symbol = "_c_"; break;
		}
		return symbol;
	}

	/// <summary>
	/// Sets the card back.
	/// </summary>
	private void SetCardBack() {
		for(int i = 0; i < 5; i++) {
			SetCard(i, "card_back");
		}
	}

	/// <summary>
	/// Sets the card.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="cardName">Card name.</param>
	private void SetCard(int index, string cardName) {
		// The best-hand parent must have a child at this index.
		Image temp = _parentOfBesthand.GetChild(index).GetComponent<Image>();
		var cardTemp = Resources.Load<Sprite>("Card/" + cardName);
		if(cardTemp == null) {
			temp.sprite = Resources.Load<Sprite>("Card/card_back"); //Card index out.
		} else {
			temp.sprite = cardTemp;
		}
	}

	void OnValueChanged(bool value) {
		_toggleTarget.SetActive(value);
	}

}
