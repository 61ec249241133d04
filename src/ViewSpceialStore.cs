/*
 * Special-offer store panel. Each time it is enabled it subscribes to server responses and
 * requests the special-offer product list. Its close button and its three purchase buttons report
 * to a single listener set by AddListener: close reports false, and a purchase reports true once
 * StoreManager calls back. ViewSpecialOffer is the listener; it hides this panel and restarts its
 * countdown on false.
 */
using System;
using UnityEngine;
using CYDARIA.Packet;

// define : view special offer event info
public class ViewSpceialStore : MonoBehaviour, IReceive
{
	[SerializeField] private UiButton _btnClose;
    [SerializeField] private UiButton _btnFrist;
    [SerializeField] private UiButton _btnSecond;
    [SerializeField] private UiButton _btnThird;

    /// <summary>
    /// Holds one listener; a later AddListener call replaces it.
    /// </summary>
    private Action<bool> _onCompleteAction;

	private void Awake()
	{
        _btnClose.AddListener = OnPressedBtnClose;
        _btnFrist.AddListener = OnPressedBtnPurchase1;
		_btnSecond.AddListener = OnPressedBtnPurchase2;
        _btnThird.AddListener = OnPressedBtnPurchase3;
	}

	private void OnEnable()
	{
        ServerManager.instance._eReceiveResData += OnReceive;

        // The list is requested again on every enable, not only once.
        ServerManager.instance.GET_PRODUCT_LIST_REQ(STORE_TYPE.STORE_TYPE_SPECIALOFFER);
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }
    public void AddListener(Action<bool> onCompleteAction)
    {
        _onCompleteAction = onCompleteAction;
    }

    /// <summary>
    /// Passes the flag to the listener, or does nothing when no listener is set.
    /// </summary>
    private void ActionCommon(bool isPressedBtnPurchase)
    {
        if (isPressedBtnPurchase == false)
        {
            _onCompleteAction?.Invoke(isPressedBtnPurchase);
        }
        else
        {
            _onCompleteAction?.Invoke(isPressedBtnPurchase);
        }
    }

    private void OnPressedBtnClose()
    {
        ActionCommon(false);
    }

	private void OnPressedBtnPurchase1()
	{
        // The callback's result argument is not checked; true is reported whenever StoreManager
        // calls back.
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_SP_01, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_SPECIALOFFER, (result) => {
            ActionCommon(true);
        });
	}
    private void OnPressedBtnPurchase2()
    {
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_SP_02, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_SPECIALOFFER, (result) => {
            ActionCommon(true);
        });
    }
    private void OnPressedBtnPurchase3()
    {
        Singleton<StoreManager>.Instance.PurchaseItem(TypeProduct.PRO_SP_03, CYDARIA.Packet.PRODUCT_TYPE.PRODUCT_TYPE_SPECIALOFFER, (result) => {
            ActionCommon(true);
        });
    }


	public void OnReceive(TypeProtocol receiveType)
	{
        if (receiveType == TypeProtocol.STORE_PRODUCT_LIST_SP_REQ)
		{
        }
    }
}
