/*
 * Exit-confirmation dialog for a table. Each time it is enabled, it picks its warning text from
 * the current scene. Its confirm button asks the server to leave the game and loads the lobby only
 * inside that request's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableExitPre : UiWindow
{
}

public class ViewTableExit : MonoBehaviour
{
    #region private variables
    [SerializeField] private Text _textComment;

    [SerializeField] private UiButton _btnConfirm;

    private int _currentGameType;
    #endregion

    #region predefined string
    private string TEXT_EXIT_HOLDEM = "If you leave now,\n you will lose your current bet.";
    private string TEXT_EXIT_TOURNAMENT = "If you leave the tournament,\n you will lose your buy-in.";
    #endregion

    // Use this for initialization

    private void Awake()
    {
        _btnConfirm.AddListener = OnPressedBtnConfirm;
    }

    private void OnEnable()
    {
        RefreshViewAll();
    }

    private void RefreshViewAll()
    {
        // Every scene other than the regular game scene is treated as a tournament, so the buy-in
        // warning is shown there.
        _textComment.text = (GameData.CurrentScene != TypeScene.Game) ? TEXT_EXIT_TOURNAMENT : TEXT_EXIT_HOLDEM;
    }

    private void OnPressedBtnConfirm()
    {
        ServerManager.instance.EXIT_GAME_REQ(() =>
        {
            SceneLoader.Instance.LoadScene(TypeScene.Lobby);
        });
    }
}
