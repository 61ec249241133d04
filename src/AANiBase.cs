using System;
using DG.Tweening;

/// <summary>
/// One table animation: EffectManager starts it under a stage and stops it at its end state
/// (StopAnimation kills its tweens by uniqueId, UpdateStatus snaps to the end while running).
/// </summary>
public abstract class AANiBase
{
    protected int uniqueId;
    protected int uniqueId2;

    public bool IsRunning { get; set; }
    public TypeAnimation aniType { get; set; }
    public Action<AANiBase> OnCompleteAnimation;

    public abstract AANiBase StartAnimation();
    public virtual void StopAnimation()
    {
        if (IsRunning)
        {
            DOTween.Kill(uniqueId);
            UpdateStatus();
        }

        IsRunning = false;
    }

    public abstract void UpdateStatus();
}
