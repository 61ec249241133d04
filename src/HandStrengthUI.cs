/*
 * Shows the local player's hand strength as a label and a colored gauge. Do stores the table, and
 * Calculate reads the cards of table[0]. Calculate copies each card's rank and suit text into an
 * OddsCalculator input, filling the two player cards and then the flop, turn and river as the card
 * count allows. It maps the strongest category the output reports to a label and a fill in
 * eighths, which Do then colors by threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using Holdem;
using System;

public class HandStrengthUI : MonoBehaviour
{
	private Text desc;
	private Image gauge;

    public Table table;

    private HoldemHand.ChackProbability checkProbability = new HoldemHand.ChackProbability();

	public HandStrengthUI()
	{
		
	}

	void Awake()
	{
		gauge = transform.Find("Strength_Gauge/Gauge Back/Gauge").GetComponent<Image>();
		desc = transform.Find("Text").GetComponent<Text>();
	}

    public void Do(Table t)
    {
        table = t;
        
        Hand hand = new Hand(table[0].getHand());
        CardCheck cardCheck = new CardCheck();
        CalcResult result = Calculate();
        desc.text = result.match;
        gauge.fillAmount = result.gauge;

		// Custom color with red 1, green 187/255 and blue 0, used for the band between 0.15 and
		// 0.35.
		Color colorYellow = new Color();
		colorYellow.r = 1.0f;
		colorYellow.g = 187.0f / 255.0f;
		colorYellow.b = 0.0f / 255.0f;
		colorYellow.a = 1.0f;

		// Thresholds against the eighths from Calculate: High Card 0.125 is red, One Pair 0.25
		// gets the custom color, Two Pair 0.375 and Triple 0.5 are yellow, Straight 0.625 and
		// above are green.
		if(gauge.fillAmount>0.55f)
			gauge.color = Color.green;
		else if(gauge.fillAmount>0.35f)
			gauge.color = Color.yellow;
		else if(gauge.fillAmount>0.15f)
			gauge.color = colorYellow;
		else
			gauge.color = Color.red;
    }

    string GetRank(Hand h, int index)
    {
        int rank = h[index].getRank();
        
        // Ranks above 13 become 1, so a rank of 14 is sent as "1"; lower ranks pass through as
        // their own number.
        if(rank > 13)
        {
            rank = 1;
        }

        return rank.ToString();
    }

    void GetValues(ref string r, ref string s, Hand h, int index)
    {
        r = GetRank(h, index);
        s = h[index].getSuit().ToString();
    }


    /// <summary>
    /// Result of Calculate: gauge is a fill from 1/8 to 1, and match is the category label.
    /// </summary>
    class CalcResult
    {
        public float gauge;
        public string match;
    }

    CalcResult Calculate()
    {
        Hand hand = new Hand(table[0].getHand());
        int handCardCount = hand.Count();

        OddsCalculator.Input input = new OddsCalculator.Input();

        int cardIndex = 0;
        GetValues(ref input.txtYV1, ref input.txtYS1, hand, cardIndex);
        cardIndex++;
        GetValues(ref input.txtYV2, ref input.txtYS2, hand, cardIndex);

        // Indices 0 and 1 are the player's cards. With more than two cards, indices 2 to 4 are
        // read as the flop, so the hand must then hold at least five. Index 5 is the turn when
        // there are more than five cards, and index 6 the river when there are more than six.
        if (handCardCount > 2)
        {     
            cardIndex++;
            GetValues(ref input.txtFV1, ref input.txtFS1, hand, cardIndex);
            cardIndex++;
            GetValues(ref input.txtFV2, ref input.txtFS2, hand, cardIndex);
            cardIndex++;
            GetValues(ref input.txtFV3, ref input.txtFS3, hand, cardIndex);

            if (handCardCount > 5)
            {
                cardIndex++;
                GetValues(ref input.txtTV, ref input.txtTS, hand, cardIndex);

                if (handCardCount > 6)
                {
                    cardIndex++;
                    GetValues(ref input.txtRV, ref input.txtRS, hand, cardIndex);
                }
            }
        }

        OddsCalculator.Output output = new OddsCalculator.Output();
        OddsCalculator.Do(input, output);

        CalcResult res = new CalcResult();
        float total = 8.0f;
        // Categories are checked from strongest down, and the first output label not equal to "0"
        // wins. Each step down removes one eighth, e.g. Flush gives (1/8)*6 = 0.75.
        if (output.lblFK != "0")
        {
            res.gauge = 1.0f;
            res.match = "Poker";
        }
        else if (output.lblFH != "0")
        {
            res.gauge = (1.0f / total)*(total-1.0f);
            res.match = "Full House";
        }
        else if (output.lblF != "0")
        {
            res.gauge = (1.0f / total) * (total - 2.0f);
            res.match = "Flush";
        }
        else if (output.lblS != "0")
        {
            res.gauge = (1.0f / total) * (total - 3.0f);
            res.match = "Straight";
        }
        else if (output.lblTK != "0")
        {
            res.gauge = (1.0f / total) * (total - 4.0f);
            res.match = "Triple";
        }
        else if (output.lblTP != "0")
        {
            res.gauge = (1.0f / total) * (total - 5.0f);
            res.match = "Two Pair";
        }
        else if (output.lblOP != "0")
        {
            res.gauge = (1.0f / total) * (total - 6.0f);
            res.match = "One Pair";
        }
        else
        {
            res.gauge = (1.0f / total) * (total - 7.0f);
            res.match = "High Card";
        }

        return res;
    }
}
