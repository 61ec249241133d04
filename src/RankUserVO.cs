using System;
using CYDARIA.Packet;
using UnityEngine;

/// <summary>
/// One row of the daily ranking. Setting UserProfile tells the row that asked for it, by its index.
/// </summary>
public class RankUserVO
{
    public DAILY_RANKING_USER_INFO _userInfor;

    public event Action<Texture, int> _eOnCompleteDownloadProfile;

    Texture _userProfile;
    int _listenerIndex;

    public Texture UserProfile
    {
        get { return _userProfile; }
        set
        {
            _userProfile = value;
            if (_eOnCompleteDownloadProfile != null)
                _eOnCompleteDownloadProfile(value, _listenerIndex);
        }
    }

    /// <summary>
    /// The row index passed back when the picture arrives.
    /// </summary>
    public void SetProfileDownloadListener(int index)
    {
        _listenerIndex = index;
    }
}
