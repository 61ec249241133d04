/*
 * A tournament status panel with Local and World tabs. Switching tabs hides every cached row, then
 * shows one row per tournament of the chosen category. A row is created and cached per tm_code the
 * first time that code appears. Win counts are then filled from either the user's own stats or
 * another player's, chosen by GameData.IsPressedMyInfor. The selected tab is drawn at full alpha,
 * the other at 0.3, and the title names the category.
 */
using System.Collections.Generic;
using CYDARIA.Packet;
using UnityEngine;
using UnityEngine.UI;

public class ViewTournamentStatus : MonoBehaviour
{
    [Header("User Actions")]
    [SerializeField]
    private UiButton    _btnLocal                                           = null;
    [SerializeField]
    private UiButton    _btnWorld                                           = null;
    [SerializeField]
    private CanvasGroup _groupWorld                                         = null;
    [SerializeField]
    private CanvasGroup _groupLocal                                         = null;

    [Header("Etc")]
    [SerializeField]
    private Text        _textTitle                                          = null;
    [SerializeField]
    private GameObject  _templet                                            = null;
    [SerializeField]
    private Transform   _parentToActive                                     = null;

    private const float ALPHA_ENABLE                                        = 1f;
    private const float ALPHA_DISABLE                                       = 0.3f;

    private const string TITLE_TOURNAMENT_LOCAL                             = "Tournament Chips";
    private const string TITLE_TOURNAMENT_WORLD                             = "Tournament Rings";

    private bool _isPressedLocal                                            = true;
    /// <summary>
    /// Rows keyed by tm_code. Each is created once and reused across tab switches and refreshes.
    /// </summary>
    private Dictionary<int, TournamentStatusTemplet> _tournamentDic         = new Dictionary<int, TournamentStatusTemplet>();

    void Awake()
    {
        _btnLocal.AddListener   = OnPressedBtnLocal;
        _btnWorld.AddListener   = OnPressedBtnWorld;

        // The serialized groups are replaced by the CanvasGroups on the buttons themselves, so
        // each button must carry one.
        _groupLocal             = _btnLocal.transform.GetComponent<CanvasGroup>();
        _groupWorld             = _btnWorld.transform.GetComponent<CanvasGroup>();
    }

    //
    // TABLE
    //
    #region COMMON TO ALL VIEW

    public void RefreshViewAll()
    {
        // A full refresh always goes back to the Local tab.
        _isPressedLocal     = true;
        OnPressedBtnLocal();
    }

    private void RefreshVIewWithBtns()
    {
        foreach (TournamentStatusTemplet templet in _tournamentDic.Values)
        {
            // Hidden rows are moved under this object, out of the active container, so only the
            // current category is laid out there.
            templet.gameObject.SetActive(false);
            templet.transform.SetParent(transform);
        }

        int index = 0;
        for (int i = 0; i < DataManager.instance.mTournamentsList.Count; i++)
        {
            TOURNAMENT_INFO tInfor = DataManager.instance.mTournamentsList[i];
                        
            //  find local
            if (_isPressedLocal && tInfor.category_code == (int)TypeTournamentCategory.LOCAL)
            {
                SetAllTournamentFromType(tInfor, index++);
            }
            //  find world
            else if (!_isPressedLocal && tInfor.category_code == (int)TypeTournamentCategory.WORLD)
            {
                SetAllTournamentFromType(tInfor, index++);
            }
        }

        SetTournamentStatus();
    }
    #endregion
    //
    // create view : only one time
    //
    #region UI CREATE
    private void SetAllTournamentFromType(TOURNAMENT_INFO tInfor, int index)
    {
        TournamentStatusTemplet templet = null;

        if (!_tournamentDic.TryGetValue(tInfor.tm_code, out templet))
        {
            // First time a tm_code appears: clone the template and set the title and code before
            // the chip sprite, because SetSpriteChip looks up the texture by that code.
            templet = Instantiate(_templet).GetComponent<TournamentStatusTemplet>();
            templet.transform.SetParent(_parentToActive);
            templet.SetTitle(tInfor.title, tInfor.tm_code);
            templet.SetSpriteChip(tInfor.tm_chip_image);
            _tournamentDic.Add(tInfor.tm_code, templet);
        }
        // Each shown row starts dimmed and moves back into the container; SetTournamentStatus then
        // raises rows with wins to full alpha.
        templet.SetInitWithOn();
        templet.transform.SetParent(_parentToActive);
        templet.transform.localScale = Vector3.one;
    }

    private void SetTournamentStatus()
    {        
        List<TOURNAMENT_STATS> data = new List<TOURNAMENT_STATS>();
        data = GameData.IsPressedMyInfor ? DataManager.instance.mTournamentStatusInforMine : DataManager.instance.mTournamentStatusInforOther;
     
        for (int i = 0; i < data.Count; i++)
        {
            TOURNAMENT_STATS tStat = data[i];
            TournamentStatusTemplet templet = null;
            // Stats with no cached row are skipped. Stats for cached rows of the other category
            // still update those hidden rows.
            if (_tournamentDic.TryGetValue(tStat.tm_code, out templet))
            {
                templet.SetWinsCount(tStat.num_ring);
            }
        }
    }
    #endregion

    //
    // BUTTON 
    //
    #region BUTTON CLICK
    private void OnPressedBtnLocal()
    {
        _isPressedLocal = true;
        RefreshVIewWithBtns();
        SetButtonsAlpah();
        _textTitle.text = TITLE_TOURNAMENT_LOCAL;
    }

    private void OnPressedBtnWorld()
    {
        _isPressedLocal = false;
        RefreshVIewWithBtns();
        SetButtonsAlpah();
        _textTitle.text = TITLE_TOURNAMENT_WORLD;
    }

    private void SetButtonsAlpah()
    {
        if(_isPressedLocal)
        {
            // The selected tab gets full alpha and the other gets ALPHA_DISABLE.
            _groupLocal.alpha = 1f;
            _groupWorld.alpha = ALPHA_DISABLE;
        }
        else
        {
            _groupWorld.alpha = 1f;
            _groupLocal.alpha = ALPHA_DISABLE;
        }
    }
    #endregion
}    
