/*
 * Reads and edits the cached table state in mMyGameInfo: player counts by state, chips or
 * occupancy, level progress, and each player's camera_info array used for video chat. As read
 * here, camera_info slot 0 is the camera-off flag, slot 1 is the video target's seat plus one,
 * slot 2 is a device value and slot 3 is the previous target. The Renew methods build the array
 * for the local seat, so they need mMySeatNo to be a valid index.
 */
using UnityEngine;
using CYDARIA.Packet;

public partial class DataManager : MonoBehaviour
{
    /// <summary>
    /// Returns is_camera_on for the first seat whose uid matches, or -1 when none does.
    /// </summary>
    public int GET_USER_CAM_STATUS(ulong uid)
    {

        int val = -1;
        for(int i = 0; i < mMyGameInfo.players.Length; i++)
        {
            PLAYER_INFO info = mMyGameInfo.players[i];
            
            if(info.uid == uid)
            {
                val = info.is_camera_on;
                Debug.LogFormat("value : {0}", val);
                break;
            }

        }

        return val;
    }
    
    //그중 실제 게임에 참여중인 Active 유저들을 돌려준다.
    public int GetActivePlayerCount()
    {
        int count = 0;
        for (int i = 0; i < instance.mMyGameInfo.players.Length; ++i)
        {
            PLAYER_INFO info = instance.mMyGameInfo.players[i];
            if (info.player_state == (int)PLAYER_STATE.STATE_ACTIVE)
            {
                ++count;
            }
        }

        return count;
    }

    //파산하지 않은 것
    public int GetActivePlayerCountFromChips()
    {
        int count = 0;
        for(int i = 0; i < instance.mMyGameInfo.players.Length; ++i)
        {
            PLAYER_INFO info = instance.mMyGameInfo.players[i];
            // For bb_chip 200, a seat holding 150 chips is not counted.
            if (info.table_chip >= instance.mMyGameInfo.bb_chip)
            {
                ++count;
            }
        }

        return count;
    }


    /// <summary>
    /// Counts the seats holding at least the big blind, as GetActivePlayerCountFromChips does, and
    /// adds one; with 3 such seats it returns 4.
    /// </summary>
    public int GetMyRank()
    {
        int count = 0;
        for (int i = 0; i < instance.mMyGameInfo.players.Length; ++i)
        {
            PLAYER_INFO info = instance.mMyGameInfo.players[i];
            if (info.table_chip >= instance.mMyGameInfo.bb_chip)
            {
                ++count;
            }
        }

        return count + 1;
    }

    //showdown 일때만 이 정보 수집하는 거임. 
    public int GetWinnerCount()
    {
        int winnerCount = 0;
        foreach(PLAYER_INFO pinfo in instance.mMyGameInfo.players)
        {
            if(pinfo.player_state == (int)PLAYER_STATE.STATE_WIN)
            {
                winnerCount++;
            }
        }

        return winnerCount;
    }

    //나 제외하고 이 테이블에 앉아있는 user만 count한다. 
    public int GetCurrentUserCount()
    {
        int playerCount = 0;
        foreach (PLAYER_INFO pinfo in instance.mMyGameInfo.players)
        {
            // uid 0 marks an empty seat and is skipped before the comparison with the local uid.
            if(pinfo.uid != 0)
            {
                if (pinfo.uid != instance.mMyInfo.uid)
                {
                    playerCount++;
                }
            }
        }

        return playerCount;
    }
    
    /// <summary>
    /// Returns progress through the current level as a fraction. The numerator is exp above
    /// DataDIc.GetCurrentExp, and the denominator is the span up to DataDIc.GetNextExp. For a level
    /// spanning 1000 to 1500 with curExp 1250, it returns 250 / 500 = 0.5.
    /// </summary>
    public float GetExp(int level, float curExp)
    {
        ulong nextExp = DataDIc.GetCurrentExp(level);

        ulong maxExp = DataDIc.GetNextExp(level) - nextExp;

        float readRatio = (float)(curExp - nextExp) / maxExp;

        return readRatio;
    }

    /// <summary>
    /// Returns a modified copy of the local seat's array; the cached array is left unchanged.
    /// </summary>
    public int[] RenewCameraOffInfo(bool off)
    {
        return RenewCameraInfo(0, off ? 1 : 0);
    }

    public bool GetCameraOffInfo(int seat)
    {
        int val;
        if (0 == mMyGameInfo.players[seat].camera_info[0])
        {
            val = 0;
        }
        else
        {
            val = 1;
        }

        return 0 != val ? true : false;
    }

    /// <summary>
    /// This edits the cached array in place: the current target moves to slot 3 and slot 1 becomes
    /// seat + 1, so seat 2 is stored as 3. The caller receives a clone of the updated array.
    /// </summary>
    public int[] RenewVideoTargetInfo(int seat)
    {
        int[] info = mMyGameInfo.players[mMySeatNo].camera_info;
        info[3] = info[1];
        info[1] = seat + 1;        
        return (int[])info.Clone();
    }

    public int GetVideoTargetInfo(int seat)
    {
        // Reverses the plus-one encoding, so a stored 0 comes back as -1.
        return mMyGameInfo.players[seat].camera_info[1] - 1;
    }

    public int GetPrevVideoTargetInfo(int seat)
    {
        return mMyGameInfo.players[seat].camera_info[3] - 1;
    }

    public bool CheckVideoChat()
    {        
        return CheckVideoChat(mVideoChatTarget.seat_no);
    }

    /// <summary>
    /// A seat is available only when its camera is on and no other seated player targets it.
    /// </summary>
    public bool CheckVideoChat(int seat)
    {
        if(GetCameraOffInfo(seat))
        {
            return false;
        }

        if(CheckBusy(seat))
        {
            return false;
        }

        return true;
    }

    public bool CheckBusy()
    {
        return CheckBusy(mVideoChatTarget.seat_no);
    }

    /// <summary>
    /// Ignores seats with player_state 0 and the local seat, and uses each player's seat_no as the
    /// index for GetVideoTargetInfo.
    /// </summary>
    public bool CheckBusy(int seat)
    {
        foreach (PLAYER_INFO otherinfo in mMyGameInfo.players)
        {
            if (otherinfo.player_state == 0)
            {
                continue;
            }

            if (otherinfo.seat_no == mMySeatNo)
            {
                continue;
            }

            if (GetVideoTargetInfo(otherinfo.seat_no) != seat)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    public int GetDeviceInfo(int seat)
    {
        return mMyGameInfo.players[seat].camera_info[2];
    }

    /// <summary>
    /// Sets the local seat's slot 2 and returns the cached array itself, so any change the caller
    /// makes also changes the cache.
    /// </summary>
    public int[] UpdateMyDeviceInfo()
    {
        int type = 1;
        mMyGameInfo.players[mMySeatNo].camera_info[2] = type;
        return mMyGameInfo.players[mMySeatNo].camera_info;
    }

    private int[] RenewCameraInfo(int i, int set)
    {
        int[] info = (int[])mMyGameInfo.players[mMySeatNo].camera_info.Clone();
        info[i] = set;

        return info;
    }
}
