/*
 * Makes a target transform follow this tooltip's position every frame. Disabling the tooltip hides
 * and forgets the target.
 */
using UnityEngine;

/// <summary>
/// 보상 툴팁.
/// </summary>
public class TooltipPosition : MonoBehaviour
{
    Transform _target;

    private void OnDisable()
    {
        if(_target != null)
        {
            _target.gameObject.SetActive(false);
        }
        _target = null;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if(_target == null)
        {
            return;
        }
        // The position is copied only while a target is set.
        _target.position = transform.position;
    }

    public void SetTarget(Transform target)
    {

        _target = target;
        _target.gameObject.SetActive(true);
    }
}
