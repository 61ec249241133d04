/*
 * A popup that shows another user's profile, play history and tournament stats. Enabling it
 * subscribes to server responses and friend changes, starts a load indicator that hides the popup
 * on failure, and requests the selected user's data. The GAME_STATUS_OTHER response refreshes all
 * three views and ends loading, while friend responses refresh only the profile view.
 */
using CYDARIA.Packet;
using TaldaLor.Protocol;
using UnityEngine;
using UnityEngine.UI;

public class ProfileOtherPre : UiWindow, IReceive {

	[SerializeField]
	private PlayHistoryView _viewHistory;

	[SerializeField]
	private ProfileViewOther _viewProfile;

    [SerializeField]
    private ViewTournamentStatus _viewTournamentStatus;

	private LoadIndicator _loader;

    int _uiIndexOrigin = 3000;

    void Awake() {
        // Replaces the 3000 default with this window's own uiIndex.
        _uiIndexOrigin = uiIndex;
    }

    void OnEnable() {
		ServerManager.instance._eReceiveResData += OnReceive;
		FriendManager._eOnFriendChangedListener += RefreshViewAll;

        // A new indicator is created on every enable, so each opening tracks its own load.
        _loader = new LoadIndicator();
        _loader.LoadStart(OnLoadFaild, _viewHistory.gameObject, _viewProfile.gameObject );

		ServerManager.instance.GET_OTHERINFOR_REQ(GameData.CurrentSelectedOtherUserUid,null);

		// At a table, the popup hides itself when the local player's turn starts. OnDisable uses
		// the same scene test to remove this handler.
		if (GameData.CurrentScene == TypeScene.Game || GameData.CurrentScene == TypeScene.Tournament) {
			TableManager._eMyTurnListener += OnListenerMyTurn;
		}
    }

    private void OnLoadFaild() {
		Hide();
    }

    private void SetUiIndex()
    {
        if(GameData.CurrentScene == TypeScene.Tournament)
        {
            if(GameData.IsFaceOff)
            {
                var uiManageCamera = Ui.GetUiObject(TypeUiPop.CAM_MANAGE);

                if(uiManageCamera != null)
                {
                    uiIndex = uiManageCamera.uiIndex - 1;
                    transform.SetSiblingIndex(uiIndex);
                }
            }
            else
            {
                transform.SetSiblingIndex(_uiIndexOrigin);
            }
        }
    }

    void OnDisable() {
		ServerManager.instance._eReceiveResData -= OnReceive;
		FriendManager._eOnFriendChangedListener -= RefreshViewAll;

		if (GameData.CurrentScene == TypeScene.Game || GameData.CurrentScene == TypeScene.Tournament) {
			TableManager._eMyTurnListener -= OnListenerMyTurn;
		}

    }


    public void OnReceive(TypeProtocol receiveType) {
        if(receiveType.Equals(TypeProtocol.GAME_STATUS_OTHER)) {
			RefreshCommon ();

            _loader.LoadCompleted();
        }else if(receiveType.Equals(TypeProtocol.FRIEND_REQUEST_RES)) {
			// After a friend request, the view is refreshed with a blank FriendVO instead of a
			// friend-list lookup.
			_viewProfile.RefreshViewAll(DataManager.instance.mOtherInfo, new FriendVO(TypeTitleCode.NONE));
		}else if(receiveType.Equals(TypeProtocol.FRIEND_DELETE_RES)) {
			RefreshViewAll();
        }
    }

	private void RefreshViewAll(){
		_viewProfile.RefreshViewAll(
			DataManager.instance.mOtherInfo,
			DataManager.instance.mFriend.CheckFriend(DataManager.instance.mOtherInfo.uid)
		);
	}

	private void RefreshCommon(){
		_viewProfile.RefreshViewAll(
			DataManager.instance.mOtherInfo,
			DataManager.instance.mFriend.CheckFriend(DataManager.instance.mOtherInfo.uid)
		);

		_viewHistory.RefreshViewAll( DataManager.instance.mGameStats );

		_viewTournamentStatus.RefreshViewAll();
	}

	private void OnListenerMyTurn(bool value) {
		if (value) {
			Hide();
		}
	}

}
