// Part of the HoldemHand replacement: the odds calculator's made-hand check (which hand kinds the cards dealt so far hold), on the shared evaluator.
using System.Collections.Generic;
using HoldemHand;

public static class OddsCalculator
{
    /// <summary>Each card as rank text ("1" ace, "2".."13") and suit text ("0".."3"); cards not dealt yet stay null.</summary>
    public class Input
    {
        public string txtYV1, txtYS1, txtYV2, txtYS2;
        public string txtFV1, txtFS1, txtFV2, txtFS2, txtFV3, txtFS3;
        public string txtTV, txtTS, txtRV, txtRS;
    }

    /// <summary>"1" where the cards hold that kind of hand, else "0": four of a kind, full house, flush, straight, three of a kind, two pair, one pair.</summary>
    public class Output
    {
        public string lblFK = "0", lblFH = "0", lblF = "0", lblS = "0", lblTK = "0", lblTP = "0", lblOP = "0";
    }

    public static void Do(Input input, Output output)
    {
        var cards = new List<int>();
        string[] values = { input.txtYV1, input.txtYV2, input.txtFV1, input.txtFV2, input.txtFV3, input.txtTV, input.txtRV };
        string[] suits = { input.txtYS1, input.txtYS2, input.txtFS1, input.txtFS2, input.txtFS3, input.txtTS, input.txtRS };
        for (int i = 0; i < values.Length; i++)
        {
            if (string.IsNullOrEmpty(values[i]) || string.IsNullOrEmpty(suits[i])) continue;
            int rank = int.Parse(values[i]);
            cards.Add(HandEvaluator.MakeCard(rank == 1 ? 12 : rank - 2, 3 - int.Parse(suits[i])));
        }
        int grade = HandEvaluator.Grade(HandEvaluator.Evaluate(cards));
        // A straight flush is both a flush and a straight.
        output.lblFK = grade == HandEvaluator.FourOfAKind ? "1" : "0";
        output.lblFH = grade == HandEvaluator.FullHouse ? "1" : "0";
        output.lblF = grade == HandEvaluator.Flush || grade >= HandEvaluator.StraightFlush ? "1" : "0";
        output.lblS = grade == HandEvaluator.Straight || grade >= HandEvaluator.StraightFlush ? "1" : "0";
        output.lblTK = grade == HandEvaluator.Trips ? "1" : "0";
        output.lblTP = grade == HandEvaluator.TwoPair ? "1" : "0";
        output.lblOP = grade == HandEvaluator.Pair ? "1" : "0";
    }
}
