/*
 * Runs the play-with-friends popup. On enable it subscribes to gift, friend and server events,
 * requests both lists, and shows a loader until the friend list arrives, then switches between the
 * gifts and friends tabs. It counts chips from claimed gifts and from Facebook invites, and keeps
 * the ids of rewarded friends in PlayerPrefs so each friend counts once. On close it either asks
 * the server to add the invite chips and waits for the reply, or finishes at once; finishing plays
 * the chip animation when enough was earned and hides the popup.
 */
using UnityEngine;
using Facebook.Unity;

public class PlayWithFriendsPre : UiWindow, IReceive{

    [SerializeField]
    private TabGifts _viewGift;
    [SerializeField]
    private TabFriends _viewFriends;

    [SerializeField]
    private UiButton _btnClose;
    [SerializeField]
    private UiButton _btnInviteFriedns;
    [SerializeField]
    private UiButton _btnConnectFacebook;

    [Header("Tabs")]
    [SerializeField]
    private UiButton _btnTabGift;
    [SerializeField]
    private UiButton _btnTabFriend;

    [Header("Indicator")]
    [SerializeField]
    private GameObject _objViewGift;
    [SerializeField]
    private GameObject _objViewFfiend;

    /// <summary>
    /// Chips shown by the closing animation: 2000 per claimed gift plus the invite chips once the
    /// server confirms them.
    /// </summary>
    private ulong _totalBonusChips;
    private bool _isNeedsChipAnimation;

    private bool _isPressedTabFriend = true;
    private const string _viewGiftname = "btnTabGifts";
    private const string _viewFriendsname = "btnTabFriends";

    private LoadIndicator _loader = new LoadIndicator();

    #region 스팸 방지를 위한 절차
    private readonly string KEY_F_ID = "KEY_F_ID";
    /// <summary>
    /// Invite reward not yet sent to the server: 50000 per newly invited friend, reset each time
    /// the popup opens.
    /// </summary>
    private ulong _totalBonusChipsToFriends;
    #endregion

    private void Awake()
    {
        _btnClose.AddListener = OnPressedBtnClose;
        _btnInviteFriedns.AddListener = OnPressedBtnInviteFriend;
        _btnConnectFacebook.AddListener = OnPressedBtnConnectFacebook;

        _btnTabGift.AddListener = OnpressedBtnTabGifts;
        _btnTabFriend.AddListener = OnPressedBtnTabFriends;
    }

    private void OnEnable(){

        GiftManager._eOnGiftChangedListener += RefreshVIew;
        FriendManager._eOnFriendChangedListener += RefreshVIew;
        ServerManager.instance._eReceiveResData += OnReceive;

        ServerManager.instance.GET_GIFT_LIST_REQ();
        ServerManager.instance.GET_FRIEND_LIST_REQ();

        _totalBonusChips = 0;
        _totalBonusChipsToFriends = 0;

        // 활성 시에 친구리스트를 활성화로 초기화
        _isPressedTabFriend = true;

        // If loading fails the popup hides; LoadCompleted is called only when the friend list
        // response arrives.
        _loader.LoadStart(OnLoadFaild, _objViewFfiend, _objViewGift);

    }

	private void OnDisable(){

        GiftManager._eOnGiftChangedListener -= RefreshVIew;
        FriendManager._eOnFriendChangedListener -= RefreshVIew;
        ServerManager.instance._eReceiveResData -= OnReceive;
	}

    private void OnLoadFaild()
    {
        Hide();
    }

    public void OnReceive(TypeProtocol receiveType) {

        if (receiveType.Equals(TypeProtocol.FRIENDS_LIST_REQ)){ // 데이터 확인 후 refreshViewAll     로딩
            OnPressedBtnTabFriends();

            _loader.LoadCompleted();

        } else if (receiveType.Equals(TypeProtocol.GIFT_CLAIM_RES)) { // 선물을 받았을 때 합계 계산 및 보너스 표시
            // Each claim response adds a fixed 2000, so three claims make 6000.
            _totalBonusChips += 2000;
            _isNeedsChipAnimation = true;

        } else if (receiveType.Equals(TypeProtocol.CHANGE_GUEST_TO_FB_COMPLETED)) {
            SceneLoader.Instance.LoadScene(TypeScene.Intro);
            return;

        }
        else if (receiveType.Equals(TypeProtocol.CHIP_RES_LOBBY)){
			// Reply to the chip request sent on close; the confirmed invite chips join the
			// animation total before the popup finishes.
			_totalBonusChips += _totalBonusChipsToFriends;
            OnCompletedSend();
        }

    }

    private void RefreshVIew(){
        
		if (_isPressedTabFriend)
		{
			OnPressedBtnTabFriends();
		}

		else if (!_isPressedTabFriend)
		{
			OnpressedBtnTabGifts();
		}
    }

    private void OnPressedBtnTabFriends()
    {
        _isPressedTabFriend = true;

        _viewGift.OnCloseViewAll();
        _viewFriends.RefreshViewAll();
    }

    private void OnpressedBtnTabGifts()
    {
        _isPressedTabFriend = false;

        _viewFriends.OnCloseViewAll();
        _viewGift.RefreshViewAll();
    }

    public void OnPressedBtnConnectFacebook(){

        // The callback marks the account as Facebook, stores the auth id and site code in
        // PlayerPrefs, then asks the server to convert the guest; the completion reply reloads the
        // intro scene.
        Singleton<FacebookManager>.Instance.OnPressedBtnFaceboook(() => {
            
            DataManager.instance.mSiteCode = CYDARIA.Packet.SITE_CODE.SITE_CODE_FB;
            PlayerPrefs.SetString("SITE_FB", DataManager.instance.mAuthId);
            PlayerPrefs.SetInt("SITE_CODE_LAST", (int)DataManager.instance.mSiteCode);
			ServerManager.instance.CHANGE_GUEST_TO_FACEBOOK();
        });
    }

    public void OnPressedBtnInviteFriend()
    {
        Singleton<FacebookManager>.Instance.RequestAppInviteToFriens(OnCompletRequestToFriends);
    }

    private void OnCompletRequestToFriends(System.Collections.Generic.IEnumerable<string> sendList){

        string saveList = string.Empty;
        // Comma-separated ids of friends already rewarded, saved by earlier invites; empty when
        // none were saved.
        string numberBach = PlayerPrefs.GetString(KEY_F_ID);

        if(numberBach == string.Empty){ 
            _totalBonusChipsToFriends += (ulong)(CheckFriendList(sendList, ref saveList) * 50000);
        }

        else{
            _totalBonusChipsToFriends += (ulong)(CheckFriendlListWithCompare(sendList, numberBach, ref saveList) * 50000);
        }
        
		// One counted friend already lifts the total to 50000, so the id list is saved once any
		// new friend has been invited while the popup is open.
		if (_totalBonusChipsToFriends >= 2000)
		{
			_isNeedsChipAnimation = true;
            PlayerPrefs.SetString(KEY_F_ID, saveList);
            Debug.Log("b " + saveList);
			saveList = string.Empty;

		}
    }

    /// <summary>
    /// Used when nothing was saved yet, so every invited id counts and is appended with a trailing
    /// comma.
    /// </summary>
    private int CheckFriendList(System.Collections.Generic.IEnumerable<string> sendList, ref string saveList){
        int count = 0;
        foreach (string item in sendList)
        {
            count++;
            saveList += item + ",";
        }

        Debug.Log("a " + saveList);
        return count;
    }

    /// <summary>
    /// Example: saved list "a,b," splits to a, b and an empty entry; inviting a, c, d counts 2 and
    /// leaves saveList "c,d,a,b,", so the reward is 100000.
    /// </summary>
    private int CheckFriendlListWithCompare(System.Collections.Generic.IEnumerable<string> sendList, string alreadySendList, ref string saveList){
        int count = 0;

        string[] comparison = alreadySendList.Split(',');

        foreach (string item in sendList)
        {
            bool isCompared = false;

            for (int j = 0; j < comparison.Length; j++)
            {
                if(item.Equals(comparison[j])){
                    isCompared = true;
                    break;
                }
            }

            if(!isCompared){
                count++;
                saveList += item + ",";
            }
        }

        saveList += alreadySendList;

        Debug.Log("d " + saveList);

        return count;
    }

    #region Btn Callback Event ( Close )

    void OnPressedBtnClose(){

        _viewFriends.OnCloseViewAll();
        _viewGift.OnCloseViewAll();
       
        // A pending invite reward of 100 or more goes to the server first, and OnCompletedSend
        // then runs from the CHIP_RES_LOBBY reply instead of here.
        if(_totalBonusChipsToFriends >= 100){
            UiLobby.aUpdateTextChipOrGemPreventOnce(true, false);
            ServerManager.instance.BUY_CHIP_REQ_LOBBY(_totalBonusChipsToFriends);
        } else{ // 칩 증가요청이 될 경우 먼저 닫으면 안된다. 버튼 클릭 프리징 
            OnCompletedSend();
        }

    }

    private void OnCompletedSend(){
        // Animates only when a gift or invite set the flag and the total reached 2000; the chip
        // counter receives the current chips and the chips minus the bonus.
        if (_isNeedsChipAnimation && _totalBonusChips >= 2000){
            new AniChipSend(Ui.GetChipAnimationTarget().position, Singleton<ChipManager>.Instance.GetCurrentChip().gameObject, Ui.GetChipAnimationWaitTarget()).StartAnimation();
            Singleton<ChipManager>.Instance.StartIncreaseChipAnimation(DataManager.instance.mMyInfo.Chip, DataManager.instance.mMyInfo.Chip - _totalBonusChips);
        }

        _isNeedsChipAnimation = false;
        Hide();
    }

    #endregion
}
