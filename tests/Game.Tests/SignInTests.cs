/*
 * Checks the Intro screen's startup jobs, each on a fresh ProgramRun whose private data directory
 * makes it a first run. The tests drive the client through ProgramRun's clicks and screen queries
 * and then check both what the client shows and what the in-process server holds for the signed-in
 * user. Several tests start the program more than once in one run, or build the run without
 * starting so that the server or stored preferences can be changed before the client loads.
 */
using System.Reflection;
using CYDARIA.Packet;
using UnityEngine;
using UnityHost;
using Xunit;
using static ProgramRun;

/// <summary>The Intro jobs, each from the program's start: privacy policy, camera permission, sign-in.</summary>
[Collection("program")]
public class SignInTests
{
    [Fact]
    public void PrivacyPolicyOnFirstRun_OkHidesIt_CancelQuits()
    {
        // The constructor starts the Intro at once, and the new data directory means no policy
        // answer is stored yet.
        using (var run = new ProgramRun())
        {
            Assert.True(run.Until(() => Active("PrivacyPolicy")));
            Click("PrivacyPolicy/_btnOk");
            Assert.False(Active("PrivacyPolicy"));
            Assert.True(Active("Init/_btns/_btnGuest"));

            // Restarting restores the game's static fields and reloads the Intro, which brings the
            // policy up again so the Cancel path can be tested.
            run.Start();
            Assert.True(run.Until(() => Active("PrivacyPolicy")));
            Click("PrivacyPolicy/_btnCancle");
            Assert.True(Host.QuitRequested);
        }
    }

    [Fact]
    public void CameraPermissionAtStartUp_GrantedLetsSignInGoOn_RefusedAlertsAndQuits()
    {
        using (var run = new ProgramRun())
        {
            Assert.True(run.Until(() => Active("Init/_btns/_btnGuest")));
            Assert.True(Host.Find("AndroidPermissionChecker").GetComponent<AndroidPermissionChecker>().PermissionStatus);
        }
        // The variable is set only between the two runs, so the first run sees the permission
        // granted and the second sees it refused. The finally block clears it so that later tests
        // start with the grant.
        System.Environment.SetEnvironmentVariable("PERMISSION_STANDIN_DECLINE", "1");
        try
        {
            using (var run = new ProgramRun())
            {
                // The method group is passed as the wait condition, so the alert's state is polled
                // every frame.
                Assert.True(run.Until(UiAlert.IsActive), "refusal alert");
                AssertAlert(TypeSysAlert.CAM_GRANT_NOT.ToString());
                Assert.False(Active("Init/_btns/_btnGuest"));
                Click("UiAlert/pop_sys_alert(Root)/_btnConfirm");
                Assert.True(Host.QuitRequested);
            }
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("PERMISSION_STANDIN_DECLINE", null);
        }
    }

    [Fact]
    public void GuestSignsInToTheLobbyWithTheirChipsInTheHeader()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            Assert.Equal(TypeScene.Lobby, SceneLoader.Instance.CurrentSene());
            Assert.Equal(SITE_CODE.SITE_CODE_GUEST, (SITE_CODE)run.Me.SiteCode);
            Assert.True(run.Until(() => Shows("UiLobby/_textChip: " + MoneyFormatter.ToStringComma(run.Me.Chip, true))));
            // The condition never holds, so this only runs three more seconds of frames. Errors
            // that arrive late after the lobby loads then show up in Host.Exceptions.
            run.Until(() => false, 3);
            Assert.Empty(Host.Exceptions);
        }

        // A server that lists no tournament still lets the sign-in finish loading.
        using (var run = new ProgramRun(false))
        {
            ((System.Collections.IList)typeof(GameServer.Server).GetField("_tournaments", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(run.Server)).Clear();
            // The run is built without starting so the server's tournament list can be emptied
            // before the client first asks for it.
            run.Start();
            run.SignIn();
        }

        // A server that refuses the link: the failed connect throws nothing.
        using (var run = new ProgramRun(false))
        {
            // Only the game server stops here; the signaling server started by the constructor
            // keeps running.
            run.Server.Stop();
            run.Start();
            Assert.True(run.Until(() => Active("Init/_btns/_btnGuest") && Active("PrivacyPolicy")));
            Click("PrivacyPolicy/_btnOk");
            Click("Init/_btns/_btnGuest");
            // One second of frames gives the failed connect time to surface before exceptions are
            // checked.
            run.Until(() => false, 1);
            Assert.Empty(Host.Exceptions);
        }
    }

    [Fact]
    public void FacebookSignInWithTheStandInIdentityReachesTheLobby()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn("Init/_btns/_btnFacebook");
            Assert.Equal(SITE_CODE.SITE_CODE_FB, (SITE_CODE)run.Me.SiteCode);
            Assert.Equal(Facebook.Unity.AccessToken.CurrentAccessToken.UserId, run.Me.SignInId);
            // The sign-in id is also written to PlayerPrefs under SITE_FB, which is what a later
            // start can read back.
            Assert.Equal(run.Me.SignInId, PlayerPrefs.GetString("SITE_FB"));
        }
    }

    [Fact]
    public void AReturningGuestSignsInAutomaticallyAsTheSameUser()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            var first = run.Me;

            // The second start keeps the same data directory and preferences, so the stored guest
            // id leads to an automatic sign-in.
            run.Start();
            bool buttonsShown = false;
            // The flag is OR-ed on every polled frame, so the buttons showing for even one frame
            // makes the next assert fail.
            Assert.True(run.Until(() => { buttonsShown |= Active("Init/_btns"); return InLobby; }));
            Assert.False(buttonsShown);
            // Same checks object identity: the server resolved the new sign-in to the existing
            // User rather than creating another.
            Assert.Same(first, run.Me);
        }
    }

    [Fact]
    public void LoginStatusComesFromTheStoredSiteCode()
    {
        using (var run = new ProgramRun(false))
        {
            // Nothing set the data path because Start was not called, so it is set here before
            // Login reads stored state.
            Host.PersistentDataPath = run.Data;
            // With nothing stored the status is FIRST. Storing a last site code is enough to turn
            // it into AUTO.
            Assert.Equal(TypeLogin.FIRST, new Login().CheckLoginStatus());
            PlayerPrefs.SetInt("SITE_CODE_LAST", (int)SITE_CODE.SITE_CODE_FB);
            Assert.Equal(TypeLogin.AUTO, new Login().CheckLoginStatus());
        }
    }

    [Fact]
    public void AFailedSignInStartsOverWithANewStoredGuestId()
    {
        using (var run = new ProgramRun())
        {
            run.SignIn();
            string old = PlayerPrefs.GetString("SITE_GUEST");
            // Called directly after a good sign-in to go through the reset path, which must store
            // a fresh guest id and make it the current auth id.
            DataManager.instance.InitAccount();
            Assert.NotEqual(old, PlayerPrefs.GetString("SITE_GUEST"));
            Assert.Equal(DataManager.instance.mAuthId, PlayerPrefs.GetString("SITE_GUEST"));
            Assert.Equal((int)SITE_CODE.SITE_CODE_GUEST, PlayerPrefs.GetInt("SITE_CODE_LAST"));
        }
    }
}
