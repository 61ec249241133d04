/*
 * Drives the start-up screen. It waits for a verified internet connection, initializes data,
 * server and manager singletons, and waits for Android permissions. Then it logs in either
 * automatically or through the guest and Facebook buttons. After login, CheckDataLoad waits for
 * ENTER_LOBBY_RES, loads login data, and waits for tournament images, which OnReceive starts
 * loading when TOURNAMENT_LIST arrives. Start and the data loader add amounts through
 * UpdatePrograss, and LoadPrograss eases the slider toward a tenth of that total. It ends by
 * showing a maintenance alert or loading the Lobby scene, removing OnReceive from the server event
 * in both cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using CYDARIA.Packet;
using UnityEngine;
using UnityEngine.UI;


public class Init : MonoBehaviour, IReceive
{
    [SerializeField]
    UiButton _btnGuest;
    [SerializeField]
    UiButton _btnFacebook;
    [SerializeField]
    PrivacyPolicy _privacyPolicy;

    Login _login;
    LoginLoadData _loginData;

    [Header("loading")]
    public Transform _btns;
    public Transform _loadings;
    public Slider _sliderLoading;
    private float _totalLoadAmount;

    bool _isEnteredLobby = false;

    public AndroidPermissionChecker _andPermissionChecker = null;
    private bool _isGrant;
    private bool _isCompletedCheck;

    Coroutine _corLoaData;
    bool _isCompletedLoadData = false;
    bool _isCompletedLoadImage = false;
    /// <summary>
    /// Static, so it outlives reloads of this component. It is cleared only near the end of
    /// CheckDataLoad, so later runs of Start skip InitWithServer and reset play results instead.
    /// </summary>
    static bool _isFirstStart = true;

    private void Awake()
    {
        _btnGuest.AddListener = OnPressedBtnGuest;
        _btnFacebook.AddListener = OnPressedBtnFacebook;

        _btns.gameObject.SetActive(false);

        _login = new Login();
        _loginData = new LoginLoadData();
        // Only returning players switch the loading panel on here. The login buttons stay hidden
        // until DoLogin chooses a path.
        if (_login.CheckLoginStatus() != TypeLogin.FIRST)
        {
            _loadings.gameObject.SetActive(true);
        }
    }

    IEnumerator Start()
    {
        DataDIc.Init();

        while (ConnectionChecker.Instance.InternetConnection.status != InternetReachabilityVerifier.Status.NetVerified)
        {
            yield return null;
        }

        UpdatePrograss(1f);

        // Copied at the top so the checks below use the value as it was when this run began, even
        // though CheckDataLoad later clears the static.
        bool isFirstStart = _isFirstStart ? true : false;
        if (!isFirstStart)
        {
            ServerManager.instance.PLAY_RES_RESET();
        }

        GameData.Init();              

        // GetInt yields 0 for a missing key, so the value is written as 1000 only when it is
        // absent or not positive.
        int isFirstPlay = PlayerPrefs.GetInt("TWENTY");
        if (isFirstPlay <= 0)
        {           
            PlayerPrefs.SetInt("TWENTY", 1000);
        }

        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (isFirstStart)
        {
            UnityEngine.Debug.Log("set server init");
            ServerManager.instance.InitWithServer();
        }

        DataManager.instance.InitWithVariables();

        Singleton<DataMap>.Instance.InitWithVariables();
        Singleton<SoundManager>.Instance.Init();
        Singleton<ChipManager>.Instance.Init();

        // Set only after every manager above has been initialized.
        ConnectionChecker.Instance.IsReadyToConnection = true;


        _andPermissionChecker.CheckPermissions();
        while (!_andPermissionChecker.PermissionStatus)
        {
            yield return null;
        }

        UpdatePrograss(3f);

        StartCoroutine(LoadPrograss());
        StartCoroutine(DoLogin());
    }

    private void CheckPermission(string grant)
    {
        _isCompletedCheck = true;

        if (grant.Equals("true"))
        {
            _isGrant = true;
        }
        else
        {
            string type = TypeSysAlert.CAM_GRANT_NOT.ToString();
            UiAlert.ShowUiAlert<UiWindow>(type, () => {
                Application.Quit();
            });
        }
    }

    IEnumerator LoadPrograss()
    {
        _totalLoadAmount = 0f;

        while (true)
        {
            // The target is a tenth of the total and is also the lerp factor. For example, a total
            // of 4 after Start gives target 0.4 and moves the slider 40% of the remaining way each
            // frame. At a total of 10 or more, the factor clamps to 1 and the slider jumps
            // straight to the target.
            float value = 0.1f * _totalLoadAmount;
            _sliderLoading.value = Mathf.Lerp(_sliderLoading.value, value, value);

            yield return null;
        }
    }

    public void UpdatePrograss(float value)
    {
        _totalLoadAmount += value;
    }

    IEnumerator DoLogin()
    {
        // Waits one frame before subscribing to server responses and choosing the login path.
        yield return null;
        ServerManager.instance._eReceiveResData += OnReceive;

        if (_login.CheckLoginStatus() == TypeLogin.FIRST)
        {
            _btns.localPosition = Vector3.zero;
            _btns.gameObject.SetActive(true);
            // The tween is tagged with this GameObject's instance ID, so DOTween calls can address
            // it by that id.
            _btns.DOLocalMoveY(_btns.localPosition.y + 25f, 1f).SetId(gameObject.GetInstanceID());
            _privacyPolicy.gameObject.SetActive(true);
        }
        else
        {
            _login.DoLogin(TypeLogin.AUTO, OnCompletedLogin);
        }
    }

    private void OnPressedBtnGuest()
    {
        _login.DoLogin(TypeLogin.GUEST, OnCompletedLogin);
    }

    private void OnPressedBtnFacebook()
    {
        _login.DoLogin(TypeLogin.FB, OnCompletedLogin);
    }

    private void OnCompletedLogin()
    {
        // This guard keeps repeated login callbacks from starting a second load sequence. The
        // field is cleared when the sequence finishes.
        if (_corLoaData == null)
        {
            _corLoaData = StartCoroutine(CheckDataLoad());
        }
    }

    IEnumerator CheckDataLoad()
    {
        string prograss = string.Empty;

        // ENTER_LOBBY_RES, flagged by OnReceive, must arrive before data loading starts.
        while (!_isEnteredLobby)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        // UpdatePrograss is passed to the loader as its progress callback, so its amounts add to
        // the slider total.
        _loginData.DoDataLoad(() => { OnCompletedDataLoad(); }, UpdatePrograss);

        while (!_isCompletedLoadData)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.2f);

        // Image loading is started only by OnReceive on TOURNAMENT_LIST. Until those images report
        // completion, this loop keeps waiting.
        while (!_isCompletedLoadImage)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        _isFirstStart = false;

        // If maintenance starts ten minutes or less from now, entry to the lobby is blocked and an
        // alert is shown instead.
        if (DataManager.instance.mServerMaintenance.GetLeftTimeToBegin().TotalMinutes <= 10.0)
        {
            ServerManager.instance._eReceiveResData -= OnReceive;
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.MAINTENANCE_DOING.ToString(), null);
        }
        else
        {
            ServerManager.instance._eReceiveResData -= OnReceive;

            SceneLoader.Instance.LoadScene(TypeScene.Lobby, null);
        }

        _corLoaData = null;
    }

    private void OnCompletedDataLoad()
    {
        this._isCompletedLoadData = true;
    }

    private void OnCompletedImageLoad()
    {
        this._isCompletedLoadImage = true;
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType == TypeProtocol.ENTER_LOBBY_RES)
        {
            _isEnteredLobby = true;
        }
        else if (receiveType.Equals(TypeProtocol.TOURNAMENT_LIST))
        {
            DataManager.instance.mTournamentVo.Initialilze(() => { OnCompletedImageLoad(); });
        }
    } 
}
