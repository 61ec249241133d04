using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the lobby's chip or gem amount up from the old balance to the new one; the header shows
/// each step it announces.
/// </summary>
public class ChipAnimator : MonoBehaviour
{
    const float DURATION = 1f;

    public static event Action<ulong, bool> _eOnCountChanged;

    public IEnumerator ChipIncreaseAnimation(ulong newValue, ulong oldValue, bool isChip, Action onComplete)
    {
        for (float time = 0; time < DURATION; time += Time.deltaTime)
        {
            Announce(oldValue + (ulong)((newValue - oldValue) * (time / DURATION)), isChip);
            yield return null;
        }
        Announce(newValue, isChip);

        if (onComplete != null)
            onComplete();
    }

    void Announce(ulong value, bool isChip)
    {
        if (_eOnCountChanged != null)
            _eOnCountChanged(value, isChip);
    }
}
