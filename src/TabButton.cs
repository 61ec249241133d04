/*
 * Switches a tab between two looks. Selected shows bold text and the selection sprite at full
 * opacity. Unselected shows medium text at 0.6 alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabButton : MonoBehaviour {

    [SerializeField]
    private CanvasGroup _group;

    [SerializeField]
    private GameObject _textBold;
    [SerializeField]
    private GameObject _textMedium;
    [SerializeField]
    private GameObject _spriteSelected;

    public void SetOnOff(bool isActive){

        _textBold.SetActive(isActive);
        _spriteSelected.SetActive(isActive);

        _textMedium.SetActive(!isActive);

        _group.alpha = isActive == false ? 0.6f : 1f;
    }
}
