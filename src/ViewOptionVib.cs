/*
 * Vibration on/off row that reads GameData.isVibOnOff on enable and writes the flipped value back
 * after each press.
 */
using System;
using UnityEngine;

public class ViewOptionVib : ViewOption
{
	private void Awake()
	{
		_btnConfirm.AddListener = new Action(OnPressedBtnOnOff);
	}

	private void OnEnable()
	{
		base.IsOn = GameData.isVibOnOff;
	}

	private void OnPressedBtnOnOff()
	{
		base.IsOn = !_isOn;
		base.SetTrigger();
		GameData.isVibOnOff = IsOn;
	}
}
