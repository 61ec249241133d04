/*
 * Result popup that forwards the received message to its view and then shows itself. The view is
 * fetched from the same object when it is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentResultPre : UiWindow
{
    [SerializeField]
    private ViewTournamentResult _view;

    public override void ShowWithMessage(string msg)
    {
        if (_view == null)
            _view = GetComponent<ViewTournamentResult>();

        Debug.Log("############# ShowWithMessage : " + msg);
        Debug.Log("############# ShowWithMessage : " + msg);
        Debug.Log("############# ShowWithMessage : " + msg);

        _view.RefreshVIewAll(msg);
        base.Show();
        Debug.Log(" is active : " + gameObject.activeInHierarchy);
    }
}
