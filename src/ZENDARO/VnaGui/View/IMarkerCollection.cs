namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using static ZENDARO.VnaApp.VnaEnum;
    using static ZENDARO.Common.Terminator;

    #endregion

    /// <summary>
    /// View interface, implemented by Marker module's View component eg MarkerControl
    /// </summary>
    public interface IMarkerCollection
    {
        /// <summary>
        /// Gets or sets the X terminator.
        /// </summary>
        /// <value>
        /// The X terminator type.
        /// </value>
        TerminatorType XTerminator { get; set; }

        /// <summary>
        /// Gets or sets the type of the MakrerDisplay.
        /// </summary>
        /// <value>
        /// The type of the MakrerDisplay.
        /// </value>
        GuiEnum.MarkerDisplayMode MarkerDisplayMode { get; set; }

        /// <summary>
        /// Gets or sets the active marker number.
        /// </summary>
        /// <value>
        /// The active marker number.
        /// </value>
        MarkerEnum ActiveMarkerNumber { get; set; }

        /// <summary>
        /// Gets the active marker.
        /// </summary>
        /// <value>
        /// The active marker.
        /// </value>
        IMarker ActiveMarker { get; }

        /// <summary>
        /// Gets or sets the is any marker on.
        /// </summary>
        /// <value>
        /// The is any marker on.
        /// </value>
        bool IsAnyMarkerOn { get; set; }

        /// <summary>
        /// Gets the markers.
        /// </summary>
        /// <value>
        /// The markers.
        /// </value>
        IEnumerable<IMarker> Markers { get; }

        /// <summary>
        /// Gets or sets the lazy markers.
        /// </summary>
        /// <value>
        /// The lazy markers.
        /// </value>
        IEnumerable<IMarker> LazyMarkers { get; set; }

        /// <summary>
        /// Gets the bounded marker search collection.
        /// </summary>
        /// <value>
        /// The bounded marker search collection.
        /// </value>
        IEnumerable<IBoundedMarkerSearch> BoundedMarkerSearchCollection { get; }

        /// <summary>
        /// Sets all marker to default.
        /// </summary>
        void SetAllMarkerToDefault();

        /// <summary>
        /// Sets all marker off.
        /// </summary>
        void SetAllMarkerOff();

        /// <summary>
        /// Sets the marker to peak valley.
        /// </summary>
        void SetMarkerToPeakValley();

        /// <summary>
        /// Notifies the active marker changed.
        /// </summary>
        /// <param name="markerNum">The marker num.</param>
        void NotifyActiveMarkerChanged(MarkerEnum markerNum);

        /// <summary>
        /// Enables the marker touch.
        /// </summary>
        void EnableMarkerTouch();

        /// <summary>
        /// Disables the marker touch.
        /// </summary>
        void DisableMarkerTouch();

        /// <summary>
        /// Sets the bounded marker to peak.
        /// </summary>
        /// <param name="markerNum">The marker num.</param>
        void SetBoundedMarkerToPeak(MarkerEnum markerNum);

        /// <summary>
        /// Sets the bounded marker to vally.
        /// </summary>
        /// <param name="markerNum">The marker num.</param>
        void SetBoundedMarkerToVally(MarkerEnum markerNum);

        #region Events

        /// <summary>
        /// Event raised when user wants to turn off all marker state.
        /// </summary>
        event EventHandler TurnAllMarkerOffEvent;

        /// <summary>
        /// Event raised when user wants to reset all marker to default state.
        /// </summary>
        event EventHandler TurnAllMarkeToDefaultEvent;

        /// <summary>
        /// Event raised when user wants to set marker positions to peak.
        /// </summary>
        event EventHandler SetMarkerToPeakValleyEvent;

        /// <summary>
        /// Event raised when active marker changed.
        /// </summary>
        event EventHandler ActiveMarkerChangedEvent;

        /// <summary>
        /// Event raised when marker touch enabling state changed.
        /// </summary>
        event EventHandler MarkerTouchEnablingChangedEvent;

        #endregion Events
    }
}
