/*
 * Shows the winner panel. Show activates the object and writes the winner's name with the
 * formatted amount. It puts the best hand's text below that and fills up to five card images from
 * Resources sprites, hiding the slots the hand does not use.
 */
using UnityEngine;
using Holdem;
using UnityEngine.UI;

public class MadeUI : MonoBehaviour
{
    private Table table;

	public MadeUI()
	{
	
	}

    /// <summary>
    /// Maps a suit to the one-letter code used in card sprite names; any other value throws.
    /// </summary>
    string GetSuitCode(SUIT s)
    {
        switch(s)
        {
            case SUIT.CLUBS: return "c";
            case SUIT.DIAMONDS: return "d";
            case SUIT.HEARTS: return "h";
            case SUIT.SPADES: return "s";
        }

        throw new System.Exception();
    }

	public void Show(Table t, string name, int money, Hand bestHand)
	{
        gameObject.SetActive(true);
        table = t;

        var txt = transform.Find("Text").GetComponent<Text>();
        txt.text = name + " wins " + MoneyFormatter.ToString(money) + " with";

        var txt_made = txt.transform.Find("Text_made").GetComponent<Text>();
        txt_made.text = bestHand.ToString();

        for(int i=0;i<bestHand.Count();i++)
        {
            var card = bestHand[i];
            var suit = (SUIT)card.getSuit();
            var rank = card.getRank();
            // Ranks above 13 become 1 to match the sprite numbering, e.g. HEARTS with rank 14
            // loads Card/card_xs_h_01.
            if(rank>13)
            {
                rank = 1;
            }

            var img = transform.Find("Cards/Card" + (i+1).ToString()).GetComponent<Image>();
            img.gameObject.SetActive(true);
            img.sprite = Resources.Load<Sprite>("Card/card_xs_" + GetSuitCode(suit) + "_" + rank.ToString("00"));
        }

        // Hides card slots past the hand size, e.g. a three-card hand hides Card4 and Card5.
        for(int i=bestHand.Count();i<5;i++)
        {
            transform.Find("Cards/Card" + (i + 1).ToString()).gameObject.SetActive(false);
        }
	}
}
