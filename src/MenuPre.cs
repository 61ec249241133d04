/*
 * An in-game pause menu whose three buttons are wired in Awake. Resume hides the menu. Option
 * opens the option list popup and then hides the menu. Lobby either leaves the table at once or
 * asks for confirmation, depending on the game state.
 */
using UnityEngine;

public class MenuPre : UiWindow
{
    [SerializeField]
    private UiButton 	        _btnResume 		            = null;
    [SerializeField]
    private UiButton 	        _btnOption 		            = null;
    [SerializeField]
    private UiButton 	        _btnLobby 		            = null;

    void Awake()
    {
        _btnResume.AddListener 		            = OnPressedBtnResume;
        _btnOption.AddListener 		            = OnPressedBtnOption;
        _btnLobby.AddListener 		            = OnPressedBtnGotoLobby;
    }

    //--------------------------------------------------------------------------------
    // On called from btn click events
    //--------------------------------------------------------------------------------
    private void OnPressedBtnResume()
    {
        gameObject.transform.GetComponent<UiWindow>().Hide();
    }

    private void OnPressedBtnOption()
    { 
        Ui.ShowUi<UiWindow>(TypeUiPop.MENU_OPTION_LIST, null, null);
        Hide();
    }

    private void OnPressedBtnGotoLobby()
    {
        Debug.Log("@@@@@@@@  OnPressedBtnGotoLobby ");
        // The exit request goes straight to the server only in READY or GAMEOVER, and the lobby
        // scene loads in its callback. In any other state the table exit popup asks the user
        // first.
        if (DataManager.instance.mMyGameInfo.game_state == (byte)GameState.READY || DataManager.instance.mMyGameInfo.game_state == (byte)GameState.GAMEOVER)
        {
            ServerManager.instance.EXIT_GAME_REQ(() =>
            {
                SceneLoader.Instance.LoadScene(TypeScene.Lobby, null);
            });
        }
        else
        {
            Ui.ShowUi<UiWindow>(TypeUiPop.TABLE_EXIT, null, null);
        }
    }
}
