/*
 * Staggers the three flop cards 0.1 s apart, each moving, flipping to its face sprite and widening
 * back on the same timeline as a single reveal. Only the third card's last tween reports
 * completion: it clears IsRunning and calls OnCompleteAnimation. Until then, UpdateStatus snaps
 * all three cards to their slots, full scale and face up.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves the three flop cards to their slots one after another (0.1 s apart) and turns each face
/// up, as AniTurn does for one card.
/// </summary>
public class AniFlop : AANiBase
{
    private Vector3[] _targetPositions;
    private Transform[] _cards;

    public AniFlop(Vector3 targetFirst, Vector3 targetSecond, Vector3 targetThird, Transform cardFirst, Transform cardSecond, Transform cardThird)
    {
        _targetPositions = new Vector3[] { targetFirst, targetSecond, targetThird };
        _cards = new Transform[] { cardFirst, cardSecond, cardThird };
        uniqueId = cardFirst.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        for (int i = 0; i < _cards.Length; i++)
        {
            Transform card = _cards[i];
            // For example, card 2 (delay 0.2) moves from 0.2 s to 0.4 s, shows its face at 0.62 s
            // and finishes at 0.87 s, the last of all.
            float delay = i * 0.1f;
            card.DOMove(_targetPositions[i], 0.2f).SetDelay(delay).SetEase(Ease.OutQuad).SetId(uniqueId);
            card.DOScaleX(0f, 0.1f).SetDelay(0.32f + delay).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { card.GetComponent<ViewCard>().SetCardSprite(); });
            // The earlier cards widen with no callback, so the completion fires once, after the
            // last card.
            if (i < _cards.Length - 1)
            {
                card.DOScaleX(1f, 0.1f).SetDelay(0.57f + delay).SetEase(Ease.Linear).SetId(uniqueId);
                continue;
            }
            card.DOScaleX(1f, 0.1f).SetDelay(0.57f + delay).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() =>
            {
                IsRunning = false;
                if (OnCompleteAnimation != null)
                    OnCompleteAnimation.Invoke(this);
            });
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
                    _cards[i].position = _targetPositions[i];
                    _cards[i].localScale = Vector3.one;
                    _cards[i].GetComponent<ViewCard>().SetCardSprite();
                }
            }
        }
    }
}
