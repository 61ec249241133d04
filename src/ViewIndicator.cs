/*
 * Indicator that plays the Indicator animation on its Animator and, through a coroutine, mirrors
 * the SpriteRenderer's current sprite into a UI Image every frame. RefreshViewAll is public; it
 * activates the object and restarts both the copy loop and the animation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewIndicator : MonoBehaviour
{
    [SerializeField] private Image _image;
    [SerializeField] private Animator _animator;
    [SerializeField] private SpriteRenderer _renderer;

    private Coroutine _corIndicator;

    private readonly string INDICATOR_ANIMATION = "Indicator";


    private void OnEnable()
    {
        RefreshViewAll();
    }

    public void RefreshViewAll()
    {
        // On an inactive object this runs OnEnable, which calls this method again. The outer call
        // then stops the nested call's coroutine below, so only one loop remains.
        gameObject.SetActive(true);

        CheckCoroutine();
        _corIndicator = StartCoroutine(SpriteChanger());

        _animator.Play(INDICATOR_ANIMATION);
    }

    private IEnumerator SpriteChanger()
    {
        while (true)
        {
            _image.sprite = _renderer.sprite;
            yield return null;
        }
    }

    private void CheckCoroutine()
    {
        if (null != _corIndicator)
        {
            StopCoroutine(_corIndicator);
            _corIndicator = null;
        }
    }

}
