/*
 * Two jackpot panel variants chosen by device model. The iPad variant runs only on iPad devices
 * and does nothing on zoom. The other variant runs on all other devices and hides its panel when
 * the zoom camera takes over.
 */
using UnityEngine;

public class IpadGamblingJackpotPanel : GamblingJackpotPanelBase
{
    protected override bool ShouldBeActive()
    {
        return SystemInfo.deviceModel.Contains("iPad");
    }

    protected override void OnTransitionedToZoomCamera()
    {

    }
}

public class NonIpadGamblingJackpotPanel : GamblingJackpotPanelBase
{
	protected override bool ShouldBeActive()
    {
        return !SystemInfo.deviceModel.Contains("iPad");
    }

    protected override void OnTransitionedToZoomCamera()
    {
        jackpotPanel.SetActive(false);
    }
}
