/*
 * Shows the board pot. Outside a showdown it just activates the pot and finishes at once; at
 * showdown it waits 1.5 seconds, fades the pot's CanvasGroup to zero over 0.5 seconds and then
 * clears IsRunning.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 보드 팟 애니매이션
/// </summary>
public class AniPot : AANiBase
{
    Transform _pot;
    public bool IsShowdown { get; set; } = false;

    public AniPot(Transform pot, bool isShowdown = false)
    {
        _pot = pot;
        IsShowdown = isShowdown;
        uniqueId = pot.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        if (!IsShowdown)
        {
            PotEffectOnGame();
        }
        else
        {
            PotEffectShowdown();
        }
        return this;
    }

    /// <summary>
    /// 쇼다운 전 사용되어지는 애니메이션
    /// </summary>
    private void PotEffectOnGame()
    {
        _pot.gameObject.SetActive(true);
        // Nothing is tweened here, so IsRunning is cleared immediately and a later StopAnimation
        // skips UpdateStatus.
        IsRunning = false;
    }

    /// <summary>
    /// 쇼다운시에 사용되어지는 애니메이션
    /// </summary>
    private void PotEffectShowdown()
    {
        _pot.GetComponent<CanvasGroup>().DOFade(0f, .5f).SetEase(Ease.Linear).SetDelay(1.5f).SetId(uniqueId).OnComplete(() =>
        {
            IsRunning = false;
        });
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }
        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            // Snaps to each mode's end state: showdown leaves the pot invisible, otherwise the pot
            // is active.
            if (_pot != null && IsShowdown)
            {
                _pot.GetComponent<CanvasGroup>().alpha = 0f;
            }
            else if (_pot != null && !IsShowdown)
            {
                _pot.gameObject.SetActive(true);
            }
        }
    }
}
