using System;
using UnityEngine;

/// <summary>
/// Base of every popup window. Ui keys windows by UiType and orders them under the popup root by
/// uiIndex; showing and hiding only switch the window's object on and off, so Ui.IsActive sees it.
/// </summary>
public class UiWindow : MonoBehaviour
{
    public TypeUiPop UiType;
    public int uiIndex;

    /// <summary>
    /// Set by Ui and UiAlert; the window runs and clears it itself when the user confirms.
    /// </summary>
    public Action _onCompleteCallback;

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void ShowWithMessage(string msg)
    {
        Show();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
