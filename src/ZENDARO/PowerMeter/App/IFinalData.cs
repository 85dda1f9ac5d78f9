namespace ZENDARO.PowerMeter.App
{
    /// <summary>
    /// Base of the power meter's final data (IPowerFinalData). A reading carries no trace
    /// values, so this base declares no members of its own.
    /// </summary>
    public interface IFinalData
    {
    }
}
