/*
 * Confirmation popup for removing the friend whose uid is in GameData.CurrentSelectedOtherUserUid.
 * Friends of friend_type 1 cannot be removed and get an alert instead. Otherwise the popup sends a
 * delete request, sets mFriendState to 99 and closes itself one second later.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewRemoveFriend : UiWindow
{
    [SerializeField]
    private Text _textTitle;

    [SerializeField]
    private UiButton _btnNo;

    [SerializeField]
    private UiButton _btnClose;

    [SerializeField]
    private UiButton _btnRemove;

    private FriendVO _vo;

    private void Awake()
    {
        _btnNo.AddListener = new Action(OnPressedBtnClose);
        _btnClose.AddListener = new Action(OnPressedBtnClose);
        _btnRemove.AddListener = new Action(OnPressedBtnRemove);
    }

    private void OnEnable()
    {
        RefreViewAll();
    }

    private void RefreViewAll()
    {
        _vo = DataManager.instance.mFriend.GetFriend(GameData.CurrentSelectedOtherUserUid);
        // If the uid is not found, _vo stays null and the title keeps its previous text.
        if (_vo != null)
        {
            _textTitle.text = "Remove " + _vo.UserInfo.user_info.name + " ?";
        }
    }
    private void OnPressedBtnRemove()
    {
        if (_vo.UserInfo.friend_type == 1)
        {
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.DO_NOT_REMOVE_FB_FRIEND.ToString(), null);
        }
        else
        {
            ServerManager.instance.DELETE_FRIEND_REQ(_vo.UserInfo.user_info.uid);
            DataManager.instance.mFriendState = 99;
            // The third argument makes the one-second delay ignore Time.timeScale.
            DOVirtual.DelayedCall(1f, () =>
            {
                Hide();
            }, true);
        }
        
    }

    private void OnPressedBtnClose()
    {
        base.Hide();
    }
}
