/*
 * Table-entry info panel. When enabled, it fills the stake and buy-in labels from the range looked
 * up for the selected table stakes. It hides itself when the confirm button is pressed or when the
 * table manager reports that it is the local player's turn. In AI mode it hides at once, without
 * subscribing and without filling the labels. The turn subscription is added on enable and removed
 * on disable, so a hidden panel stops reacting to turn changes.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;


public class TableInPre : UiWindow
{
}

public class ViewTableIn : MonoBehaviour
{
    [SerializeField] private Text _textStake;
    [SerializeField] private Text _textBuyin;

    [SerializeField] private UiButton _btnConfirm;
    private StringBuilder _builder = new StringBuilder();

    // Use this for initialization

    private void Awake()
    {
        _btnConfirm.AddListener = OnPressedBtnConfirm;
    }

    private void OnEnable()
    {
        if (SceneLoader.Instance.AI_MODE)
        {
            GetComponent<UiWindow>().Hide();
            return;
        }
        TableManager._eMyTurnListener += TableManager__eMyTurnListener;
        RefreshViewAll();
    }
    private void OnDisable()
    {
        TableManager._eMyTurnListener -= TableManager__eMyTurnListener;
    }
    private void TableManager__eMyTurnListener(bool isMyTurn)
    {
        if (isMyTurn)
        {
            GetComponent<UiWindow>().Hide();
        }
    }
    public void RefreshViewAll()
    {
        int tableStakes = GameData.CurrentSelectedTableStakes;

        //small blind, big blind
        double miniMumStake = DataDIc.GetBuyInMoney(tableStakes).StakeMin;
        double maximumStake = DataDIc.GetBuyInMoney(tableStakes).StakeMax;

        //minimum, maximum buyin
        double miniMumBuyin = DataDIc.GetBuyInMoney(tableStakes).BuyinMin;
        double maximumBuyin = DataDIc.GetBuyInMoney(tableStakes).BuyinMax;

        // A buy-in of zero means none has been chosen yet, so the table minimum becomes the
        // default. The double is truncated by the cast to ulong.
        if (GameData.CurrentSelectedTableBuyin == 0)
        {
            GameData.CurrentSelectedTableBuyin = (ulong)miniMumBuyin;
        }
        // The shared builder is emptied before each label so that text from the previous label or
        // refresh is not carried over.
        _builder.Remove(0, _builder.Length);
        _builder.Append(MoneyFormatter.ToString(miniMumStake))
            .Append(" / ")
            .Append(MoneyFormatter.ToString(maximumStake));
        _textStake.text = _builder.ToString();

        _builder.Remove(0, _builder.Length);
        _builder.Append(MoneyFormatter.ToString(miniMumBuyin))
            .Append(" / ")
            .Append(MoneyFormatter.ToString(maximumBuyin));
        _textBuyin.text = _builder.ToString();
    }
    private void OnPressedBtnConfirm()
    {
        GetComponent<UiWindow>().Hide();
    }
}
