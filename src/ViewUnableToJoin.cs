/*
 * Popup whose get-chips button opens the store window and then hides this popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ViewUnableToJoin : UiWindow
{
    [SerializeField] private UiButton _btnGetChips;

    private void Awake()
    {
        _btnGetChips.AddListener = OnPressedBtnGetChips;
    }

    private void OnPressedBtnGetChips()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.STORE_ALL);
        Hide();
    }

}
