/*
 * Shows one recycled row of an infinite-scrolling friend list, filled from the FriendVO that the
 * parent ViewFriends returns for the row's index. RefreshViewItem shows or hides the row by its
 * scroll position and then re-renders it. SetInformation either turns the row into a section
 * header (online, offline, no-online-friend) or fills in name, chips, badge, avatar and the
 * action-button sprite. Avatars that are not loaded yet arrive later through a download event on
 * the FriendVO. The row keeps a subscription to that event only until its first event fires or the
 * row is rebound to another friend.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendTemplet : AbsInfiniteItem
{
	[Header("User info")]
	[SerializeField]
	private Text _textUsername;

	[SerializeField]
	private Text _textUserChip;

	[SerializeField]
	private RawImage _userProfile;

	[Header("Obj")]
	[SerializeField]
	private GameObject _objNew;

	[SerializeField]
	private GameObject _objHighlightBg;

	[SerializeField]
	private UiButton _btnUserProfile;

	[SerializeField]
	private UiButton _btnUserAction;

	[Header("On Off Object")]
	[SerializeField]
	private GameObject _objNormal;

	[SerializeField]
	private GameObject _objNormalBg;

	[SerializeField]
	private GameObject _objNoFriendOnline;

	[SerializeField]
	private Text _textOnOffline;

	[Header("Class")]
	[SerializeField]
	private ViewFriends _viewParent;

    /// <summary>
    /// Friend currently bound to this row; it changes each time the row is recycled to a new index.
    /// </summary>
    private FriendVO _vo;

    private Image _spriteActionBtn;

    /// <summary>
    /// Last action type shown on the button; the action press handler sends it to the parent.
    /// </summary>
    public TypeUserAction actionType;

    public bool isOnLobby = true;

    /// <summary>
    /// Position in the parent's friend list. It is used for lookups, button callbacks and checking
    /// which row a late avatar download belongs to.
    /// </summary>
    public int Index { get; set; }

    private void Awake()
	{
        // _spriteActionBtn is the Image on the action button, and every action-type change swaps
        // its sprite.
        _btnUserProfile.AddListener = new Action(OnPressedBtnUser);
        _btnUserAction.AddListener = new Action(OnPressedBtnUserAction);
        _spriteActionBtn = _btnUserAction.transform.GetComponent<Image>();
    }

	public override void RefreshViewItem(int newIndex)
	{
        var pos = transform.localPosition;

        // Rows above y 10 or below the negated invisible position are hidden. For example, if
        // GetInVisiblePosition returns 800, a row at y -800 is deactivated.
        if (pos.y >= 10.0f || transform.localPosition.y <= _viewParent.GetInVisiblePosition() * -1)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
        // Both branches render CurrentIndex, because the else branch runs only when newIndex
        // already equals it.
        if (CurrentIndex != newIndex)
		{		
			this.UpdateItem(CurrentIndex);
		}
		else
		{
			this.UpdateItem(newIndex);
		}
		this.Index = this.CurrentIndex;
	}

	public override void UpdateItem(int count)
	{	
		this.Index = count;
		this.SetInformation();
		this.CurrentIndex = count;
	}

	public void SetInformation()
	{
        // Drops the handler from the previously bound friend so a recycled row does not take that
        // friend's avatar download.
        if (_vo != null)
        {
            _vo._eOnCompleteDownloadProfile -= UpdateProfile;
        }
        _vo = _viewParent.GetUserinfo(Index);

        // A null result means the index is past the end of the list, so the row is hidden.
        if (_vo == null)
        {
            base.gameObject.SetActive(false);
            return;
        }
        // Header rows keep only the layout set by IsTitleType and skip all user fields.
        if (this.IsTitleType())
        {
            return;
        }
        this._textUsername.text = _vo.UserInfo.user_info.name;
        string userChip = MoneyFormatter.ToStringComma(_vo.UserInfo.user_info.chip, true);
        // A result of just "$" is shown as "$0".
        _textUserChip.text = userChip.Equals("$") ? "$0" : userChip;
        if (_objNew != null)
        {
            this._objNew.SetActive(_vo.UserInfo.is_new == 1);
        }
        // With no avatar cached, the row starts a download for this index and waits for the
        // completion event.
        if (_vo.UserProfile == null)
        {
            _vo.SetProfileDownloadListener(Index);
            _vo._eOnCompleteDownloadProfile += UpdateProfile;
        }
        else
        {
            _userProfile.texture = _vo.UserProfile;
        }
        if (_objHighlightBg != null)
        {
            // The highlight background marks friends whose joined_table_uid is non-zero.
            _objHighlightBg.SetActive(_vo.UserInfo.user_info.joined_table_uid != 0);
        }
        UpdateUserActionButton();
    }
    private void UpdateUserActionButton()
    {
        actionType = _vo.GetActionType();
        _spriteActionBtn.sprite = _viewParent.GetSpriteAction((int)actionType);
    }

    /// <summary>
    /// The index check drops a download that finishes after the row was reused for another index.
    /// Either way the handler unsubscribes, so only one event is handled.
    /// </summary>
    private void UpdateProfile(Texture newProfile, int targetIndex)
    {
        if (targetIndex == Index)
        {
            _userProfile.texture = newProfile;
        }
        _vo._eOnCompleteDownloadProfile -= UpdateProfile;
    }
    /// <summary>
    /// Sets up the header or normal layout from TitleCode and returns true for the three header
    /// codes. NONE and any code not listed return false, and an unlisted code leaves the layout
    /// untouched.
    /// </summary>
    private bool IsTitleType()
	{
		bool result = false;
		if (this._vo.TitleCode == TypeTitleCode.NONE)
		{
			result = false;
			this.SetTitleOnOff(false, true, string.Empty, true);
		}
		else if (this._vo.TitleCode == TypeTitleCode.ONLINE)
		{
			this.SetTitleOnOff(false, false, "Online", false);
			result = true;
		}
		else if (this._vo.TitleCode == TypeTitleCode.OFFLINE)
		{
			this.SetTitleOnOff(false, false, "Offline", false);
			result = true;
		}
		else if (this._vo.TitleCode == TypeTitleCode.NO_ONLINE_FRIEND)
		{
			this.SetTitleOnOff(true, true, string.Empty, false);
			result = true;
		}
		return result;
	}

	/// <summary>
	/// When disalbeTitleObject is true, the normal row is shown and both header elements are
	/// hidden. Otherwise the normal row is hidden, and the code shows either the no-online-friend
	/// placeholder or the text header with msg, never both.
	/// </summary>
	private void SetTitleOnOff(bool activeNoFriendsOnline, bool activeNormalBg, string msg = "", bool disalbeTitleObject = false)
	{
		if (this._objNormalBg != null)
		{
			this._objNormalBg.SetActive(activeNormalBg);
		}
		if (disalbeTitleObject)
		{
			this._objNormal.SetActive(true);
			this._objNoFriendOnline.SetActive(false);
			this._textOnOffline.gameObject.SetActive(false);
		}
		else
		{
			this._objNormal.SetActive(false);
			this._objNoFriendOnline.SetActive(activeNoFriendsOnline);
			this._textOnOffline.gameObject.SetActive(!activeNoFriendsOnline);
			this._textOnOffline.text = msg;
		}
	}

	private void OnPressedBtnUser()
	{
		this._viewParent.OnPressedBtnFriendInformation(this.Index);
	}

    private void OnPressedBtnUserAction()
    {
        _viewParent.OnPressedBtnUserAction(Index, actionType);
        // After a chip send, the button switches to CHIP_SENTED locally so the sprite changes at
        // once.
        if(actionType == TypeUserAction.CHIP_SEND)
        {
            actionType = TypeUserAction.CHIP_SENTED;
            UpdateUserActionButton();
        }
    }
}
