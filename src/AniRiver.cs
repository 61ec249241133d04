/*
 * Moves a card to a target point, then flips it by squashing its X scale to zero, swapping the
 * sprite and widening it again. The tweens share the card's instance ID, so StopAnimation kills
 * them together and snaps to the end state.
 */
using DG.Tweening;
using UnityEngine;

public class AniRiver : AANiBase
{
    private Transform _card;
    private Vector3 _targetPosition = Vector3.zero;

    public AniRiver(Vector3 targetPosition, Transform card)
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
        // The squash runs from 0.32s to 0.42s and this widen from 0.57s to 0.67s, so it finishes
        // last and alone ends the run.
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
            // UpdateStatus runs before IsRunning is cleared, since it only snaps while running.
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }

        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning && _card != null)
        {
            _card.position = _targetPosition;
            _card.localScale = Vector3.one;
            _card.GetComponent<ViewCard>().SetCardSprite();
        }
    }
}
