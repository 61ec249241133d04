/*
 * When the child button named btnConfirm is pressed, asks StoreManager to buy the ProductType
 * assigned to this product entry as a chip product; ViewStore assigns that type.
 */
using UnityEngine;

public class ProductTemplet : MonoBehaviour
{
	private UiButton _btnPurchase;

	public TypeProduct ProductType { get; set; }

	private void Awake()
	{
		_btnPurchase = transform.Find("btnConfirm").GetComponent<UiButton>();
		
		_btnPurchase.AddListener = OnPressedBtnPruchase;
	}

	#region private methods
	private void OnPressedBtnPruchase()
	{
		Singleton<StoreManager>.Instance.PurchaseItem(ProductType, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_CHIP);
	}
	#endregion
}
