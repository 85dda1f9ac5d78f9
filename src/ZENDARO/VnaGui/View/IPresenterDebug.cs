namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Utilized by the Presenter to receive DebugEvents that are meant to be handled by the View.
    /// </summary>
    public interface IPresenterDebug : IDebug
    {
        /// <summary>
        /// Gets or sets a value indicating whether [program FPGA user succeed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [program FPGA user succeed]; otherwise, <c>false</c>.
        /// </value>
        bool ProgramFpgaUserSucceed { get; set; }

        /// <summary>
        /// Occurs when [query FPGA image type event].
        /// </summary>
        event EventHandler QueryFPGAImageTypeEvent;
    }
}
