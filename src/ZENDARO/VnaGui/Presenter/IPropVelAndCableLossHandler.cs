using static ZENDARO.Common.Terminator;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// This interface is for both VNA and PM.
    /// </summary>
    internal interface IPropVelAndCableLossHandler
    {
        /// <summary>
        /// Set the propogation veocity.
        /// </summary>
        /// <param name="terminator"></param>
        void SetPropVel(TerminatorType terminator);

        /// <summary>
        /// Set the cable loss.
        /// </summary>
        /// <param name="terminator"></param>
        void SetCableLoss(TerminatorType terminator);
    }
}
