/*
 * Holds one system alert window in a static field. It is found under the first UiAlert to wake and
 * is kept across scene loads; later instances leave it as it is. ShowUiAlert ignores calls while
 * the alert is visible, whereas ShowUiAlertAuto hides it first so the new message shows.
 */
using UnityEngine;
using System;

public class UiAlert : MonoBehaviour
{
	static UiWindow _objSysAlert;

	private void Awake()
	{
	    if (_objSysAlert == null)
	    {
	        _objSysAlert = transform.Find("pop_sys_alert(Root)").GetComponent<UiWindow>();
	        // DontDestroyOnLoad only takes effect on a root GameObject, so the root holding the
	        // alert is kept, and the alert survives scene changes.
	        DontDestroyOnLoad (_objSysAlert.transform.root.gameObject);
        }
	}

	public static void ShowUiAlert<T>(string msg = null ,Action onComplete = null) where T : UiWindow
	{
		// Every member except Hide needs an Awake to have set _objSysAlert first.
		if (_objSysAlert.gameObject.activeInHierarchy)
		{
            return;
		}

	    if (onComplete != null) {
	        _objSysAlert._onCompleteCallback = onComplete;
	    }
	    if (msg == null) {
            _objSysAlert.Show();
        }
        else {
		    _objSysAlert.ShowWithMessage(msg);
        }
	}
	
	public static void ShowUiAlertAuto<T>(string msg = null ,Action onComplete = null) where T : UiWindow
	{
		if (IsActive ()) 
		{
			Hide ();
		}
		ShowUiAlert<UiWindow> (msg, onComplete);
	}

	public static bool IsActive()
	{
		return _objSysAlert.gameObject.activeInHierarchy;
	}

	public static void Hide()
	{
		if (_objSysAlert != null)
        {
            _objSysAlert.gameObject.SetActive(false);
        }
    }
}
