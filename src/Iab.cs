using System;
using CYDARIA.Packet;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Store glue over Unity IAP. Each TypeProduct sells as the consumable named after it in lower case
/// (e.g. "pro_chip_700m"); a purchase answers with that code, or with an empty string when it fails.
/// </summary>
public class Iab : IStoreListener
{
    IStoreController _controller;
    Action<string> _onPurchased;

    public Iab()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (TypeProduct product in Enum.GetValues(typeof(TypeProduct)))
        {
            if (product != TypeProduct.NONE)
                builder.AddProduct(GetProductCode(product), ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public string GetProductCode(TypeProduct product)
    {
        return product.ToString().ToLower();
    }

    public void BuyProduct(TypeProduct product, Action<string> onPurchased)
    {
        if (_controller == null)
        {
            onPurchased(string.Empty);
            return;
        }
        _onPurchased = onPurchased;
        _controller.InitiatePurchase(GetProductCode(product));
    }

    /// <summary>
    /// The smallest chip (or gem) pack of the store's list that covers the shortfall, else the
    /// largest; NONE when the list has none.
    /// </summary>
    public TypeProduct OpenMinimumProducts(ulong shortfall, bool isChip)
    {
        PRODUCT_INFO covering = null;
        PRODUCT_INFO largest = null;
        foreach (PRODUCT_INFO info in DataManager.instance.mStoreProduct)
        {
            if (Amount(info, isChip) == 0)
                continue;
            if (Amount(info, isChip) >= shortfall && (covering == null || Amount(info, isChip) < Amount(covering, isChip)))
                covering = info;
            if (largest == null || Amount(info, isChip) > Amount(largest, isChip))
                largest = info;
        }
        PRODUCT_INFO best = covering != null ? covering : largest;

        foreach (TypeProduct product in Enum.GetValues(typeof(TypeProduct)))
        {
            if (best != null && GetProductCode(product).Equals(best.product_code))
                return product;
        }
        return TypeProduct.NONE;
    }

    static ulong Amount(PRODUCT_INFO info, bool isChip)
    {
        return isChip ? info.chip : (ulong)info.gem;
    }

    void Answer(string productCode)
    {
        Action<string> onPurchased = _onPurchased;
        _onPurchased = null;
        if (onPurchased != null)
            onPurchased(productCode);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAB init failed : " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Answer(e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IAB purchase failed : " + product.definition.id + " // " + reason);
        Answer(string.Empty);
    }
}
