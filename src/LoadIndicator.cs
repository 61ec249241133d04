/*
 * Hides a set of views behind a scene loading indicator until the caller reports completion, or
 * gives up after about five seconds. LoadStart collects the views' CanvasGroups and calls ReLoad,
 * which zeroes their alpha, turns the indicator on and schedules LoadingCheck as a DOTween delayed
 * call tagged with the first view's instance id. Each check either reveals the views and releases,
 * raises an alert plus the failure callback, or reschedules itself. LoadCompleted only sets the
 * flag that the next check reads.
 */
using DG.Tweening;
using UnityEngine;

public class LoadIndicator
{
    private int _uniqueId;
    private bool _isCompletedLoad;
    private System.Action _loadFaild;

    private CanvasGroup[] _waitingViews;
    private float _waitTime      = 0.5f;
    private float _totalWaitTime = 0.5f;

    public void SetWaitTime (float waitTime = 0.5f) { _waitTime = waitTime; }

    //views, load data no order.
    public void LoadStart (System.Action loadFaild, params GameObject[] views)
    {
        _totalWaitTime    = 0f;
        _isCompletedLoad = false;
        // Every delayed call is tagged with this id so ReleaseAll can kill a pending one; views
        // must hold at least one element, each carrying a CanvasGroup.
        _uniqueId        = views[0].GetInstanceID();

        _waitingViews = new CanvasGroup[views.Length];
        _loadFaild    = loadFaild;

        for (int i = 0; i < _waitingViews.Length; i++)
        {
            _waitingViews[i] = views[i].GetComponent<CanvasGroup>();
        }

        ReLoad();
    }

    public void ReLoad()
    {
        _totalWaitTime = 0f;

        //load indicator right, left off.
        for (int i = 0; i < _waitingViews.Length; i++)
        {
            _waitingViews[i].alpha = 0f;
        }
        
        SceneLoader.Instance.SetIndicator (true);

        KeepIndicator();
    }

    public void LoadCompleted()
    {
        if (_isCompletedLoad == true) { return; }

        _isCompletedLoad = true;
    }

    //Load Indicator를 유지시킴. 기다리는 시간이 waitTime거임.
    private void KeepIndicator()
    {
        DOVirtual.DelayedCall (_waitTime, () => { LoadingCheck(); return; }, true).SetId (_uniqueId);
    }

    private void LoadingCheck()
    {
        //로드 끝.
        if (_isCompletedLoad == true)
        {
            ActiveViews();
            ReleaseAll();
        }
        //로드중인데, 5초이상 지연되는 중.
        else
        {
            // With the default 0.5 s step the total reaches 5 after ten rescheduled checks, so
            // failure is reported on the eleventh check, about 5.5 s after ReLoad.
            if (_totalWaitTime >= 5f)
            {
                ReleaseAll();
                UiAlert.ShowUiAlert<UiWindow> (TypeSysAlert.SERVER_REQ_FAILD.ToString());

                //통신실패시 처리할 일.
                if (_loadFaild != null) { _loadFaild(); }
            }
            else
            {
                KeepIndicator();
            }

            _totalWaitTime += _waitTime;
        }

    }

    //wrok-canvas-group alpha = 1f
    private void ActiveViews()
    {
        foreach (var cg in _waitingViews)
        {
            cg.alpha = 1;
        }
    }

    private void ReleaseAll()
    {
        // Killing by id cancels any pending LoadingCheck before the indicator is switched off.
        DOTween.Kill (_uniqueId);

        _isCompletedLoad = false;
        
        SceneLoader.Instance.SetIndicator (false);
    }
}
