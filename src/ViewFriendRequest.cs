/*
 * Popup listing incoming friend requests, which are the friend entries whose friend_state is 0. It
 * fills a fixed set of row templates taken from the item controller's children, and it serves
 * their data, profile downloads and button presses by index. Accept or refuse sends a server
 * request and remembers the index. The matching response updates the friend data, removes the
 * entry and redraws the rows, or hides the popup once none are left.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class ViewFriendRequest : UiWindow, IReceive{

    [SerializeField]
    private ItemControllerLimited _itemController;          // 아이템 컨트롤러

    private List<FriendVO> _reqList = new List<FriendVO> ();
    private List<AbsInfiniteItem> _templateList = new List<AbsInfiniteItem>();
    private DownloadTexture _downloader;

    /// <summary>
    /// -1 when no request is pending; only the last pressed index is kept, and responses act on
    /// that value.
    /// </summary>
    private int _currentSelectedIndex = -1;

	private void OnEnable()
	{
        if(_downloader == null){
            _downloader = GetComponent<DownloadTexture>();
        }

        RefreshViewAll();
        ServerManager.instance._eReceiveResData += OnReceive;

	}

	private void OnDisable(){
        ServerManager.instance._eReceiveResData -= OnReceive;
        _reqList.Clear();
    }

    private void Init(){

        if (_templateList.Count != 0)
            return;
        

        for (int i = 0; i < _itemController.transform.childCount; i++){
            _templateList.Add(_itemController.transform.GetChild(i).GetComponent<AbsInfiniteItem>());
        }
    }



	private void RefreshViewAll()
	{

        // OnDisable clears the list, so the list is built once per opening.
        if (_reqList.Count != 0)// 리스트에 이미 값을 넣어준 상태일 경우 값을 넣지 않음
            return;
        
		_itemController.gameObject.SetActive(false);

        _reqList.Clear();
        List<FriendVO> tempFriendList = DataManager.instance.mFriend.GetFriendList();

        // Indexes GetFriendList up to GetTotalFriendsCount, so that list must hold at least that
        // many entries.
        for (int i = 0; i < DataManager.instance.mFriend.GetTotalFriendsCount(); i++){
            
			if (tempFriendList[i].UserInfo.friend_state == 0){
                _reqList.Add(tempFriendList[i]);
            }
        }

		// The controller is off while its count changes and is re-enabled afterwards, so any setup
		// it does on enable sees the new count.
		_itemController.fCount = _reqList.Count;
		_itemController.gameObject.SetActive(true);

        RefreshTemplate();
	}

    public FriendVO GetReqUserInfo(int index){
        if (index >= _reqList.Count) return null;
        return _reqList[index];
    }

    public Texture GetUserProfile(int index){
        return _reqList[index].UserProfile;
    }

    public string GetUsername(int index){
        return _reqList[index].UserInfo.user_info.name;
    }

    public void DownloadProfile(int index, System.Action<int, Texture> onCompleteDownloadProfile){
        // The index is captured so the row can tell which entry the texture belongs to when it
        // arrives.
        _downloader.DownLoadTextrue(_reqList[index].UserInfo.user_info.face_url, (Texture texture) => {
            onCompleteDownloadProfile(index, texture);
        });
    }

    private void RefreshTemplate(){
        Init();
        for (int i = 0; i < _templateList.Count; i++){
            _templateList[i].RefreshViewItem(i);
        }
    }

    public void OnPressedBtnUser(int index){
        GameData.CurrentSelectedOtherUserUid = _reqList[index].UserInfo.user_info.uid;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
    }

    public void OnPressedBtnRefuse(int index){
        _currentSelectedIndex = index;
        ServerManager.instance.REFUSE_FRIEND_REQ(_reqList[index].UserInfo.user_info.uid);
    }

    public void OnPressedBtnAccept(int index){
        _currentSelectedIndex = index;
        ServerManager.instance.ACCEPT_FRIEND_REQ(_reqList[index].UserInfo.user_info.uid);
    }

    public void OnReceive(TypeProtocol receiveType){

		if (receiveType.Equals(TypeProtocol.FRIEND_REQ_REFUSEL_RES))
		{ // 거절 

            DataManager.instance.mFriend.RequestRefuse(_reqList[_currentSelectedIndex].UserInfo.user_info.uid);
            ReqUserCheck();
		}



		else if (receiveType.Equals(TypeProtocol.FRIEND_REQ_ACCEPTL_RES))
		{ // 수락


            DataManager.instance.mFriend.RequestAccept(_reqList[_currentSelectedIndex].UserInfo.user_info.uid);
            ReqUserCheck();
		}

    }

    private void ReqUserCheck(){
        // Example: with requests A, B, C, accepting B leaves A, C, and RefreshTemplate redraws the
        // rows from index 0, so C moves up one row.
        _reqList.RemoveAt(_currentSelectedIndex);
		_currentSelectedIndex = -1;

        if (_reqList.Count <= 0){ // 친구요청을 받아온 리스트가 없을 때 닫기
			Hide();
		} else{
            RefreshTemplate();
        }
    }
}
