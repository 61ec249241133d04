/*
 * Fills mission row widgets with a level, a title, reward texts, an icon loaded from Resources and
 * a progress bar. The only data it holds is two fixed tables of icon paths; callers pass in the UI
 * components and the values to show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class MissionChecker
{
    public enum MISSION_STATUS
    {
        ING = (int)MissionState.PLAY
    }

    private string[] _spritePath            = new string[] {
        "Bold Icon/ic_mis_level", "Bold Icon/ic_daily_win"
    };

    private string[] _spritePathTopHands   = new string[] {
        "Bold Icon/ic_daily_hand07", "Bold Icon/ic_daily_hand06", "Bold Icon/ic_daily_hand05" , "Bold Icon/ic_daily_hand04", "Bold Icon/ic_daily_hand03", "Bold Icon/ic_daily_hand02", "Bold Icon/ic_daily_hand01"
    };

    //--------------------------------------------------------------------------------------------
    // set custom data or source
    //--------------------------------------------------------------------------------------------
    #region COMMON
    public void SetLevel(Text textLevel, string level)
    {
        textLevel.text                          = level;
        textLevel.gameObject.SetActive(true);           
    }

    public void SetIcon(Image icon, TypeIcon iconType, int index)
    {
        switch (iconType)
        {
            case TypeIcon.MissionType:
                // MissionType and DailyWins use the same two-entry table, so their index must be 0
                // or 1.
                icon.sprite                     = SetSprite(_spritePath[index]);
                break;
            case TypeIcon.DailyWins:
                icon.sprite                     = SetSprite(_spritePath[index]);
                break;
            case TypeIcon.TopHand:                
                // Top hand indices are 1-based and the table runs in reverse: index 1 loads hand07
                // and index 7 loads hand01. An index of 0 or above 7 throws.
                icon.sprite                     = SetSprite(_spritePathTopHands[index - 1]);
                break;
        }
    }

    private Sprite SetSprite(string path)
    {
        return Resources.Load<Sprite>(path);
    }

    public void SetTitle(Text textTitle, string title)
    {
        textTitle.text                          = title;
    }

    public void SetRewardChip(Text textChip, string rewardChip)
    {
        textChip.text                           = rewardChip;
    }

    public void SetRewardGem(Text textGem, int rewardGem)
    {
        // For example, 5 gems display as "×5".
        textGem.text                            = "×" + rewardGem;
        textGem.gameObject.SetActive(true);           
    }

    public void SetPrograss(Image spriteFill, Text textPrograss, int param2, int param1)
    {        
        // param2 is the numerator and param1 the denominator, so 3 and 10 give a fill of 0.3 and
        // the text "3/10". Because the division is in float, a denominator of 0 gives infinity or
        // NaN rather than an exception.
        float fillAmount                        = (float)param2 / (float)param1;
        // The bar is emptied first so that, in the game scene, it tweens up from zero over 0.5 s
        // after a 0.35 s delay. Outside the game scene it jumps straight to the value.
        spriteFill.fillAmount                   = 0f;
        if(GameData.CurrentScene == TypeScene.Game)
        {
            spriteFill.DOFillAmount(fillAmount, 0.5f).SetDelay(0.35f);
        }
        else
        {
            spriteFill.fillAmount = fillAmount;    
        }        
        textPrograss.text                       = param2 + "/" + param1;
    }

    #endregion
}
