/*
 * Buy-in view contract: one call sets the slider value, another the amount and colour.
 */
using UnityEngine;

public interface IViewBuyin
{
    void RefreshViewSlider(float value);
    void RefreshViewAll(ulong money, Color color);
}
