/// <summary>
/// One stakes level: small and big blind, and the buy-in range of its tables.
/// </summary>
public struct BuyInMoney
{
    public double StakeMin;
    public double StakeMax;
    public double BuyinMin;
    public double BuyinMax;
}
