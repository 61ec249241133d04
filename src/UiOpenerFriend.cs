/*
 * Lobby button that opens the play-with-friends popup and shows its highlighted variant while
 * gifts are waiting. A static flag shared by all instances marks the first load. During that load,
 * OnEnable also listens for connection completion and OnDisable clears the flag. Only instances
 * started after that refresh in Start, and when friend requests are pending they open the request
 * popup a second later.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class UiOpenerFriend : MonoBehaviour{

    [SerializeField]
    private UiButton _btnFriendNormal;
    [SerializeField]
    private UiButton _btnFriendHighlight;

    private static bool _isFirstLoadUiOpenerFriend = true;

    private void Awake()
    {
        _btnFriendNormal.AddListener = OnPressedBtnFriend;
        _btnFriendHighlight.AddListener = OnPressedBtnFriend;
    }

    private void OnEnable(){
        
		ServerManager.instance._eReceiveResData += OnReceive;

        GiftManager._eOnGiftChangedListener += RefreshViewAll;

        // Skipped when the connection checker is not ready; OnDisable uses the same condition to
        // unsubscribe and clear the flag.
        if (_isFirstLoadUiOpenerFriend && ConnectionChecker.Instance.IsReadyToConnection){ // 맨 처음 들어왔을 때 리스너 등록
            ConnectionChecker.Instance._eOnCompleteConnection += OnCompletedConnecting;
        }
        
    }

    private void Start()
    {
        // Start runs once per component, so this refresh happens only for instances created after
        // the first load ended.
        if (!_isFirstLoadUiOpenerFriend && ConnectionChecker.Instance.IsReadyToConnection){
            RefreshViewAll();
            CheckFriendsReq();
        }
    }

    private void OnDisable(){

        ServerManager.instance._eReceiveResData -= OnReceive;
        GiftManager._eOnGiftChangedListener -= RefreshViewAll;

        if (_isFirstLoadUiOpenerFriend && ConnectionChecker.Instance.IsReadyToConnection){ // 친누 로드 이후 사라질 때 리스너 삭제
            _isFirstLoadUiOpenerFriend = false;
            ConnectionChecker.Instance._eOnCompleteConnection -= OnCompletedConnecting;
        }

        DOTween.Kill(gameObject.GetInstanceID());
    }

    private void OnCompletedConnecting(bool connectionResult) {
    }

    public void OnReceive(TypeProtocol receiveType){

		if (receiveType.Equals(TypeProtocol.MISSION_LIST_REQ)){ // 미션 리스트를 받아왔을 때
			RefreshViewAll();
		}

		else if (receiveType.Equals(TypeProtocol.FRIENDS_LIST_REQ)) { // 친구 리스트를 받아왔을 때
		}
	}


    private void RefreshViewAll(){
        // Highlighted button while gifts exist, normal button otherwise, so exactly one of them is
        // active.
        if(DataManager.instance.mGift.HasGift()){
            SetButtons(false, true);
        } else{
            SetButtons(true, false);
        }
    }

    private void SetButtons(bool isActiveBtnNormal, bool isActiveBtnHighlight){
        _btnFriendNormal.gameObject.SetActive(isActiveBtnNormal);
        _btnFriendHighlight.gameObject.SetActive(isActiveBtnHighlight);
    }

    private void CheckFriendsReq() {

        if (DataManager.instance.mFriend.GetFriendReqCount() >= 1) {

            float delayedTime = 1.0f;
            // The last argument makes the one-second delay ignore time scale; the id lets
            // OnDisable kill the call if the button goes away first.
            DOVirtual.DelayedCall(delayedTime, delegate
            {
                Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_REQUEST);
            }, true).SetId(gameObject.GetInstanceID());

        }

    }

    private void OnPressedBtnFriend()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.FRIEND_PLAY_TOGETHER);
    }
}
