/*
 * A bet-picker window with three stake buttons worth the base bet times 1, 3 or 5. The base bet is
 * three times the table's bb_chip. Each enable re-checks the player's chips, disables the buttons
 * they cannot afford, preselects one, and shows the chosen bet and the total chips.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewGamble : UiWindow {

	[SerializeField]
	Transform _btnsParent;

	[SerializeField]
	Transform _betParent;

	Text _textBet;

	Text _textTotal;

	List<GambleBtn> _gambleBtns = new List<GambleBtn>();

	ulong _basicBetChip;

	int MAX_BTNS_INDEX = 3;

	int[] _arrMul = new int[]{ 1, 3, 5 };

	void Awake() {
		for (int i = 0; i < _btnsParent.childCount; i++) {
			_gambleBtns.Add(_btnsParent.GetChild(i).GetComponent<GambleBtn>());
			// A click passes the button's sibling index, so the child order must match _arrMul.
			_gambleBtns[i].AddListener(OnPressedBtnListener);
			_gambleBtns[i].Init();
		}

		_textBet = _betParent.Find("textBet").GetComponent<Text>();
		_textTotal = _betParent.Find("textTotal").GetComponent<Text>();
	}


	/// <summary>
	/// Checks the buttons.
	/// </summary>
	private void CheckButtons() {

		ulong curChip = DataManager.instance.mMyInfo.chip;
		_basicBetChip = DataManager.instance.mMyGameInfo.bb_chip * 3;

		// All buttons are enabled first, then any of the first three that cost more than the
		// player's chips are disabled. For example, a bb_chip of 100 gives a base of 300, and with
		// 1,000 chips the x5 button (1,500) is disabled.
		for (int i = 0; i < _gambleBtns.Count; i++) {
			_gambleBtns[i].UpdateStatusDisable(false);
		}


		for (int i = 0; i < MAX_BTNS_INDEX; i++) {
			bool curChipState = curChip < (_basicBetChip * (ulong)_arrMul[i])? false : true;
			_gambleBtns[i].UpdateStatusDisable(curChipState? false : true);
		}

		InitilizeButtons();
		UpdateTextTotalChip();
	}

	private void InitilizeButtons() {

		// The middle button is preferred, then the first. If neither is active, every button is
		// disabled and the base bet is shown anyway.
		if (_gambleBtns[1].IsActive) { 
			OnPressedBtnListener(1);
		} else if (_gambleBtns[0].IsActive) {
			OnPressedBtnListener(0);
		} else {
			for (int i = 0; i < _gambleBtns.Count; i++) {
				_gambleBtns[i].UpdateStatusDisable(true);
			}
			UpdateTextCurrentBetChip(_basicBetChip);
		}
	}

	private void OnPressedBtnListener(int selectedIndex) {

		if (selectedIndex >= 3) {
			for (int i = 0; i < _gambleBtns.Count; i++) {
				_gambleBtns[i].UpdateStatusDisable(true);
			}
			return ;
		}

		UpdateTextCurrentBetChip(_basicBetChip * (ulong)_arrMul[selectedIndex]);

		for (int i = 0; i < MAX_BTNS_INDEX; i++) {
			_gambleBtns[i].UpdatePressedButtons(i == selectedIndex? true : false);
		}
	}


	private void UpdateTextCurrentBetChip(ulong curChip) {
		_textBet.text = MoneyFormatter.ToString(curChip);
	}

	private void UpdateTextTotalChip() {
		_textTotal.text = MoneyFormatter.ToString(DataManager.instance.mMyInfo.Chip);
	}

	void OnEnable() {
		CheckButtons();
		TableManager._eMyTurnListener += TurnListener;
	}

	void OnDisable() {
		TableManager._eMyTurnListener -= TurnListener;
	}

	private void TurnListener(bool myTurn) {
		if (myTurn) {
		}
	}
}
