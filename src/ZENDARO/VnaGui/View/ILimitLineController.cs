namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;

    using static ZENDARO.Common.Terminator;
    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.Common.Validations;
    using ZENDARO.Common.Events;
    using ZENDARO.Vna.App.LimitLines;
    using ZENDARO.Core.View;

    #endregion

    /// <summary>
    /// Implemented by limitlinecontroller module
    /// </summary>
    public interface ILimitLineController : IPropertyChangedInStep
    {
        void UpdateTerminatorType(TerminatorType xType, TerminatorType yType);

        /// <summary>
        /// Gets or sets the LimitLine status.
        /// </summary>
        CoreGuiEnum.OnOffStatus HasAlarm { get; set; }

        /// <summary>
        /// Gets or sets the LimitLine status.
        /// </summary>
        CoreGuiEnum.OnOffStatus ShowMessage { get; set; }

        /// <summary>
        /// Gets or sets whether the limit test is on, and whether the upper and the lower
        /// segmented limit lines are on.
        /// </summary>
        CoreGuiEnum.OnOffStatus IsOn { get; set; }
        CoreGuiEnum.OnOffStatus UpperIsOn { get; set; }
        CoreGuiEnum.OnOffStatus LowerIsOn { get; set; }

        /// <summary>
        /// Gets the limit line result.
        /// </summary>
        /// <value>The limit line result.</value>
        LimitLineResultEnum LimitLineResult { get; }

        /// <summary>
        /// Gets the limit lines.
        /// </summary>
        /// <value>The limit lines.</value>
        IViewLimitLineCollection LimitLines { get; }

        /// <summary>
        /// Gets or sets the active type of the limit.
        /// </summary>
        /// <value>The type of the active limit.</value>
        LimitTestType ActiveLimit { get; set; }

        /// <summary>
        /// Gets or sets the limit line mode.
        /// </summary>
        /// <value>The limit line mode.</value>
        LimitLineMode LimitLineMode { get; set; }

        /// <summary>
        /// Gets the sample limit point model.
        /// </summary>
        ISampleLimitSegment SampleLimitSegment { get; }

        /// <summary>
        /// Gets the X Terminator type.
        /// </summary>
        /// <value>The type of the X terminator.</value>
        TerminatorType XTerminatorType { get; }

        /// <summary>
        /// Gets the Y Terminator type.
        /// </summary>
        /// <value>The type of the Y terminator.</value>
        TerminatorType YTerminatorType { get; }

        /// <summary>
        /// Gets or sets the X validator.
        /// </summary>
        /// <value>The X validator.</value>
        IValidator<double> XValidator { get; set; }

        /// <summary>
        /// Gets or sets the Y validator.
        /// </summary>
        /// <value>The Y validator.</value>
        IValidator<float> YValidator { get; set; }

        /// <summary>
        /// Enable limit touch.
        /// </summary>
        void EnableLimitTouch();

        /// <summary>
        /// Disable limit touch.
        /// </summary>
        void DisableLimitTouch();

        /// <summary>
        /// Limits the preset.
        /// </summary>
        bool LimitPreset();

        /// <summary>
        /// Add a new limit
        /// </summary>
        /// <param name="segment">the segment to be added.</param>
        bool AddLimitSegment(ISampleLimitSegment segment);

        /// <summary>
        /// Edits the limit line.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="segment">The segment.</param>
        /// <returns>True if operation successful, otherwise false.</returns>
        bool EditLimitSegment(int index, ISampleLimitSegment segment);

        /// <summary>
        /// Deletes the limit point.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="testType">Type of the test.</param>
        /// <returns>True if operation successful, otherwise false.</returns>
        bool DeleteLimitSegment(int index, LimitTestType testType);

        /// <summary>
        /// Deletes the limit segment.
        /// </summary>
        /// <param name="keyId">The key id.</param>
        /// <param name="testType">Type of the test.</param>
        /// <returns>True if operation successful, otherwise false.</returns>
        bool DeleteLimitSegment(string keyId, LimitTestType testType);

        /// <summary>
        /// Add a new segment for advanced mode
        /// </summary>
        /// <param name="x">the x value</param>
        /// <param name="y">the y value</param>
        /// <returns>The created limit point</returns>
        IViewLimitLinePoint CreateLimitPoint(double x, float y);

        /// <summary>
        /// Gets the default limit segment.
        /// </summary>
        /// <param name="limitType">Type of the limit.</param>
        /// <returns>the limit seg to be added as default.</returns>
        IViewLimitLineSegment GetDefaultLimitSegment(LimitTestType limitType);

        /// <summary>
        /// Gets the limit segment.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="limitType">Type of the limit.</param>
        /// <returns>limit seg of type irrespective of data types.</returns>
        IViewLimitLineSegment GetLimitSegment(int index, LimitTestType limitType);
    
        #region Events

        /// <summary>
        /// Event raised when limit line segments updated.
        /// This event triggers frequency sweep update
        /// </summary>
        event EventHandler LimitSegmentsUpdatedEvent;

            /// <summary>
        /// Event raised when limit line mode changes
        /// </summary>
        event EventHandler LimitLineModeUpdatedEvent;

        #endregion 
    }
}
