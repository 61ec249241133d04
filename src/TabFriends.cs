/*
 * Drives the friends tab. RefreshViewAll marks the tab selected and shows the friend list, a
 * Facebook-connect prompt for guests, or a no-friends panel. OnCloseViewAll deselects the tab and
 * hides all three panels. The tab look comes from a TabButton on the same object, fetched on first
 * use.
 */
using UnityEngine;

public class TabFriends : MonoBehaviour{

    [Header("Etc")]
    [SerializeField]
    private PlayWithFriendsPre _prePlayerFriend;

    [Header("Logic Object")]
    [SerializeField]
    private GameObject _friendsList;
    [SerializeField]
    private GameObject _haveNoFriends;
    [SerializeField]
    private GameObject _facebookConnect;

    [Header("Buttons")]
    [SerializeField]
    private GameObject _btnAddfriend;
    [SerializeField]
    private GameObject _btnAddFacebook;

    private TabButton _btnTab;

    /// <summary>
    /// Both public methods call this first, since either one can be the first call.
    /// </summary>
    private void CheckObject(){
        if (_btnTab == null){
            _btnTab = GetComponent<TabButton>();
        }
    }

    public void RefreshViewAll(){
        CheckObject();
        _btnTab.SetOnOff(true); // 버튼 색상 활성화

        InitWithFriends();

    }

    public void OnCloseViewAll(){
        CheckObject();
        _btnTab.SetOnOff(false);  // 버튼 색상 활성화 종료

        _friendsList.SetActive(false);
        _haveNoFriends.SetActive(false);
        _facebookConnect.SetActive(false);
    }

    private void InitWithFriends()
    {
		bool isExitFriend = (DataManager.instance.mFriend.GetFriendsCount() < 1) ? false : true; // 친구리스트에 친구가 있는지 파악

        if (isExitFriend)  // 친구가 있을 때
        {
            // Turning the list off and then on makes its components run OnDisable and OnEnable
            // again, so it rebuilds even when already visible.
            _friendsList.SetActive(false);
            _friendsList.SetActive(true);
        }

        else if (DataManager.instance.mSiteCode == CYDARIA.Packet.SITE_CODE.SITE_CODE_GUEST)  // 게스트 일 때 (친구 없음)
        {
			_friendsList.SetActive(false);
			_haveNoFriends.gameObject.SetActive(false);
			_facebookConnect.gameObject.SetActive(true);
            _btnAddfriend.SetActive(false);
            _btnAddFacebook.SetActive(true);
        }

        else // fb 상태 일 때
        {
            // Reached only for non-guests without friends, so the no-friends panel and the
            // add-friend button show.
            _facebookConnect.gameObject.SetActive(false);

            if (isExitFriend) // 친구가 있을 때
            {
                _friendsList.SetActive(true);
                _haveNoFriends.SetActive(false);
            }
            else
			{
				_friendsList.SetActive(false);
				_haveNoFriends.SetActive(true);
			}

            _btnAddFacebook.SetActive(false);
            _btnAddfriend.SetActive(true);

        }


    }


}
