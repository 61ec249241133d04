/*
 * Shows the privacy policy panel: accepting just hides the panel, while cancelling quits the
 * application.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour{

    [SerializeField]
    private UiButton _btnOk;
    [SerializeField]
    private UiButton _btnCancle;
    [SerializeField]
    private Transform _objContent;

    private GameObject _objPrivacyPolicy;
    private List<RectTransform> _chidPosition = new List<RectTransform>();

    public bool IsConfirm { get; set; }

    private void Awake(){

        _btnOk.AddListener = OnPressedBtnOk;
        _btnCancle.AddListener = OnPressedBtnCancle;

        // Caches each content child's RectTransform in child order; a child without one adds a
        // null entry.
        for (int i = 0; i < _objContent.childCount; i++){
            _chidPosition.Add(_objContent.GetChild(i).GetComponent<RectTransform>());
        }
    }

    private void Update()
    {
    }

    private void OnPressedBtnOk(){
        gameObject.SetActive(false);
    }

    private void OnPressedBtnCancle(){
        // Application.Quit has no effect in the editor, so cancel only closes a built player.
        Application.Quit();
    }

}
