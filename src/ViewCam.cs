/*
 * Draws the video chat popup for each connection state and owns the actual listening.
 * RefreshViewAll resets every widget, records the state and builds that state's look. Entering
 * Connecting starts VideoChatFacade.Listen with callbacks that move the view to Connected or to a
 * busy, left, retry or error state. Button presses are checked here, then the confirm press goes
 * with the current state to CamPre, which picks the next state and calls RefreshViewAll again.
 * Face-off mode hides the buttons, confirms Wait automatically and keeps listening after an
 * unexpected end.
 */
using UnityEngine;
using UnityEngine.UI;
using static RTCData;


//--------------------------------------------------
//  Desc   : Popup of video chat - UI manager
//--------------------------------------------------
public class ViewCam : MonoBehaviour
{
    #region PARAMATER
    [Header("Target image")]
    [SerializeField] RawImage _myImage;
    [SerializeField] RawImage _targetImage;

    [Header("Images")]
    [SerializeField] Image _bgPopup;
    [SerializeField] RawImage _camSprite;
    [SerializeField] RawImage _spriteProfile;

    [Header("Buttons")]
    [SerializeField] UiButton _btnExit;
    [SerializeField] UiButton _btnInfor;
    [SerializeField] UiButton _btnResult;

    [Header("Text")]
    [SerializeField] Text _textMsg;
    [SerializeField] Text _textBtn;
    [SerializeField] Text _textCurrentGem;

    [Header("objects")]
    [SerializeField] GameObject _gemObj;
    [SerializeField] GameObject _tooltip;
    [SerializeField] GameObject _camOffObj;
    [SerializeField] GameObject _userCamObj;
    [SerializeField] GameObject _faceOffObj;
    [SerializeField] GameObject _connectedObj;
    [SerializeField] GameObject _prograssConnect;

    [Header("Etc")]
    [SerializeField] CanvasGroup _group;
    [SerializeField] CamPre _present;

    /// <summary>
    /// True while CamPre's two-second block runs; set through SetActiveConfirmButton.
    /// </summary>
    bool _isBlockConfirmButton;

    string pathFaceOn = "Bg/bg_popup";
    string pathFaceoff = "Bg/bgPopFaceoff";

    string pathBasicSprite = "add/Dealer";
    #endregion
    /// <summary>
    /// State as last drawn; the confirm press sends this value to CamPre.
    /// </summary>
    TypeConnectCam _currentConnectType = TypeConnectCam.Wait;
    public TypeConnectCam CurrentConnectType
    {
        get { return _currentConnectType; }
    }

    void Awake()
    {
        _btnExit.AddListener = OnPressedBtnExit;
        _btnResult.AddListener = OnPressedBtnConfirm;
        _btnInfor.AddListener = OnPressedBtnUserInfor;
    }

    #region ON
    public void RefreshViewAll(TypeConnectCam connType)
    {
        // Reset runs first, so each state only turns on what it needs.
        Reset();
        _currentConnectType = connType;
        switch (connType)
        {
            case TypeConnectCam.Wait:
                OnWait();
                break;
            case TypeConnectCam.LessItem:
                OnLessItem();
                break;
            case TypeConnectCam.CamOff:
                OnCamOff();
                break;
            case TypeConnectCam.AlreadySee:
                OnBusy();
                break;
            case TypeConnectCam.Connecting:
                OnConnecting();
                break;
            case TypeConnectCam.Connected:
                OnConnected();
                break;
            // OnError and LeftGame draw nothing here, so reaching them this way leaves only the
            // reset look; their messages come from OnLeftGameByEvent.
            case TypeConnectCam.OnError:
                break;
            case TypeConnectCam.LeftGame:
                break;
        }
    }


    void Reset()
    {
        _tooltip.SetActive(false);
        _gemObj.SetActive(false);
        _camOffObj.SetActive(false);
        _faceOffObj.SetActive(false);
        _prograssConnect.SetActive(false);
        _textMsg.gameObject.SetActive(false);
        _textBtn.gameObject.SetActive(false);
        // The confirm button is shown by default; OnConnected and face-off Connecting hide it
        // again.
        _btnResult.gameObject.SetActive(true);
        _connectedObj.SetActive(false);

        _group.alpha = 1;
        _group.blocksRaycasts = true;
        _group.interactable = true;
        InitMyImage();
    }

    /// <summary>
    /// True blocks confirm presses, which show a retry alert instead; false allows them.
    /// </summary>
    public void SetActiveConfirmButton(bool isActive)
    {
        _isBlockConfirmButton = isActive;
    }

    void OnWait()
    {
            
        _textCurrentGem.text = DataManager.instance.mMyInfo.Gem.ToString();
        SetMsg("Watch poker face", Color.white);
        _tooltip.SetActive(true);
        _gemObj.SetActive(true);
        _btnResult.gameObject.SetActive(true);
        _btnExit.gameObject.SetActive(true);


        // In face-off, Wait confirms itself, and through CamPre this starts Connecting; a
        // tournament without face-off shows Wait dimmed and unclickable.
        if (GameData.IsFaceOff)
        {
            OnPressedBtnConfirm();
        }
        else if (GameData.CurrentScene == TypeScene.Tournament && !GameData.IsFaceOff)
        {
            _group.alpha = 0.5f;
            _group.blocksRaycasts = false;
            _group.interactable = false;
        }
        Debug.Log(" dddddddddddddddddddd : " + GameData.IsStartTournament + " //// value ; " + GameData.IsFaceOff);
        _currentConnectType = TypeConnectCam.Wait;
    }

    /// <summary>
    /// Shows the gem count with GET GEMS; confirming then opens the gem store through CamPre.
    /// </summary>
    void OnLessItem()
    {
        SetMsgBtn("GET GEMS");
        _textCurrentGem.text = DataManager.instance.mMyInfo.Gem.ToString();
        SetMsg("Not enough Gems.\nGet Gems ?", Color.white);
        _tooltip.SetActive(true);
        _btnResult.gameObject.SetActive(true);
    }


    void OnCamOff()
    {
        _camOffObj.SetActive(true);
        SetMsg("Camera off", Color.white);
        SetMsgBtn("CLOSE");
        _currentConnectType = TypeConnectCam.CamOff;
    }

    void OnConnecting()
    {
        // Listening starts on every entry to Connecting, including retries and the face-off
        // restart after an unexpected end; OnConnected and OnLeftGameByEvent are its two outcomes.
        VideoChatFacade.Listen(OnConnected, OnLeftGameByEvent, _targetImage, _myImage);

        // In face-off both buttons are hidden, so the connection cannot be cancelled from here.
        if (!GameData.IsFaceOff)
        {
            _btnResult.gameObject.SetActive(true);
            SetMsgBtn("CANCEL");
            _btnExit.gameObject.SetActive(true);
        }
        else
        {
            _btnResult.gameObject.SetActive(false);
            _btnExit.gameObject.SetActive(false);
        }

        SetBg();
        SetMsg("CONNECTING...", Color.blue);
        _prograssConnect.SetActive(true);
        _currentConnectType = TypeConnectCam.Connecting;
    }

    void OnError()
    {
        SetMsgBtn("RETRY");
        SetMsg("Cannot connect.\nRetry ?", Color.red);
        _currentConnectType = TypeConnectCam.OnError;
    }

    void OnBusy()
    {
        SetMsgBtn("CLOSE");
        SetMsg("Opponent is busy", Color.red);
        _currentConnectType = TypeConnectCam.AlreadySee;
    }
    void OnLeftGame()
    {
        SetMsgBtn("CLOSE");
        SetMsg("Opponent has left\nthe game", Color.red);
        _currentConnectType = TypeConnectCam.LeftGame;
    }


    void OnLeftGameByEvent(CallEndType l)
    {
        // Reset clears the connecting look before one end state is drawn.
        Reset();
        int seat = DataManager.instance.mVideoChatTarget.seat_no;
        // TargetIsGone shows the left message and TargetBusy the busy one; any other end type
        // listens again in face-off and shows the retry error otherwise.
        if (l == CallEndType.TargetIsGone)
        {
            OnLeftGame();
            InitMyImage();
        }
        else if (l == CallEndType.TargetBusy)
        {

            OnBusy();
            InitMyImage();
        }
        else if (GameData.IsFaceOff)
        {
            OnConnecting();
        }
        else
        {

            OnError();
            InitMyImage();
        }
    }

    void OnConnected()
    {
        Debug.Log("on connected");
        _userCamObj.SetActive(true);
        _connectedObj.SetActive(true);
        _prograssConnect.SetActive(false);
        _btnResult.gameObject.SetActive(false);
        _textMsg.gameObject.SetActive(false);
        _currentConnectType = TypeConnectCam.Connected;

        // Only the game scene reports the connection to the server.
        if (GameData.CurrentScene == TypeScene.Game)
        {
            ServerManager.instance.VIDEO_CHAT_CONNECTED_REQ();
        }
    }

    public void StartFaceOffAnimation()
    {
        _faceOffObj.SetActive(true);
    }

    void SetMsg(string msg, Color color)
    {
        _textMsg.text = msg;
        _textMsg.color = color;
        _textMsg.gameObject.SetActive(true);
    }
    void SetMsgBtn(string msg)
    {
        _textBtn.text = msg;
        _textBtn.gameObject.SetActive(true);
    }

    void SetBg()
    {
        // The face-off background is used only in a tournament with face-off on; Resources.Load
        // returns null when the path has no sprite.
        if (GameData.CurrentScene == TypeScene.Tournament && GameData.IsFaceOff)
        {
            _bgPopup.sprite = Resources.Load(pathFaceoff, typeof(Sprite)) as Sprite;
        }
        else
        {
            _bgPopup.sprite = Resources.Load(pathFaceOn, typeof(Sprite)) as Sprite;
        }
    }

    void OnPressedBtnConfirm()
    {
        // Checks run in order: before a tournament starts, waiting with the own camera off shows
        // an alert; then a press inside the two-second block shows a retry alert; only then is the
        // state passed on.
        if (!GameData.IsStartTournament && _currentConnectType == TypeConnectCam.Wait && !GameData.IsCamOn)
        {
            TypeSysAlert type = TypeSysAlert.YOUR_CAM_FIRST;
            UiAlert.ShowUiAlert<UiWindow>(type.ToString());
            return;
        }

        if (_isBlockConfirmButton)
        {
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.RETRY_AFTER_SECONDS.ToString());
            return;
        }

        _present.OnPressedBtnConfirm(_currentConnectType);
    }
    #endregion

    void InitMyImage()
    {
        // Puts the player's own profile picture back at identity rotation, unit scale and 108 by
        // 108, whatever transform it held before.
        _myImage.texture = DataManager.instance.mMyInfo.SpriteProfile;
        _myImage.transform.localRotation = Quaternion.identity;
        _myImage.transform.localScale = Vector3.one;
        _myImage.GetComponent<RectTransform>().sizeDelta = new Vector2(108, 108);
    }


    #region BUTTON EVENT
    void OnPressedBtnExit()
    {
        // Exit does nothing in face-off.
        if (GameData.IsFaceOff)
            return;
        
        // Listening is cancelled only from Connecting or Connected; both routes end in
        // VideoChatFacade.CancelListening.
        if (_currentConnectType == TypeConnectCam.Connecting)
        {
            _present.CancleOnConnecting();
        }
        else if (_currentConnectType == TypeConnectCam.Connected)
        {
            _present.CancleOnConnected();
        }
        // The popup object is deactivated first, then the camera image is set back to its
        // placeholder texture for the next showing.
        gameObject.SetActive(false);
        _camSprite.texture = Resources.Load(pathBasicSprite, typeof(Texture)) as Texture;
        _camSprite.transform.localRotation = Quaternion.identity;
        _camSprite.transform.localScale = Vector3.one;
        InitMyImage();
    }
    void OnPressedBtnUserInfor()
    {
        Ui.ShowUi<UiWindow>(TypeUiPop.USERINFO_OTHER);
    }
    #endregion
}
