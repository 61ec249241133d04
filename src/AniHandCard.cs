/*
 * Deals one card: a send-card sound, then a 0.25 s scale to full size and a move to the target,
 * whose completion clears IsRunning. While running, UpdateStatus jumps to that end state, and
 * Unity's null check skips a destroyed card.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Deals a hand card from where it was made to its seat slot.
/// </summary>
public class AniHandCard : AANiBase
{
    private Transform _target;
    private Transform _card;

    public AniHandCard(Transform target, Transform card)
    {
        _target = target;
        _card = card;
        uniqueId = card.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        SoundManager.Instance.PlayEffect(TypeEffect.SendCard);
        _card.DOScale(1f, 0.25f).SetEase(Ease.Linear).SetId(uniqueId);
        _card.DOMove(_target.position, 0.25f).SetEase(Ease.OutQuad).SetId(uniqueId).OnComplete(() =>
        {
            IsRunning = false;
        });
        return this;
    }

    public override void UpdateStatus()
    {
        if (IsRunning && _card != null)
        {
            _card.position = _target.position;
            _card.localScale = Vector3.one;
        }
    }
}
