/*
 * Switches the hand-strength readout on or off depending on whether item 10 has been purchased.
 * The check runs on enable, after the store popup reports completion, and whenever a use-item
 * response arrives while the item counts as purchased. While the item is not purchased, the button
 * that opens the store and the purchase title are shown, and the view hides its slider.
 */
using UnityEngine;
using CYDARIA.Packet;

public class StrenghtPre : MonoBehaviour, IReceive
{
	[SerializeField] private ViewStrenght _view;

	[SerializeField] private UiButton _btnStrenghtPopOpener;
	[SerializeField] private GameObject _purchaseStrenghtTitle;

	private bool _isPossibleStrnght;

	private void Awake()
	{
		_btnStrenghtPopOpener.AddListener = OnPressedBtnConfirm;
	}

	private void OnEnable()
	{
		ServerManager.instance._eReceiveResData += OnReceive;

		RefreshView();
	}

	private void OnDisable()
	{
		ServerManager.instance._eReceiveResData -= OnReceive;
	}

	#region private methods
	private void RefreshView()
	{
		// The purchase flag drives three things: the opener button, the title, and the view's
		// slider mode.
		_isPossibleStrnght = DataManager.instance.mItems.GetItem(10).IsPurchased();
		_btnStrenghtPopOpener.gameObject.SetActive(!_isPossibleStrnght);
		_purchaseStrenghtTitle.SetActive(!_isPossibleStrnght);

		_view.RefreshViwAll(_isPossibleStrnght);
	}

	public void OnPressedBtnConfirm()
	{
		// Opens the strength store popup; its completion callback refreshes this readout and
		// closes the popup.
		Ui.ShowUi<UiWindow>(TypeUiPop.STORE_STRENGHT, onComplete: () =>
		{
			OnCompletedPurchase();
		});
	}

	private void OnCompletedPurchase()
	{
		RefreshView();
		// Closes the popup only if Ui reports it as active, since the server response path can
		// also reach this point.
		if (Ui.IsActive<UiWindow>(TypeUiPop.STORE_STRENGHT) == 1)
		{
			Ui.HideUi<UiWindow>(TypeUiPop.STORE_STRENGHT);
		}
	}

	public void OnReceive(TypeProtocol receiveType)
	{
		// Other protocol responses, or a use-item response while item 10 is still unpurchased, are
		// ignored.
		if (receiveType == TypeProtocol.STORE_USE_ITEM_RES &&
			DataManager.instance.mItems.GetItem(10).IsPurchased())
		{
			Debug.Log("OnCompletedPurchase in here");
			OnCompletedPurchase();
		}
	}

	#endregion
}
