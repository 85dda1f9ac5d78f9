namespace ZENDARO.VnaGui.View
{
    #region Usings

    using System;

    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.Core.View;
    using ZENDARO.Common.Events;

    #endregion

    /// <summary>
    /// A simple interface to the presenter layer to query or set value of interest
    /// related to Sweep Module
    /// </summary>
    public interface ISweep : ICloneable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the state of the sweep.
        /// </summary>
        /// <value>
        /// The state of the sweep.
        /// </value>
        GuiEnum.SweepState SweepState { get; set; }

        /// <summary>
        /// Gets or sets the type of the sweep.
        /// </summary>
        /// <value>
        /// The type of the sweep.
        /// </value>
        GuiEnum.SweepType SweepType { get; set; }

        /// <summary>
        /// Gets or sets the state of the RF immunity.
        /// </summary>
        /// <value>
        /// The state of the RF immunity.
        /// </value>
        GuiEnum.RFImmunityState RFImmunityState { get; set; }

        /// <summary>
        /// Gets or sets the data points.
        /// </summary>
        /// <value>
        /// The data points.
        /// </value>
        int DataPoints { get; set; }

        string IFBW { get; set; }

        bool IsHighResolutionMode { get; set; }

        /// <summary>
        /// Gets or sets the state of the RF in hold.
        /// </summary>
        /// <value>
        /// The state of the RF in hold.
        /// </value>
        CoreGuiEnum.OnOffStatus RFInHold { get; set; }

        /// <summary>
        /// Gets or sets the source power.
        /// </summary>
        /// <value>
        /// The source power.
        /// </value>
        PowerLevel SourcePower { get; set; }

        /// <summary>
        /// Gets or sets the factory number of points.
        /// </summary>
        /// <value>
        /// The factory number of points.
        /// </value>
        int FactoryNumOfPoints { get; set; }

        /// <summary>
        /// Gets or sets the flex cal number of points.
        /// </summary>
        /// <value>
        /// The flex cal number of points.
        /// </value>
        int FlexCalNumOfPoints { get; set; }

        /// <summary>
        /// Gets or sets the sweep averaging.
        /// </summary>
        /// <value>
        /// The sweep averaging.
        /// </value>
        int SweepAveraging { get; set; }

        /// <summary>
        /// Gets the averaging count.
        /// </summary>
        /// <value>
        /// The averaging count.
        /// </value>
        int AveragingCount { get; }

        /// <summary>
        /// Gets the averaging status.
        /// </summary>
        /// <value>
        /// The averaging status.
        /// </value>
        CoreGuiEnum.OnOffStatus AveragingStatus { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Restarts the sweep.
        /// </summary>
        void RestartSweep();

        /// <summary>
        /// Event raised when the averaging count is updated
        /// </summary>
        event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;

        #endregion Methods
    }
}
