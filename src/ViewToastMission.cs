/*
 * Mission toast that fills its labels from the current alert before the base ViewToast plays. The
 * alert is read from DataManager as a USER_MISSION_INFO. Mission codes 10001 and 10002 pick a
 * level icon or a daily wins icon and may show a progress bar; every other code uses the top hand
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CYDARIA.Packet;

public class ViewToastMission : ViewToast 
{
	[SerializeField] Text _textLevel;
	[SerializeField] Text _textTitle;
	[SerializeField] Text _textPrograss;
	[SerializeField] Text _textRewardGem;
	[SerializeField] Text _textRewardChip;
	[SerializeField] Image _spriteIcon;
	[SerializeField] Image _spriteFill;

	MissionChecker _setter = new MissionChecker();

	public override void ShowToast(TypeUiToast toastType, Action onCompletLIstener)
	{
		
		SetMissionInformation();
		base.ShowToast(toastType, onCompletLIstener);
	}

	void SetMissionInformation()
	{
		// If the fill or icon image is unassigned nothing is filled, yet the toast still plays
		// with its previous content.
		if (_spriteFill == null || _spriteIcon == null)
		{
            return;
		}

		// The progress bar starts hidden and is shown only for an in-progress mission with code
		// 10001 or 10002.
		_spriteFill.transform.parent.gameObject.SetActive(false);

		var data = (USER_MISSION_INFO)DataManager.instance.mCurrentAlertType;

		_setter.SetTitle(_textTitle, data.mission_info.name);
		_setter.SetRewardChip(_textRewardChip, MoneyFormatter.ToString((double)data.mission_info.reward_chip));

		if (data.mission_info.reward_gem != 0)
		{
			_setter.SetRewardGem(_textRewardGem, (int)data.mission_info.reward_gem);
		}
		// The gem reward row is hidden when the gem reward is zero.
		_textRewardGem.transform.parent.gameObject.SetActive(data.mission_info.reward_gem != 0);

		if (data.state == (int)MissionChecker.MISSION_STATUS.ING) 
		{
			if (data.mission_info.mission_code == 10001 || data.mission_info.mission_code == 10002) 
			{
				_setter.SetPrograss(_spriteFill, _textPrograss, data.mission_info.param_2, data.mission_info.param_1);
				_spriteFill.transform.parent.gameObject.SetActive(true);
			}
		}


		if (data.mission_info.mission_code == 10001) 
		{
            _setter.SetIcon(_spriteIcon, TypeIcon.ReachLevel, 0);
            _setter.SetLevel(_textLevel, "LV." + DataManager.instance.mMyInfo.Level);
		} 
		else if (data.mission_info.mission_code == 10002) 
		{
            _textLevel.gameObject.SetActive (false);
            _setter.SetIcon(_spriteIcon, TypeIcon.DailyWins, 1);
		} 
		else 
		{
            _textLevel.gameObject.SetActive (false);
            // Other codes pass mission_param to SetIcon where the two branches above pass a fixed
            // 0 or 1.
            _setter.SetIcon(_spriteIcon, TypeIcon.TopHand, data.mission_info.mission_param);
        }
    }
}
