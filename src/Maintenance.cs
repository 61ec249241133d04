using System;
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;

/// <summary>
/// The server's maintenance schedule (server seconds) and the time left before the next one.
/// </summary>
public class Maintenance : MonoBehaviour
{
    List<MAINTENANCE_INFO> _maintenanceList = new List<MAINTENANCE_INFO>();

    public void SetMaintenanceInfo(List<MAINTENANCE_INFO> maintenanceList)
    {
        _maintenanceList = maintenanceList;
    }

    /// <summary>
    /// Notice type 1 adds a maintenance; any other type cancels the one with the same begin time.
    /// </summary>
    public void UpdateServerMaintenance(int notiType, MAINTENANCE_INFO info)
    {
        if (notiType == 1)
            _maintenanceList.Add(info);
        else
            _maintenanceList.RemoveAll(item => item.begin_datetime == info.begin_datetime);
    }

    /// <summary>
    /// The next maintenance not yet over, or null.
    /// </summary>
    MAINTENANCE_INFO GetNextMaintenance()
    {
        ulong now = DataManager.instance.GetDBTimestamp();
        MAINTENANCE_INFO next = null;
        foreach (MAINTENANCE_INFO item in _maintenanceList)
        {
            if (item.end_datetime > now && (next == null || item.begin_datetime < next.begin_datetime))
                next = item;
        }
        return next;
    }

    /// <summary>
    /// Time until the next maintenance begins: zero or less once it has begun, TimeSpan.MaxValue
    /// when none is scheduled.
    /// </summary>
    public TimeSpan GetLeftTimeToBegin()
    {
        MAINTENANCE_INFO next = GetNextMaintenance();
        if (next == null)
            return TimeSpan.MaxValue;

        return TimeSpan.FromSeconds((double)next.begin_datetime - DataManager.instance.GetDBTimestamp());
    }

    /// <summary>
    /// "hh:mm:ss" until the next maintenance begins, or until it ends once it has begun.
    /// </summary>
    public string GetLeftTimeToString()
    {
        MAINTENANCE_INFO next = GetNextMaintenance();
        if (next == null)
            return Common.ConvertSecToTimeString(0);

        ulong now = DataManager.instance.GetDBTimestamp();
        ulong target = next.begin_datetime > now ? next.begin_datetime : next.end_datetime;
        return Common.ConvertSecToTimeString(target - now);
    }

    /// <summary>
    /// True when a maintenance begins within the given minutes or is under way.
    /// </summary>
    public bool CheckUnderTheServerMainterance(float minutes)
    {
        return GetLeftTimeToBegin().TotalMinutes <= minutes;
    }
}
