/*
 * Shows the bet-slider text while the raise control is pressed and hides it half a second after
 * release, unless it is pressed again in that time. Each release restarts the single timer
 * coroutine, so only the latest release can hide the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ViewRaiseExitChecker : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
    bool _isRaisePressed;
    [SerializeField]
    GameObject _betSliderText;
    Coroutine _corReleaseChecker;

    private void OnEnable() {
        _isRaisePressed = false;
        _betSliderText.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData) {
        _betSliderText.SetActive(true);
        _isRaisePressed = true;
    }

    public void OnPointerUp(PointerEventData eventData) {
        _isRaisePressed = false;
        StartReleaseChecker();
    }

    private void StartReleaseChecker() {
        if (_corReleaseChecker != null) {
            StopCoroutine(_corReleaseChecker);
            _corReleaseChecker = null;
        }
        _corReleaseChecker = StartCoroutine(ReleaseTimeChecker());
    }

    private IEnumerator ReleaseTimeChecker() {
        yield return new WaitForSeconds(0.5f);
        // The press flag is checked again after the wait, so a new press during the delay keeps
        // the text visible.
        if (!_isRaisePressed) {
            _betSliderText.SetActive(false);
        }
    }
}
