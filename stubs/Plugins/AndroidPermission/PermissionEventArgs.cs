// Stand-in for the Android permission plugin's event arguments and entry point: every permission asked for is granted.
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
    public static bool IsGranted(string permission) { return true; }

    public static void Request(string permission, EventHandler<ResultEventArgs> onResult)
    {
        if (onResult != null) onResult(null, new ResultEventArgs(permission, true));
    }
}
