using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A toast: shows for a while, hides, then runs the listener (Ui and Toaster queue the next toast
/// on it). IsUsed is true while it shows.
/// </summary>
public class ViewToast : MonoBehaviour, IToast
{
    const float SHOW_TIME = 2.5f;

    Transform IToast.transform
    {
        get { return transform; }
        set { }
    }

    public bool IsUsed { get; set; }

    public virtual void ShowToast(TypeUiToast toast, Action onCompletListener = null)
    {
        IsUsed = true;
        gameObject.SetActive(true);

        DOVirtual.DelayedCall(SHOW_TIME, () =>
        {
            gameObject.SetActive(false);
            IsUsed = false;

            if (onCompletListener != null)
            {
                onCompletListener();
            }
        }, true).SetId(gameObject.GetInstanceID());
    }
}
