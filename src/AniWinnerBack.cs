/*
 * Plays a looping fade-and-spin effect on a winner background image through DOTween. Every tween
 * is tagged with the object's instance id, so StopAnimation can kill them together and then hide
 * the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AniWinnerBack : AANiBase
{
    Transform _winFx;
    bool _isOnlyOneWinner = true;

    public AniWinnerBack(Transform winfx, bool isOnlyOneWinner)
    {
        _winFx = winfx;
        _isOnlyOneWinner = isOnlyOneWinner;
        Random.InitState((int)System.DateTime.Now.Ticks);
        // Shared tween id: Kill(uniqueId) in StopAnimation matches both tweens started below.
        uniqueId = winfx.gameObject.GetInstanceID();
        IsRunning = true;
    }
    
    public override AANiBase StartAnimation(){
        int times = (_isOnlyOneWinner) ? 5 : 3;
        _winFx.GetComponent<RawImage>().color = Color.white;
        _winFx.GetComponent<RawImage>().DOColor(new Color(1, 1, 1, 0.5f), 3).SetEase(Ease.InOutSine).SetLoops(10, LoopType.Yoyo).SetId(uniqueId);
        _winFx.transform.DORotate (Vector3.forward * 720, 20, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetId(uniqueId);
        return this;
    }

    public override void StopAnimation(){
        if (IsRunning)
        {
            DG.Tweening.DOTween.Kill(uniqueId);
            // This must run before IsRunning is cleared, because UpdateStatus only hides the
            // object while running.
            UpdateStatus();
        }

        IsRunning = false;
    }

    public override void UpdateStatus(){
        if (IsRunning && _winFx != null)
        {
            _winFx.gameObject.SetActive(false);
            Debug.Log(" @@@@@@@@@@@@@@@@@@@ kill winner back @@@@@@@@@@@@@@ ");
        }
    }

}
