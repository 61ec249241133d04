using System.Collections.Generic;
using CYDARIA.Packet;
using HoldemHand;
using Xunit;

public class HandTests
{
    // "As Td" -> Cards as the server numbers them (rank 2..14, symbol 1..4 = s h d c).
    static List<Card> Cards(string text)
    {
        var cards = new List<Card>();
        foreach (string c in text.Split(' '))
            cards.Add(new Card((RANK)("23456789TJQKA".IndexOf(c[0]) + 2), (CARD_SYMBOL)("shdc".IndexOf(c[1]) + 1)));
        return cards;
    }

    // Written as ViewStrenght writes them: pocket cards joined, board cards separated by spaces.
    static string Pocket(string text)
    {
        string s = string.Empty;
        foreach (Card c in Cards(text))
            s += Card.rankToString((int)c.Rank, true) + Card.suitToString((int)c.GetSuit, true);
        return s;
    }

    [Fact]
    public void CardCheckGradesTheBestHandAmongTheCards()
    {
        var hands = new Dictionary<string, int>
        {
            { "As Kd", 0 },
            { "As Kd 7h 4c 2s", 0 },
            { "Ah Ad Kc Ks 2h 2d 7c", 2 },   // three pairs count as two pair
            { "Ah 2d 3c 4s 5h Kd Kc", 4 },   // the wheel: ace plays low
            { "Ah Kh 2h 7h 9h 9d", 5 },
            { "Kh Kd Kc 4s 4h 4d", 6 },      // two trips make a full house
            { "9h 8h 7h 6h 5h Ah", 8 },
            { "As Ks Qs Js Ts 9s 2d", 9 },
        };
        foreach (var hand in hands)
            Assert.True(hand.Value == new CardCheck().StrengthCheck(Cards(hand.Key)), hand.Key);
    }

    [Fact]
    public void PocketAcesWinAboutEightyFivePercentHeadsUpBeforeTheFlop()
    {
        var check = new ChackProbability { Pocket = Pocket("As Ah"), Board = string.Empty, Opponents = 1 };
        check.DoCheck();
        Assert.InRange(check.GetplayerWinInteger, 84, 86.5);
    }

    [Fact]
    public void AMadeRoyalFlushOnTheRiverAlwaysWins()
    {
        var check = new ChackProbability { Pocket = Pocket("As Ks"), Board = "Qs Js Ts 2d 3c", Opponents = 3 };
        check.DoCheck();
        Assert.Equal(100, check.GetplayerWinInteger);
        Assert.Equal("100%", check.GetPlayerWinText);
    }

    [Fact]
    public void ARoyalFlushOnTheBoardSplitsThePot()
    {
        var check = new ChackProbability { Pocket = Pocket("2d 3c"), Board = "As Ks Qs Js Ts", Opponents = 1 };
        check.DoCheck();
        Assert.Equal(50, check.GetplayerWinInteger);
    }
}
