/*
 * Friends list view. It builds a flat list in which section titles are entries too: online friends
 * under an ONLINE title and offline friends under an OFFLINE title. The list is fed by index to
 * reusable row templates. Rows call back with an index and a TypeUserAction, which become server
 * requests, an alert or a table join; the gift-send response marks the stored friend as sent.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class ViewFriends : MonoBehaviour, IReceive {

    [SerializeField]
    private GameObject _haveNoFriendsGuest;

    [SerializeField]
    private ItemControllerLimited _itemController;

	private List<FriendVO> _friendList = new List<FriendVO>();

   
    private List<Sprite> _actionSpriteLIst = new List<Sprite>();
    /// <summary>
    /// Loaded in Awake in this order, so GetSpriteAction's type indexes these five sprites.
    /// </summary>
    private string[] _spritePaths = {"Bold Icon/im_join", 
                                        "Bold Icon/im_sendchips", 
                                        "Bold Icon/im_chipssent", 
                                        "Bold Icon/im_invite", 
                                        "Bold Icon/im_invitesent"};

    private List<AbsInfiniteItem> _templateList = new List<AbsInfiniteItem>();

    private int _currentSelectedIndex = -1;

    private void Awake()
    {
        for (int i = 0; i < _spritePaths.Length; i++){
            _actionSpriteLIst.Add(Resources.Load<Sprite>(_spritePaths[i]));
        }
    }

    private void InitTemplateList(){
		if (_templateList.Count != 0) // 리스트의 값이 이미 초기화 돼 있을 경우
			return;

        for (int i = 0; i < _itemController.transform.childCount; i++){
            _templateList.Add(_itemController.transform.GetChild(i).GetComponent<AbsInfiniteItem>());
        }
    }

	private void OnEnable(){

        ServerManager.instance._eReceiveResData += OnReceive;
        FriendManager._eOnFriendChangedListener += UpdateFriendLIst;

        RefreshViewAll();
    }

	private void OnDisable(){

        ServerManager.instance._eReceiveResData -= OnReceive;
        FriendManager._eOnFriendChangedListener -= UpdateFriendLIst;

        _friendList.Clear();
    }

	private void RefreshViewAll(){

		// OnDisable clears the list, so it is rebuilt once per enable; later friend changes go
		// through UpdateFriendLIst.
		if (_friendList.Count != 0) // 리스트에 이미 값을 넣어준 상태일 경우 값을 넣지 않음
			return;

		_itemController.gameObject.SetActive(false);

        UpdateFriendList();

        _itemController.fCount = _friendList.Count;
        _itemController.gameObject.SetActive(true);

        RefreshTemplateList();
    }

    /// <summary>
    /// Example: two online friends and none offline give ONLINE, a, b; OFFLINE is then added and
    /// removed again. No online friends and one offline friend give ONLINE, NO_ONLINE_FRIEND,
    /// OFFLINE, c.
    /// </summary>
    private void UpdateFriendList(){

        InitTemplateList();

        _friendList.Clear();

		List<FriendVO> tempList = DataManager.instance.mFriend.GetFriendList();

		//온라인 타이틀 처리
		_friendList.Add(new FriendVO(TypeTitleCode.ONLINE));
        SetFriend(tempList, 1);

		// 친구가 없을 때 안내 넣기
		if(_friendList.Count == 1)
		{
			_friendList.Add(new FriendVO(TypeTitleCode.NO_ONLINE_FRIEND));
		}

        // Count before the OFFLINE title; if only that title follows, no offline friend was found.
        int saveCount = _friendList.Count;

		// 오프라인 타이틀 처리
		_friendList.Add(new FriendVO(TypeTitleCode.OFFLINE));
        SetFriend(tempList, 0);

        // 친구가 없을 때 사이즈 처리
        if((saveCount + 1) == _friendList.Count){
            _friendList.RemoveAt(_friendList.Count - 1);
        }

	}

	private void SetFriend(List<FriendVO> tempLIst, int friendOnlineCode)
	{
		for (int i = 0; i < tempLIst.Count; i++)
		{
			// Only state 1 entries are listed here; state 0 entries are the requests shown by
			// ViewFriendRequest.
			if (tempLIst[i].UserInfo.friend_state == 1 && tempLIst[i].UserInfo.user_info.online_server_code == friendOnlineCode)
			{
				_friendList.Add(tempLIst[i]);
			}
		}
	}

    private void RefreshTemplateList(){

        for (int i = 0; i < _templateList.Count; i++){
            _templateList[i].RefreshViewItem(i);
        }

    }

    public int GetInVisiblePosition()
    {
        // Grows by 144 per entry, e.g. 5 entries give 720.
        return _friendList.Count * 144;
    }

    public FriendVO GetUserinfo(int index){
        // Returns null past the end instead of throwing.
        if (index >= _friendList.Count) return null;

        return _friendList[index];
    }

    public Sprite GetSpriteAction(int type){
        return _actionSpriteLIst[type];
    }

    public void OnPressedBtnFriendInformation(int index){
        GameData.CurrentSelectedOtherUserUid = _friendList[index].UserInfo.user_info.uid;
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
    }

    public void OnPressedBtnUserAction(int index, TypeUserAction actionType){

        // Kept for the GIFT_SEND_RES handler, which looks up the friend by this index when the
        // reply arrives.
        _currentSelectedIndex = index;

        // SIT first fetches the friend's table so the buy-in can be checked in the callback;
        // CHIP_SENTED only warns, and INVITE_NOT does nothing.
        if (actionType == TypeUserAction.SIT){
            ServerManager.instance.GET_TABLE_INFO_REQ(_friendList[index].UserInfo.user_info.joined_table_uid, OnCompleteListenerTableInforReq);
        }

        else if (actionType == TypeUserAction.CHIP_SEND){
            ServerManager.instance.SEND_GIFT_REQ(_friendList[index].UserInfo.user_info.uid);
        }

        else if (actionType == TypeUserAction.CHIP_SENTED){
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.ALREADY_SENT_CHIP.ToString());
        }

        else if (actionType == TypeUserAction.INVITE){
            ServerManager.instance.INVITE_FRIEND_TO_TABLE_REQ(_friendList[index].UserInfo.user_info.uid);
        }
        else if(actionType == TypeUserAction.INVITE_NOT){
            
        }
    }
     
    /// <summary>
    /// Unlike UpdateFriendList, this only redraws the active rows at their current index and leaves
    /// _friendList unchanged.
    /// </summary>
    public void UpdateFriendLIst(){

        for (int i = 0; i < _templateList.Count; i++){

            if(_templateList[i].gameObject.activeInHierarchy){ // 활성화 돼있을 때만 초기화 진행
                _templateList[i].RefreshViewItem(_templateList[i].CurrentIndex);
            }
        }
    }

    public void OnReceive(TypeProtocol receiveType){

		if (receiveType.Equals(TypeProtocol.GIFT_SEND_RES)) {
            DataManager.instance.mFriend.UpdateSendChipStatus(_friendList[_currentSelectedIndex].UserInfo.user_info.uid);
        }
    }

    public void OnCompleteListenerTableInforReq(CYDARIA.Packet.TABLE_INFO tableInfo)  {

        // The buy-in table is indexed by table_code minus 1, e.g. code 3 reads entry 2.
        ulong tableMinBuyin = (ulong)(DataDIc.GetBuyInMoney(tableInfo.table_code - 1).BuyinMin);

        // Too few chips for the table's minimum buy-in shows the unable-to-join popup instead of
        // joining.
        if (DataManager.instance.mMyInfo.Chip < tableMinBuyin)
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_UNABLE_TO_JOIN);
        }
        else
        {
            GameData.CurrentSelectedTableBuyin = (ulong)(DataDIc.GetBuyInMoney(tableInfo.table_code - 1).BuyinMin);
            GameData.CurrentScene = TypeScene.Game;
            // The join request is passed as the load callback rather than sent before loading.
            SceneLoader.Instance.LoadScene(TypeScene.Game, () => {
                ServerManager.instance.JOIN_TABLE_REQ(tableInfo.table_uid);
            });
        }
    }
}
