/*
 * Shows the local player's current hand grade and estimated win percentage on a colored fill bar,
 * but only while the strength item is purchased. TableManager's strength event starts a
 * recalculation: "reset" shows WAITING at 0%, "direct" waits 0.7 seconds, and any other value
 * waits 2.4 seconds. PercentCalculation builds the hole cards and the dealt community cards into
 * both Card lists and text strings. It grades the hand with CardCheck, estimates the win chance
 * with ChackProbability against the other active players, and passes the result to UpdatePercent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using HoldemHand;
using CYDARIA.Packet;
using TaldaLor;

public class ViewStrenght : MonoBehaviour
{
	[Header("percent")]
	[SerializeField] private Image _sliderStrenght;
	[SerializeField] private Text _textGrade;
	[SerializeField] private Text _textPercent;

	private StrenghtPre _present;
	private int _opponent = 2;
	/// <summary>
	/// Starts true so calculations run until StrenghtPre says otherwise.
	/// </summary>
	private bool _isPurchased = true;

	/// <summary>
	/// Colors from red to green, indexed by the percentage bands in UpdatePercent.
	/// </summary>
	private Color[] _sliderColors = new Color[]{new Color(1f,0f,0f,1f),
												 new Color(1f,0.57f,0f,1f),
												 new Color(1f,0.8f,0f,1f),
												 new Color(0.55f,1f,0f,1f)};

	private void OnEnable()
	{
		TableManager.eUpdateStrenght += OnChangeCard;
	}	
	
	private void OnDisable()
	{
		TableManager.eUpdateStrenght -= OnChangeCard;
	}

	#region public methods
	public void RefreshViwAll(bool isPurchased)
	{
		_isPurchased = isPurchased;

		if (isPurchased)
		{
			_sliderStrenght.gameObject.SetActive(true);
			// Going through the reset path shows WAITING at 0% until the next card event.
			OnChangeCard("reset");
		}
		else
		{
			_textPercent.text = string.Empty;
			_sliderStrenght.gameObject.SetActive(false);
		}
	}

	public IEnumerator PercentCalculation(float delay)
	{
		// Checked before the delay, so a purchase state change during the wait does not stop a
		// calculation that has already started.
		if (_isPurchased == false)
			yield break;

		yield return new WaitForSeconds(delay);

		ChackProbability checkProbability = new ChackProbability();
		ViewPlayer viewPlayer = TableManager.dGetPlayerView();
		int TableCardCount = 0;
		int Strength = 0;

		StringBuilder _builderPocket = new StringBuilder();
		List<Card> listTotalCard = new List<Card>();
		List<Card> listPlayerCard = new List<Card>();

		// Needs at least two hole cards; with fewer, the readout keeps its previous values.
		if (viewPlayer.GetCard == null || viewPlayer.GetCard.Count <= 1)
			yield break;

		listPlayerCard.Add(viewPlayer.GetCard[0].GetCard);
		listPlayerCard.Add(viewPlayer.GetCard[1].GetCard);

		for (int i = 0; i < listPlayerCard.Count; i++)
		{
			// Hole cards are joined with no separator, while board cards below get a space between
			// them.
			_builderPocket.Append(Card.rankToString((int)listPlayerCard[i].Rank, true)).Append(Card.suitToString((int)listPlayerCard[i].GetSuit, true));
		}

		StringBuilder _builderCommunity = new StringBuilder();

		for (int i = 0; i < DataManager.instance.mMyGameInfo.community_cards.Length; i++)
		{
			// A number of 0 marks the first slot not yet dealt, so counting stops there; after the
			// flop, TableCardCount is 3.
			if (DataManager.instance.mMyGameInfo.community_cards[i].number == 0)
				break;
			
			TableCardCount++;
			_builderCommunity.Append(Card.rankToString(DataManager.instance.mMyGameInfo.community_cards[i].number, true)).Append(Card.suitToString(DataManager.instance.mMyGameInfo.community_cards[i].symbol, true));

			if (i < DataManager.instance.mMyGameInfo.community_cards.Length - 1)
			{
				_builderCommunity.Append(" ");
			}
		}

		// Puts the two hole cards first and then the dealt board cards. With 3 board cards, i = 0
		// and 1 take the hole cards, i = 2 to 4 take board slots 0 to 2, and the loop breaks at i
		// = 5.
		for (int i = 0; i < listPlayerCard.Count + DataManager.instance.mMyGameInfo.community_cards.Length; i++)
		{
			if (i == (listPlayerCard.Count + TableCardCount))
				break;

			if (i < 2)
			{
				listTotalCard.Add(listPlayerCard[i]);
			}
			else
			{
				listTotalCard.Add(new Card((RANK)DataManager.instance.mMyGameInfo.community_cards[i - 2].number, (CARD_SYMBOL)DataManager.instance.mMyGameInfo.community_cards[i - 2].symbol));
			}
		}
		
		CardCheck cardCheck = new CardCheck();
		Strength = cardCheck.StrengthCheck(listTotalCard);

		// Values from 0 to 9 map to grade names in rising order; any other value leaves the
		// previous text.
		switch (Strength)
		{
			case 0:
				_textGrade.text = "HIGH CARD";
				break;
			case 1:
				_textGrade.text = "PAIR";
				break;
			case 2:
				_textGrade.text = "TWO PAIR";
				break;
			case 3:
				_textGrade.text = "THREE OF A KIND";
				break;
			case 4:
				_textGrade.text = "STRAIGHT";
				break;
			case 5:
				_textGrade.text = "FLUSH";
				break;
			case 6:
				_textGrade.text = "FULL HOUSE";
				break;
			case 7:
				_textGrade.text = "FOUR OF A KIND";
				break;
			case 8:
				_textGrade.text = "STRAIGHT FLUSH";
				break;
			case 9:
				_textGrade.text = "ROYAL FLUSH";
				break;
		}

		checkProbability.Pocket = _builderPocket.ToString();
		checkProbability.Board = _builderCommunity.ToString();

		int activeUser = DataManager.instance.GetActivePlayerCount();
		// The count holds active seats only, so the player comes off it only while still in the hand.
		if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state == (int)PLAYER_STATE.STATE_ACTIVE)
			activeUser--;

		// No other active player is treated as one opponent.
		checkProbability.Opponents = activeUser <= 0 ? 1 : activeUser;     // define : 저 포함하지 않은 숫자
		checkProbability.DoCheck();

		// Passes both the display text and the numeric percentage, which sets the fill and the
		// color.
		UpdatePercent(checkProbability.GetPlayerWinText, checkProbability.GetplayerWinInteger);
	}
	#endregion

	#region private methods
	private void UpdatePercent(string value, double percent)
	{
		_textPercent.text = value;
		// Converts the percentage to a 0 to 1 fill, e.g. 62.5 becomes 0.625.
		_sliderStrenght.fillAmount = (float)percent * 0.01f;
		int colorChangeValue = 3;
		// Bands: below 20 is red, 20 to under 45 is orange, 45 to under 70 is yellow, and 70 or
		// more is green; 62.5 picks index 2.
		if (percent < 20)
		{
			colorChangeValue = 0;
		}
		else if (percent < 45 && percent >= 20)
		{
			colorChangeValue = 1;
		}
		else if (percent < 70 && percent >= 45)
		{
			colorChangeValue = 2;
		}
		else
		{
			colorChangeValue = 3;
		}

		_sliderStrenght.color = _sliderColors[colorChangeValue];
		_textPercent.color = _sliderColors[colorChangeValue];

		// An exact zero, as after a reset, shows the percentage in translucent white instead of
		// red.
		if (value.Equals("0%") && percent.Equals(0))
		{
			_textPercent.color = new Color(1f,1f,1f,0.7f);
		}
	}

	/// <summary>
	/// The event's string chooses the mode, and the empty default falls through to the longer
	/// delay.
	/// </summary>
	private void OnChangeCard(string value = "")
	{
		if (value.Equals("reset"))
		{
			_textGrade.text = "WAITING";
			UpdatePercent("0%", 0);
		}
		else if (value.Equals("direct"))
		{
			StartCoroutine(PercentCalculation(0.7f));		// delay 필요 (좌석의 홀드카드 연산 기다림)
		}
		else
		{
			StartCoroutine(PercentCalculation(2.4f));		// delay 필요 (좌석의 홀드카드 연산 기다림)
		}
	}
	#endregion
}
