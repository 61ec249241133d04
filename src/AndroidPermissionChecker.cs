using System;
using UnityEngine;

/// <summary>
/// Asks the permission plugin for the camera that video chat needs. PermissionStatus turns true
/// once it is granted; a refusal ends the game behind the CAM_GRANT_NOT alert.
/// </summary>
public class AndroidPermissionChecker : MonoBehaviour
{
    const string PERMISSION_CAMERA = "android.permission.CAMERA";

    public bool PermissionStatus { get; private set; }

    public void CheckPermissions()
    {
        if (AndroidPermission.IsGranted(PERMISSION_CAMERA))
        {
            PermissionStatus = true;
            return;
        }

        AndroidPermission.Request(PERMISSION_CAMERA, OnResult);
    }

    private void OnResult(object sender, ResultEventArgs result)
    {
        if (result.Granted)
        {
            PermissionStatus = true;
        }
        else
        {
            UiAlert.ShowUiAlert<UiWindow>(TypeSysAlert.CAM_GRANT_NOT.ToString(), () =>
            {
                Application.Quit();
            });
        }
    }
}
