// Stand-in for the Facebook SDK (Facebook.Unity.FB): a local sign-in service for one test identity taken from settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        // The signed-in user (token, id), kept in the data folder until log-out as the real SDK keeps it across runs.
        static string SessionFile { get { return Path.Combine(UnityEngine.Application.persistentDataPath, "FacebookSession.txt"); } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            string[] kept = File.Exists(SessionFile) ? File.ReadAllLines(SessionFile) : null;
            AccessToken.CurrentAccessToken = kept == null ? null : new AccessToken(kept[0], kept[1]);
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>
        /// This method does nothing here. The Facebook SDK logs an app-activation event.
        /// </summary>
        public static void ActivateApp() { }

        /// <summary>
        /// The permissions argument is ignored here, and no sign-in dialog is shown. The callback
        /// runs before the method returns, with either a cancelled result or the test identity's
        /// token. The Facebook SDK asks the user and answers later.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string error = IsInitialized ? null : "FB.Init has not been called";
            string raw = null;
            if (error == null && StandInIdentity.Declines) raw = "{\"cancelled\":true}";
            else if (error == null)
            {
                AccessToken.CurrentAccessToken = new AccessToken("standin-token-" + StandInIdentity.Id, StandInIdentity.Id);
                File.WriteAllLines(SessionFile, new[] { AccessToken.CurrentAccessToken.TokenString, StandInIdentity.Id });
                raw = MiniJSON.Json.Serialize(new Dictionary<string, object> { { "access_token", AccessToken.CurrentAccessToken.TokenString }, { "user_id", StandInIdentity.Id } });
            }
            if (callback != null) callback(new StandInResult(raw, error));
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; File.Delete(SessionFile); }

        // Answers "/me..." with the signed-in identity: id, name and an empty picture URL.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            StandInResult result;
            // No Graph API request is made here. method and formData are ignored, and every query
            // starting with "/me" gets the same id, name and picture answer whatever fields it
            // asks for. Any other query gets an error result.
            if (!IsLoggedIn) result = new StandInResult(null, "not logged in");
            else if (!query.StartsWith("/me", StringComparison.Ordinal)) result = new StandInResult(null, "unsupported graph query: " + query);
            else result = new StandInResult(MiniJSON.Json.Serialize(new Dictionary<string, object> {
                { "id", StandInIdentity.Id },
                { "name", StandInIdentity.Name },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", StandInIdentity.PictureUrl } } } } } }), null);
            if (callback != null) callback(result);
        }

        // Answers with the recipient ids given in the settings (none by default).
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            // No request dialog is shown here. message, to, filters, excludeIds, maxRecipients,
            // data and title are all ignored, and the callback runs at once.
            StandInResult result = IsLoggedIn
                ? new StandInResult(MiniJSON.Json.Serialize(new Dictionary<string, object> { { "request", "standin-request" }, { "to", StandInIdentity.Recipients } }), null, StandInIdentity.Recipients)
                : new StandInResult(null, "not logged in");
            if (callback != null) callback(result);
        }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
    }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }
    public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }

    class StandInResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public StandInResult(string raw, string error, IEnumerable<string> to = null) { RawResult = raw; Error = error; To = to; }
        public string Error { get; private set; }
        public string RawResult { get; private set; }
        public IEnumerable<string> To { get; private set; }
    }

    public static class Utilities
    {
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
