using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServer;
using Player;
using UnityEngine;
using UnityHost;
using Xunit;

// The engine is one per process: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

[CollectionDefinition("program")]
public class ProgramCollection { }

/// <summary>
/// One start of the program through player's builders, in fixed-step frames, against the stand-in server
/// in-process on a free loopback port. Each start is a fresh process as far as the game's statics go.
/// </summary>
sealed class ProgramRun : IDisposable
{
    // The game's flags and events as a new process has them (taken before any game code ran).
    static readonly List<(FieldInfo field, object value)> _statics = typeof(Init).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || typeof(Delegate).IsAssignableFrom(f.FieldType)))
        .Select(f => (f, f.GetValue(null))).ToList();

    public readonly Server Server = new Server { WatchSeconds = null };
    public readonly string Data = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));
    readonly int _signaling;

    public ProgramRun(bool start = true)
    {
        Server.Start("127.0.0.1", 0);
        _signaling = Server.StartSignaling("127.0.0.1", 0);
        if (start) Start();
    }

    public void Start()
    {
        Host.TearDown();
        foreach (var (field, value) in _statics) field.SetValue(null, value);
        Scenes.Register(new Settings { Server = "127.0.0.1:" + Server.Port, Signaling = "127.0.0.1:" + _signaling, Data = Data });
        Host.UseFixedStep(1f / 30);
        Host.LoadScene("Intro");
    }

    public bool Until(Func<bool> done, float seconds = 30) => Host.RunUntil(done, seconds);
    public static bool Active(string path) => Host.Find(path) is GameObject go && go.activeInHierarchy;
    public static bool Shows(string line) => Host.Screen().Contains(line);
    public static void Click(string path) => Assert.True(Host.Click(path), "nothing to click at " + path);
    public static bool InLobby => Active("UiLobby");
    public User Me => Server.FindUser(DataManager.instance.mAuthId);

    /// <summary>First run: accept the policy, press a sign-in button, wait for the Lobby.</summary>
    public void SignIn(string button = "Init/_btns/_btnGuest")
    {
        Assert.True(Until(() => Active(button) && Active("PrivacyPolicy")), "sign-in buttons");
        Click("PrivacyPolicy/_btnOk");
        Click(button);
        Assert.True(Until(() => InLobby), "lobby");
    }

    /// <summary>The n-th tournament card's detail (the face-off notice accepted on the first), loaded.</summary>
    public void OpenTournament(int card)
    {
        Click("TournamentPre/_parentOfTournament/_templet(Clone)" + (card > 1 ? "#" + card : "") + "/_btnConfirm");
        if (Active("Ui/_rootPop/FACEOFF_ALERT(Root)"))
            Click("Ui/_rootPop/FACEOFF_ALERT(Root)/_btnOk");
        Assert.True(Until(() => Shows("Ui/_rootPop/TOURNAMENT_DETAIL(Root)/viewRoot/_textTitle: " + DataMap.Instance.Tournaments.tournamentsList[card - 1].title)), "detail");
    }

    /// <summary>The system alert is up with the dictionary's texts for the key.</summary>
    public static void AssertAlert(string key)
    {
        var alert = DataDIc.GetUiDescriptin(key);
        Assert.True(Shows("UiAlert/pop_sys_alert(Root)/_textTitle: " + alert.title), key);
        Assert.Contains("UiAlert/pop_sys_alert(Root)/_btnConfirm/_textBtnTitle: " + alert.titleOfButtons, Host.Screen());
    }

    public void Dispose()
    {
        Host.TearDown();
        Server.Stop();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
