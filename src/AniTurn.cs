/*
 * Slides a card to a target point and flips it, hiding it by X scale while its sprite is swapped.
 * Every tween is tagged with the card's instance ID, which lets StopAnimation kill all of them and
 * jump to the final pose.
 */
using DG.Tweening;
using UnityEngine;

public class AniTurn : AANiBase
{
    private Transform _card;
    private Vector3 _targetPosition = Vector3.zero;

    public AniTurn(Vector3 targetPosition, Transform card)
    {
        _card = card;
        _targetPosition = targetPosition;
        uniqueId = card.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        _card.DOMove(_targetPosition, 0.2f).SetEase(Ease.OutQuad).SetId(uniqueId);
        _card.DOScaleX(0f, 0.1f).SetDelay(0.32f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { _card.GetComponent<ViewCard>().SetCardSprite(); });
        // With delays of 0.32s and 0.57s plus 0.1s each, this tween ends at 0.67s, after the 0.2s
        // move.
        _card.DOScaleX(1f, 0.1f).SetDelay(0.57f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() =>
        {
            IsRunning = false;
            if (OnCompleteAnimation != null)
                OnCompleteAnimation.Invoke(this);
        });
        return this;
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            // Killed tweens skip OnComplete, so listeners are not notified on a stop.
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }

        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning && _card != null)
        {
            _card.localScale = Vector3.one;
            _card.position = _targetPosition;
            _card.GetComponent<ViewCard>().SetCardSprite();
        }
    }
}
