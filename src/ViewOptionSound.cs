/*
 * Sound on/off row with a volume slider, kept in step with GameData.SoundVolume. The slider's
 * change handler stores the volume and applies it to SoundManager. Crossing 0 or 0.1 while the
 * state disagrees toggles the row through the same handler the button uses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ViewOptionSound : ViewOption
{
	public Slider _sliderSound;

	public Sprite spriteSoundOn;

	public Sprite spriteSoundOff;

	public Image spriteSliderHandle;

	private void Awake()
	{
		this._btnConfirm.AddListener = new Action(this.OnPressedBtnConfirm);
		this._sliderSound.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<float>(this.OnValueChanged));
	}

	private void OnEnable()
	{
		// 0.1 is the threshold for "on". Volumes below it show as off. The state is set before the
		// slider, so the slider's listener finds it matching.
		if (GameData.SoundVolume >= 0.1f)
		{
			this.IsOn = true;
			this.SetHandleSprite(true);
		}
		else
		{
			this.IsOn = false;
			this.SetHandleSprite(false);
		}
		this._sliderSound.value = GameData.SoundVolume;
	}

	private void OnPressedBtnConfirm()
	{
		// The state flips before the slider moves. When the slider's change handler re-runs, it
		// sees matching state and triggers no further toggle.
		this.IsOn = !this._isOn;
		this.SetTrigger();
		GameData.IsSoundOnOff = this.IsOn;
		if (this.IsOn)
		{
			this.SetHandleSprite(true);
			// Turning on sets the volume to 0.1, the lowest value that counts as on; turning off
			// sets it to 0.
			this._sliderSound.value = 0.1f;
			
		}
		else
		{
			this.SetHandleSprite(false);
			this._sliderSound.value = 0f;
		}
	}

	private void OnValueChanged(float value)
	{
		GameData.SoundVolume = value;
		SoundManager.Instance.UpdateVolume(value, value);
		// Dragging to 0 while on switches the row off. That sets the slider to 0, which is already
		// its value, so no new change event follows.
		if (value <= 0f && this.IsOn)
		{
			this.SetHandleSprite(false);
			this.OnPressedBtnConfirm();
		}
		else if (value >= 0.1f && !this.IsOn)
		{
			this.SetHandleSprite(true);
			this.OnPressedBtnConfirm();
		}
	}

	private void SetHandleSprite(bool isOn)
	{
		this.spriteSliderHandle.sprite = ((!isOn) ? this.spriteSoundOff : this.spriteSoundOn);
	}
}
