using System;
using System.Collections.Generic;
using CYDARIA.Packet;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Plays my seat while SceneLoader.AI_MODE is on: after a short think it presses one of the
/// action buttons (0 fold, 1 check or call, 2 bet or raise), weighted by my hand so far.
/// With AI mode off it does nothing and the user acts.
/// </summary>
public class AiIngame : MonoBehaviour
{
    void OnDisable()
    {
        DOTween.Kill(GetInstanceID());
    }

    public void DoActionButton(Action<int> press)
    {
        if (!SceneLoader.Instance.AI_MODE)
            return;

        DOVirtual.DelayedCall(Random.Range(1f, 2.5f), () => press(ChooseAction())).SetId(GetInstanceID());
    }

    public void ShowdownNoti()
    {
        DOTween.Kill(GetInstanceID());
    }

    private int ChooseAction()
    {
        GAME_INFO info = DataManager.instance.mMyGameInfo;
        bool isOwing = info.call_chip > info.players[DataManager.instance.mMySeatNo].current_bet_chip;
        int strength = new CardCheck().StrengthCheck(GetMyCards());

        // Raising is offered only while someone besides me still has chips to answer it.
        int allinCount = 0;
        foreach (PLAYER_INFO player in info.players)
        {
            if (player.player_state == (int)PLAYER_STATE.STATE_ACTIVE && player.table_chip == 0)
                allinCount++;
        }
        bool canRaise = allinCount < DataManager.instance.GetActivePlayerCount() - 1;

        float dice = Random.Range(0f, 1f);
        if (canRaise && dice < (strength >= 2 ? 0.5f : strength == 1 ? 0.15f : 0.05f))
            return 2;
        if (isOwing && strength == 0 && dice > 0.65f)
            return 0;
        return 1;
    }

    private List<Card> GetMyCards()
    {
        List<Card> cards = new List<Card>();
        foreach (ViewCard card in TableManager.dGetPlayerView().GetCard)
        {
            if (card.GetCard != null)
                cards.Add(card.GetCard);
        }
        foreach (HAND_INFO card in DataManager.instance.mMyGameInfo.community_cards)
        {
            if (card.number != 0)
                cards.Add(new Card((RANK)card.number, (CARD_SYMBOL)card.symbol));
        }
        return cards;
    }
}
