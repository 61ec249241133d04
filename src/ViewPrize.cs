/*
 * Shows one prize entry's chip amount and, when present, its gem amount.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ViewPrize : MonoBehaviour
{
    [Header("prize")]
    [SerializeField]
    private Text _textRank;
    [SerializeField]
    private Text _textPrizeChip;
    [SerializeField]
    private Text _textPrizeGem;
    
    public void RefreshViewAll(int tournamentType, string prizeChip = "", string prizeGem = "")
    {
        _textPrizeChip.text = prizeChip;
        

        // The gem label is hidden for "" and for "0"; "5" shows as "×5".
        if (!prizeGem.Equals(string.Empty) && !prizeGem.Equals("0"))
        {
            _textPrizeGem.gameObject.SetActive(true);
            _textPrizeGem.text = "×" + prizeGem;
        }
        else
        {
            _textPrizeGem.gameObject.SetActive(false);
        }
    }
}
