using System;
using UnityEngine;

/// <summary>
/// Sign-in on the intro screen: first run, or the stored site signed in again automatically.
/// </summary>
public class Login
{
    public TypeLogin CheckLoginStatus()
    {
        return PlayerPrefs.HasKey("SITE_CODE_LAST") ? TypeLogin.AUTO : TypeLogin.FIRST;
    }

    /// <summary>
    /// onComplete runs on the account server's successful reply. A Facebook sign-in first signs in
    /// to Facebook, which fills the account id, name, picture and access token.
    /// </summary>
    public void DoLogin(TypeLogin loginType, Action onComplete)
    {
        switch (loginType)
        {
            case TypeLogin.GUEST:
                ServerManager.instance.GUEST_LOGIN_REQ(onComplete);
                break;
            case TypeLogin.FB:
                Singleton<FacebookManager>.Instance.OnPressedBtnFaceboook(() =>
                {
                    ServerManager.instance.FB_LOGIN_REQ(false, onComplete);
                });
                break;
            case TypeLogin.AUTO:
                ServerManager.instance.AUTO_LOGIN_REQ(onComplete);
                break;
        }
    }
}
