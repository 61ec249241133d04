/*
 * Invitation popup for joining a friend's table, driven by GameData.InvitationFriend. On enable it
 * shows the inviter's name and avatar, taken from the friend list when the inviter is a friend and
 * otherwise downloaded from face_url. Confirm requests the table's info and checks the player's
 * chips against that table's minimum buy-in. It then either shows an unable-to-join popup or loads
 * the Game scene and joins the table after loading.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ViewInvitation : UiWindow
{
	[SerializeField]
	private Text _textInvite;

	[SerializeField]
	private UiButton _btnClose;

	[SerializeField]
	private UiButton _btnConfirm;

	[SerializeField]
	private RawImage _spriteProfile;

	[SerializeField]
	private DownloadTexture _downloer;

	private FriendVO _vo;

	private void Awake()
	{
		this._btnClose.AddListener = new Action(this.OnPressedBtnClose);
		this._btnConfirm.AddListener = new Action(this.OnPressedBtnConfirm);
	}

	private void OnEnable()
	{
		this.RefreViewAll();
	}

	private void RefreViewAll()
	{
		// When the inviter is in the friend list, the name and the cached avatar come from that
		// entry. Otherwise they come from the invitation's brief info.
		this._vo = DataManager.instance.mFriend.GetFriend(GameData.InvitationFriend.uid);
		if (this._vo != null)
		{
			this._textInvite.text = this._vo.UserInfo.user_info.name + " invites you.\nJoin now?";
			this._spriteProfile.texture = this._vo.UserProfile;
		}
		else
		{
			CYDARIA.Packet.USER_BRIEF_INFO invitationFriend = GameData.InvitationFriend;
			this._textInvite.text = invitationFriend.name + " invites you.\nJoin now?";
			this._downloer.DownLoadTextrue(invitationFriend.face_url, delegate(Texture texture)
			{
				this._spriteProfile.texture = texture;
			});
		}
	}

	private void OnPressedBtnConfirm()
	{
		ServerManager.instance.GET_TABLE_INFO_REQ(GameData.InvitationFriend.joined_table_uid, new Action<CYDARIA.Packet.TABLE_INFO>(this.OnCompleteListenerTableReq));
	}

	private void OnCompleteListenerTableReq(CYDARIA.Packet.TABLE_INFO tableInfor)
	{
		// table_code - 1 is the index into the buy-in table. For example, if BuyinMin there is
		// 1000 and the player holds 999 chips, the unable-to-join popup is shown.
		ulong num = (ulong)DataDIc.GetBuyInMoney(tableInfor.table_code - 1).BuyinMin;
		if (DataManager.instance.mMyInfo.Chip < num)
		{
			Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_UNABLE_TO_JOIN, null, null);
			base.Hide();
		}
		else
		{
			GameData.CurrentSelectedTableBuyin = (ulong)DataDIc.GetBuyInMoney(tableInfor.table_code - 1).BuyinMin;
			GameData.CurrentScene = TypeScene.Game;
			// The join request is sent in the load-complete callback, after the Game scene has
			// loaded.
			SceneLoader.Instance.LoadScene(TypeScene.Game, delegate
			{
				ServerManager.instance.JOIN_TABLE_REQ(tableInfor.table_uid);
			});
		}
	}

	private void OnPressedBtnClose()
	{
		base.Hide();
	}
}
