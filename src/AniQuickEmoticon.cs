/*
 * Shows a quick emoticon and lifts it 100 units above its origin in 0.25 seconds. It holds there
 * for three seconds per winner, then lowers back and hides.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 이모티콘 애니매이션 (이모티콘 위로 100 픽셀 통통 튐)
/// </summary>
public class AniQuickEmoticon : AANiBase
{
    int _winnerCount;
    Transform _rootOfQuickEmo;
    Vector2 _originPosition = Vector3.zero;
    
    public AniQuickEmoticon(Transform quickEmoTransform, Vector2 originPoistion, int winnerCount)
    {
        _winnerCount = winnerCount;
        _originPosition = originPoistion;
        _rootOfQuickEmo = quickEmoTransform;

        uniqueId = quickEmoTransform.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        if (DOTween.IsTweening(uniqueId))
        {
            return this;
        }

        float delayTime = _winnerCount * 3;
        _rootOfQuickEmo.gameObject.SetActive(true);
        _rootOfQuickEmo.DOLocalMoveY(_originPosition.y + 100f, .25f).SetEase(Ease.Linear).SetId(uniqueId);
        // Both tweens start together, but the delay on this one keeps it from moving until the
        // hold ends; for example, with one winner the emoticon lifts over 0 to 0.25 s and drops
        // over 3 to 3.25 s.
        _rootOfQuickEmo.DOLocalMoveY(_originPosition.y, .25f).SetDelay(delayTime).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() =>
        {
            if (_rootOfQuickEmo != null)
                _rootOfQuickEmo.gameObject.SetActive(false);
        });

        return this;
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
        if (IsRunning && _rootOfQuickEmo != null)
        {
            // The Vector2 origin converts with z set to zero.
            _rootOfQuickEmo.transform.localPosition = _originPosition;
            _rootOfQuickEmo.gameObject.SetActive(false);
        }
    }
}
