namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using static ZENDARO.Common.Terminator;
    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.Core.View;

    #endregion

    /// <summary>
    /// Exposed to UI element of Add/Edit Limit Segment Dialog
    /// </summary>
    public interface ISampleLimitSegment : IPropertyChangedInStep
    {
        /// <summary>
        /// Gets the start X value.
        /// </summary>
        /// <value>The start X value.</value>
        double StartXValue { get; }

        /// <summary>
        /// Gets the stop X value.
        /// </summary>
        /// <value>The stop X value.</value>
        double StopXValue { get; }

        /// <summary>
        /// Gets the start Y value.
        /// </summary>
        /// <value>The start Y value.</value>
        float StartYValue { get; }

        /// <summary>
        /// Gets the stop Y value.
        /// </summary>
        /// <value>The stop Y value.</value>
        float StopYValue { get; }

        /// <summary>
        /// Gets or sets the start X.
        /// </summary>
        /// <value>The start X.</value>
        string StartX { get; set; }

        /// <summary>
        /// Gets or sets the start Y.
        /// </summary>
        /// <value>The start Y.</value>
        string StartY { get; set; }

        /// <summary>
        /// Gets or sets the stop X.
        /// </summary>
        /// <value>The stop X.</value>
        string StopX { get; set; }

        /// <summary>
        /// Gets or sets the stop Y.
        /// </summary>
        /// <value>The stop Y.</value>
        string StopY { get; set; }

        /// <summary>
        /// Gets the X Terminator type.
        /// </summary>
        /// <value>The type of the X terminator.</value>
        TerminatorType XTerminator { get; set; }

        /// <summary>
        /// Gets or sets the Y Terminator type.
        /// </summary>
        /// <value>The type of the Y terminator.</value>
        TerminatorType YTerminator { get; set; }

        /// <summary>
        /// Gets or sets the type of the limit.
        /// </summary>
        /// <value>The type of the limit.</value>
        LimitTestType LimitType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [coupled X].
        /// </summary>
        /// <value><c>true</c> if [coupled X]; otherwise, <c>false</c>.</value>
        bool CoupledX { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [coupled Y].
        /// </summary>
        /// <value><c>true</c> if [coupled Y]; otherwise, <c>false</c>.</value>
        bool CoupledY { get; set; }

        /// <summary>
        /// Initializes the specified start.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="stop">The stop.</param>
        /// <param name="type">The type.</param>
        /// <param name="coupledX">if set to <c>true</c> [coupled X].</param>
        /// <param name="coupledY">if set to <c>true</c> [coupled Y].</param>
        /// <param name="limitController">The limit controller.</param>
        void Initialize(
            IViewLimitLinePoint start,
            IViewLimitLinePoint stop,
            LimitTestType type,
            bool coupledX,
            bool coupledY,
            ILimitLineController limitController);

        /// <summary>
        /// Validates the segment.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="limitType">Type of the limit.</param>
        /// <param name="overlapSegment">The overlap segment.</param>
        /// <returns>An enum of the validation result.</returns>
        /// <exception cref="System.ArgumentException">
        /// If this instance is not properly constructed.
        /// To create an instance use one of the provided constructors.
        /// </exception>
        LimitSegValidationResult ValidateSegment(int index, LimitTestType limitType,
            out IViewLimitLineSegment overlapSegment);
    }
}
