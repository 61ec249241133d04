using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pulses its object's scale until stopped, e.g. the "today" clock of the ranking window.
/// </summary>
public class UiAnimator : MonoBehaviour
{
    public void StartAnimation()
    {
        StopAnimation();
        transform.DOScale(1.1f, 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId(gameObject.GetInstanceID());
    }

    public void StopAnimation()
    {
        DOTween.Kill(gameObject.GetInstanceID());
        transform.localScale = Vector3.one;
    }
}
