/*
 * Drives a full client run against an in-process server through ProgramRun: it signs in, then has
 * the server drop a link, send DISCONNECT_NOTI codes, schedule maintenance or leave a request
 * unanswered, and checks connection state, alerts and screens. Each test owns its ProgramRun in a
 * using block, so the run is disposed even when an assert throws. The shared "program" collection
 * makes xUnit run these tests one at a time with the offline table tests, which drive the same
 * Host. Click, Active, InLobby and AssertAlert come in through the static import of ProgramRun.
 */
using System.Reflection;
using CYDARIA.Packet;
using GameServer;
using UnityEngine;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>What the links and the server make the client do: reconnects, error codes, disconnect, maintenance, alerts, timeouts.</summary>
[Collection("program")]
public class LinkTests
{
    /// <summary>
    /// Read afresh on every access, so each assert sees the lobby link's state at that moment.
    /// </summary>
    static ConnectionState Lobby => Network.instance.GetCurrentConnectionState(Network.CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);

    [Fact]
    public void WhenTheServerDropsTheLobbyLinkTheClientReconnects()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            bool? connected = null;
            // Stays null until the checker reports, so the wait below can tell "no answer yet"
            // from a failed reconnect.
            ConnectionChecker.Instance._eOnCompleteConnection += result => connected = result;
            Host.UseRealTime();
            // The link drops in the middle of a frame: the reconnected link starts its frames afresh.
            run.Me.Links[Link.Lobby].Stream.Write(System.BitConverter.GetBytes(4096), 0, 4);
            run.Me.Links[Link.Lobby].Stream.Write(new byte[2], 0, 2);
            // A condition that never holds just runs the program for one second, so the partial
            // frame reaches the client before the server drops it.
            run.Until(() => false, 1);
            run.Server.Drop(run.Me.Uid);
            // Up to 15 seconds for the checker to report; it must report success and leave the
            // lobby link connected with no alert.
            Assert.True(run.Until(() => connected != null, 15));
            Assert.True(connected);
            Assert.Equal(ConnectionState.Connected, Lobby);
            Assert.False(UiAlert.IsActive());
            // The opener shows one of two buttons by its state, so the test clicks whichever is
            // active; the mission list must then load over the new link without an alert.
            Click(Active("UiOpenerMission/_btnMissionNormal") ? "UiOpenerMission/_btnMissionNormal" : "UiOpenerMission/_btnMissionHightLight");
            Assert.True(run.Until(() => Active("Ui/_rootPop/DAILY_MISSION(Root)/bg_popup/dataRoot/_scrollviewParent/_viewMissionTemplet(Clone)") || UiAlert.IsActive(), 10));
            Assert.False(UiAlert.IsActive());
        }
    }

    [Fact]
    public void ErrorCode7ReturnsToTheLobby_1ShowsAuthFailAndQuits_OthersDoNothing()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            var header = Host.Find("UiLobby");
            run.Server.Send(run.Me.Uid, new DISCONNECT_NOTI { err = 7 });
            // header is the UiLobby found before the notice; Unity's == null turns true once that
            // object is destroyed, so together with InLobby this shows the lobby was rebuilt.
            Assert.True(run.Until(() => header == null && InLobby));

            run.Server.Send(run.Me.Uid, new DISCONNECT_NOTI { err = 2 });
            // Two seconds of running with code 2 must bring neither an alert nor a change to the
            // link.
            run.Until(() => false, 2);
            Assert.False(UiAlert.IsActive());
            Assert.Equal(ConnectionState.Connected, Lobby);

            run.Server.Send(run.Me.Uid, new DISCONNECT_NOTI { err = 1 });
            Assert.True(run.Until(UiAlert.IsActive));
            AssertAlert(TypeSysAlert.AUTH_FAIL.ToString());
            Click("UiAlert/pop_sys_alert(Root)/_btnConfirm");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void DisconnectNoticeClosesTheLinks()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            run.Server.Send(run.Me.Uid, new DISCONNECT_NOTI { err = 0 });
            Assert.True(run.Until(() => Lobby == ConnectionState.NotConnected));
            // Five more seconds show that, unlike a dropped link, a disconnect notice is not
            // followed by a reconnect; the account link is closed too.
            run.Until(() => false, 5);
            Assert.Equal(ConnectionState.NotConnected, Lobby);
            Assert.Equal(ConnectionState.NotConnected, Network.instance.GetCurrentConnectionState(Network.CONNECTION_TYPE.CONNECTION_TYPE_ACCOUNT));
        }
    }

    [Fact]
    public void MaintenanceDueWithinTenMinutesAtSignInShowsMaintenanceDoingInsteadOfTheLobby()
    {
        using (var run = new ProgramRun())
        {
            run.Server.AddMaintenance(5);
            Assert.True(run.Until(() => Active("Init/_btns/_btnGuest")));
            Click("Init/_btns/_btnGuest");
            Assert.True(run.Until(UiAlert.IsActive));
            AssertAlert(TypeSysAlert.MAINTENANCE_DOING.ToString());
            // Three seconds after the alert, the client still has not gone on to the lobby.
            run.Until(() => false, 3);
            Assert.False(InLobby);
        }
    }

    [Fact]
    public void AlertTextsComeFromDataDIc_CameraRefusalQuits()
    {
        using (var run = new ProgramRun())
        {
            Assert.True(run.Until(() => Active("Init/_btns/_btnGuest")));
            // The plugin reports a refusal the way it reports a grant.
            var checker = Host.Find("AndroidPermissionChecker").GetComponent<AndroidPermissionChecker>();
            // OnResult is private, so reflection calls it with a null sender and a refused CAMERA
            // result.
            typeof(AndroidPermissionChecker).GetMethod("OnResult", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(checker, new object[] { null, new ResultEventArgs("android.permission.CAMERA", false) });
            string key = TypeSysAlert.CAM_GRANT_NOT.ToString();
            AssertAlert(key);
            // The expected text is the DataDIc contents with each "####" turned into a literal
            // backslash-n, the form in which Host.Screen lists it.
            Assert.Contains("UiAlert/pop_sys_alert(Root)/_textContents: " + DataDIc.GetUiDescriptin(key).contents.Replace("####", "\\n"), Host.Screen());
            Click("UiAlert/pop_sys_alert(Root)/_btnConfirm");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void AWindowWhoseReplyDoesNotComeIn5SecondsShowsServerReqFaild()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            run.Server.Send(run.Me.Uid, new DISCONNECT_NOTI { err = 0 });
            Assert.True(run.Until(() => Lobby == ConnectionState.NotConnected));
            // With the links closed, the window still opens at once; within 10 seconds the
            // unanswered request raises SERVER_REQ_FAILD and the window is closed.
            Click(Active("UiOpenerMission/_btnMissionNormal") ? "UiOpenerMission/_btnMissionNormal" : "UiOpenerMission/_btnMissionHightLight");
            Assert.True(Active("Ui/_rootPop/DAILY_MISSION(Root)"));
            Assert.True(run.Until(UiAlert.IsActive, 10));
            AssertAlert(TypeSysAlert.SERVER_REQ_FAILD.ToString());
            Assert.False(Active("Ui/_rootPop/DAILY_MISSION(Root)"));
        }
    }
}
