namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    using ZENDARO.Common.Events;
    using ZENDARO.Core.View;
    using static ZENDARO.VnaApp.VnaEnum;

    #endregion

    /// <summary>
    /// Single marker interface
    /// </summary>
    /// <seealso cref="ZENDARO.Core.View.IPropertyChangedInStep" />
    public interface IMarker : IPropertyChangedInStep
    {
        /// <summary>
        /// Gets the marker number.
        /// </summary>
        /// <value>
        /// The marker number.
        /// </value>
        MarkerEnum MarkerNum { get; }

        /// <summary>
        /// Gets or sets the state of the marker.
        /// </summary>
        /// <value>
        /// The state of the marker.
        /// </value>
        CoreGuiEnum.OnOffStatus MarkerState { get; set; }

        /// <summary>
        /// Gets or sets the type of the marker.
        /// </summary>
        /// <value>
        /// The type of the marker.
        /// </value>
        GuiEnum.MarkerType MarkerType { get; set; }

        /// <summary>
        /// Gets or sets the position of the marker.
        /// </summary>
        /// <value>
        /// The position of the marker.
        /// </value>
        string MarkerPosition { get; set; }

        /// <summary>
        /// Gets or sets the marker point index.
        /// </summary>
        /// <value>
        /// The marker point index.
        /// </value>
        float MarkerPointIndex { get; set; }

        /// <summary>
        /// Gets or sets the position of the delta marker.
        /// </summary>
        /// <value>
        /// The position of the delta marker.
        /// </value>
        string DeltaMarkerPosition { get; set; }

        /// <summary>
        /// Gets or sets the position readout.
        /// </summary>
        /// <value>
        /// The position readout.
        /// </value>
        string PositionReadout { get; set; }

        /// <summary>
        /// Gets or sets the value readout.
        /// </summary>
        /// <value>
        /// The value readout.
        /// </value>
        string ValueReadout { get; set; }

        /// <summary>
        /// Gets or sets the display position readout.
        /// </summary>
        /// <value>
        /// The display position readout.
        /// </value>
        string DisplayPositionReadout { get; set; }

        /// <summary>
        /// Sets the marker to peak.
        /// </summary>
        void SetMarkerToPeak();

        /// <summary>
        /// Sets the marker to valley.
        /// </summary>
        void SetMarkerToValley();

        /// <summary>
        /// Gets or sets the state of the tracking.
        /// </summary>
        /// <value>
        /// The state of the tracking.
        /// </value>
        CoreGuiEnum.OnOffStatus TrackingState { get; set; }

        /// <summary>
        /// Gets or sets the tracking mode.
        /// </summary>
        /// <value>
        /// The tracking mode.
        /// </value>
        GuiEnum.TrackingMode TrackingMode { get; set; }

        #region Events

        /// <summary>
        /// Event raised when user wants to set marker position to peak.
        /// </summary>
        event EventHandler SetMarkerToPeakEvent;

        /// <summary>
        /// Event raised when user wants to set marker position to a valley.
        /// </summary>
        event EventHandler SetMarkerToValleyEvent;

        /// <summary>
        /// Event raised when marker state is changed.
        /// </summary>
        event EventHandler MarkerStateChangedEvent;

        /// <summary>
        /// Event raised when marker position changed.
        /// </summary>
        event EventHandler<OneParamEventArg<MarkerEnum>> MarkerPositionChangedEvent;
        #endregion Events
    }
}
