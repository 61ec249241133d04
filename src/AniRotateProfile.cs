/*
 * Runs a player's turn timer: the profile flips on its X axis, then the timer image's fill drains
 * to zero while its color moves from the start color to the final color over the seconds left
 * until the bet end time. The remaining time comes from the server timestamp, and on resume from
 * pause the drain is restarted from a fresh timestamp. The flip uses a second id so the timer
 * tweens can be killed and restarted without cancelling it.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// TM OUT 카운트 타임 회전 애니메이션
/// </summary>
public class AniRotateProfile : AANiBase
{
    private const float TIME_LIMIT = 7.5f;

    Image _turnTimer; // 타이머
    Transform _profile; // 프로필
    ulong _timeEnd; // 종료 타임
    ulong _timeStartServer; // 시작 서버 타임
    ulong _betEndTime; // 배팅 종료 시간
    float _tt; // 통신 지연 시간
    bool _isMyTurn = false;

    Color _finalColor = new Color(255f / 255f, 61f / 255f, 0f);
    Color _startColor = new Color(145f / 255f, 227f / 255f, 45f / 255f);

    public AniRotateProfile(Transform profile, Image spriteTimer, ulong endTime)
    {
        _profile = profile;
        _turnTimer = spriteTimer;

        aniType = TypeAnimation.ANI_USER_TURN;
        uniqueId = Random.Range(0, 100000);
        uniqueId2 = uniqueId + 1;
        IsRunning = true;

        _timeStartServer = DataManager.instance.GetDBTimestamp();
        _betEndTime = endTime;
        _tt = 0;

        Debug.Log("@@@@@@@@@@  left time : " + (_betEndTime - _timeStartServer));

        // 2020-03-20 : 서버에서 BGE 에 패킷 늦게 도착해서 필드 때문인 현상으로 추측
        // 그래서 순서 문제로 너무 타임 지연되는 부분은 보정해주자
        if (_betEndTime - _timeStartServer >= 9)
        {
            _timeStartServer = _betEndTime - 8;
            _tt = (int)(_betEndTime - _timeStartServer - (_betEndTime - 8));
            _tt = _tt < 0 ? 0 : _tt;
        }

        SceneLoader.Instance._eOnPause += OnPause;
        // Both handlers stay subscribed until StopAnimation removes them.
        TableManager._eMyTurnListener += MyTurnListener;
    }

    public override AANiBase StartAnimation()
    {
        if (DOTween.IsTweening(uniqueId))
        {
            DOTween.Kill(uniqueId);
        }

        if (DOTween.IsTweening(uniqueId2))
        {
            DOTween.Kill(uniqueId2);
        }

        _profile.DOScaleX(0f, .2f).SetEase(Ease.Linear).SetId(uniqueId2);
        // This tween starts 0.21 s later, just after the 0.2 s squash ends, so the profile widens
        // back to full scale.
        _profile.DOScaleX(1f, .2f).SetDelay(.21f).SetEase(Ease.Linear).SetId(uniqueId2);

        _turnTimer.gameObject.SetActive(true);
        _timeEnd = _betEndTime;
        this.SetLeftTime((_timeEnd - _timeStartServer));
        return this;
    }

    private void SetLeftTime(double leftTime, float leftTimeServer = 0)
    {
        // Half a second is taken off first, and percent is the share of the 7.5-second limit that
        // remains; for example, 4 s becomes 3.5 s, giving a fill of 0.47 and a color 53% of the
        // way to the final color.
        leftTime -= 0.5;

        float percent = (float)leftTime / TIME_LIMIT;
        Color colSearch = Color.Lerp(_startColor, _finalColor, 1f - percent);
        DOTween.Kill(uniqueId);
        Debug.Log("@@@@@@@@@@  left time : " + leftTime);
        _turnTimer.fillAmount = percent;
        _turnTimer.color = colSearch;

        _turnTimer.DOFillAmount(0f, (float)leftTime).SetEase(Ease.Linear).SetId(uniqueId);
        _turnTimer.DOColor(_finalColor, (float)leftTime).SetEase(Ease.Linear).SetId(uniqueId).OnComplete(() =>
        {
            IsRunning = false;
        });
    }

    public override void StopAnimation()
    {
        if (IsRunning)
        {
            DOTween.Kill(uniqueId);
            DOTween.Kill(uniqueId2);
            UpdateStatus();
        }

        SceneLoader.Instance._eOnPause -= OnPause;
        TableManager._eMyTurnListener -= MyTurnListener;
        IsRunning = false;
    }

    public override void UpdateStatus()
    {
        if (IsRunning)
        {
            if (_profile != null)
            {
                _profile.localScale = Vector3.one;
            }
            if (_turnTimer != null)
            {
                _turnTimer.fillAmount = 0f;
                _turnTimer.color = Color.clear;
                _turnTimer.gameObject.SetActive(false);
            }
        }
    }

    private void OnPause(bool isPause, float pausedTime)
    {
        if (!isPause)
        {
            double leftTime = (double)_timeEnd - DataManager.instance.GetDBTimestamp();

            // The timer is only restarted while time remains; if none is left, nothing is
            // restarted.
            if (leftTime > 0)
            {
                this.SetLeftTime((leftTime - _tt));
            }
        }
    }

    private void MyTurnListener(bool myTurn)
    {
        _isMyTurn = myTurn;
    }
}
