/*
 * Mirrors an animated SpriteRenderer into a UI Image: while the object is enabled, a coroutine
 * copies the renderer's current sprite onto the image every frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CamAni : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Animator _animator;
    [SerializeField] private SpriteRenderer _renderer;

    private Coroutine _corAni;

    private void OnEnable()
    {
        if (null != _corAni)
        {
            StopCoroutine(_corAni);
            _corAni = null;
        }

        // Any earlier copy loop is stopped first, so enabling the object again never leaves two
        // loops writing to the same image.
        _corAni = StartCoroutine(StartAnimation());
    }

    private IEnumerator StartAnimation()
    {
        while (true)
        {
            _image.sprite = _renderer.sprite;
            yield return null;
        }
    }
}
