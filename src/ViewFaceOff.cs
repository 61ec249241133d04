/*
 * First-time face-off notice. OK stores a flag under the same key TournamentPre reads, so the
 * notice is skipped afterwards, and opens the detail window; Cancel only closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewFaceOff : UiWindow
{
    [SerializeField]
    private UiButton _btnOk;
    [SerializeField]
    private UiButton _btnCancle;

    private const string FACEOFF_ALERT_KEY = "firstTournament";

    private void Awake()
    {
        _btnOk.AddListener = OnPrerssedBtnOk;
        _btnCancle.AddListener = OnPressedBtnCancle;
    }

    private void OnPrerssedBtnOk()
    {
        PlayerPrefs.SetInt(FACEOFF_ALERT_KEY, 100);
        Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_DETAIL, null, null); 
        Hide();
    }

    private void OnPressedBtnCancle()
    {
        Hide();
    }
}
