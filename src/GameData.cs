/*
 * Holds session and option state in static properties. Init resets the session values it lists and
 * then loads the camera, vibration and volume options from PlayerPrefs. SaveLocalData writes those
 * options back. Camera and vibration are stored as ints, where 0 (never saved) and 2 mean on and 1
 * means off.
 */
using UnityEngine;
using System;

public class GameData
{
    static string KEY_OPTION_VIB        = "KEY_OPTION_VIB";
    static string KEY_OPTION_CAM        = "KEY_OPTION_CAM";
    static string KEY_OPTION_SOUND      = "KEY_OPTION_SOUND";


    public static void Init()
    {
        GameData.CurrentPot = 0;
        GameData.TimeBonusCount = 0;
        GameData.CurrentTournamentRank = 0;
        GameData.CurrentSelectedOtherUserUid = 0; 
        GameData.CurrentSelectedTableBuyin = 0;
        GameData.CurrentSelectedTableStakes = 0;
        // Tournament round numbering starts at 1, unlike the other counters.
        GameData.CurrentSelectedTmRound = 1;

        GameData.IsBuyInComplted = false;
        GameData.IsAutoRebuy = 1;
        GameData.IsAutoTopOff = 0;
        GameData.IsCamOn = true;
        GameData.IsBuyIn = false;
        GameData.IsFaceOff = false;
        GameData.isVibOnOff = true;
        GameData.IsSoundOnOff = true;
        GameData.IsRtcOnFromMe = false;
        GameData.IsPressedMyInfor = false;
        GameData.IsActionOnMyTurn = false;
        GameData.IsStartTournament = false;

        GameData.SoundVolume = 1.0f;
        GameData.TimeOutFoldCount = 0;
        GameData.PlayTimePre = 0.0f;
        GameData.TimeBonusLeftTime = 0.0f;

        // Must run after the defaults above so the stored options replace them.
        LoadDataFromLocalDb();
    }

    static void LoadDataFromLocalDb()
    {
        int key_option_vib = PlayerPrefs.GetInt(KEY_OPTION_VIB);
        int key_option_cam = PlayerPrefs.GetInt(KEY_OPTION_CAM);
        float key_option_sound = PlayerPrefs.GetFloat(KEY_OPTION_SOUND);

        // A missing key reads as 0, so a fresh install turns camera and vibration on;
        // SaveLocalData only writes 1 or 2, so 0 never comes from a save.
        GameData.IsCamOn = key_option_cam == 2 ? true : key_option_cam == 0 ? true : false;
        GameData.isVibOnOff =  key_option_vib == 2 ? true : key_option_vib == 0 ? true : false;
        GameData.SoundVolume = key_option_vib == 0 ? 1.0f : key_option_sound;
    }

    public static void SaveLocalData()
    {
        PlayerPrefs.SetFloat(KEY_OPTION_SOUND, GameData.SoundVolume);
        // Off is saved as 1 and on as 2, so a saved value is never confused with the 0 returned
        // for a missing key.
        PlayerPrefs.SetInt(KEY_OPTION_CAM, !GameData.IsCamOn == true ? 1 : 2);
        PlayerPrefs.SetInt(KEY_OPTION_VIB, !GameData.isVibOnOff == true ? 1 : 2);
    }

    public static ulong CurrentPot { get; set; }
    public static int CurrentTournamentRank { get; set; }
    public static bool IsStartTournament { get; set; }
    public static int CurrentSelectedTmRound { get; set; }
    public static int CurrentSelectedTournament { get; set; }

    public static bool IsCamOn { get; set; }
    public static bool isVibOnOff { get; set; }
    public static bool IsSoundOnOff { get; set; }
    public static float SoundVolume { get; set; }

    public static event Action<bool> eOnChangeCamOnOff;
    /// <summary>
    /// IsCamOn is set before the event fires, so listeners that read the property see the new
    /// value.
    /// </summary>
    public static void SetCamOnnOff(bool value)
    {
        IsCamOn = value;
        eOnChangeCamOnOff(value);
    }
    public static bool IsRtcOnFromMe { get; set; }

    public static int IsAutoRebuy { get; set; } 
    public static int IsAutoTopOff { get; set; } 
    public static int CurrentSelectedTableStakes { get; set;  }
    public static ulong CurrentSelectedTableBuyin { get; set; }
    public static bool IsBuyIn { get; set; }
    public static bool IsBuyInComplted { get; set; }
    public static bool IsFaceOff { get; set; }
    public static bool IsMegeBonus { get; set; }


    public static int TimeBonusCount { get; set; }
    public static int TimeOutFoldCount { get; set; }

    public static bool IsPressedMyInfor { get; set; }
    public static bool IsActionOnMyTurn { get; set; }
    public static TypeScene CurrentScene { get; set; }
    public static float PlayTimePre { get; set; }
    public static float TimeBonusLeftTime { get; set; }
    public static CYDARIA.Packet.USER_BRIEF_INFO InvitationFriend { get; set; }

    public static ulong CurrentSelectedOtherUserUid { get; set; }
}
