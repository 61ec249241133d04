/*
 * Shows a 60-second countdown for a special offer and, when it runs out, asks the server to exit
 * the game and then loads the lobby. Pressing the offer button pauses the countdown and opens the
 * offer store. If the store closes without a purchase, the panel hides and the countdown resumes
 * where it stopped. A chip-purchase response opens the buy-in popup and hides both panels.
 */
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;

// define : view special offer event and start timer
public class ViewSpecialOffer : MonoBehaviour, IReceive
{
	[SerializeField] private Text _textTime;
	[SerializeField] private UiButton _btnOffer;
	[SerializeField] private ViewSpceialStore _offerStore;

	/// <summary>
	/// Seconds counted so far. It is reset only by RefreshViewAll, so a pause and resume keeps the
	/// elapsed time.
	/// </summary>
	private int _totalWaitTime = 0;
	private const int TIME_LIMIT = 60;
	
	private Coroutine _corTimer = null;
	private StringBuilder _builder;

	private void Awake()
	{
		_btnOffer.AddListener = OnPressedBtnConfirm;
		_offerStore.AddListener(OnCompleteSpecialOff);
	}

	private void OnEnable()
    {
		RefreshViewAll();

		ServerManager.instance._eReceiveResData += OnReceive;
	}

	private void OnDisable()
    {
		ServerManager.instance._eReceiveResData -= OnReceive;
	}

	public void OnReceive(TypeProtocol value)
    {
		if (value.Equals(TypeProtocol.STORE_BUY_CHIP_RES))
		{
			Ui.ShowUi<UiWindow>(TypeUiPop.HOLDEM_TABLE_BUYIN);
			_offerStore.gameObject.SetActive(false);
			gameObject.SetActive(false);
		}
	}

	#region public methods
	public void RefreshViewAll()
	{
		_totalWaitTime = 0;
		CheckCoroutine();
		// Stops any running timer before starting a new one, so two coroutines never count at
		// once.
		StartTimer();
	}
	#endregion

	#region private methods
	private void StartTimer()
	{
		_corTimer = StartCoroutine(LimitTimer());
	}

	private IEnumerator LimitTimer()
	{
		_builder = new StringBuilder();

		// Each pass waits one second and then shows the time left, e.g. "59s" after the first
		// second and "0s" at the sixtieth.
		while (_totalWaitTime < TIME_LIMIT)
		{
			yield return new WaitForSeconds(1.0f);

			_totalWaitTime++;
			_builder.Remove(0, _builder.Length);
			_builder.Append(TIME_LIMIT - _totalWaitTime).Append("s");
			_textTime.text = _builder.ToString();
		}

		// This holds whenever the loop ended by counting; a stopped coroutine never reaches it.
		if (_totalWaitTime >= TIME_LIMIT)
		{
			ServerManager.instance.EXIT_GAME_REQ(() =>{
				SceneLoader.Instance.LoadScene(TypeScene.Lobby);
			});
		}
	}

	private void CheckCoroutine()
	{
		if (_corTimer != null)
		{
			StopCoroutine(_corTimer);
		}
	}


	/// <summary>
	/// A completed purchase leaves the timer stopped.
	/// </summary>
	private void OnCompleteSpecialOff(bool isPurchased)
	{
		if (isPurchased == false)
		{
			_offerStore.gameObject.SetActive(false);
			// Resumes from the stored count instead of starting over from 60.
			StartTimer();
		}
	}

    private void OnPressedBtnConfirm()
    {
		CheckCoroutine();
		_offerStore.gameObject.SetActive(true);
	}
	#endregion
}
