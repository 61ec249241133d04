/*
 * Holds three buttons, each of which asks StoreManager to buy a fixed gem product as a chip-type
 * purchase. The buttons differ only in the TypeProduct they send: PRO_GEM_200, PRO_GEM_70 and
 * PRO_GEM_11, in that order. No purchase result is handled here.
 */
using UnityEngine;

public class ViewHeartShop : MonoBehaviour
{
    [SerializeField] private UiButton _btnFirst;
    [SerializeField] private UiButton _btnSecond;
    [SerializeField] private UiButton _btnThird;

	private void Awake()
	{
        _btnFirst.AddListener = OnPressedBtnFirst;
        _btnSecond.AddListener = OnPressedBtnSecond;
        _btnThird.AddListener = OnPressedBtnThird;
    }


    #region private methods
    private void OnPressedBtnFirst()
	{
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_GEM_200, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_CHIP);
	}
    private void OnPressedBtnSecond()
	{
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_GEM_70, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_CHIP);
    }
    private void OnPressedBtnThird()
	{
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_GEM_11, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_CHIP);
    }

	#endregion
}
