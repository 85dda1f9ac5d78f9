/*
 * Exposes a proposed step size as a float.
 */
namespace ZENDARO.VnaGui.View
{
    public interface IDisplayPropertyStepChange
    {
        float ProposedStepSize { get; }
    }
}
