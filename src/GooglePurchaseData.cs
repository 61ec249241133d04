/// <summary>
/// A Google Play purchase; its receipt is what the server validates.
/// </summary>
public class GooglePurchaseData
{
    public class ReceiptData
    {
    }
}
