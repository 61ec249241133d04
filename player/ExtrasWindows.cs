// The start: the table's extra windows (options, camera, emoticons, inviting friends) and the Game scene's camera, emoticon and strength parts, as their prefabs would hold them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Player.Make;

namespace Player
{
    static class ExtrasWindows
    {
        /// <summary>The options: a row each for camera, sound (with its slider) and vibration, each with its on/off button; close saves.</summary>
        public static void Options(GameObject w)
        {
            var pre = w.GetComponent<OptionPre>();
            Add<Text>("title", w.transform).text = "OPTIONS";
            Button(pre, "_btnClose", "X");
            var cam = Option<ViewOptionCam>(w, "cam", "CAMERA");
            cam._group = cam.GetComponent<CanvasGroup>();
            var sound = Option<ViewOptionSound>(w, "sound", "SOUND");
            sound._sliderSound = Add<Slider>("_sliderSound", sound.transform);
            Set(pre, "_sliderSound", sound._sliderSound);
            sound.spriteSliderHandle = Add<Image>("handle", sound._sliderSound.transform);
            Option<ViewOptionVib>(w, "vib", "VIBRATION");
        }

        /// <summary>A row: its label, the state (icon and ON/OFF text, faded when off) and the on/off button.</summary>
        static T Option<T>(GameObject w, string name, string label) where T : ViewOption
        {
            var o = Go(name, w.transform, true, typeof(CanvasGroup)).AddComponent<T>();
            o.iconName = name;
            Add<Text>("label", o.transform).text = label;
            o._groupSelf = Add<CanvasGroup>("state", o.transform);
            o._spriteIcon = Add<Image>("icon", o._groupSelf.transform);
            o._textOnOff = Add<Text>("_textOnOff", o._groupSelf.transform);
            o._btnConfirm = Button(o, "_btnConfirm");
            return o;
        }

        /// <summary>Watching a seat's camera: the target's picture and mine, the state message, the gems, the confirm (its label), exit and info.</summary>
        public static void Cam(GameObject w)
        {
            var pre = w.GetComponent<CamPre>();
            var view = w.GetComponent<ViewCam>();
            Set(view, "_present", pre);
            Set(view, "_group", w.AddComponent<CanvasGroup>());
            Set(view, "_bgPopup", w.AddComponent<Image>());
            pre._userProfile = Child<RawImage>(view, "_spriteProfile");
            var cams = Child<Transform>(view, "_userCamObj");
            Set(view, "_targetImage", Add<RawImage>("_targetImage", cams));
            Set(view, "_myImage", Add<RawImage>("_myImage", cams));
            Child<RawImage>(view, "_camSprite");
            Child<Text>(view, "_textMsg");
            var gem = Child<Transform>(view, "_gemObj", false);
            Set(view, "_textCurrentGem", Add<Text>("_textCurrentGem", gem));
            Add<Text>("Text", Child<Transform>(view, "_tooltip", false)).text = "GEMS NEEDED";
            Add<Text>("Text", Child<Transform>(view, "_camOffObj", false)).text = "CAMERA OFF";
            Add<Text>("Text", Child<Transform>(view, "_faceOffObj", false)).text = "FACE OFF";
            Add<Text>("Text", Child<Transform>(view, "_connectedObj", false)).text = "CONNECTED";
            Add<Text>("Text", Child<Transform>(view, "_prograssConnect", false)).text = "...";
            Set(view, "_textBtn", Add<Text>("_textBtn", Button(view, "_btnResult").transform));
            Button(view, "_btnExit", "X");
            Button(view, "_btnInfor", "INFO");
        }

        /// <summary>The emoticon panel: the three pack tabs (monkey, man, girl), six emoticons, the gems, the 5-gem unlock and the days left.</summary>
        public static void Emoticons(GameObject w)
        {
            var view = w.GetComponent<ViewEmoticon>();
            Set(view, "_present", w.GetComponent<EmoticonPre>());
            var tabs = Go("tabs", w.transform).transform;
            var tabList = new List<ViewEmoticonTab>();
            var typeList = new List<ViewEmoticonType>();
            foreach (var (name, label) in new[] { ("emoMon", "MONKEY"), ("emoMan", "MAN"), ("emoGirl", "GIRL") })
            {
                var tab = Go(name, tabs, true, typeof(Image), typeof(UiButton), typeof(ViewEmoticonTab));
                Add<Text>("Text", tab.transform).text = label;
                Go("block", tab.transform, true, typeof(Image));
                tabList.Add(tab.GetComponent<ViewEmoticonTab>());
            }
            var types = Go("emoticons", w.transform).transform;
            for (int i = 1; i <= 6; i++)
            {
                var type = Go("emoticon" + i, types, true, typeof(UiButton), typeof(CanvasGroup), typeof(ViewEmoticonType));
                Set(type.GetComponent<ViewEmoticonType>(), "_index", i);
                Go("Image", type.transform, true, typeof(Image));
                Add<Text>("Text", Go("block", type.transform, false).transform).text = "LOCKED";
                typeList.Add(type.GetComponent<ViewEmoticonType>());
            }
            Set(view, "_emosTabLIst", tabList);
            Set(view, "_emosTypeList", typeList);
            Child<Text>(view, "_textGemCount");
            Button(view, "_btnPurchase", "UNLOCK 5 GEMS");
            Add<Text>("textLeftDays", Child<Transform>(view, "_limitTimer", false));
            Go("btnClose", w.transform, true, typeof(Image), typeof(WindowCloser));
        }

        /// <summary>Inviting friends to the table: the friend list (hidden until the window finds friends).</summary>
        public static void InviteFriends(GameObject w)
        {
            Add<Text>("title", w.transform).text = "INVITE FRIENDS";
            var view = Child<ViewFriends>(w.GetComponent<InvitFriendsInGame>(), "_view", false);
            FriendWindows.FriendRows(view);
            Go("btnClose", w.transform, true, typeof(Image), typeof(WindowCloser));
        }

        /// <summary>A seat's emoticon (shown for a while), its camera mark (the seat watches me) and the labels of its camera on/off icons.</summary>
        public static void Seat(ViewPlayer view, Transform main)
        {
            foreach (var (icon, label) in new[] { ("spriteCamOn", "CAM ON"), ("spriteCamOff", "CAM OFF") })
                Add<Text>("Text", main.Find("Infor/userInfor/" + icon)).text = label;
            var shower = Add<ViewEmoticonShower>("emoticon", main);
            var image = Add<Image>("_imgEmoticon", shower.transform, false);
            Add<Text>("Text", image.transform).text = "EMOTICON";
            Set(shower, "_imgEmoticon", image);
            var watching = Add<Image>("_spriteCam", main, false);
            Add<Text>("Text", watching.transform).text = "WATCHING YOU";
            Set(view, "_spriteCam", watching);
            Set(view, "_emoticonShower", shower);
        }

        /// <summary>The user's camera picker: my picture, the camera-off mark, the on and off choices (each with its selected mark) and close.</summary>
        public static void PlayerCam(VIewPlayerCam cam)
        {
            Child<RawImage>(cam, "_spriteProfile");
            Button(cam, "_btnSelf", "MY CAMERA");
            Add<Text>("Text", Child<Transform>(cam, "_spriteCamOff", false)).text = "CAMERA OFF";
            foreach (var (field, label) in new[] { ("_btnCamOn", "CAMERA ON"), ("_btnCamOff", "CAMERA OFF") })
            {
                var changer = Child<ViewCamChanger>(cam, field, false);
                Button(changer, "_btnSelf", label);
                Add<Text>("Text", Child<Transform>(changer, "_objSelected", false)).text = "SELECTED";
            }
            Button(cam, "_btnClose", "X").gameObject.SetActive(false);
        }

        /// <summary>The strength meter: its bar, the grade and the win percentage.</summary>
        public static void Strength(StrenghtPre pre)
        {
            var view = Child<ViewStrenght>(pre, "_view");
            Child<Image>(view, "_sliderStrenght");
            Child<Text>(view, "_textGrade");
            Child<Text>(view, "_textPercent");
        }
    }
}
