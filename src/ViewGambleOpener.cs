/*
 * A button that shows or hides the gamble popup. A local flag starts closed and flips on every
 * press, so the first press shows the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewGambleOpener : MonoBehaviour {

	UiButton _btnSelf;
	/// <summary>
	/// The m main sprite.
	/// </summary>
	Sprite _mainSprite;

	bool _isOpendGamble;

	string _path_sprite_wheel = string.Empty;

	string _path_sprite_close = string.Empty;

	void Awake() {
		_mainSprite = GetComponent<Image>().sprite;

		_btnSelf = GetComponent<UiButton>();
		_btnSelf.AddListener = OnPressedBtnSelf;
	}

	private void OnPressedBtnSelf() {
		if (_isOpendGamble)
			Ui.HideUi<UiWindow>(TypeUiPop.GAMBLE);
		else
			Ui.ShowUi<UiWindow>(TypeUiPop.GAMBLE);

		_isOpendGamble = !_isOpendGamble;
	}
}
