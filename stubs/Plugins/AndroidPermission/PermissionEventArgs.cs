// Stand-in for the Android permission plugin's event arguments and entry point: every permission asked for is granted,
// or refused with the setting PERMISSION_STANDIN_DECLINE=1 (environment).
using System;

public class CheckEventArgs : EventArgs
{
    public CheckEventArgs(string permission) { Permission = permission; }
    public string Permission { get; private set; }
}

public class ResultEventArgs : EventArgs
{
    public ResultEventArgs(string permission, bool granted) { Permission = permission; Granted = granted; }
    public string Permission { get; private set; }
    public bool Granted { get; private set; }
}

public class ErrorEventArgs : EventArgs
{
    public ErrorEventArgs(string message) { Message = message; }
    public string Message { get; private set; }
}

public static class AndroidPermission
{
    static bool Declines { get { return Environment.GetEnvironmentVariable("PERMISSION_STANDIN_DECLINE") == "1"; } }

    public static bool IsGranted(string permission) { return !Declines; }

    public static void Request(string permission, EventHandler<ResultEventArgs> onResult)
    {
        if (onResult != null) onResult(null, new ResultEventArgs(permission, !Declines));
    }
}
