/*
 * Holds a bet icon under an id taken from its instance id; StartAnimation plays nothing, and
 * stopping only kills any tweens already tagged with that id.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 배팅버튼을 눌럿을 시 애니메이션
/// </summary>
public class AniBetIcon : AANiBase
{
    Transform _betIcon;

    public AniBetIcon(Transform betIcon)
    {
        _betIcon = betIcon;
        uniqueId = betIcon.GetInstanceID();
        aniType = TypeAnimation.ANI_USER_BET;
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        return this;
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            // This runs before IsRunning is cleared, though UpdateStatus does nothing here.
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }
        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            // do nothing
        }
    }
}
