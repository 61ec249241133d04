/*
 * Lobby list of tournaments with one ViewTournament per DataMap tournament entry, cloned from a
 * template. The list is refreshed on Start and again whenever a TOURNAMENT_LIST response arrives.
 * Pressing an entry records its index and opens the face-off alert until it has been accepted
 * once, and the detail window after that.
 */
using TaldaLor.Protocol;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentPre : MonoBehaviour, IReceive
{
    [SerializeField]
    private ViewTournament _templet;
    [SerializeField]
    private Transform _parentOfTournament;

    private const string FACEOFF_ALERT_KEY = "firstTournament";    //페이스오프에 대한 팝업 노출 여부를 결정하는 키.

    private List<ViewTournament> _viewTournamentList = new List<ViewTournament>();

    private bool _isRefresh;

    private void Awake()
    {
        
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the object is enabled; OnDisable removes the same
        // handler.
        ServerManager.instance._eReceiveResData += OnReceive;
    }

    private void OnDisable()
    {
        ServerManager.instance._eReceiveResData -= OnReceive;
    }

    void Start()
    {
        InitWithRefresh();
    }

    private void InitWithRefresh()
    {
        for (int i = 0; i < Singleton<DataMap>.Instance.Tournaments.tournamentsList.Count; i++)
        {
            // Views are created only when the list outgrows the existing ones, so refreshes reuse
            // earlier clones and each listener is registered once.
            if (i >= _viewTournamentList.Count)
            {
                _viewTournamentList.Add(CopyObject());
                _viewTournamentList[i].AddListener(OnPressedBtnTournament);
            }
            _viewTournamentList[i].gameObject.SetActive(true);
            _viewTournamentList[i].RefreshViewAll(Singleton<DataMap>.Instance.Tournaments.tournamentsList[i]);
        }
        // The template stays hidden; only the clones are shown.
        _templet.gameObject.SetActive(false);
    }

    private ViewTournament CopyObject()
    {
        // The clone is reparented and reset so it sits at unit scale at the origin of the list
        // container.
        Transform copy = Instantiate(_templet.gameObject.transform).transform;
        copy.SetParent(_parentOfTournament);
        copy.localScale = Vector3.one;
        copy.localPosition = Vector3.zero;
        return copy.GetComponent<ViewTournament>();
    }

    private void OnPressedBtnTournament(int selectedIndex)
    {
        GameData.CurrentSelectedTournament = selectedIndex;
        int key = PlayerPrefs.GetInt(FACEOFF_ALERT_KEY);

        // The key stays 0 until the face-off alert's OK button stores 100, after which the detail
        // window opens directly.
        if (key <= 0)
            Ui.ShowUi<UiWindow>(TypeUiPop.FACEOFF_ALERT, null, null);
        else
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_DETAIL, null, null);
        
    }

    public void OnReceive( TypeProtocol receiveType)
    {
        if (receiveType.Equals(TypeProtocol.TOURNAMENT_LIST))
        {
            InitWithRefresh();
            _isRefresh = true;
        }
    }
}
