using CYDARIA.Packet;

/// <summary>
/// A playing card as the server sends it (HAND_INFO number/symbol).
/// </summary>
public class Card
{
    public RANK Rank { get; private set; }
    public CARD_SYMBOL GetSuit { get; private set; }

    public Card(RANK rank, CARD_SYMBOL symbol)
    {
        Rank = rank;
        GetSuit = symbol;
    }

    /// <summary>
    /// Resources path of the card face, "Card/card_s_01" (ace 01 .. king 13), or the small set
    /// "Card/card_xs_s_01"; "err" when the rank or symbol is no card.
    /// </summary>
    public static string GetFileNameWithPath(CARD_SYMBOL symbol, RANK rank, bool isSmall)
    {
        if (symbol < CARD_SYMBOL.SPADE || symbol > CARD_SYMBOL.CLUB || rank < RANK.TWO || rank > RANK.ACE)
            return "err";

        return (isSmall ? "Card/card_xs_" : "Card/card_") + suitToString((int)symbol, false) + "_" + rankToString((int)rank, false);
    }

    /// <summary>
    /// isShort: "2".."9", "T", "J", "Q", "K", "A" as the odds check reads them; else the sprite number "01".."13".
    /// </summary>
    public static string rankToString(int rank, bool isShort)
    {
        if (isShort)
            return "23456789TJQKA"[rank - 2].ToString();

        return (rank == (int)RANK.ACE ? 1 : rank).ToString("00");
    }

    /// <summary>
    /// Symbol 1..4 gives "s", "h", "d", "c", the same in the odds check and the sprite names.
    /// </summary>
    public static string suitToString(int suit, bool isShort)
    {
        return "shdc"[suit - 1].ToString();
    }
}
