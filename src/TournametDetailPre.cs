/*
 * Detail popup that requests tournament details each time it is enabled and shows a load indicator
 * over viewRoot meanwhile. It fills its view from DataMap when the TOURNAMENT_DETAIL response
 * arrives, and a failed load hides the window.
 */
using UnityEngine;

public class TournametDetailPre : UiWindow, IReceive
{
    private LoadIndicator _loader;
    [SerializeField]
    private ViewTournametDetail _view;

    private void Awake()
    {
        _loader = new LoadIndicator();
    }

    private void OnEnable()
    {
        _loader.LoadStart(OnLoadFaild, new GameObject[] { transform.Find("viewRoot").gameObject });
        // The handler is registered before the request is sent, so the response is routed to
        // OnReceive.
        ServerManager.instance._eReceiveResData += OnReceive;
        ServerManager.instance.TOURNAMENT_DETAIL_REQ();
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }

    private void OnLoadFaild()
    {
        Hide();
    }

    public void OnReceive(TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.TOURNAMENT_DETAIL))
        {
            _view.RefreshViewAll(Singleton<DataMap>.Instance.TournamentDetail);
            _loader.LoadCompleted();
        }
    }
}
