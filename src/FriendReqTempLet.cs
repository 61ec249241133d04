/*
 * Fills one reusable row of the friend-request list. The parent ViewFriendRequest gives it an
 * index, and the row takes that request's name and picture from the parent; its refuse and accept
 * buttons send the same index back. Rows at the hidden position are switched off instead of
 * filled. A missing picture is downloaded through the parent and used only if the row still shows
 * that index.
 */
using UnityEngine.UI;
using UnityEngine;

public class FriendReqTemplet : AbsInfiniteItem {

    [SerializeField]
    private Text _textUsername;
    [SerializeField]
    private RawImage _spriteProfile;

    [SerializeField]
    private UiButton _btnRefuse;
    [SerializeField]
    private UiButton _btnAccept;
    [SerializeField]
    private UiButton _btnProfile;

    [SerializeField]
    private ViewFriendRequest _viewParent;

	private FriendVO _vo;

    private void Awake()
    {
        _btnRefuse.AddListener = OnPressedBtnRefuse;
        _btnAccept.AddListener = OnPressedBtnAccept;
        _btnProfile.AddListener = OnPressedBtnUserProfile;
    }

    public override void RefreshViewItem(int newIndex){
		if (transform.localPosition.y >= 10f) // 보이지 않는 곳으로 이동하는 아이템들은 초기화
		{
			gameObject.SetActive(false);
			return;
		}
		else
		{
			gameObject.SetActive(true);
		}

		UpdateItem(newIndex);

    }

    public override void UpdateItem(int count){ // 사용되는건 index지만 view에서 bIg와 sma 구분이 필요하여 overide 생성

        Index = count;

        // Placeholder text, which SetReqUser replaces with the name when a request exists at this
        // index.
        _textUsername.text = Index.ToString();

        SetReqUser();

    }

    private void SetReqUser(){

		_vo = _viewParent.GetReqUserInfo(Index);

        // GetReqUserInfo returns null once the index passes the end of the list, e.g. index 4 with
        // 3 requests, so the row hides.
        if (_vo == null){
            gameObject.SetActive(false);
            return;
        } 

        _textUsername.text = _vo.UserInfo.user_info.name;
        _spriteProfile.texture = _vo.UserProfile;

		if (_spriteProfile.texture == null){

            _viewParent.DownloadProfile(Index, UpdateProfile);
		}
    }


    public int Index { get; set; }

    private void UpdateProfile(int targetIndex, Texture profile){

        // Rows are reused, so a download started for index 3 may finish after the row moved to
        // index 7; that late texture is dropped.
        if(targetIndex == Index){
            _spriteProfile.texture = profile;

        }
    }

    void OnPressedBtnRefuse(){
        _viewParent.OnPressedBtnRefuse(Index);
    }

    void OnPressedBtnAccept(){
		_viewParent.OnPressedBtnAccept(Index);
    }

    void OnPressedBtnUserProfile(){
        GameData.CurrentSelectedOtherUserUid = _vo.UserInfo.user_info.uid;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
    }
}
