/*
 * Draws one day of the bonus calendar. A claimed day is faded to 30% alpha and checked. An
 * unclaimed day only changes its background when a highlight sprite is passed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 보너수 하루치 상세화면.
/// </summary>
public class ViewDay : MonoBehaviour
{

    [SerializeField] private Image            _bg              = null;
    [SerializeField] private CanvasGroup      _canvas          = null;
    [SerializeField] private GameObject       _objChecked      = null;

    public void RefreshViewAll(bool isChecked, Sprite bgToday = null)
    {
        if (isChecked)
        {
            _canvas.alpha = 0.3f;
            _objChecked.SetActive(true);
        }
        else if(bgToday != null)
        {
            // bg Highlighting.
            _bg.sprite = bgToday;
        }
    }
}
