using System;
using UnityEngine;

/// <summary>
/// Counts down to a server time: reports the seconds left at once and then every second, until
/// StopTimer. The callback may stop the timer itself.
/// </summary>
public class DateChecker : MonoBehaviour
{
    ulong _targetTime;
    Action<ulong> _onTick;
    bool _isRunning;
    float _nextTickTime;

    public void SetDateChecker(ulong targetServerTime, Action<ulong> onTick)
    {
        _targetTime = targetServerTime;
        _onTick = onTick;
        _isRunning = true;
        Tick();
    }

    /// <summary>
    /// Counts down to baseTime plus the given hours.
    /// </summary>
    public void SetDateCheckerWithInterval(ulong baseTime, float hours, Action<ulong> onTick)
    {
        SetDateChecker(baseTime + (ulong)(hours * 3600f), onTick);
    }

    public void StopTimer()
    {
        _isRunning = false;
    }

    void Update()
    {
        if (_isRunning && Time.time >= _nextTickTime)
            Tick();
    }

    void Tick()
    {
        _nextTickTime = Time.time + 1f;
        ulong now = DataManager.instance.GetDBTimestamp();
        _onTick(_targetTime > now ? _targetTime - now : 0);
    }
}
