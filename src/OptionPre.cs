/*
 * Options window whose close button saves local game data through GameData before hiding the
 * window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionPre : UiWindow
{
    private float _volSound;

    [SerializeField]
    private Slider _sliderSound;

    [SerializeField]
    private UiButton _btnClose;

    private void Awake()
    {
        _btnClose.AddListener = new Action(OnPressedBtnClose);
    }

    private void OnPressedBtnClose()
    {
        GameData.SaveLocalData();
        base.Hide();
    }
}
