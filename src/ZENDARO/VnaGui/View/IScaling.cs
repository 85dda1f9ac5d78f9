namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    /// <summary>
    /// A simple interface that expose the required properties of Scaling
    /// </summary>
    public interface IScaling
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        #region Properties
        /// <summary>
        /// Gets or sets the bottom value.
        /// </summary>
        /// <value>
        /// The bottom value.
        /// </value>
        float BottomValue { get; set; }

        /// <summary>
        /// Gets or sets the data point.
        /// </summary>
        /// <value>
        /// The data point.
        /// </value>
        int DataPoint { get; set; }

        /// <summary>
        /// Gets or sets the scale per division.
        /// </summary>
        /// <value>
        /// The scale per division.
        /// </value>
        float ScalePerDivision { get; set; }

        /// <summary>
        /// Gets or sets the top value.
        /// </summary>
        /// <value>
        /// The top value.
        /// </value>
        float TopValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the indicate dataview is Loss type
        /// </summary>
        bool IsLostType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [mark reference line].
        /// </summary>
        bool MarkReferenceLine { get; set; }

        /// <summary>
        /// Gets or sets the reference position.
        /// </summary>
        int ReferencePosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is circular type].
        /// </summary>
        bool IsCircularType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show prefix].
        /// </summary>
        bool ShowPrefix { get; set; }

        /// <summary>
        /// Gets or sets the resolution.
        /// </summary>
        /// <value>The resolution.</value>
        float Resolution { get; set; }
        #endregion Properties
        #region Methods

        /// <summary>
        /// Updates the top bottom resolution.
        /// </summary>
        /// <param name="top">The top.</param>
        /// <param name="bottom">The bottom.</param>
        /// <param name="resolution">The resolution.</param>
        void UpdateTopBottomResolution(decimal top, decimal bottom, float resolution);
        #endregion Methods
    }
}
