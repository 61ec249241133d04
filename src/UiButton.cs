using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's button: a click runs the one listener assigned through AddListener (a new
/// assignment replaces it). While pressed the Image shows _pressedSprite, if one is set. A
/// CanvasGroup on the button or above it that is not interactable blocks the click.
/// </summary>
public class UiButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public Sprite _pressedSprite;

    Action _onClickListener;
    Sprite _normalSprite;
    bool _isPressed;

    public Action AddListener
    {
        set { _onClickListener = value; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!IsInteractable(transform))
        {
            return;
        }

        Image image = GetComponent<Image>();
        if (_pressedSprite != null && image != null)
        {
            _normalSprite = image.sprite;
            image.sprite = _pressedSprite;
            _isPressed = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_isPressed)
        {
            GetComponent<Image>().sprite = _normalSprite;
            _isPressed = false;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsInteractable(transform))
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Btn);

        if (_onClickListener != null)
        {
            _onClickListener();
        }
    }

    public static bool IsInteractable(Transform button)
    {
        for (Transform t = button; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable)
            {
                return false;
            }
        }
        return true;
    }
}
