/*
 * Auto-dimming delay choices from one to fifteen minutes, plus Never; values are positions, so
 * FiveMinutes is 3.
 */
namespace ZENDARO.Gui.Common.Components.Systems
{
    public enum AutoDimmingLevel
    {
        OneMinutes = 0,
        TwoMinutes,
        ThreeMinutes,
        FiveMinutes,
        TenMinutes,
        FifteenMinutes,
        Never,
    }
}
