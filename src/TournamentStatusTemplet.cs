/*
 * One tournament row showing a title, a ring win count and a chip image; the row is dimmed to 0.3
 * alpha while it has no wins. SetTitle stores the tournament code that SetSpriteChip then uses to
 * look up a tournament texture. When that lookup returns nothing, SetSpriteChip falls back to a
 * Resources icon named by chipName.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentStatusTemplet : MonoBehaviour
{
    [SerializeField]
    private Text        _title          = null;
    [SerializeField]
    private Text        _winsCount      = null;
    [SerializeField]
    private RawImage    _spriteChip     = null;

    [SerializeField]
    private CanvasGroup _group          = null;

    public int TmCode
    {
        get; set;
    }

    public void SetInitWithOn()
    {
        // The row starts dimmed; SetWinsCount brings it to full alpha only when the count is
        // non-zero.
        _group.alpha = 0.3f;
        gameObject.SetActive(true);
    }

    public void SetTitle(string title, int tmCode)
    {
        TmCode       = tmCode;
        _title.text  = title;
    }

    public void SetWinsCount(int winsCount)
    {
        if (winsCount == 0)
        {
            _group.alpha = 0.3f;
            // With zero wins the count's parent object is hidden, not just the text, although the
            // text is still set below.
            _winsCount.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _group.alpha = 1f;
            _winsCount.transform.parent.gameObject.SetActive(true);
        }
        _winsCount.text = winsCount.ToString();
    }

    public void SetSpriteChip(string chipName)
    {
        // TmCode must already be set, because it is the lookup key for the texture.
        Texture2D texture = (DataManager.instance.mTournamentVo.GetTmTexture(TmCode.ToString(), TypeTmTexture.CHIP_WINNER));

        if (texture != null)
        {
            _spriteChip.texture = texture;
            return;
        }

        _spriteChip.texture = Resources.Load<Texture>
            ("Bold Icon/" + chipName);
    }
}
