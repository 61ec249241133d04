/*
 * A mission opener with a normal button and a highlighted button; only the highlighted one shows
 * while any mission is completed. It refreshes on mission changes, friend changes and mission-list
 * responses. On enable it requests the list if the connection is ready. Both buttons open the
 * daily mission popup.
 */
using CYDARIA.Packet;
using UnityEngine;
public class UiOpenerMission : MonoBehaviour
{
    [SerializeField]
    private UiButton    _btnMissionNormal;
    [SerializeField]
    private UiButton    _btnMissionHightLight;

    void Awake()
    {
        _btnMissionNormal.AddListener       = OnPressedBtnMission;
        _btnMissionHightLight.AddListener   = OnPressedBtnMission;
    }

    void OnEnable()
    {
        MissionManager._eOnChangeNotify                 += RefreshViewAll;
        FriendManager._eOnFriendChangedListener         += RefreshViewAll;
        ServerManager.instance._eReceiveResData         += OnReceive;
        
        // If the connection is not ready, nothing is requested here, and the buttons keep their
        // last state until an event or response arrives.
        if(ConnectionChecker.Instance.IsReadyToConnection)
        {
            OnCompletedConnection(true);
        }
    }

    /// <summary>
    /// Static, so every instance shares one flag for the life of the app domain.
    /// </summary>
    private static bool _isOnce = true;
    void OnDisable()
    {
        MissionManager._eOnChangeNotify                 -= RefreshViewAll;
        FriendManager._eOnFriendChangedListener         -= RefreshViewAll;
        ServerManager.instance._eReceiveResData         -= OnReceive;
    }

    private void OnCompletedConnection(bool connectionResult)
    {
        if(_isOnce)
        {
            _isOnce = false;
        }
        ServerManager.instance.GET_USER_MISSION_LIST_REQ();

    }
    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.MISSION_LIST_REQ))
        {
            RefreshViewAll();
        }
    }

    private void RefreshViewAll()
    {                
        // Exactly one of the two buttons is active after each refresh.
        if (DataManager.instance.mMission.HasCompletedMission())
        {
            SetButtons(false, true);
        }
        else
        {
            SetButtons(true, false);
        }
    }

    private void SetButtons(bool isActiveBtnNormal, bool isActiveBtnHighlight)
    {
        _btnMissionNormal.gameObject.SetActive(isActiveBtnNormal);
        _btnMissionHightLight.gameObject.SetActive(isActiveBtnHighlight);
    }

    private void OnPressedBtnMission()
    {        
        Ui.ShowUi<UiWindow>(TypeUiPop.DAILY_MISSION, null, null);
    }
}
