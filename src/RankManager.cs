/*
 * Caches daily ranking tables, one RankInfo per ranking uid, and selects a day by adding an offset
 * to a base uid. The selected day's ranking data and prize are copied into DataManager's
 * mRankDaily. Prize handling looks for the first table with a nonzero chip prize and a ranking of
 * 3 or less. UpdatePrizeStatus moves the current chip prize into ClaimChips and clears every
 * stored prize. Profile textures are cached per user id.
 */
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;

public class RankManager : MonoBehaviour
{
    /// <summary>
    /// Returned by the index lookups when no table holds a qualifying prize. Being negative, it can
    /// never be a real list index.
    /// </summary>
    private const int DEFAULT_VALUE = -100;

    private DAILY_RANKING_INFO _dailyRankInforOther = null;
    private DAILY_RANKING_USER_INFO _dailyRankInforMine = null;
    private ulong _daily_ranking_uid = 99999;
    private RankPrize _prize = new RankPrize(0, 0, 0, 0);
    private List<RankInfo> _rankList = new List<RankInfo>();
    private Dictionary<ulong, Texture> _spriteProfileDic = new Dictionary<ulong, Texture>();

    public ulong ClaimChips { get; set; }

    public ulong GetRankUid()
    {
        return this._daily_ranking_uid;
    }

    public ulong GetDailyRankUid
    {
        get
        {
            return _daily_ranking_uid;
        }
        set
        {
            _daily_ranking_uid = value;
        }
    }

    public RankPrize GetPrize { get { return _prize; } set { _prize = value; } }

    public DAILY_RANKING_INFO GetRankInforOther
    {
        get
        {
            return _dailyRankInforOther;
        }
        set
        {
            _dailyRankInforOther = value;
        }
    }

    public DAILY_RANKING_USER_INFO GetRankInforMine
    {
        get
        {
            return _dailyRankInforMine;
        }
        set
        {
            _dailyRankInforMine = value;
        }
    }

    public Texture GetUserProfile(ulong userId)
    {
        Texture targetVal = null;
        if(_spriteProfileDic.TryGetValue(userId, out targetVal))
        {
            return targetVal;
        }
        return null;
    }

    public void SetUserProfile(ulong userId, Texture newProfile)
    {
        // Only the first texture for a user is kept; later ones are ignored.
        if(!_spriteProfileDic.ContainsKey(userId))
            _spriteProfileDic.Add(userId, newProfile);
    }

    public bool HasThrPrize()
    {
        // Same test as GetPrizedListIndex, applied to the current prize. For example, ranking 2
        // with 500 chips qualifies, while ranking 4 or zero chips does not.
        if (GetPrize._prize_chip != 0 && GetPrize._prize_ranking <= 3)
            return true; //상금 사용
        else
            return false;
    }

    public void SetRankTable(ulong reqDate)
    {
        // The offset is added to the base uid, so base 100 with reqDate 2 selects table 102. If no
        // table is cached for that uid, nothing changes.
        ulong uTargetUid = _daily_ranking_uid + reqDate;
        RankInfo targetRankInfo = GetRankTable(uTargetUid);

        if (targetRankInfo != null)
        {
            DataManager.instance.mRankDaily.GetRankInforMine = targetRankInfo.GetRankInforMine;
            DataManager.instance.mRankDaily.GetRankInforOther = targetRankInfo.GetRankInforOther;
            DataManager.instance.mRankDaily.GetPrize = targetRankInfo.GetPrize;
        }
    }

    public void AddNewRankTable(GET_DAILY_RANKING_RES newRes)
    {
        // A table with the same uid is removed first and the new one appended. Each uid therefore
        // appears once, and a replaced day moves to the end of the list.
        if(GetRankTable(newRes.daily_ranking.daily_ranking_uid) != null)
        {
            RemoveAlreadyData(newRes.daily_ranking.daily_ranking_uid);
        }

        _rankList.Add(new RankInfo(newRes));
    }

    public int GetPrizeIndexOfDate()
    {
        int index = GetPrizedListIndex();

        if (index == DEFAULT_VALUE)
            return index;

        // Gives the offset of the first prized table relative to mRankDaily's uid, or
        // DEFAULT_VALUE when none is prized.
        return _rankList[index].ReqIndex;
    }
    
    
    public void UpdatePrizeStatus()
    {
        // The chip prize is copied into ClaimChips before the current prize is reset to zeros.
        ClaimChips = GetPrize._prize_chip;
        GetPrize = new RankPrize(0, 0, 0, 0);

        int index = GetPrizedListIndex();
        if (index != DEFAULT_VALUE)
        {
            _rankList[index].GetPrize = GetPrize;
        }

        // Clearing every cached table's prize means GetPrizedListIndex finds nothing until new
        // tables arrive.
        foreach(RankInfo rank in _rankList)//Check All
        {
            rank.GetPrize = new RankPrize(0, 0, 0, 0);
        }
    }

    private int GetPrizedListIndex()
    {    
        for (int i = 0; i < _rankList.Count; i++)
        {
            RankPrize prize = _rankList[i].GetPrize;
            if (prize._prize_chip != 0 && prize._prize_ranking <= 3)
                return i; //상금 사용
        }
        return DEFAULT_VALUE;
    }

    public bool HasAlreadyReqdate(ulong rankUid)
    {
        // The argument is an offset. It is turned into a uid before the lookup.
        rankUid = GetSelectableRankTableId(rankUid);
        return (GetRankTable(rankUid) != null) ? true : false;
    }

    public ulong GetSelectableRankTableId(ulong reqDate)
    {
        ulong uTargetUid = _daily_ranking_uid + reqDate;
        return uTargetUid;
    }

    private void RemoveAlreadyData(ulong rankUid)
    {
        for (int i=0; i<_rankList.Count; i++)
        {
            // Removes only the first match. AddNewRankTable keeps uids unique, so one removal is
            // enough.
            if(_rankList[i].GetRankInforOther.daily_ranking_uid == rankUid)
            {
                _rankList.RemoveAt(i);
                return;
            }
        }
    }

    private RankInfo GetRankTable(ulong rankUid)
    {
        for (int i = 0; i < _rankList.Count; i++)
        {
            // Linear search by uid; the first match wins.
            if (_rankList[i].GetRankInforOther.daily_ranking_uid == rankUid)
            {
                return _rankList[i];
            }
        }
        return null;
    }

    public void TestPrize()
    {
    }

}
