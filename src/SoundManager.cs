/*
 * Plays and stops one-shot sound effects and emoticon voice clips through MasterAudio, turning
 * enum values into sound group names with the two GetFileName overloads. Volume is kept in two
 * static properties shared by every caller. Init sets both to full, UpdateVolume overwrites them
 * and pushes the effect level to a MasterAudio bus, and each play or stop call checks the effect
 * level first. Init has to run before playback: the properties start at 0, and a zero effect
 * volume turns every call into a no-op.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    protected SoundManager() { }
    /// <summary>
    /// Written by Init and UpdateVolume but never read in this class; only the effect volume gates
    /// playback.
    /// </summary>
    static float _volSound {
        get;
        set;
    }

    /// <summary>
    /// Gates PlayEffect, PlayEmoticons and StopEffect: any value of zero or below makes them return
    /// without calling MasterAudio.
    /// </summary>
    static float _volEffect
    {
        get;
        set;
    }
    /// <summary>
    /// Sets both levels to 1, which is full volume; until this runs they hold the default 0 and
    /// every effect stays silent.
    /// </summary>
    public void Init()
    {
        _volSound = 1f;
        _volEffect = 1f;
    }
    public void PlayEffect(TypeEffect newEffect)
    {
        // Only the stored level is checked here; the bus volume set in UpdateVolume scales the
        // sounds that do play.
        if (_volEffect <= 0) return;
        MasterAudio.PlaySound(GetFileName(newEffect));
    }

    public void PlayEmoticons(TypeEmoticon newEffect)
    {
        if (_volEffect <= 0) return;
        MasterAudio.PlaySound(GetFileName(newEffect));
    }

    public void StopEffect(TypeEffect stopEffect)
    {
        // Muting also skips the stop call, so while the level is zero StopAllOfSound is not
        // reached for sounds that are already playing.
        if (_volEffect <= 0) return;
        MasterAudio.StopAllOfSound(GetFileName(stopEffect));
    }

    // 사운드 파일 이름 가져오기
    string GetFileName(TypeEffect newEffect)
    {
        // The returned name has to match a sound group known to MasterAudio; an enum value with no
        // case falls through, and string.Empty is returned.
        string soundFileName = string.Empty;

        switch (newEffect)
        {
            case TypeEffect.Bet:
                soundFileName = "Bet";
                break;
            case TypeEffect.Btn:
                soundFileName = "Btn";
                break;
            case TypeEffect.Check:
                soundFileName = "Check";
                break;
            case TypeEffect.Chip_collect:
                soundFileName = "Chip_collect";
                break;
            case TypeEffect.Clock:
                soundFileName = "Clock";
                break;
            case TypeEffect.Fold:
                soundFileName = "Fold";
                break;
            case TypeEffect.Mission_comp:
                soundFileName = "Mission_comp";
                break;
            case TypeEffect.MyTurn:
                soundFileName = "MyTurn";
                break;
            case TypeEffect.SendCard:
                soundFileName = "SendCard";
                break;
            case TypeEffect.Slider:
                soundFileName = "Slider";
                break;
            case TypeEffect.TakeCard:
                soundFileName = "TakeCard";
                break;
            // The two wheel values map to names that differ from their enum identifiers, so
            // renaming either side means updating this mapping.
            case TypeEffect.WheelStart:
                soundFileName = "wheel_playing";
                break;
            case TypeEffect.WheelFinish:
                soundFileName = "wheel_result";
                break;
        }

        return soundFileName;
    }

    string GetFileName(TypeEmoticon newEffect)
    {
        // The code's first letter picks the M_, W_ or G_ prefix and the rest picks the mood, so
        // WSA yields W_sad; codes with no case return string.Empty.
        string soundFileName = string.Empty;

        switch (newEffect)
        {
            case TypeEmoticon.MA:
                soundFileName = "M_angry";
                break;
            case TypeEmoticon.MH:
                soundFileName = "M_hi";
                break;
            case TypeEmoticon.MM:
                soundFileName = "M_mental";
                break;
            case TypeEmoticon.MO:
                soundFileName = "M_omg";
                break;
            case TypeEmoticon.MSA:
                soundFileName = "M_sad";
                break;
            case TypeEmoticon.MSM:
                soundFileName = "M_smile";
                break;
            case TypeEmoticon.WA:
                soundFileName = "W_angry";
                break;
            case TypeEmoticon.WH:
                soundFileName = "W_hi";
                break;
            case TypeEmoticon.WM:
                soundFileName = "W_mental";
                break;
            case TypeEmoticon.WO:
                soundFileName = "W_omg";
                break;
            case TypeEmoticon.WSA:
                soundFileName = "W_sad";
                break;
            case TypeEmoticon.WSM:
                soundFileName = "W_smile";
                break;
            case TypeEmoticon.GA:
                soundFileName = "G_angry";
                break;
            case TypeEmoticon.GH:
                soundFileName = "G_hi";
                break;
            case TypeEmoticon.GM:
                soundFileName = "G_mental";
                break;
            case TypeEmoticon.GO:
                soundFileName = "G_omg";
                break;
            case TypeEmoticon.GSA:
                soundFileName = "G_sad";
                break;
            case TypeEmoticon.GSM:
                soundFileName = "G_smile";
                break;
        }

        return soundFileName;
    }

    /// <summary>
    /// Stores both levels for the gates above and applies the effect level to the IN_GAME_EFFECT
    /// bus. The sound level is only stored, so nothing audible changes for it here. Passing 0 for
    /// volEffect both silences the bus and blocks later play and stop calls.
    /// </summary>
    public void UpdateVolume(float volSound, float volEffect)
    {
        _volSound = volSound;
        _volEffect = volEffect;

        MasterAudio.SetBusVolumeByName("IN_GAME_EFFECT", _volEffect);
    }

    void GameStart()
    {

    }
    void GameFinish()
    {

    }
}
