using System;
using UnityEngine;

/// <summary>
/// A row's player data whose picture arrives later: setting UserProfile tells the row that asked for
/// it, by its index.
/// </summary>
public abstract class ProfileVO
{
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
    public void SetProfileDownloadListener(int rowIndex)
    {
        _listenerIndex = rowIndex;
    }
}
