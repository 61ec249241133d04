/*
 * Reacts to tournament notifications. CHECK_TOURNAMENT opens a one-to-one face-off video window
 * when exactly two players still hold chips. PLAYER_EXIT_NOTI shows the win result when one active
 * player remains and the local seat's player_state is 3.
 */
using CYDARIA.Packet;
using UnityEngine;

public class TournamentChecker : MonoBehaviour
{
    const int FACE_OFF_LIMIT = 2;
    
    public void CHECK_TOURNAMENT()
    {
        if (GameData.CurrentScene == TypeScene.Game)
            return;

        if (GameData.CurrentScene == TypeScene.Tournament)
            GameData.IsStartTournament = true;

        int fa_camIsActive = Ui.IsActive<UiWindow>(TypeUiPop.CAM_MANAGE);

        if (DataManager.instance.GetActivePlayerCountFromChips() == FACE_OFF_LIMIT)
        {
            // If the window is already open for a face-off, nothing is sent again; an open window
            // without that flag is closed first so it can be reopened for the new opponent.
            if (fa_camIsActive == (int)ActiveState.OPEN
                && GameData.IsFaceOff)
            {
                return;
            }
            else 
            {
                if (fa_camIsActive == (int)ActiveState.OPEN)
                    Ui.HideUi<UiWindow>(TypeUiPop.CAM_MANAGE);

                SendFaceoffRequest();
            }
        }
    }

    void SendFaceoffRequest()
    {
        ulong bb_chip = DataManager.instance.mMyGameInfo.bb_chip;

        // The local player must cover the big blind before any opponent is chosen.
        if (DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].table_chip < bb_chip)
            return;

        for (int i = 0; i < DataManager.instance.mMyGameInfo.players.Length; ++i)
        {
            PLAYER_INFO item = DataManager.instance.mMyGameInfo.players[i];

            if (item.table_chip < bb_chip)
                continue;

            // The first other seat holding at least the big blind becomes the video chat target,
            // and the loop stops there.
            if (item.seat_no != DataManager.instance.mMySeatNo)
            {
                GameData.IsFaceOff = true;
                GameData.IsRtcOnFromMe = true;

                DataManager.instance.mVideoChatTarget = item;
                GameData.CurrentSelectedOtherUserUid = item.uid;
                Ui.ShowUi<UiWindow>(TypeUiPop.CAM_MANAGE, null, null);
                break;
            }
        }
    }

    /// <summary>
    /// PLAYER_EXIT_NOTI
    /// </summary>
    public void PLAYER_EXIT_NOTI()
    {
        int activePlayerCount = DataManager.instance.GetActivePlayerCount();

        if (activePlayerCount == 1 && DataManager.instance.mMyGameInfo.players[DataManager.instance.mMySeatNo].player_state == 3)
        {
            // The WIN value is passed as its integer text, which becomes the result window's
            // message.
            Ui.ShowUi<UiWindow>(TypeUiPop.TOURNAMENT_RESULT, ((int)TypeTournamentResult.WIN).ToString(), null);
        }
    }

    /// <summary>
    /// SHOWDOWN_NOTI
    /// </summary>
    public void SHOWDOWN_NOTI()
    {
        
    }
}
