/*
 * Plays the face-off animation on a UI Image. An Animator drives a SpriteRenderer, and a coroutine
 * copies that sprite into the Image every frame. OnCompleteAnimation ends the copying, lifts and
 * fades the Image, then deactivates the object. The next enable restarts from the saved position
 * at full color.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FaceOffAni : MonoBehaviour
{

    [SerializeField] Image _image;
    [SerializeField] Animator _animator;
    [SerializeField] SpriteRenderer _renderer;
    Coroutine _corAni;

    string _aniName = string.Empty;

    Vector3 _originPosition = Vector3.zero;

    void Awake()
    {
        _originPosition = transform.localPosition;
    }
    void OnEnable()
    {
        // Stops any earlier copy loop so only one runs at a time.
        StopAnimation();
        _corAni = StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        _image.color = Color.white;

        _animator.Play(_aniName);
        transform.localPosition = _originPosition;

        while (true)
        {
            // The Animator changes the SpriteRenderer, so copying each frame keeps the UI Image in
            // step.
            _image.sprite = _renderer.sprite;
            yield return null;
        }
    }
    void StopAnimation()
    {
        if (_corAni != null)
        {
            StopCoroutine(_corAni);
            _corAni = null;
        }
    }

    public void OnCompleteAnimation()
    {
        StopAnimation();
        // After a one-second delay the image rises 20 units over one second, and from 1.1 seconds
        // it fades out over one second; both tweens carry this object's instance id so they can be
        // killed by that id.
        transform.DOLocalMoveY(_originPosition.y + 20, 1).SetDelay(1).SetId(gameObject.GetInstanceID());
        _image.DOColor(Color.clear, 1).SetDelay(1.1f).SetId(gameObject.GetInstanceID()).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
