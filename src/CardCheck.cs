using System.Collections.Generic;
using HoldemHand;

/// <summary>
/// Grades the best hand among the cards: 0 high card, 1 pair .. 8 straight flush, 9 royal flush.
/// </summary>
public class CardCheck
{
    public int StrengthCheck(List<Card> cards)
    {
        List<int> hand = new List<int>();
        for (int i = 0; i < cards.Count; i++)
        {
            hand.Add(HandEvaluator.MakeCard((int)cards[i].Rank - 2, (int)cards[i].GetSuit - 1));
        }
        return HandEvaluator.Grade(HandEvaluator.Evaluate(hand));
    }
}
