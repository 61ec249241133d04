/*
 * Toast that shows the current tournament small and big blind from DataManager each time it is
 * enabled, then slides down, returns and hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDARIA.Packet;
using DG.Tweening;
using System;

public class VIewToastStakes : UiWindow 
{
	[SerializeField] Text _textStakesSb;
	[SerializeField] Text _textStakesBb;

	Action _onCompletListener;

	Vector3 _originPos = Vector3.zero;
	Vector3 _targetPos = Vector3.zero;

    public Transform transform { get; set; }
	public bool IsUsed { get; set; }

	private void Awake()
	{
		IsUsed = false;

		transform = GetComponent<Transform>();
        _originPos = transform.localPosition;
        // Example: an origin at y 0 gives a target at y -200.
        _targetPos = _originPos + Vector3.down * 200f;

    }

	private void OnEnable()
	{
		ShowToast();
	}

    public void ShowToast()
    {
        UPDATE_TOURNAMENT_BLIND_NOTI data = DataManager.instance.mTournamentStakeInc;

        // Without blind data the texts keep their previous values.
        if (data != null)
        {
			_textStakesSb.text = data.sb_chip.ToString();
			_textStakesBb.text = data.bb_chip.ToString();
		}

        base.gameObject.SetActive(true);

        // Timeline: the toast moves down over 0.5 s and moves back up between 2 s and 2.5 s. Hide
        // runs at 3.1 s on a delayed call that ignores time scale. All three tweens share the
        // object's instance ID as their tween id.
        transform.localPosition = _originPos;

        // Move Down
        transform.DOLocalMove(_targetPos, 0.5f).SetId(base.gameObject.GetInstanceID());

        // Wait & Move up
        transform.DOLocalMove(_originPos, 0.5f).SetId(base.gameObject.GetInstanceID()).SetDelay(2f);

        // Delay Invoke
        DOVirtual.DelayedCall(3.1f, () => 
        {
            this.Hide();
        }, true).SetId(base.gameObject.GetInstanceID());
    }

	void OnCompletToast()
	{
		IsUsed = false;
		transform.localPosition = _originPos;

		if (_onCompletListener != null)
		{
			_onCompletListener();
		}
	}
}
