/*
 * Coordinates limit lines: it keeps one limit line collection per scale type in
 * LLCollectionDictionary, accepts scale type and sweep domain notifications, and edits segments.
 * It reports alarm, message and test results through events. Default parameters, parameter
 * coupling and collection setup are supplied from outside as delegates.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Sweeps;


namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLineMediator
    {
        bool State { get; set; }
        /// <summary>
        /// HasAlarm and ShowMessage are read-only. SetLimitAlarm and SetShowMessage are the setters
        /// on this interface, and AlarmStateChanged and ShowMessageStateChanged each carry one
        /// bool.
        /// </summary>
        bool HasAlarm { get; }
        bool ShowMessage { get; }
        Dictionary<ScaleTypeEnum, ILimitLineCollection> LLCollectionDictionary { get; }
        ILimitLineCollection LimitLines { get; }
        ILimitLineCollection LazyLimitLines { get; }
        bool IsSingleMode { get; set; }

        void NotifyScaleTypeChange(ScaleTypeEnum scaleType);

        void NotifySweepDomainChanged(SweepDomainEnum sweepDomain);

        bool LimitPreset();

        void ValidateTraceBeingViewed();

        void SetDefaultInfoDelegate(Func<ScaleTypeEnum, ILimitLineParams> defaultFunc);
        
        void SetCouplingDelegate(Action updateCoupledParameters);

        void SetUpperLimitLineState(bool upperState);

        void SetLowerLimitLineState(bool lowerState);

        void SetShowMessage(bool showMessage);

        void SetLimitAlarm(bool hasAlarm);

        /// <summary>
        /// Segment edits name the target line by LimitTestType. X values are double and Y values
        /// float, matching ILimitLinePoint, and each call returns a bool.
        /// </summary>
        bool AddSegment(LimitTestType limitType, double x1, float y1, double x2, float y2);

        bool EditSegment(int index, LimitTestType limitType, double x1, float y1, double x2, float y2);

        bool DeleteSegment(int index, LimitTestType limitType);
        
        Action<ILimitLineCollection> InitializeLimitLinesDelegate { get; set; }

        ISweepContext SweepContext { get; }

        event EventHandler<TwoParamEventArgs<bool, bool>> CollectionStateChanged;
        event EventHandler<OneParamEventArg<bool>> AlarmStateChanged;
        event EventHandler<OneParamEventArg<bool>> ShowMessageStateChanged;
        event EventHandler<TwoParamEventArgs<ILimitLineCollection, bool>> ResultReady;

        event EventHandler UpdatedDisplayIndicesEvent;
    }
}
