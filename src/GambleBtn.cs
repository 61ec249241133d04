/*
 * A bet button with a normal look, a selected look and a disable overlay. Init finds the children
 * once. Each click reports the button's sibling index to the one listener set by AddListener. The
 * owner switches the looks through UpdatePressedButtons and UpdateStatusDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GambleBtn : MonoBehaviour {

	Text _textMain;

	UiButton _btnNormal;

	UiButton _btnSelect;

	GameObject _objDisable;

	System.Action<int> _onPressedBtnSelf;

	/// <summary>
	/// This is refreshed on every enable. It stays -1 until the object is first enabled.
	/// </summary>
	int _siblingIndex = -1;

	public bool IsActive {
		get;
		set;
	}

	public void Init() {

		// A text child that has already been found marks Init as done, so later calls do nothing.
		if (_textMain!= null) {
			return;
		}

		_textMain = transform.Find("Text").GetComponent<Text>();
		var curTrans = transform.Find("btnBetNormal");

		if (curTrans!= null) {
			_btnNormal = curTrans.GetComponent<UiButton>();
			_btnNormal.AddListener = OnPressedBtnSelf;
		}
			

		curTrans = transform.Find("btnSelected");
		if (curTrans!= null) {
			_btnSelect = curTrans.GetComponent<UiButton>();
			_btnSelect.AddListener = OnPressedBtnSelf;
		}

		_objDisable = transform.Find("disable").gameObject;
	}

	void OnEnable() {
		_siblingIndex = transform.GetSiblingIndex();
	}

	public void AddListener(System.Action<int> onCompletedListener) {
		_onPressedBtnSelf = onCompletedListener;
	}

	public void UpdatePressedButtons(bool isSelect) {
		_btnNormal.gameObject.SetActive(!isSelect);
		_btnSelect.gameObject.SetActive(isSelect);
	}

	/// <summary>
	/// An argument of true means disabled: the overlay is shown and IsActive becomes false.
	/// </summary>
	public void UpdateStatusDisable(bool isActive) {
		IsActive = !isActive;
		_objDisable.SetActive(isActive);
	}

	private void OnPressedBtnSelf() {
		if (_onPressedBtnSelf != null) {
			_onPressedBtnSelf(_siblingIndex);
		}
	}
}
