/*
 * Plays a short bet feedback: the icon pops from 0.7 scale back to full size and, unless the
 * icon-only flag is set, the chip text is offset from its spot and fades in while sliding back.
 * All tweens share one random id, so StopAnimation can kill them together, and UpdateStatus then
 * snaps icon scale, text alpha and text position to their end values.
 */
using DG.Tweening;
using System;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// 배팅 시 Icon 과 CHIP text 에 재생되는 애니메이션
/// </summary>
public class AniBetChip : AANiBase
{
    Transform _betObj; // 배팅 칩 오브젝트
    Transform _betIcon; // 배팅 칩 Icon
    bool _isOnlyIconAnimation = true; // 배팅챠트 애니메이션이 실행되어지지 않는가?
    int _betChipMoveAmount = 10; // 배팅 칩이 위치가 변경되는 양
    Vector3 _targetPosition = Vector3.zero;

    public AniBetChip(Transform betIcon, Transform betObj, bool isOnlyIconAnimation)
    {
        _betObj = betObj;
        _betIcon = betIcon;
        _isOnlyIconAnimation = isOnlyIconAnimation;

        aniType = TypeAnimation.ANI_USER_BET;

        // Seeding from the clock reseeds UnityEngine.Random for every caller, then an id in
        // 1..999999 is drawn for this instance's tweens.
        Random.InitState((int)(DateTime.Now.Ticks));
        uniqueId = Random.Range(1, 1000000);

        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        if (_isOnlyIconAnimation)
        {
            DoAnimationBetIcon();
        }
        else
        {
            DoAnimationBetIcon();
            DoAnimationBetChipText();
        }


        return this;
    }

    void DoAnimationBetIcon()
    {
        _betIcon.transform.localScale = Vector3.one * .7f;
        _betIcon.transform.DOScale(1f, .1f).SetEase(Ease.OutBounce).SetId(uniqueId);// 배팅시 Icon Animation
    }

    void DoAnimationBetChipText()
    {
        // The offset direction depends on where the text sits on screen, but in every branch the
        // tween ends at the position the text had before this call; for example, in the bottom
        // quarter it drops 10 units and then rises 10 back.
        Vector3 viewportPos = Camera.main.ScreenToViewportPoint(_betObj.position);
        if (viewportPos.y <= .25f)
        {
            _betObj.localPosition += Vector3.down * _betChipMoveAmount;
            _targetPosition = _betObj.localPosition + Vector3.up * _betChipMoveAmount;
        }
        else
        {
            // For x between 0.5 and 0.6 no offset is applied and the tween heads to
            // the current localPosition, so the text stays put.
            _targetPosition = _betObj.localPosition;
            if (viewportPos.x <= .5f)
            {
                _betObj.localPosition += new Vector3(-_betChipMoveAmount, _betChipMoveAmount, 0f);
                _targetPosition = _betObj.localPosition + new Vector3(_betChipMoveAmount, -_betChipMoveAmount, 0f);
            }
            else if (viewportPos.x >= .6f)
            {
                _betObj.localPosition += new Vector3(_betChipMoveAmount, _betChipMoveAmount, 0f);
                _targetPosition = _betObj.localPosition + new Vector3(-_betChipMoveAmount, -_betChipMoveAmount, 0f);
            }
        }

        // Chip 배팅텍스트 애니메이션
        CanvasGroup cg = _betObj.GetComponent<CanvasGroup>();
        cg.alpha = 0f;
        cg.DOFade(1f, .2f).SetEase(Ease.Linear).SetId(uniqueId);
        // Nothing here clears IsRunning, so the instance counts as running until StopAnimation is
        // called.
        _betObj.DOLocalMove(_targetPosition, .2f).SetEase(Ease.Linear).SetId(uniqueId);
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            DOTween.Kill(uniqueId);
            // UpdateStatus only acts while IsRunning is true, so it must run before the flag is
            // cleared below.
            UpdateStatus();
        }
        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            if (_betIcon != null)
            {
                _betIcon.localScale = Vector3.one;
            }
            if (_betObj != null)
            {
                _betObj.GetComponent<CanvasGroup>().alpha = 1f;
                if (!_isOnlyIconAnimation)
                {
                    _betObj.localPosition = _targetPosition;
                }
            }
        }
    }
}
