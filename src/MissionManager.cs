/*
 * Holds the user's mission list as received from the server, replaces entries by slot, and totals
 * the chip and gem rewards claimed. Listeners of the static _eOnChangeNotify are called after
 * every UpdateMission and CheckMissionReachLevel call. A mission counts as completed by its state
 * and DataManager's database timestamp.
 */
using System;
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;

public class MissionManager : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. It is null-checked before each call.
    /// </summary>
    public static Action _eOnChangeNotify;

    List<USER_MISSION_INFO> _missionList = new List<USER_MISSION_INFO>();

    int _curWinsCount = -1;

    public ulong ClaimGems { get; set; }
    public ulong ClaimChips { get; set; }

    public ulong LastClaimDateTime { get; set; }

    public bool HasCompletedMission()
    {
        for (int i = 0; i < _missionList.Count; i++)
        {
            // Only state 2 entries count, and only when their create time is not later than the
            // current database time.
            if (_missionList[i].state == 2 && DataManager.instance.GetDBTimestamp() >= _missionList[i].create_datetime)
                return true;
        }

        return false;
    }

    public void ClaimMission(USER_MISSION_INFO mission)
    {
        // Totals accumulate across claims until ClaimRewardReset sets them to zero.
        ClaimChips += mission.mission_info.reward_chip;
        ClaimGems += (ulong)mission.mission_info.reward_gem;
    }

    public void ClaimRewardReset()
    {
        ClaimChips = 0;
        ClaimGems = 0;
    }

    public void UpdateMission(USER_MISSION_INFO mission)
    {
        // A slot inside the list range is used directly as the list index. For example, slot 2 in
        // a five-entry list replaces entry 2 without checking that entry's own slot.
        if (mission.mission_slot < _missionList.Count && mission.mission_slot >= 0)
        {
            _missionList[mission.mission_slot] = mission;
        }

        else
        {
            // Out-of-range slots fall back to a search by mission_slot. If nothing matches, the
            // list is unchanged, but listeners are still notified.
            for (int i = 0; i < _missionList.Count; i++)
            {
                if (_missionList[i].mission_slot == mission.mission_slot)
                {
                    _missionList[i] = mission;
                    break;
                }
            }
        }

        if (_eOnChangeNotify != null)
            _eOnChangeNotify();
    }

    public List<USER_MISSION_INFO> GetMissions
    {
        get
        {
            return _missionList;
        }
        set
        {
            _missionList = value;

            // The setter needs at least two entries, because index 1 supplies the wins count. A
            // shorter list throws.
            _curWinsCount = _missionList[1].value;
            //state = 0 => 발급 전 데이터 
            //state = 1 => 수행 중인 데이터
            //state = 2 => 완료된 데이터
            //state = 3 => 획득 완료
        }
    }

    public int GetMissionCount()
    {
        return _missionList.Count;
    }

    public void CheckMissionReachLevel()
    {
        // The reach-level mission shows the player's level, so its listeners redraw.
        if (_eOnChangeNotify != null)
            _eOnChangeNotify();
    }

    public void CheckMissionDailyWins()
    {
    }
    
    /// <summary>
    /// Builds a new mission from origin with the given title and params. It copies code, rewards,
    /// dates, slot and value, and forces state 1.
    /// </summary>
    USER_MISSION_INFO CreateMissionFake(USER_MISSION_INFO origin, string title, int param_1, int param_2)
    {
        MISSION_INFO mMissionInfo = new MISSION_INFO();
        mMissionInfo.mission_code = origin.mission_info.mission_code;
        mMissionInfo.mission_param = origin.mission_info.mission_param;
        mMissionInfo.name = title;
        mMissionInfo.param_1 = param_1;
        mMissionInfo.param_2 = param_2;
        mMissionInfo.reward_chip = origin.mission_info.reward_chip;
        mMissionInfo.reward_gem = origin.mission_info.reward_gem;

        USER_MISSION_INFO mMissionInfoInUser = new USER_MISSION_INFO();
        mMissionInfoInUser.create_datetime = origin.create_datetime;
        mMissionInfoInUser.expire_datetime = origin.expire_datetime;
        mMissionInfoInUser.state = 1;
        mMissionInfoInUser.mission_slot = origin.mission_slot;
        mMissionInfoInUser.value = origin.value;
        mMissionInfoInUser.mission_info = mMissionInfo;

        return mMissionInfoInUser;
    }
}
