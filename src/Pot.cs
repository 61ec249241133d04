/*
 * Shows the pot amount on a canvas label and starts its animation. SetPot displays either the sum
 * of all game pots or, for a given winner seat, that seat's winnings summed across the showdown
 * pots, then starts a showdown or bet animation through EffectManager. Reset hides the label,
 * zeroes GameData.CurrentPot and clears the record of pots already credited. PotSide and
 * PossibleGetPot use that record so a pot index is credited only once between resets.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;
using System.Collections.Generic;

public class Pot : MonoBehaviour
{
    private Text _potText;

    private CanvasGroup _group;

    /// <summary>
    /// Indices of pots already credited by PotSide. The list is cleared only in Reset.
    /// </summary>
    private List<int> _alreadyGetPotList = new List<int>();

    /// <summary>
    /// Replaced only when SetPot receives a list, so a call without one reuses the last showdown
    /// list.
    /// </summary>
    private List<CYDARIA.Packet.SHOWDOWN_POT_INFO> _showdownPotList = new List<CYDARIA.Packet.SHOWDOWN_POT_INFO>();

    void Awake()
    {
        _group = GetComponent<CanvasGroup>();
        _potText = GetComponentInChildren<Text>();
        // Hidden at start, so the object must be activated elsewhere before the pot is shown.
        this.gameObject.SetActive(false);
    }

    public void SetPot(bool isShowdown = false, int winnerSeatNo = -1, List<SHOWDOWN_POT_INFO> showdownPotList = null)
    {
        if (showdownPotList != null)
    {
            _showdownPotList = showdownPotList;
    }
        _group.alpha = 1;
        // A winnerSeatNo of -1 shows the whole pot, and any other seat shows its showdown
        // winnings. For example, seat 3 with delta_chip 500 and 200 in two pots shows 700.
        _potText.text = MoneyFormatter.ToString((double)(winnerSeatNo != -1 ? GetPot(winnerSeatNo) : PotTotal()));
        if (isShowdown)
        {
			EffectManager.Instance.StartAnimation(new AniPot(this.transform, isShowdown), TypeAnimation.ANI_CARD_SHOWDOWN);
        }
        else
        { 
			EffectManager.Instance.StartAnimationBetOrTurn(new AniPot(this.transform, isShowdown));        
        }
    }

    private ulong PotTotal()
    {
        ulong total = 0;
        for (int i = 0; i < DataManager.instance.mMyGameInfo.pots.Length; i++)
        {
            POT_INFO info = DataManager.instance.mMyGameInfo.pots[i];
            if(info.total_chip > 0)
            {
                total += info.total_chip;
            }
        }
        // Publishing the sum to GameData.CurrentPot is a side effect of every whole-pot display.
        GameData.CurrentPot = total;
        return total;
    }

    private ulong GetPot(int winnerSeatNo)
    {
        ulong total = 0;
        // Sums the seat's entries across all showdown pots, so a seat that appears in no pot
        // yields 0.
        for (int i = 0; i < _showdownPotList.Count; i++)
        {
            for(int j = 0; j < _showdownPotList[i].pot_players.Count; j++)
            {
                if(_showdownPotList[i].pot_players[j].seat_no == winnerSeatNo)
                {
                    total += (ulong)_showdownPotList[i].pot_players[j].delta_chip;
                }
            }
        }
        Debug.Log(" seatNo : " + winnerSeatNo + " // deltaChip : " + total);
        return total;
    }

    private ulong PotSide(int winnerSeatNo)
    {
        int count = 0;
        ulong totalBetChips = 0;
        for (int i = 0; i < DataManager.instance.mMyGameInfo.pots.Length; i++)
        {
            if (!PossibleGetPot(i))
            {
                continue;
            }
            // A pot is credited when the winner bet into it. Its value is the sum of every seat's
            // bet, so bets of 100, 100 and 50 add 250, and the index is then recorded.
            ulong betChip = DataManager.instance.mMyGameInfo.pots[i].players_bet_chip[winnerSeatNo];
            if (betChip > 0)
            {
                foreach (ulong item in DataManager.instance.mMyGameInfo.pots[i].players_bet_chip)
                {
                    count++;
                    totalBetChips += item;
                }

                _alreadyGetPotList.Add(i);
            }
        }
        return totalBetChips;
    }

    private bool PossibleGetPot(int potIndex)
    {
        foreach (var item in _alreadyGetPotList)
        {
            if (potIndex == item)
            {
                return false;
            }
        }
        return true;
    }

    public void Reset()
    {
        _group.alpha = 0;
        GameData.CurrentPot = 0;
        _alreadyGetPotList.Clear();
    }
}
