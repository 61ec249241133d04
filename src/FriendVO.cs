using System;
using CYDARIA.Packet;
using UnityEngine;

/// <summary>
/// One row of the friend lists: a friend or a request, or a section title when TitleCode is not
/// NONE. Setting UserProfile tells the row that asked for it, by its index.
/// </summary>
public class FriendVO
{
    public FRIEND_INFO UserInfo { get; set; }
    public TypeTitleCode TitleCode { get; private set; }

    public event Action<Texture, int> _eOnCompleteDownloadProfile;

    Texture _userProfile;
    int _listenerIndex;
    bool _isChipSent;

    public FriendVO(TypeTitleCode titleCode)
    {
        TitleCode = titleCode;
        UserInfo = new FRIEND_INFO();
    }

    public FriendVO(FRIEND_INFO info)
    {
        TitleCode = TypeTitleCode.NONE;
        UserInfo = info;
    }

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

    public void SetChipSent()
    {
        _isChipSent = true;
    }

    /// <summary>
    /// At a cash table an online friend elsewhere can be invited; in the lobby a seated friend can
    /// be joined, and otherwise sent chips once.
    /// </summary>
    public TypeUserAction GetActionType()
    {
        USER_BRIEF_INFO user = UserInfo.user_info;
        if (GameData.CurrentScene == TypeScene.Game || GameData.CurrentScene == TypeScene.Tournament)
        {
            bool canInvite = GameData.CurrentScene == TypeScene.Game && user.online_server_code == 1
                && user.joined_table_uid != DataManager.instance.mMyTableInfo.table_uid;
            return canInvite ? TypeUserAction.INVITE : TypeUserAction.INVITE_NOT;
        }
        if (user.joined_table_uid != 0)
            return TypeUserAction.SIT;

        return _isChipSent ? TypeUserAction.CHIP_SENTED : TypeUserAction.CHIP_SEND;
    }
}
