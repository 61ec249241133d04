/*
 * Each time the object is enabled in the Tournament scene, swaps the RawImage on the same
 * GameObject for a tournament background loaded from Resources. In other scenes the texture is
 * left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class BgChanger : MonoBehaviour
{
    private RawImage _spriteBackground;

    private string _pathBg = "Texture/";
    private string _pathChip = "Bold/";

    void Awake()
    {
        // Cached in Awake, which runs before OnEnable, so ChangeBackground has a component to
        // write to.
        _spriteBackground = GetComponent<RawImage>();
    }

    void OnEnable()
    {        
        if (GameData.CurrentScene == TypeScene.Tournament)
        {
            // Category code 1 selects the "to_bg_" prefix and any other code selects "sp_bg_". The
            // tm_code is appended, so code 1 with tm_code 101 loads "Texture/to_bg_101".
            string bgName = !(Singleton<DataMap>.Instance.Tournaments.tournamentsList[GameData.CurrentSelectedTournament].category_code == 1) ? "sp_bg_" : "to_bg_";
            bgName = bgName + Singleton<DataMap>.Instance.Tournaments.tournamentsList[GameData.CurrentSelectedTournament].tm_code.ToString();
            ChangeBackground(bgName);
        }             
    }

    private void ChangeBackground(string newBg)
    {
        if (GameData.CurrentScene == TypeScene.Tournament)
        {
            _spriteBackground.texture = Resources.Load<Texture>(_pathBg+newBg);
        }
    }
}
