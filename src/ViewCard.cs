using CYDARIA.Packet;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card on the table. It shows its back until SetCardSprite turns the face of its Card up.
/// </summary>
public class ViewCard : MonoBehaviour
{
    [SerializeField] Image _imgCard;
    [SerializeField] GameObject _objWinnerCard; // frame lit on a card of the winning five

    private Card _card;

    public Card GetCard { get { return _card; } }

    public void SetCard(Card card)
    {
        _card = card;
    }

    public void SetCardSprite()
    {
        if (_card != null)
        {
            _imgCard.sprite = Resources.Load<Sprite>(Card.GetFileNameWithPath(_card.GetSuit, _card.Rank, false));
        }
    }

    /// <summary>
    /// My folded cards turn grey; another seat's folded card backs also fade.
    /// </summary>
    public void SetColorFolded(bool isMine)
    {
        _imgCard.color = isMine ? Color.gray : new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Lights the card when it is one of the winner's best five; a community card outside them
    /// turns grey.
    /// </summary>
    public void CompareWithWinnsCard(HAND_INFO[] bestHands, bool isCommunity)
    {
        bool isWinnerCard = false;
        for (int i = 0; bestHands != null && _card != null && i < bestHands.Length; i++)
        {
            if (bestHands[i].number == (int)_card.Rank && bestHands[i].symbol == (int)_card.GetSuit)
                isWinnerCard = true;
        }

        _objWinnerCard.SetActive(isWinnerCard);
        if (isCommunity)
        {
            _imgCard.color = isWinnerCard ? Color.white : Color.gray;
        }
    }
}
