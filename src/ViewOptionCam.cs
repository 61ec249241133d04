/*
 * Camera on/off row that mirrors GameData.IsCamOn and follows its change event while enabled. A
 * press flips the state, saves it through GameData and sends the camera-off data from DataManager
 * to the server. In the tournament scene, the row's group stops taking input.
 */
using System;
using UnityEngine;

public class ViewOptionCam : ViewOption
{
    public CanvasGroup _group;

    private void Awake()
    {
        _btnConfirm.AddListener = new Action(OnPressedBtnOnOff);
    }

    private void OnEnable()
    {
        base.IsOn = GameData.IsCamOn;
        GameData.eOnChangeCamOnOff += OnChangedCamValue;
        CheckOnOffCam();
    }

    private void OnDisable()
    {
        GameData.eOnChangeCamOnOff -= OnChangedCamValue;
    }

    private void OnChangedCamValue(bool value)
    {
        base.IsOn = value;
    }

    private void OnPressedBtnOnOff()
    {
        // The IsOn setter already runs SetTrigger, and the next line runs it again.
        base.IsOn = !_isOn;
        base.SetTrigger();
        GameData.IsCamOn = IsOn;
        GameData.SetCamOnnOff(IsOn);
        // RenewCameraOffInfo receives the inverse of IsOn, meaning true when the camera is now
        // off.
        int[] array = DataManager.instance.RenewCameraOffInfo(!IsOn);
        ServerManager.instance.SET_CAMERA_INFO_REQ(array);     
    }

    private void CheckOnOffCam()
    {
        if (GameData.CurrentScene == TypeScene.Tournament)
        {
            _group.interactable = false;
            _group.blocksRaycasts = false;
        }
        else
        {
            _group.interactable = true;
            _group.blocksRaycasts = true;
        }
    }
}
