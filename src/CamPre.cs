/*
 * Drives the video chat popup's state. It picks a connection state from the player's gems, the
 * target's camera flag and busy status, and hands it to the ViewCam on the same object, which
 * draws it and calls back into OnPressedBtnConfirm when its button is pressed. Game, server, table
 * and store events are subscribed in OnEnable and removed in OnDisable, and each can recompute the
 * state. In face-off mode the popup is moved away while in the Connecting state until a new game
 * starts. The opponent's profile picture comes from a shared cache or is downloaded into it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static RTCData;

//--------------------------------------------------
//  Desc   : Popup of video chat - state manager
//--------------------------------------------------
public class CamPre : UiWindow, IReceive
{
    ViewCam _view;
    [SerializeField] public RawImage _userProfile;
    DownloadTexture _downloader;
    /// <summary>
    /// Handle of the running two-second confirm-block coroutine, kept so DoPrevent can stop it
    /// before starting another.
    /// </summary>
    Coroutine _corDuplication;

    /// <summary>
    /// Local position captured in Awake; face-off moves the popup away and later restores it from
    /// here.
    /// </summary>
    Vector3 _originPosition = Vector3.zero;



    #region STATE MANAGER
    void Awake()
    {
        _view = GetComponent<ViewCam>();
        _downloader = GetComponent<DownloadTexture>();

        _originPosition = transform.localPosition;
    }
    void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so any handle from a previous
        // showing is dropped here.
        _corDuplication = null;

        // Clears the confirm block, so the button starts usable on each showing.
        _view.SetActiveConfirmButton(false);

        GameData.eOnChangeCamOnOff += OnChangeCamOnOff;
        ServerManager.instance._eReceiveResData += OnReceive;
        TableManager.eNotiListener += TableManager_eNotiListener;
        StoreManager._eOnCompletePurchase += OnCompletedPurchase;

        // Face-off moves the popup 10000 units up while it already listens in Connecting;
        // TableManager_eNotiListener brings it back.
        if (GameData.IsFaceOff)
        {
            transform.localPosition = Vector3.up * 10000.0f;
            _view.RefreshViewAll(TypeConnectCam.Connecting);
        }
        else
        {
            transform.localPosition = _originPosition;
            CheckView();
        }

        DownloadOthersProfile();
    }
    void OnDisable()
    {
        // Both flags are cleared whenever the popup closes, so the next showing starts in the
        // normal flow with no outgoing call marked.
        GameData.IsFaceOff = false;
        GameData.IsRtcOnFromMe = false;

        GameData.eOnChangeCamOnOff -= OnChangeCamOnOff;
        ServerManager.instance._eReceiveResData -= OnReceive;
        TableManager.eNotiListener -= TableManager_eNotiListener;
        StoreManager._eOnCompletePurchase -= OnCompletedPurchase;
    }

    void TableManager_eNotiListener(uint key, object arg2)
    {
        // Only a new-game notice matters, and only in face-off: the popup returns to its saved
        // position and the face-off animation starts.
        if (key == CYDARIA.Packet.START_NEW_GAME_NOTI.Key)
        {
            if (GameData.IsFaceOff)
            {
                transform.localPosition = _originPosition;
                _view.StartFaceOffAnimation();
            }
        }
    }
    /// <summary>
    /// A purchase can change the gem count, so the whole state is recomputed.
    /// </summary>
    void OnCompletedPurchase()
    {
        CheckView();
    }
    #endregion

    #region ON
    /// <summary>
    /// Shows LessItem and returns true when the gem count is zero or below, so callers skip any
    /// further state choice.
    /// </summary>
    bool CheckLessGem()
    {
        if (DataManager.instance.mMyInfo.Gem <= 0)
        {
            _view.RefreshViewAll(TypeConnectCam.LessItem);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Order decides the state: no gems wins over everything, then the target seat having its
    /// camera off, then the busy check, and only then Wait.
    /// </summary>
    void CheckView()
    {
        if (CheckLessGem())
            return;
        
        if (DataManager.instance.GetCameraOffInfo(DataManager.instance.mVideoChatTarget.seat_no))
        {
            _view.RefreshViewAll(TypeConnectCam.CamOff);

        }
        else
            if (DataManager.instance.CheckBusy())
            {
                _view.RefreshViewAll(TypeConnectCam.AlreadySee);
            }
            else
            {
                _view.RefreshViewAll(TypeConnectCam.Wait);
            }
    }

    /// <summary>
    /// Acts on the state the view held when its confirm button was pressed;
    /// ViewCam.OnPressedBtnConfirm has already applied its own guards.
    /// </summary>
    public void OnPressedBtnConfirm(TypeConnectCam currentType)
    {
        switch(currentType)
        {
            case TypeConnectCam.LessItem:
                Ui.ShowUi<UiWindow>(TypeUiPop.STORE_GEM);
                break;
            case TypeConnectCam.Connecting:
                // Cancelling a connection returns to Wait, or to LessItem if gems ran out, and
                // then blocks the confirm button for two seconds through DoPrevent.
                CancleOnConnecting();
                if (!CheckLessGem())
                {
                    _view.RefreshViewAll(TypeConnectCam.Wait);
                }
                DoPrevent();
                break;
            case TypeConnectCam.Wait:
                // Marks the call as started by this player before the view begins listening.
                GameData.IsRtcOnFromMe = true;
                _view.RefreshViewAll(TypeConnectCam.Connecting);
                break;
            case TypeConnectCam.CamOff:
            case TypeConnectCam.AlreadySee:
            case TypeConnectCam.LeftGame:
                Hide();
                break;
            // Retry simply enters Connecting again, which starts a new listen.
            case TypeConnectCam.OnError:
                _view.RefreshViewAll(TypeConnectCam.Connecting);
                break;
        }
    }
    public void CancleOnConnecting()
    {
        VideoChatFacade.CancelListening();
    }
    public void CancleOnConnected()
    {
        VideoChatFacade.CancelListening();

    }
    #endregion

    #region RECEIVE
    /// <summary>
    /// A camera status change re-runs CheckView unless DataManager.CheckVideoChat returns true.
    /// </summary>
    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.CHANGE_CAM_STATUS))
        {
            if (!DataManager.instance.CheckVideoChat())
                CheckView();
        }
    }

    #endregion

    #region GameData delegate
    /// <summary>
    /// When the camera flag turns false while waiting or connected, the Connecting branch is reused
    /// to cancel listening and drop back to Wait with the two-second block.
    /// </summary>
    void OnChangeCamOnOff(bool value)
    {
        bool on = value;
        if (!on)
        {
            if (_view.CurrentConnectType == TypeConnectCam.Wait || _view.CurrentConnectType == TypeConnectCam.Connected)
            {
                OnPressedBtnConfirm(TypeConnectCam.Connecting);
            }
        }
    }
    #endregion

    /// <summary>
    /// Uses the cached texture for the target uid when there is one; otherwise downloads from
    /// face_url and caches it, and a null download leaves the current texture.
    /// </summary>
    void DownloadOthersProfile()
    {
        Texture sprite = SpriteManager.Instance.GetUserProfile(DataManager.instance.mVideoChatTarget.uid);
        if (sprite != null)
        {
            _userProfile.texture = sprite;
        }
        else
        {
            _downloader.DownLoadTextrue(DataManager.instance.mVideoChatTarget.face_url, texture =>
            {
                if (texture != null)
                {
                    _userProfile.texture = texture;
                    SpriteManager.Instance.SetUserProfile(DataManager.instance.mVideoChatTarget.uid, texture);
                }
            });
        }
    }

    /// <summary>
    /// Restarts rather than stacks the block: a second call within two seconds stops the first
    /// coroutine, so the block lasts two seconds from the latest call.
    /// </summary>
    void DoPrevent()
    {
        if (_corDuplication != null)
        {
            StopCoroutine(_corDuplication);
            _corDuplication = null;
        }
        _corDuplication = StartCoroutine(CheckPrevent());
    }

    /// <summary>
    /// Passing true to SetActiveConfirmButton blocks the view's confirm button; the block lifts
    /// after two seconds of scaled time.
    /// </summary>
    IEnumerator CheckPrevent()
    {
        _view.SetActiveConfirmButton(true);
        yield return new WaitForSeconds(2);
        _view.SetActiveConfirmButton(false);

    }
}
