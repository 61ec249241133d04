/*
 * Shows one recycled row of the gift list, filled from the GIFT_INFO that the parent ViewGift
 * returns for the row's index. Scroll refresh hides rows at y 10 or above and re-renders the rest.
 * SetStatus fills in name, a fixed message and the new badge. It takes the avatar from the cached
 * friend entry when the sender is a friend and otherwise asks the parent to download it. The user
 * and collect buttons send the row's Index back to the parent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GiftTemplet : AbsInfiniteItem
{
    [SerializeField]
    private Text _username;

    [SerializeField]
    private Text _userChip;

    [SerializeField]
    private RawImage _profile;

    [SerializeField]
    private UiButton _btnUser;

    [SerializeField]
    private UiButton _btnUserAction;

    [SerializeField]
    private GameObject _spriteNew;

    [SerializeField]
    private ViewGift _viewParent;

    /// <summary>
    /// Index into the parent's gift list; it is used for lookups, button callbacks and matching
    /// late avatar downloads.
    /// </summary>
    public int Index { get; set; }

    private CYDARIA.Packet.GIFT_INFO _giftInfo;

    private void Awake()
    {
        _btnUser.AddListener = new Action(OnPressedBtnUser);
        _btnUserAction.AddListener = new Action(OnPressedBtnCollect);
    }

    public override void RefreshViewItem(int newIndex)
    {
        if (transform.localPosition.y >= 10.0f)
        {
            this.gameObject.SetActive(false);
            return;
        }
        this.gameObject.SetActive(true);
        this.UpdateItem(newIndex);
    }

    public override void UpdateItem(int count)
    {
        Index = count;
        SetStatus();
    }

    public void SetStatus()
    {
        _giftInfo = _viewParent.GetGiftInfor(Index);
        // A null result means the index is past the list end, so the row is hidden.
        if (_giftInfo == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        _username.text = _giftInfo.user_info.name;
        _userChip.text = "Sent you chips!";
        _spriteNew.SetActive(_giftInfo.is_new == 1);

        var friendInfo = DataManager.instance.mFriend.GetFriend(_giftInfo.user_info.uid);
        if (friendInfo != null)
        {
            _profile.texture = friendInfo.UserProfile;
        }
        else
        {
            // Senders who are not friends have no cached texture, so the parent downloads the
            // avatar by face_url and calls back with the index it was asked for.
            _viewParent.GetProfile(Index, UpdateProfile);
        }

    }

    /// <summary>
    /// The download reports the index it was requested for; a mismatch means the row was reused,
    /// and the texture is ignored.
    /// </summary>
    private void UpdateProfile(int targetIndex, Texture profile)
    {
        if (targetIndex == Index)
        {
            _profile.texture = profile;
        }
    }

    private void OnPressedBtnUser()
    {
        _viewParent.OnPressedBtnUser(Index);
    }

    private void OnPressedBtnCollect()
    {
        this._viewParent.OnPressedBtnCollect(this.Index);
    }
}
