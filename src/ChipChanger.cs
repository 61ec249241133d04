/*
 * Sets the chip icon on this GameObject's RawImage whenever it is enabled. The Game scene uses the
 * fixed "Bold Icon/ic_chips" texture. Every other scene uses the selected tournament's chip
 * texture, falling back to a Resources texture named after the tournament code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipChanger : MonoBehaviour
{
    private RawImage _spriteChip;

    void Awake()
    {
        _spriteChip = GetComponent<RawImage>();
    }

    void OnEnable()
    {
        InitWithChips();
    }

    private void InitWithChips()
    {
        string chipsname = "Bold Icon/";
        if (GameData.CurrentScene == TypeScene.Game)
        {
            chipsname = chipsname + "ic_chips";
            _spriteChip.texture = Resources.Load<Texture>(chipsname);
        }
        else
        {
            // Every non-Game scene takes this branch, so CurrentSelectedTournament must index a
            // valid tournament here.
            Texture2D tex = DataManager.instance.mTournamentVo.GetTmTexture(
                DataManager.instance.mTournamentsList[GameData.CurrentSelectedTournament].tm_code.ToString(),
                TypeTmTexture.CHIP_GAME);
            if (tex != null)
            {
                _spriteChip.texture = tex;
            }
            else
            {
                // The fallback path is "Bold Icon/" plus the raw tm_code, so tm_code 101 loads
                // "Bold Icon/101".
                chipsname = chipsname + DataManager.instance.mTournamentsList[GameData.CurrentSelectedTournament].tm_code;
                _spriteChip.texture = Resources.Load<Texture>(chipsname);
            }
        }

    }
}
