/*
 * Holds one tournament's texture set under a key. Each texture slot pairs with a string name
 * field: Compare checks a name against the field picked by TypeTmTexture, and SetDataTm stores a
 * loaded texture in the matching slot.
 */
using System;
using UnityEngine;

public class TournamentVO
{
    /// <summary>
    /// Name fields start empty so Compare can call Equals on a fresh instance without a null check.
    /// </summary>
    public string strBg = string.Empty;
    public string strChipPrize = string.Empty;
    public string strChipInGame = string.Empty;
    public string strPrizeLobby = string.Empty;
    public string strPrizeInGame = string.Empty;
    public string Key {get; set;}
    public Texture2D Bg { get; set; }
    public Texture2D ChipWinner { get; set; }
    public Texture2D ChipInGame { get; set; }
    public Texture2D PrizeLobby { get; set; }
    public Texture2D PrizeInGame { get; set; }

    public TournamentVO(string value)
    {
        Key = value;
    }
    public bool Compare(string checkName,TypeTmTexture type)
    {
        // Each type maps to one name field; CHIP_WINNER uses strChipPrize, and unlisted types
        // return false.
        if (type == TypeTmTexture.BG)
            return strBg.Equals(checkName);
        else if (type == TypeTmTexture.CHIP_GAME)
            return strChipInGame.Equals(checkName);
        else if (type == TypeTmTexture.CHIP_WINNER)
            return strChipPrize.Equals(checkName);
        else if (type == TypeTmTexture.PRIZE_INGAME)
            return strPrizeInGame.Equals(checkName);
        else if (type == TypeTmTexture.PRIZE_LOBBY)
            return strPrizeLobby.Equals(checkName);
        else return false;
    }

    public void SetDataTm(Texture2D textureValue ,TypeTmTexture type)
    {
        // A type not listed leaves every slot unchanged.
        if (type == TypeTmTexture.BG)
            Bg = textureValue;
        else if (type == TypeTmTexture.CHIP_WINNER)
        {
            ChipWinner = textureValue;
        }
        else if (type == TypeTmTexture.CHIP_GAME)
        {
            ChipInGame = textureValue;
        }
        else if (type == TypeTmTexture.PRIZE_LOBBY)
        {
            PrizeLobby = textureValue;
        }
        else if (type == TypeTmTexture.PRIZE_INGAME)
        {
            PrizeInGame = textureValue;
        }
    }
}
