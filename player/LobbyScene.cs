// The start: the Lobby scene (header, bonus, mission, rank and friend openers, time bonus, tournament cards).
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class LobbyScene
    {
        // Fields left out here get blank children named after them when the host wires the scene.
        public static void Build()
        {
            Shared.Ui();
            Shared.Alert();
            Add<UiLobby>("UiLobby");
            Add<UiOpenerDailyBonus>("UiOpenerDailyBonus");
            Add<UiOpenerFriend>("UiOpenerFriend");
            Add<UiOpenerMission>("UiOpenerMission");
            Add<UiOpenerRank>("UiOpenerRank");
            Go("ViewTimeBonusTimer", null, true, typeof(DateChecker), typeof(CanvasGroup), typeof(ViewTimeBonusTimer));

            var tournaments = Add<TournamentPre>("TournamentPre");
            var card = Child<ViewTournament>(tournaments, "_templet", true, typeof(CanvasGroup));
            Set(card, "_btnConfirmCanvas", Button(card, "_btnConfirm").gameObject.AddComponent<CanvasGroup>());
        }
    }
}
