using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button drawn by child objects instead of sprites: normal, green (confirm) or blue (all-in)
/// background, and a pressed overlay shown while it is held. A click runs the one listener
/// assigned through AddListener; a CanvasGroup on it or above it that is not interactable blocks it.
/// </summary>
public class UiButtonObjChange : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    [SerializeField] GameObject _objNormal;
    [SerializeField] GameObject _objGreen;
    [SerializeField] GameObject _objAllin;
    [SerializeField] GameObject _objPressed;

    Action _onClickListener;

    public Action AddListener
    {
        set { _onClickListener = value; }
    }

    /// <summary>
    /// Green wins over all-in; with both false the normal background is shown.
    /// </summary>
    public void SetButton(bool isGreen, bool isAllin)
    {
        _objGreen.SetActive(isGreen);
        _objAllin.SetActive(!isGreen && isAllin);
        _objNormal.SetActive(!isGreen && !isAllin);
    }

    public void ReleasePressedObject()
    {
        _objPressed.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (UiButton.IsInteractable(transform))
        {
            _objPressed.SetActive(true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        ReleasePressedObject();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!UiButton.IsInteractable(transform))
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayEffect(TypeEffect.Btn);

        if (_onClickListener != null)
        {
            _onClickListener();
        }
    }
}
