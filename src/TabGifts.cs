/*
 * Drives the gifts tab the same way as the friends tab. When gifts exist the gift list is
 * restarted. Otherwise Facebook users see a no-friends-yet panel and guests see a connect-Facebook
 * panel. OnCloseViewAll deselects the tab and hides all three panels.
 */
using UnityEngine;

public class TabGifts : MonoBehaviour{

    [Header("Logic Object")]
    [SerializeField]
    private GameObject _giftList;
    [SerializeField]
    private GameObject _notYetFacebook;
    [SerializeField]
    private GameObject _notYetFriends;

    private TabButton _btnTab;

    private void CheckObject(){

        if (_btnTab == null){
            _btnTab = GetComponent<TabButton>();
        }
    }

    public void RefreshViewAll(){

        CheckObject();
        _btnTab.SetOnOff(true);
        InitWithGifts();

    }

    public void OnCloseViewAll(){

        CheckObject();
        _btnTab.SetOnOff(false);

        _notYetFriends.SetActive(false);
        _notYetFacebook.SetActive(false);
        _giftList.SetActive(false);

    }

    public void InitWithGifts()
    {
  

        // Holds HasGift's result as is: true means gifts exist.
        bool isNotExitGiftList = DataManager.instance.mGift.HasGift() ? true : false;

        if (isNotExitGiftList) // 선물 할 사람이 남아있을 때
        {
            // Turning the list off and then on makes its components run OnDisable and OnEnable
            // again and rebuild from the current gift data.
            _giftList.SetActive(false);
            _giftList.SetActive(true);
        }

        else if (DataManager.instance.mSiteCode == CYDARIA.Packet.SITE_CODE.SITE_CODE_FB) // 게스트가 아닐 때 선물 할 사람이 없을 때
        {

            // Only reached when there are no gifts, so this always picks the no-friends-yet panel.
            if (isNotExitGiftList) // 선물 할 사람이 남아있을 때
            {
                ActiveGiftLIst();
            }

            else
            {
                ActiveNotYetFriends();
            }

        }

        else // 게스트일 때 원스 할 사람이 없을 때
        {
            ActiveNotYetFacebookConnect();

        }
    }

    private void ActiveGiftLIst()
    {

        _giftList.SetActive(true);
        _notYetFriends.SetActive(false);
        _notYetFacebook.SetActive(false);
    }

    private void ActiveNotYetFriends()
    {
      
        _giftList.SetActive(false);
        _notYetFriends.SetActive(true);
        _notYetFacebook.SetActive(false);
    }

    private void ActiveNotYetFacebookConnect()
    {
   
        _giftList.SetActive(false);
        _notYetFriends.SetActive(false);
        _notYetFacebook.SetActive(true);

    }

}
