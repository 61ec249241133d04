/*
 * System alert window. ShowWithMessage looks up the message key in the UI description table and
 * fills the title, button label and body, turning each #### into a line break. Unknown keys show
 * the raw key with a fallback note. Both buttons fire the stored completion callback once and hide
 * the window. For the two maintenance keys, the body gets the formatted time left; when ten
 * minutes or fewer remain, the callback is set to leave and return to the intro scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ViewSystem : UiWindow
{
    [SerializeField] private Text _textTitle;
    [SerializeField] private Text _textContents;
    [SerializeField] private Text _textBtnTitle;

    [SerializeField] private UiButton _btnClose;

    [SerializeField] private UiButton _btnConfirm;

    string[] _alertMainternanceLIst =
    {
        "MAINTENANCE_LESS_TEN",
        "MAINTENANCE_DOING",
    };



    // Use this for initialization

    private void Awake()
    {
        _btnConfirm.AddListener = OnPressedBtnConfirm;
        _btnClose.AddListener = OnPressedBtnConfirm;
    }


    public override void ShowWithMessage(string msg)
    {
        base.Show();
        var alert = (DataDIc.GetUiDescriptin(msg));
        if (alert.contents != null)
        {
            SetWindow(alert.title, alert.titleOfButtons, alert.contents.Replace("####", "\n"));
        }
        else
        {
            SetWindow("MESSAGE", "OK", msg + "\n If you see this message, please send your screenshot to developer.");
        }
        CheckMainTernance(msg);
    }

    private void SetWindow(string title, string titleOfButtons, string contents)
    {
        _textTitle.text = title;
        _textBtnTitle.text = titleOfButtons;
        _textContents.text = contents;
    }

    private void CheckMainTernance(string alertMsg)
    {
        bool check = false;
        foreach (string check_alert in _alertMainternanceLIst)
        {
            if (check_alert.Equals(alertMsg))
            {
                check = true;
                break;
            }
        }
        if (!check)
        {
            return;
        }

        double timeLogOut = DataManager.instance.mServerMaintenance.GetLeftTimeToBegin().TotalMinutes;

        // Any {0} in the looked-up body receives the formatted time remaining before maintenance;
        // a body with no placeholder is left as it is.
        _textContents.text = string.Format(_textContents.text, DataManager.instance.mServerMaintenance.GetLeftTimeToString());

        if (timeLogOut <= 10)
        {
            _onCompleteCallback = CheckExitFromMainTernance;
        }

    }

    private void CheckExitFromMainTernance()
    {
        // Inside a game or tournament, the server is told to exit first, and the scene changes
        // only in that request's callback.
        if (GameData.CurrentScene == TypeScene.Game || GameData.CurrentScene == TypeScene.Tournament)
        {
            ServerManager.instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Intro);
            });
        }
        else
        {
            SceneLoader.Instance.LoadScene(TypeScene.Intro);
        }
    }

    private void OnPressedBtnConfirm()
    {


        if (null != _onCompleteCallback)
        {
            _onCompleteCallback();
            _onCompleteCallback = null;
        }

        Hide();
    }
}
