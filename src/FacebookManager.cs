/*
 * Wraps the Facebook Unity SDK in a singleton that initializes the SDK on Start, logs the user in
 * with public_profile and email read permissions, then asks the Graph API for id, name and large
 * picture and copies them into DataManager.instance. A login runs OnPressedBtnFaceboook, then
 * FB.Init with InitFacebookCallback when the SDK is not ready, then CallFacebookLogin,
 * AuthCallback and OnCompletListenerProfile. That last step stores a value cut from the picture
 * URL in PlayerPrefs, starts a coroutine that downloads the picture, and runs the caller's
 * callback once. CheckRefreshProfile reads the stored value back, and RequestAppInviteToFriens
 * sends app requests once the SDK is ready.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Facebook.Unity;
using Facebook.MiniJSON;
using System;

public class FacebookManager : Singleton<FacebookManager>
{
    /// <summary>
    /// Holds the callback from OnPressedBtnFaceboook until a profile response succeeds; it is
    /// nulled after one call, so a later profile response does not run it again.
    /// </summary>
    System.Action _onCompletListenerLogin;
    string KEY_USER_PROFILE_EXPIRED = "KEY_USER_PROFILE_EXPIRED";
    string KEY_USER_PROFILE_URL_GRAPH = "KEY_USER_PROFILE_URL_GRAPH";

    protected FacebookManager() { }

    void Start()
    {
        this.InitFacebook();
    }

    /// <summary>
    /// Runs onComplete at once if the SDK is already initialized, otherwise inside the FB.Init
    /// callback; if initialization fails there, onComplete never runs.
    /// </summary>
    private void InitFacebook(System.Action onComplete = null)
    {
        if (FB.IsInitialized)
        {
            if (onComplete != null)
                onComplete();
        }
        else
        {
            FB.Init(
                () => {
                    if (FB.IsInitialized)
                    {
                        FB.ActivateApp();

                        if (onComplete != null)
                            onComplete();
                    }
                },
                null); 
        }
    }

    public void OnPressedBtnFaceboook(System.Action onCompletListenerLogin)
    {
        // Stored before any SDK call because it is only read later, asynchronously, in
        // OnCompletListenerProfile.
        _onCompletListenerLogin = onCompletListenerLogin;

        if (!FB.IsInitialized)
        {
            // OnHideUnity is passed as the hide handler so game time stops while the SDK shows its
            // UI.
            FB.Init(InitFacebookCallback, OnHideUnity);
        }
        else
        {
            this.CallFacebookLogin();
        }
    }

    void InitFacebookCallback()
    {
        if (FB.IsInitialized)
        {
            this.CallFacebookLogin();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void CallFacebookLogin()
    {
        FB.ActivateApp();
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            // The token is saved before the Graph request, so it is kept even if the profile
            // request fails.
            DataManager.instance.mAccessToken = AccessToken.CurrentAccessToken.TokenString;
            string query = "/me?fields=id,name,picture.type(large)";
            FB.API(query, HttpMethod.GET, OnCompletListenerProfile);
        }
        else
        {
            Debug.Log("User cancelled login");
        }
    }

    private void OnCompletListenerProfile(IGraphResult result)
    {
        if (result.Error == null)
        {
            Dictionary<string, object> profile = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

            // Follows the nested picture.data.url shape requested by the picture.type(large)
            // field; a missing key throws KeyNotFoundException.
            var dataDictionary = profile["picture"] as Dictionary<string, object>;
            var dicInfo = dataDictionary["data"] as Dictionary<string, object>;

            var userName = profile["name"] as string;
            var url = dicInfo["url"] as string;

            DataManager.instance.mAuthId = profile["id"] as string;
            DataManager.instance.mFaceUrl = url;
            DataManager.instance.mAuthName = userName;
            DataManager.instance.mMyInfo.UserName = userName;
            // Refresh Url 
            string prevUrl = PlayerPrefs.GetString(KEY_USER_PROFILE_URL_GRAPH);
            string newUrl  = "http://graph.facebook.com/" + DataManager.instance.mAuthId + "/picture?" + "width=240&height=240&type=square&redirect=true";

            // Writes newUrl only when nothing was stored under the key yet; an existing value is
            // left as is.
            if (prevUrl.Equals(string.Empty) || prevUrl.Equals(string.Empty))
            {
                PlayerPrefs.SetString(KEY_USER_PROFILE_URL_GRAPH, newUrl);
            }

            // Download First Data 
            StartCoroutine(this.DownloadTextrue(DataManager.instance.mFaceUrl));

            Debug.Log(" ############## get url  : " + newUrl + " \n url : " + url);
            var query = url.Split('/');
            // Takes the text between the fourth '=' and the next '&' of the URL's last path
            // segment: for "a=1&b=2&c=3&d=4&e=5", the '=' split gives index 4 "4&e", and the '&'
            // split keeps "4". Fewer than four '=' characters throws IndexOutOfRangeException.
            string strEncryptedData = query[query.Length - 1].Split('=')[4];
            string[] arrSplitBuffer = strEncryptedData.Split('&');

            // Save Expired Time 
            PlayerPrefs.SetString(KEY_USER_PROFILE_EXPIRED, arrSplitBuffer[0]);

            if (profile.ContainsKey("email"))
            {
                DataManager.instance.mAuthEmail = profile["email"] as string;
            }

            if (_onCompletListenerLogin != null)
            {
                _onCompletListenerLogin();
                _onCompletListenerLogin = null;
            }
        }
        else
        {
            Debug.LogError(result.Error);
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }


    public void RequestAppInviteToFriens(System.Action<IEnumerable<string> > onCompletSendRequest)
    {
        InitFacebook(delegate () {
            string title = "Come on!!!!";
            List<object> filters = new List<object> { "app_non_users" };
            // The app_non_users filter limits the request dialog to friends who do not use the
            // app; result.To is passed to the caller as the recipient list.
            FB.AppRequest(title, null, filters, null, null, null, null, delegate (IAppRequestResult result) {
                if (onCompletSendRequest != null)
                    onCompletSendRequest( result.To );
            });
        });
    }

    /// <summary>
    /// Returns true when nothing is stored, or when the stored value is at most 50000 above the
    /// current TotalSeconds value. Example: stored 1000 and current 900 gives 100, so true; stored
    /// 60000 and current 5000 gives 55000, so false. A non-numeric stored value makes long.Parse
    /// throw.
    /// </summary>
    public bool CheckRefreshProfile()
    {
        long prevExpire = 0L;
        long currEpochTime = Utilities.TotalSeconds(System.DateTime.UtcNow);
        string strPrevExpire = PlayerPrefs.GetString(KEY_USER_PROFILE_EXPIRED);
        if (strPrevExpire == null || strPrevExpire.Equals(string.Empty))
        {
            prevExpire = 0;
        }
        else {
            prevExpire = long.Parse( strPrevExpire );
        }

        bool result = false;
        if (prevExpire == 0)
        {
            result = true;
        }
        else {
            result = prevExpire - currEpochTime > 50000 ? false : true;
        }

        return result;
    }

    /// <summary>
    /// With the default index -1, the downloaded texture goes to the player's own info; any other
    /// index only downloads and disposes.
    /// </summary>
    IEnumerator DownloadTextrue(string url, int index = -1)
    {
        WWW www = new WWW(url);
        yield return www;

        if (index == -1)
        {
            DataManager.instance.mMyInfo.SpriteProfile = www.texture;
        }

        www.Dispose();
    }
}
