/*
 * Play-now popup in which the close and confirm buttons run the same handler: it invokes the
 * stored completion callback once, clears it, and hides the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ViewPlayNow : UiWindow
{
    [SerializeField] private UiButton _btnClose;
    [SerializeField] private UiButton _btnConfirm;

    private void Awake()
    {

        _btnClose.AddListener = OnPressedBtnClose;
        _btnConfirm.AddListener = OnPressedBtnClose;
    }

    public override void Show()
    {
        base.Show();
    }


    private void OnPressedBtnClose()
    {

        if (null != _onCompleteCallback)
        {
            _onCompleteCallback();
            _onCompleteCallback = null;
        }

        Hide();
    }


}
