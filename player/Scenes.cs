// The start: the scenes and prefabs the host registers, with the settings a scene file would hold.
using UnityHost;

namespace Player
{
    /// <summary>What a run is given: the account server address (into DataManager.mServerIP) and the PlayerPrefs folder.</summary>
    public class Settings
    {
        public string Server = "127.0.0.1:7000";
        public string Signaling = "127.0.0.1:7001";
        public string Data = "player-data";
        public bool AiMode;
    }

    public static class Scenes
    {
        public static void Register(Settings settings)
        {
            Host.PersistentDataPath = System.IO.Path.GetFullPath(settings.Data);
            Host.RegisterScene(TypeScene.Intro.ToString(), () => IntroScene.Build(settings));
            Host.RegisterScene(TypeScene.Lobby.ToString(), LobbyScene.Build);
            Host.RegisterScene(TypeScene.Game.ToString(), () => GameScene.Build(settings));
            Windows.Register();
        }
    }
}
