namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;

    using ZENDARO.Common.Events;
    using static ZENDARO.Common.Terminator;
    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.Vna.App.LimitLines;

    #endregion

    /// <summary>
    /// ILimitLineControllerPresenter Presenter interface
    /// </summary>
    public interface ILimitLineControllerPresenter
    {
        /// <summary>
        /// Represents the default limit segment. 
        /// it is recommended that the presenter uses this property 
        /// to instantiate limit segments for limit lines.
        /// </summary>
        IViewLimitLineSegment DefaultLimitSegment { get; set; }

        /// <summary>
        /// Set Limit Line Passed Flag 
        /// </summary>
        /// <param name="limitPass">pass/fail status.</param>
        void SetLimitLinePassedFlag(LimitLineResultEnum limitPass);

        /// <summary>
        /// Updates the terminator type.
        /// </summary>
        /// <param name="xType">Type of the X.</param>
        /// <param name="yType">Type of the Y.</param>
        void UpdateTerminatorType(TerminatorType xType, TerminatorType yType);

        /// <summary>
        /// Initializes the limit lines.
        /// </summary>
        /// <param name="limitLines">The limit lines.</param>
        void InitLimitLines(ILimitLineCollection limitLines);

        #region Events

        /// <summary>
        /// Event raised when limit touch enabling on off state is changed.
        /// </summary>
        event EventHandler LimitTouchEnablingChangedEvent;

        /// <summary>
        /// Event called when Limit Lines need a refresh -
        /// Limit type changed or segments were edited.
        /// </summary>
        event EventHandler UpdateLimitLinesEvent;

        /// <summary>
        /// Event raised when active limit type changes.
        /// </summary>
        event EventHandler<OneParamEventArg<LimitTestType>> ChangeActiveLimitTypeEvent;

        /// <summary>
        /// Event raised when a new default segment is needed.
        /// </summary>
        event EventHandler<TwoParamEventArgs<LimitTestType, IViewLimitLineSegment>> GetDefaultLimitSegmentEvent;

        #endregion

        #region Exposed Delegate

        /// <summary>
        /// Gets or sets the add limit segment delegate.
        /// </summary>
        /// <value>The add limit segment delegate.</value>
        Func<ISampleLimitSegment, bool> AddLimitSegmentDelegate { get; set; }

        /// <summary>
        /// Gets or sets the edit limit segment delegate.
        /// </summary>
        /// <value>The edit limit segment delegate.</value>
        Func<int, ISampleLimitSegment, bool> EditLimitSegmentDelegate { get; set; }

        /// <summary>
        /// Gets or sets the delete limit segment delegate.
        /// </summary>
        /// <value>The delete limit segment delegate.</value>
        Func<int, LimitTestType, bool> DeleteLimitSegmentDelegate { get; set; }

        /// <summary>
        /// Gets or sets the preset limits delegate.
        /// </summary>
        /// <value>The preset limits delegate.</value>
        Func<bool> PresetLimitsDelegate { get; set; }

        #endregion
    }
}
