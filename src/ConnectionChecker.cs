using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Watches the way to the server. A check waits for a verified internet connection and a live
/// lobby link, then reports the result once to the function set for it and to every listener.
/// A first connection that fails ends the game behind the CONNECTION_FAIL alert.
/// </summary>
public class ConnectionChecker : MonoBehaviour
{
    public static ConnectionChecker Instance { get; private set; }

    const float WAIT_TIME_FOR_CHECK = 10f;

    [SerializeField] InternetReachabilityVerifier _internetConnection;

    public InternetReachabilityVerifier InternetConnection
    {
        get { return _internetConnection; }
    }

    /// <summary>
    /// Set once the managers are initialised at start-up; lobby views wait for it before asking
    /// the server.
    /// </summary>
    public bool IsReadyToConnection { get; set; }

    public event Action<bool> _eOnCompleteConnection;

    Action<bool> _onCompleteFunction;
    bool _isChecking;
    // Network asks for a check from its socket threads too; the check itself runs in Update.
    volatile bool _isCheckRequested;

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        if (_isCheckRequested && !_isChecking)
        {
            _isCheckRequested = false;
            _isChecking = true;
            StartCoroutine(CheckConnection());
        }
    }

    public void SetCompleteFunction(Action<bool> onCompleteFunction)
    {
        _onCompleteFunction = onCompleteFunction;
    }

    public void DoConnectionCheck()
    {
        _isCheckRequested = true;
    }

    public void DoConnectionIsFailed()
    {
        UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.CONNECTION_FAIL.ToString(), () =>
        {
            Application.Quit();
        });
    }

    IEnumerator CheckConnection()
    {
        float waitTime = 0f;
        while (!IsConnected() && waitTime < WAIT_TIME_FOR_CHECK)
        {
            waitTime += Time.deltaTime;
            yield return null;
        }

        bool result = IsConnected();
        _isChecking = false;

        if (!result)
        {
            DoConnectionIsFailed();
        }

        Action<bool> onComplete = _onCompleteFunction;
        _onCompleteFunction = null;
        if (onComplete != null)
        {
            onComplete(result);
        }
        if (_eOnCompleteConnection != null)
        {
            _eOnCompleteConnection(result);
        }
    }

    bool IsConnected()
    {
        return _internetConnection.status == InternetReachabilityVerifier.Status.NetVerified
            && Network.instance.GetCurrentConnectionState(Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY) == ConnectionState.Connected;
    }
}
