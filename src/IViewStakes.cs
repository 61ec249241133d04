/*
 * Stakes view contract: sets the slider, or min/max stake and buy-in texts with a colour.
 */
using UnityEngine;

public interface IViewStakes
{
    void RefreshViewSlider(float value);
    void RefreshViewAll(string stakeMin, string stakeMax, string buyinMin, string buyinMax, Color color);
}
