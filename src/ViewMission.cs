/*
 * Builds the mission list. Each refresh destroys the old rows, then clones the template row for
 * every visible mission, wiring its claim and timer callbacks and filling it. A waiting row is
 * kept last and is shown while there are fewer than five rows. Rows for missions in play, except
 * code 10001, start their countdown only after all rows are built.
 */
using CYDARIA.Packet;
using System.Collections.Generic;
using UnityEngine;
public class ViewMission : MonoBehaviour
{           
    [SerializeField]
    private Transform           _scrollviewParent;
    [SerializeField]
    private Transform           _viewMissionTemplet;
    [SerializeField]
    private ViewMissionTempletWait _missionWaitTemplet;

    /// <summary>
    /// Row count at which the waiting row is hidden.
    /// </summary>
    private const int MAX_MISSION_LIMIT = 5;

    private List<USER_MISSION_INFO> _missions                   = null;
    private int _curEventMissionCount                           = MAX_MISSION_LIMIT;
    private List<ViewMissionTemplet> _listMission               = new List<ViewMissionTemplet>();

    //--------------------------------------------------------------------------------------------
    // show mission view
    //--------------------------------------------------------------------------------------------
    public void RefreshViewAll(System.Action onCompltedTimer)
    {
        foreach(ViewMissionTemplet templet in _listMission)
        {
            templet.gameObject.SetActive(false);
            // Destroy is deferred until the end of the frame, so rows are deactivated first to
            // leave the layout at once.
            Destroy(templet.gameObject);
        }

        _listMission.Clear();
        
        _missions = DataManager.instance.mMission.GetMissions;
        List<USER_MISSION_INFO> rowMissions = new List<USER_MISSION_INFO>();
        
        for (int i = 0; i < _missions.Count; i++)
        {
            // A skipped mission gets no row, so row positions can differ from _missions indices;
            // rowMissions keeps the mission for each row.
            if(!IsVisibleMission(_missions[i]))
            {
                continue;
            }            
            _listMission.Add(CopyObject());            
            rowMissions.Add(_missions[i]);
            _listMission[(_listMission.Count - 1)].AddListener((id)=>
            {
                OnPressedBtnClaim(id);
            });     
            _listMission[(_listMission.Count - 1)].AddListenerOnCompletedTime(onCompltedTimer);
            _listMission[(_listMission.Count - 1)].gameObject.SetActive(true);
            _listMission[(_listMission.Count - 1)].RefreshViewAll(_missions[i]);
        }

        CheckMissionWaitTimer();
    
        // This pairs rowMissions[i] with _listMission[i], the mission shown on each row.
        for(int i=0; i<_listMission.Count; i++)
        {
            if (rowMissions[i].state == (int)MissionState.PLAY
            && rowMissions[i].mission_info.mission_code != 10001)
            {
                _listMission[i].StartLeftTimer();
            }
        }
    }

    private bool IsVisibleMission(USER_MISSION_INFO mission)
    {
        // Missions awaiting reward and code 10001 always show. Others show only once the server
        // timestamp passes their creation time: a mission created at 1000 shows at timestamp 1001
        // but not at 1000.
        if(mission.state == (int)MissionState.REWARD
        || mission.mission_info.mission_code == 10001)
        {
            return true;
        }
        return DataManager.instance.GetDBTimestamp() > mission.create_datetime ? true : false;
    }

    private void CheckMissionWaitTimer()
    {
        // The waiting row is moved to the end so it sits below the rows just added.
        _missionWaitTemplet.transform.SetAsLastSibling();
        _missionWaitTemplet.gameObject.SetActive(_listMission.Count < MAX_MISSION_LIMIT ? true : false);
        if (_missionWaitTemplet.gameObject.activeInHierarchy)
        {
            _missionWaitTemplet.CheckNextMission();
        }
    }

    private void CheckMissionCount()
    {
        _curEventMissionCount         = PlayerPrefs.GetInt("KEY_CURRENT_MISSION_COUNT");
        _curEventMissionCount        += 2;
    }

    private ViewMissionTemplet CopyObject()
    {
        GameObject obj                          = Instantiate(_viewMissionTemplet.gameObject);
        // SetParent keeps the world transform by default, so the local scale is reset to one
        // afterwards.
        obj.transform.SetParent(_scrollviewParent);
        obj.transform.localScale                = Vector3.one;
        obj.SetActive(true);
        return obj.GetComponent<ViewMissionTemplet>();
    }

    private void OnPressedBtnClaim(int claimMissionSlot)
    {
        // The id from the row is used as an index into the full _missions list. Claiming a 10003
        // mission lowers the waiting row's count by one.
        if(_missions[claimMissionSlot].mission_info.mission_code == 10003)
        {
            _missionWaitTemplet.SetMissionCount(-1);
        }
    }
}
