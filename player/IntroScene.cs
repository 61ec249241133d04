// The start: the Intro scene (sign-in), with the services that live on from it.
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class IntroScene
    {
        public static void Build(Settings settings)
        {
            // EventManager is the first object in the scene.
            Go("EventManager", null, true, typeof(EventManager));
            // The data, item, gift, friend, rank, mission, maintenance, date and tournament
            // components all share one DataManager object.
            var data = Go("DataManager", null, true, typeof(DataManager), typeof(ItemManager), typeof(GiftManager), typeof(FriendManager),
                typeof(RankManager), typeof(MissionManager), typeof(Maintenance), typeof(DateChecker), typeof(Tournament));
            data.GetComponent<DataManager>().mServerIP = settings.Server;
            Go("ServerManager", null, true, typeof(ServerManager));
            Go("Network", null, true, typeof(Network));
            Go("Common", null, true, typeof(Common));
            Go("ConnectionChecker", null, true, typeof(ConnectionChecker), typeof(InternetReachabilityVerifier));
            // The loader's AI_MODE comes from settings.
            Go("SceneLoader", null, true, typeof(SceneLoader)).GetComponent<SceneLoader>().AI_MODE = settings.AiMode;
            Shared.Ui();
            Shared.Alert();

            var init = Add<Init>("Init");
            var btns = Child<Transform>(init, "_btns");
            // The guest and sign-in buttons are placed under _btns.
            Button(init, "_btnGuest", "GUEST", btns);
            Button(init, "_btnFacebook", "FACEBOOK", btns);
            var loadings = Child<Transform>(init, "_loadings", false);
            Add<Text>("Text", loadings).text = "LOADING";
            // The loading slider sits under _loadings, which is given false, and is assigned
            // directly to the Init field.
            init._sliderLoading = Add<Slider>("_sliderLoading", loadings);
            init._andPermissionChecker = Add<AndroidPermissionChecker>("AndroidPermissionChecker");

            // The privacy policy is added with null as its parent and false, and is stored as the
            // Init's _privacyPolicy.
            var policy = Add<PrivacyPolicy>("PrivacyPolicy", null, false);
            Set(init, "_privacyPolicy", policy);
            Add<Text>("Title", policy.transform).text = "PRIVACY POLICY";
            var content = Child<Transform>(policy, "_objContent");
            // A single PrivacyTemplate item holds the policy text under _objContent.
            var item = Add<PrivacyTemplate>("Item", content);
            Add<Text>("Text", item.transform).text = "We keep your sign-in id and game progress to run your account.";
            Button(policy, "_btnOk", "OK");
            Button(policy, "_btnCancle", "CANCEL");
        }
    }
}
