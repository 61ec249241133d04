/*
 * Drives a two-card reveal with DOTween. Each card moves to its target in 0.2 s, squeezes to zero
 * width from 0.32 s to 0.42 s, takes its face sprite from ViewCard at that point, and widens back
 * from 0.57 s to 0.67 s. All tweens share uniqueId, the first card's instance ID. While IsRunning
 * is still set, UpdateStatus snaps the cards straight to that end state.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// At the showdown, moves another player's two cards to their showdown slots and turns them face
/// up.
/// </summary>
public class AniCardOpen : AANiBase
{
    private Transform[] _targets;
    private Transform[] _cards;

    public AniCardOpen(Transform targetFirst, Transform targetSecond, Transform cardFirst, Transform cardSecond)
    {
        _targets = new Transform[] { targetFirst, targetSecond };
        _cards = new Transform[] { cardFirst, cardSecond };
        uniqueId = cardFirst.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        for (int i = 0; i < _cards.Length; i++)
        {
            // A loop-local copy, so each OnComplete closure refers to its own card.
            Transform card = _cards[i];
            card.DOMove(_targets[i].position, 0.2f).SetEase(Ease.OutQuad).SetId(uniqueId);
            card.DOScaleX(0f, 0.1f).SetDelay(0.32f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { card.GetComponent<ViewCard>().SetCardSprite(); });
            // Both cards finish at the same time, so whichever completes first clears IsRunning.
            card.DOScaleX(1f, 0.1f).SetDelay(0.57f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { IsRunning = false; });
        }
        return this;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (_cards[i] != null)
                {
                    _cards[i].position = _targets[i].position;
                    _cards[i].localScale = Vector3.one;
                    _cards[i].GetComponent<ViewCard>().SetCardSprite();
                }
            }
        }
    }
}
