/*
 * One lobby entry for a tournament. RefreshViewAll stores the TOURNAMENT_INFO, sets the type text
 * and the buy-in from the first round, and applies a minimum-level lock. Through SpriteDownloader
 * it picks the background and prize textures, preferring downloaded ones and falling back to
 * bundled Resources. It also sets the button sprites and colours for a local or a world tournament
 * by category_code. The confirm button reports this entry's sibling index to the listener set by
 * AddListener.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewTournament : MonoBehaviour
{
    [Header("text")]
    [SerializeField]
    private Text _textTournamentType;
    [SerializeField]
    private Text _textTournamentTitleWorld;
    [SerializeField]
    private Text _textTournamentTitleLocal;
    [SerializeField]
    private Text _textTournamentMinimumLevel;

    [Header("buy in")]
    [SerializeField]
    private Text _textBuyinGem;
    [SerializeField]
    private Text _textBuyinChip;

    [Header("sprite")]
    [SerializeField]
    private RawImage _spritePrize;
    [SerializeField]
    private RawImage _spriteBackground;

    [Header("etc")]
    [SerializeField]
    private CanvasGroup _group;
    [SerializeField]
    private GameObject _spriteNew;
    [SerializeField]
    private GameObject _spriteLock;
    [SerializeField]
    private UiButton _btnConfirm;
    [SerializeField]
    private CanvasGroup _btnConfirmCanvas;

    private TaldaLor.Protocol.TOURNAMENT_INFO tournamentInfor;

    private System.Action<int> _onCompletePressedConfirm;

    private readonly string TEXT_TITLE_LOCAL = "LOCAL TOURNAMENT";
    private readonly string TEXT_TITLE_WORLD = "WORLD TOURNAMENT";

    System.Text.StringBuilder _builder = new System.Text.StringBuilder();

    private void Awake()
    {
        _btnConfirm.AddListener = OnPressedBtnConfirm;
    }

    public void RefreshViewAll(TaldaLor.Protocol.TOURNAMENT_INFO infor)
    {
        // Both titles are hidden first; SpriteDownloader re-enables the one matching the category.
        _textTournamentTitleLocal.gameObject.SetActive(false);
        _textTournamentTitleWorld.gameObject.SetActive(false);

        tournamentInfor = infor;

        // StartCoroutine runs the body up to its first yield at once, and SpriteDownloader yields
        // only at its end, so all its assignments finish before the next line.
        StartCoroutine(SpriteDownloader());

        // category_code 1 is local; every other value is shown as world.
        _textTournamentType.text = tournamentInfor.category_code != 1 ? TEXT_TITLE_WORLD : TEXT_TITLE_LOCAL;
        // rounds needs at least one entry, since the buy-in comes from round 0.
        _textBuyinChip.text = MoneyFormatter.ToString(tournamentInfor.rounds[0].buy_in_chip);
        _textBuyinGem.gameObject.SetActive(true);
        _textBuyinGem.text = "×" + tournamentInfor.rounds[0].buy_in_gem.ToString();


        SetLevelCheck();
    }

    private void SetLevelCheck()
    {
        // For codes 101 to 104 the received min_level is replaced on the stored info object; other
        // codes keep the value received.
        if (tournamentInfor.tm_code == 101)
            tournamentInfor.min_level = 0;
        else if (tournamentInfor.tm_code == 102)
            tournamentInfor.min_level = 10;
        else if (tournamentInfor.tm_code == 103)
            tournamentInfor.min_level = 15;
        else if (tournamentInfor.tm_code == 104)
            tournamentInfor.min_level = 20;
        


        // Meeting the level enables the button; otherwise the entry is dimmed to 30% opacity,
        // shows the required level and ignores clicks.
        if (DataManager.instance.mMyInfo.level >= tournamentInfor.min_level)
        {
            _spriteLock.SetActive(false);
            _group.alpha = 1f;

            _btnConfirmCanvas.interactable = true;
            _btnConfirmCanvas.blocksRaycasts = true;
        }
        else
        {
            _textTournamentMinimumLevel.text = "LEVEL " + tournamentInfor.min_level;

            _spriteLock.SetActive(true);
            _group.alpha = 0.3f;

            _btnConfirmCanvas.interactable = false;
            _btnConfirmCanvas.blocksRaycasts = false;
        }
    }

    private IEnumerator SpriteDownloader()
    {
        // When no downloaded texture is returned, the background falls back to the Resources
        // texture at Texture\ plus bg_image.
        Texture2D texture = DataManager.instance.mTournamentVo.GetTmTexture(tournamentInfor.tm_code + "", TypeTmTexture.BG);

        if (texture == null)
        {
            _spriteBackground.texture = Resources.Load<Texture>(@"Texture\" + tournamentInfor.bg_image);
        }
        else
        {
            _spriteBackground.texture = texture;
        }

        _spriteBackground.transform.localScale = Vector3.one;

        if (tournamentInfor.category_code == 1)
        {
            // Local entries use the btn_to button sprites and the local title; the else branch
            // uses btn_wo and the world title.
            _btnConfirm.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Btn\btn_to");
            _btnConfirm.GetComponent<UiButton>()._pressedSprite = Resources.Load<Sprite>(@"Btn\btn_to_p");
            _textTournamentTitleLocal.gameObject.SetActive(true);
            _textTournamentTitleLocal.text = tournamentInfor.title;
            _textTournamentTitleLocal.color = new Color(0.09f, 0.14f, 0.29f, 1f);
            _textTournamentType.color = new Color(0.26f, 0.83f, 1f, 1f);
        }
        else
        {
            _btnConfirm.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Btn\btn_wo");
            _btnConfirm.GetComponent<UiButton>()._pressedSprite = Resources.Load<Sprite>(@"Btn\btn_wo_p");
            _textTournamentTitleWorld.gameObject.SetActive(true);
            _textTournamentTitleWorld.text = tournamentInfor.title;
            _textTournamentTitleWorld.color = new Color(0.23f, 0.16f, 0.05f, 1f);
            _textTournamentType.color = new Color(1f, 0.8f, 0f, 1f);
        }

        Texture2D t2 = DataManager.instance.mTournamentVo.GetTmTexture(tournamentInfor.tm_code + "", TypeTmTexture.PRIZE_LOBBY);

        if (t2 != null)
        {
            _spritePrize.texture = t2;
        }
        else
        {
            _builder.Remove(0, _builder.Length);

            if (tournamentInfor.category_code == 1)
            {
                // For category 1 and tm_code 101 the path is "Bold Icon/im_to_rewardtxt_101_l";
                // other categories use the im_sp_ prefix instead.
                _builder.Append("Bold Icon/im_to_rewardtxt_").Append(tournamentInfor.tm_code).Append("_l");
            }
            else
            {
                _builder.Append("Bold Icon/im_sp_rewardtxt_").Append(tournamentInfor.tm_code).Append("_l");
            }

            _spritePrize.texture = Resources.Load(_builder.ToString(), typeof(Texture)) as Texture;
        }
        // Sizes the RawImage to the pixel size of whichever texture was chosen.
        _spritePrize.SetNativeSize();
        yield return null;
    }

    public void AddListener(System.Action<int> onCompletePressedConfirm)
    {
        _onCompletePressedConfirm = onCompletePressedConfirm;
    }

    private void OnPressedBtnConfirm()
    {
        if (_onCompletePressedConfirm != null)
        {
            // The sibling index under the list parent is reported, and TournamentPre stores it as
            // the selected tournament.
            _onCompletePressedConfirm(transform.GetSiblingIndex());
        }
    }
}
