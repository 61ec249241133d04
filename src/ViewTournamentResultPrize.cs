/*
 * Fills one prize panel with an optional title and a chip amount, choosing between a chip-only
 * label and a chip label laid out beside a gem label.
 */
using UnityEngine;
using UnityEngine.UI;


public class ViewTournamentResultPrize : MonoBehaviour {

    [SerializeField] private Text _textUsernmae;
    
    [SerializeField] private Text _textPrizeGem;
    [SerializeField] private Text _textPrizeChipOnly;
    [SerializeField] private Text _textPrizeChipWithGem;

    public void SetResult(string title, string prizeChip, string prizeGem)
    {
        gameObject.SetActive(true);

        bool isDrawGem = false;
        // The gem is drawn only for a non-null value other than "0", so ("", "500", "0") shows
        // just the chip-only label.
        if (prizeGem != null && prizeGem != "0")
        {
            isDrawGem = true;
        }

        // Null arguments leave existing text untouched, so SetResult(null, null, null) only
        // activates the panel.
        if (_textUsernmae != null && title != null)
        {
            _textUsernmae.text = title;
        }

        if (_textPrizeChipOnly != null && prizeChip != null)
        {
            _textPrizeChipOnly.text = prizeChip;
            _textPrizeChipOnly.gameObject.SetActive(!isDrawGem);
        }

        if (_textPrizeChipWithGem != null && prizeChip != null)
        {
            _textPrizeChipWithGem.text = prizeChip;
            _textPrizeChipWithGem.gameObject.SetActive(isDrawGem);
        }

        // The gem label is never hidden here; when no gem is drawn it keeps its previous state.
        if (_textPrizeGem != null)
        {
            if (isDrawGem)
            {
                _textPrizeGem.text = "×" + prizeGem;
                _textPrizeGem.gameObject.SetActive(true);
            }
        }
    }
}
