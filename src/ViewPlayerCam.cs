/*
 * Camera on/off control on the player's own seat. Tapping the profile opens a small menu whose on
 * and off buttons slide out by tweens; choosing one, or closing, slides them back. The shared
 * camera flag drives the profile tint, the cam-off marker and both buttons' states through
 * OnChangedCamValueNew, which is subscribed only while the object is enabled. When the slide-back
 * tween finishes, the menu buttons are hidden and, if _isSending was set by the press, the new
 * camera-off info is sent to the server.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VIewPlayerCam : MonoBehaviour
{
    [Header("btns")]
    [SerializeField] private UiButton _btnSelf;
    [SerializeField] private UiButton _btnClose;


    [Header("toggle")]

    [Header("etc")]
    [SerializeField] private RawImage _spriteProfile;
    [SerializeField] private GameObject _spriteCamOff;

    [Header("buttons")]
    [SerializeField] private ViewCamChanger _btnCamOn;
    [SerializeField] private ViewCamChanger _btnCamOff;

    private bool _isSending;

    private float _moveTime = 0.25f;
    private float _targetDIstance = 100f;
    /// <summary>
    /// Resting positions of the two buttons, captured in Start before any tween moves them; the
    /// slide-back tween returns to these.
    /// </summary>
    private Vector3 _originPosCamOff = Vector3.zero;
    private Vector3 _originPosCamOn = Vector3.zero;

    private void Awake()
    {
        _btnCamOn.AddListener(OnPressedBtnCammOn);
        _btnCamOff.AddListener(OnPressedBtnCammOff);
    }

    // Use this for initialization
    void Start()
    {
        _btnSelf.AddListener = OnPressedBtnSelfNew;
        _btnClose.AddListener = OnPressedBtnClose;

        _originPosCamOn = _btnCamOn.transform.localPosition;
        _originPosCamOff = _btnCamOff.transform.localPosition;

    }


    
    private void OnEnable()
    {
        GameData.eOnChangeCamOnOff += OnChangedCamValueNew;
        // Called once with the current flag so that the view matches any change made while the
        // object was disabled.
        OnChangedCamValueNew(GameData.IsCamOn);

        _isSending = false;
    }

    private void OnDisable()
    {
        GameData.eOnChangeCamOnOff -= OnChangedCamValueNew;
    }

    private void OnChangedCamValueNew(bool value)
    {
        if (value)
        {
            _spriteCamOff.SetActive(false);
            _spriteProfile.color = Color.white;

            _btnCamOn.RefreshViewCamStatus(true);
            _btnCamOff.RefreshViewCamStatus(false);
        }
        else
        {
            _spriteCamOff.SetActive(true);
            _spriteProfile.color = Color.gray;

            _btnCamOn.RefreshViewCamStatus(false);
            _btnCamOff.RefreshViewCamStatus(true);

            // With the camera off, the profile picture is shown instead, with its scale and
            // rotation reset and its size fixed at 108 by 108.
            if (DataManager.instance.mMyInfo.SpriteProfile != null)
            {
                _spriteProfile.texture = DataManager.instance.mMyInfo.SpriteProfile;
                _spriteProfile.transform.localScale = Vector3.one;
                _spriteProfile.transform.localRotation = Quaternion.identity;
                _spriteProfile.GetComponent<RectTransform>().sizeDelta = (new Vector2(108f, 108f));
            }
        }
    }

    /// <summary>
    /// Both handlers mirror each other. If the flag already matches this button and value is true,
    /// the menu closes with nothing to send and false is returned. Otherwise, when value is false,
    /// the flag is set to this button's state; in either case a send is armed and true is returned.
    /// </summary>
    private bool OnPressedBtnCammOn(bool value)
    {
        if (GameData.IsCamOn)
        {
            if (value)
            {
                _isSending = false;
                ResetPositionNew();

                return false;
            }
        }
        else
        {
            if (!value)
            {
                GameData.SetCamOnnOff(true);
            }
        }
        _isSending = true;
        ResetPositionNew();

        return true;
    }

    private bool OnPressedBtnCammOff(bool value)
    {
        if ((GameData.IsCamOn == false))
        {
            if (value)
            {
                _isSending = false;
                ResetPositionNew();
                return false;
            }
        }
        else
        {
            if (!value)
            {
                GameData.SetCamOnnOff(false);
            }
        }
        _isSending = true;
        ResetPositionNew();


        return true;
    }



    private void ResetPositionNew()
    {
        // The delayed call carries this object's instance id, so while it is still pending,
        // further close requests return here instead of queuing another slide-back.
        if (DOTween.IsTweening(this.gameObject.GetInstanceID(), false))
        {
            return;
        }

        DOVirtual.DelayedCall(0.15f, () =>
        {
            _btnCamOn.transform.DOLocalMoveX(_originPosCamOn.x, _moveTime);
            // Only the vertical move's completion runs the wrap-up; both moves use _moveTime, so
            // they finish together.
            _btnCamOff.transform.DOLocalMoveY(_originPosCamOff.y, _moveTime).OnComplete(() =>
            {
                OnCompletResetNew();
            });

        }).SetId(this.gameObject.GetInstanceID());

    }

    private void OnCompletResetNew()
    {
        if (!_btnCamOn.IsPressed && !_btnCamOff.IsPressed)
        {
            _spriteProfile.color = Color.white;
        }


        if (_isSending)
        {
            // Passes true when the camera is now off; the flag was already switched by the press
            // handler before the tween started.
            int[] camInfos = DataManager.instance.RenewCameraOffInfo(!GameData.IsCamOn);
            ServerManager.instance.SET_CAMERA_INFO_REQ(camInfos);
        }

        _btnClose.gameObject.SetActive(false);
        _btnCamOn.gameObject.SetActive(false);
        _btnCamOff.gameObject.SetActive(false);

        
        _spriteProfile.color = (!GameData.IsCamOn) ? Color.gray : Color.white;

    }

    private void OnPressedBtnSelfNew()
    {
        // The menu is never opened in the tournament scene.
        if(GameData.CurrentScene == TypeScene.Tournament)
        {
            return;
        }


        _spriteProfile.color = Color.gray;

        _btnClose.gameObject.SetActive(true);
        _btnCamOn.gameObject.SetActive(true);
        _btnCamOff.gameObject.SetActive(true);

        _btnCamOn.transform.DOLocalMoveX(_targetDIstance, _moveTime);
        _btnCamOff.transform.DOLocalMoveY(_targetDIstance, _moveTime);

    }

    private void OnPressedBtnClose()
    {
        _isSending = false;
        ResetPositionNew();
    }

    
}
