// Part of the Facebook sign-in stand-in: the local test identity, read from environment settings.
using System;
using System.Collections.Generic;

internal static class StandInIdentity
{
    // FB_STANDIN_ID / FB_STANDIN_NAME: the signed-in user; FB_STANDIN_PICTURE_URL: the /me picture URL (by default a link shaped like the real one, with nothing behind it);
    // FB_STANDIN_RECIPIENTS: comma-separated ids an app request reports as sent to (none by default);
    // FB_STANDIN_DECLINE=1: the user cancels the sign-in.
    public static string Id { get { return Setting("FB_STANDIN_ID", "100000000000001"); } }
    public static string Name { get { return Setting("FB_STANDIN_NAME", "Test Player"); } }
    public static bool Declines { get { return Setting("FB_STANDIN_DECLINE", "0") == "1"; } }
    public static string PictureUrl { get { return Setting("FB_STANDIN_PICTURE_URL", "file:///none/picture?asid=1&height=240&width=240&ext=1700000000&hash=x"); } }

    public static List<string> Recipients
    {
        get
        {
            var ids = new List<string>();
            foreach (string id in Setting("FB_STANDIN_RECIPIENTS", string.Empty).Split(','))
                if (id.Trim().Length > 0) ids.Add(id.Trim());
            return ids;
        }
    }

    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }
}
