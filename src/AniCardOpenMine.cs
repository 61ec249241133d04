using DG.Tweening;
using UnityEngine;

/// <summary>
/// Turns my two hand cards face up where they lie.
/// </summary>
public class AniCardOpenMine : AANiBase
{
    private Transform[] _cards;

    public AniCardOpenMine(Transform[] cards)
    {
        _cards = cards;
        uniqueId = cards[0].gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        foreach (Transform card in _cards)
        {
            Transform flipCard = card;
            // Edge-on at 0.1 s, when the face is swapped in; full width again at 0.25 s.
            flipCard.DOScaleX(0f, 0.1f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { flipCard.GetComponent<ViewCard>().SetCardSprite(); });
            flipCard.DOScaleX(1f, 0.1f).SetDelay(0.15f).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() => { IsRunning = false; });
        }
        return this;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            foreach (Transform card in _cards)
            {
                if (card != null)
                {
                    card.localScale = Vector3.one;
                    card.GetComponent<ViewCard>().SetCardSprite();
                }
            }
        }
    }
}
