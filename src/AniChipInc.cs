/*
 * Waits 1.3 seconds, then has ChipManager start a coroutine that counts the chip text up; stopping
 * ends that coroutine and writes the formatted total directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 칩 획득 시 칩 텍스트가 증가하는 애니메이션
/// </summary>
public class AniChipInc : AANiBase
{
    Text _textChip;
    ulong _curChips;
    ulong _totalChips;
    Coroutine _corTextAni;

    public AniChipInc(Text textChip, ulong totalChips, ulong curChips)
    {
        _textChip = textChip;
        _curChips = curChips;
        _totalChips = totalChips;

        // The id is keyed to the text's GameObject so the delayed call can be killed by id.
        uniqueId = textChip.gameObject.GetInstanceID();
        IsRunning = true;
    }

    public override AANiBase StartAnimation()
    {
        DOVirtual.DelayedCall(1.3f,() =>
        {            
            _corTextAni = ChipManager.Instance.StartIncreaseChipWinnerAnimation(_textChip, _totalChips, _curChips);
        }).SetId(uniqueId);
        return this;
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            // If stopped during the 1.3-second wait, no coroutine exists yet, so only the delayed
            // call is killed and the text is left as it is.
            if (_corTextAni != null)
            {
                ChipManager.Instance.StopCoroutineAni(_corTextAni);
                UpdateStatus();
            }
            DOTween.Kill(uniqueId);
        }
        
        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning && _textChip != null)
        {
            _textChip.text = MoneyFormatter.ToString((double)_totalChips);
        }
    }
}
