/*
 * Sets the received-chip icon on this GameObject's RawImage each time it is enabled. The Game
 * scene loads "Bold Icon/ic_getchips". The Tournament scene prefers the tournament's chip texture
 * and otherwise maps the tournament code to a fixed icon name. Any other scene leaves the texture
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SendChipChanger : MonoBehaviour
{
    private RawImage _spriteChip;
    /// <summary>
    /// Icon names indexed by ConvertCodeToChipName: indices 0 to 3 serve codes 101 to 104, and
    /// indices 4 to 6 serve codes 201 to 203.
    /// </summary>
    private string[] _chipNames = new string[]
        { 
            "ic_to_getchips_01", 
            "ic_to_getchips_02", 
            "ic_to_getchips_03", 
            "ic_to_getchips_04",
            "ic_sp_getchips_01",
            "ic_sp_getchips_02",
            "ic_sp_getchips_03"
        };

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
            chipsname = chipsname + "ic_getchips";
            _spriteChip.texture = Resources.Load<Texture>(chipsname);
        }
        else if (GameData.CurrentScene == TypeScene.Tournament)
        {
            Texture2D tex = DataManager.instance.mTournamentVo.GetTmTexture(DataManager.instance.mTournamentsList[GameData.CurrentSelectedTournament].tm_code.ToString(),
                TypeTmTexture.CHIP_GAME);
            if (tex != null)
            {
                _spriteChip.texture = tex;
            }
            else
            {
                // An unmapped code yields an empty name, so the load path becomes just "Bold
                // Icon/".
                chipsname = chipsname + ConvertCodeToChipName(DataManager.instance.mTournamentsList[GameData.CurrentSelectedTournament].tm_code);
                _spriteChip.texture = Resources.Load<Texture>(chipsname);
            }
        }
    }

    /// <summary>
    /// Maps the seven listed tournament codes to icons, so 202 gives "ic_sp_getchips_02". Any other
    /// code returns string.Empty.
    /// </summary>
    private string ConvertCodeToChipName(int tmCode)
    {
        string name = string.Empty;
        if (tmCode == 101)
        {
            name = _chipNames[0];
        }
        else if (tmCode == 102)
        {
            name = _chipNames[1];
        }
        else if (tmCode == 103)
        {
            name = _chipNames[2];
        }
        else if (tmCode == 104)
        {
            name = _chipNames[3];
        }
        else if (tmCode == 201)
        {
            name = _chipNames[4];
        }
        else if (tmCode == 202)
        {
            name = _chipNames[5];
        }
        else if (tmCode == 203)
        {
            name = _chipNames[6];
        }

        return name;
    }
}
