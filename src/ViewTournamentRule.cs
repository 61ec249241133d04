/*
 * Shows a tournament's rules window from the detail held by DataMap at the moment the window is
 * enabled. Round 1 rules are always shown, round 2 rules only when the tournament has at least two
 * rounds, and a face-off panel follows a toggle.
 */
using UnityEngine.UI;
using UnityEngine;
using TaldaLor.Protocol;

public class ViewTournamentRule : MonoBehaviour {

    [Header("prize object")]
    [SerializeField] private GameObject _objPrizeFirst;
    [SerializeField] private ViewRoundRule _viewRoundRuleFirst;
    [SerializeField] private GameObject _objPrizeSecond;
    [SerializeField] private ViewRoundRule _viewRoundRuleSecond;

    [Header("face off")]
    [SerializeField] private Toggle _toggleFaceOff;
    [SerializeField] private GameObject _objFaceoff;

    [Header("etc")]
    [SerializeField] private UiButton _btnBack;
    [SerializeField] private UiButton _btnClose;

    private TOURNAMENT_DETAIL _detailInfor;

    #region lifecycle
    private void Awake()
    {
        _btnBack.AddListener = OnPressedBtnBack;
        // Back and close share one handler.
        _btnClose.AddListener = OnPressedBtnBack;

        _toggleFaceOff.onValueChanged.AddListener(OnValueChagned);
    }

    private void OnEnable()
    {
        _objFaceoff.SetActive(false);
        // The detail is read on each enable, so reopening the window picks up a newer
        // TournamentDetail.
        _detailInfor = Singleton<DataMap>.Instance.TournamentDetail;

        //Init prize 1round/2round
        InitWithPrizeOnOff();
    }
    #endregion lifecycle

    #region making UI
    private void InitWithPrizeOnOff()
    {
        _objPrizeFirst.SetActive(true);
        // Round 2 is hidden first so that a one-round tournament does not keep a round-2 view from
        // an earlier opening.
        _objPrizeSecond.SetActive(false);

        _viewRoundRuleFirst.RefreViewAll(
            _detailInfor.tournamentInfor.category_code, _detailInfor.tournamentInfor.max_players, _detailInfor.tournamentInfor.time_for_raised, _detailInfor.tournamentInfor.rounds[0]);

        //show round 2 only when it exists
        if (_detailInfor.tournamentInfor.round >= 2)
        {
            _objPrizeSecond.SetActive(true);
            _viewRoundRuleSecond.RefreViewAll(
            _detailInfor.tournamentInfor.category_code, _detailInfor.tournamentInfor.max_players, _detailInfor.tournamentInfor.time_for_raised, _detailInfor.tournamentInfor.rounds[1]);
        }
    }
    #endregion making UI

    #region listnerMethods

    #region on pressed button

    private void OnValueChagned(bool value)
    {
        _objFaceoff.SetActive(value);
    }

    private void OnPressedBtnBack()
    {
        // The face-off panel is closed before hiding, and OnEnable closes it again, so the window
        // opens without it.
        _objFaceoff.SetActive(false);
        transform.GetComponent<UiWindow>().Hide();
    }


    private void OnPressedBtnOnFaceOff()
    {
        _objFaceoff.SetActive(true);
    }
    #endregion on pressed button

    #endregion listnerMethods
}
