/*
 * Formats money as dollar strings. Small amounts get grouped digits, and larger ones are shortened
 * with a K, M or B suffix. The skip flag forces plain grouping.
 */
using System;

public static class MoneyFormatter
{
    public static string ToString(double money) { return ToString(money, false); }
    public static string ToString(int money) { return ToString(money, false); }


    public static string ToString(int money, bool skip)
    {   
        // Zero is handled first because the #,### pattern prints nothing for zero.
        if (money == 0)
            return "$0";

        if (skip)
            return "$" + String.Format("{0:#,###}", money);


        double dMoney = money;

        // Band examples: 8500 gives $8,500, 12345 gives $12.3K, 950000 gives $0.95M, 2500000 gives
        // $2.5M and 25000000 gives $25M.
        if (dMoney < 9000)
            return "$" + String.Format("{0:#,###}", money);

        if (dMoney < 900000)
            return "$" + String.Format("{0:0.#}", dMoney / 1000) + "K";

        if (dMoney < 10000000)
            return "$" + String.Format("{0:0.##}", dMoney / 1000000) + "M";

        return "$" + String.Format("{0:0.#}", dMoney / 1000000) + "M";
    }

    public static string ToString(double money, bool skip)
    {
        if (money == 0)
            return "$0";

        if (skip)
            return "$" + String.Format("{0:#,###}", money);


        double dMoney = money;

        if (dMoney < 9000)
            return "$" + String.Format("{0:#,###}", money);

        if (dMoney < 900000)
            return "$" + String.Format("{0:0.#}", dMoney / 1000) + "K";
        
        if (dMoney < 10000000)
            return "$" + String.Format("{0:0.##}", dMoney / 1000000) + "M";

        // Only the double overload has a B band, for amounts strictly between 1e9 and 1e12. For
        // example, 2500000000 gives $2.5B, while exactly 1000000000 falls through to $1000M.
        if (dMoney < 1000000000000 && dMoney > 1000000000)
            return "$" + String.Format("{0:0.##}", dMoney / 1000000000) + "B";

        return "$" + String.Format("{0:0.#}", dMoney / 1000000) + "M";
    }

    /// <summary>
    /// Values below 100000 keep all their digits, e.g. 50000 gives $50,000 instead of $50K. Larger
    /// ulong values convert implicitly to double for ToString.
    /// </summary>
    public static string ToStringActionBtns(this ulong money)
    {
        if (money < 100000)
            return ToStringComma(money);

        return ToString(money);
    }

    public static string ToStringComma(ulong data, bool needSybmol = true)
    {
        // Without the symbol, an empty result, as for zero, is replaced by "0".
        if (needSybmol)
            return string.Format("${0:#,###}", data);

        string tmp = string.Format("{0:#,###}", data);
        if (tmp.Equals(String.Empty))
            return "0";

        return tmp;
    }
}
