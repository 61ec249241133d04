using System;
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;

/// <summary>
/// The friend list from the server: friends (friend_state 1) and requests to me (friend_state 0).
/// Every change is announced through _eOnFriendChangedListener.
/// </summary>
public class FriendManager : MonoBehaviour
{
    public static event Action _eOnFriendChangedListener;

    [SerializeField] DownloadTexture _downloader;

    List<FriendVO> _friendList = new List<FriendVO>();

    void OnChangedNotify()
    {
        if (_eOnFriendChangedListener != null)
            _eOnFriendChangedListener();
    }

    public void ConvertFriendDataFromServer(GET_FRIEND_LIST_RES res)
    {
        _friendList.Clear();
        foreach (FRIEND_INFO info in res.friends)
        {
            AddFriend(info);
        }
        OnChangedNotify();
    }

    /// <summary>
    /// Notice type 2 removes the friend; any other type adds it or replaces its info.
    /// </summary>
    public void UpdateFriendStateFromNotiType(UPDATE_FRIEND_NOTI noti)
    {
        FriendVO vo = GetFriend(noti.friend_info.user_info.uid);
        if (noti.noti_type == 2)
            _friendList.Remove(vo);
        else if (vo != null)
            vo.UserInfo = noti.friend_info;
        else
            AddFriend(noti.friend_info);

        OnChangedNotify();
    }

    /// <summary>
    /// A friend request from the given user.
    /// </summary>
    public void UpdateReqFriend(USER_BRIEF_INFO from)
    {
        if (GetFriend(from.uid) == null)
        {
            FRIEND_INFO info = new FRIEND_INFO();
            info.friend_state = 0;
            info.is_new = 1;
            info.user_info = from;
            AddFriend(info);
        }
        OnChangedNotify();
    }

    public void UpdateDeleteFriend(ulong uid)
    {
        _friendList.RemoveAll(vo => vo.UserInfo.user_info.uid == uid);
        OnChangedNotify();
    }

    void AddFriend(FRIEND_INFO info)
    {
        FriendVO vo = new FriendVO(info);
        _friendList.Add(vo);
        _downloader.DownLoadTextrue(info.user_info.face_url, texture => vo.UserProfile = texture);
    }

    public FriendVO GetFriend(ulong uid)
    {
        return _friendList.Find(vo => vo.UserInfo.user_info.uid == uid);
    }

    /// <summary>
    /// The friend's row, or an empty row when the user is not in the list.
    /// </summary>
    public FriendVO CheckFriend(ulong uid)
    {
        FriendVO vo = GetFriend(uid);
        return vo != null ? vo : new FriendVO(TypeTitleCode.NONE);
    }

    public List<FriendVO> GetFriendList()
    {
        return _friendList;
    }

    public int GetTotalFriendsCount()
    {
        return _friendList.Count;
    }

    public int GetFriendsCount()
    {
        return _friendList.FindAll(vo => vo.UserInfo.friend_state == 1).Count;
    }

    public int GetFriendReqCount()
    {
        return _friendList.FindAll(vo => vo.UserInfo.friend_state == 0).Count;
    }

    public void RequestAccept(ulong uid)
    {
        FriendVO vo = GetFriend(uid);
        if (vo != null)
            vo.UserInfo.friend_state = 1;
        OnChangedNotify();
    }

    public void RequestRefuse(ulong uid)
    {
        UpdateDeleteFriend(uid);
    }

    /// <summary>
    /// Marks today's chips as sent to the friend.
    /// </summary>
    public void UpdateSendChipStatus(ulong uid)
    {
        FriendVO vo = GetFriend(uid);
        if (vo != null)
            vo.SetChipSent();
        OnChangedNotify();
    }
}
