/*
 * A popup that shows the local user's profile, play history and tournament stats. Each enable
 * requests the user's data and starts a load indicator over two child panels found by path. The
 * GAME_STATUS response, once mMyInfo is set, fills all three views and ends loading. A failed load
 * closes the popup the same way the close button does.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;

public class ProfilePre : UiWindow, IReceive {

	[SerializeField]
	private UiButton _btnClse;

	[SerializeField]
	private ProfileView _viewProfile;

	[SerializeField]
	private PlayHistoryView _viewHistory;

	[SerializeField]
	private ViewTournamentStatus _viewTournamentStatus;

	private LoadIndicator _loader;

	void Awake() {
        _loader = new LoadIndicator();
        _btnClse.AddListener = OnPressedBtnClose;
    }

    void OnEnable() {
		ServerManager.instance._eReceiveResData += OnReceive;
        ServerManager.instance.GET_MYINFOR_REQ();

        _loader.LoadStart(OnLoadFaild, transform.Find("InforHistory/BottomInfo").gameObject, transform.Find("InforProfile/userInfo").gameObject);
    }

    void OnDisable() {
		ServerManager.instance._eReceiveResData -= OnReceive;
    }

    private void OnLoadFaild() {
        OnPressedBtnClose();
    }

    public void OnReceive(TypeProtocol receiveType) {

        if(receiveType.Equals(TypeProtocol.GAME_STATUS) && DataManager.instance.mMyInfo != null) {

			_viewProfile.RefreshViewAll(DataManager.instance.mMyInfo);
			_viewHistory.RefreshViewAll(DataManager.instance.mGameStats);
			_viewTournamentStatus.RefreshViewAll();

            _loader.LoadCompleted();
        }
    }


    private void OnPressedBtnClose() {
        // Clearing this flag makes PlayHistoryView sum the other-user tournament list the next
        // time it refreshes.
        GameData.IsPressedMyInfor = false;
        Hide();
    }
} 
