// Stand-in for Stan's Assets' Facebook wrapper (SPFacebook, FB_Result, SPFacebookAnalytics, SA_StatusBar), over the Facebook.Unity stand-in.
using System;
using Facebook.Unity;

public class SPFacebook : SA.Common.Pattern.Singleton<SPFacebook>
{
    public static event Action OnInitCompleteAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_Result> OnUserDataRequestCompleteAction;

    public SP_FB_API FB { get { return new SP_FB_API(); } }

    public bool IsLoggedIn { get { return Facebook.Unity.FB.IsLoggedIn; } }

    public void Init()
    {
        Facebook.Unity.FB.Init(() => { if (OnInitCompleteAction != null) OnInitCompleteAction(); });
    }

    public void Login()
    {
        Facebook.Unity.FB.LogInWithReadPermissions(null, r => { if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FB_Result(r.RawResult, r.Error)); });
    }

    public void Logout() { Facebook.Unity.FB.LogOut(); }

    public void LoadUserData()
    {
        Facebook.Unity.FB.API("/me", HttpMethod.GET, r => { if (OnUserDataRequestCompleteAction != null) OnUserDataRequestCompleteAction(new FB_Result(r.RawResult, r.Error)); });
    }
}

public class SP_FB_API
{
    public string UserId { get { return AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : string.Empty; } }
}

public class FB_Result
{
    public FB_Result(string rawData, string error) { RawData = rawData; Error = error; }
    public string RawData { get; private set; }
    public string Error { get; private set; }
}

public static class SPFacebookAnalytics
{
    public static void ActivateApp() { Facebook.Unity.FB.ActivateApp(); }
}

public static class SA_StatusBar
{
    public static string text { get; set; }
}
