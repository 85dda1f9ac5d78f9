/*
 * Base for responses computed as numerator over denominator from the trace points of one driving
 * port. Setting Numerator, Denominator or DrivingPort updates the flags in the bit field, rebuilds
 * the matching data collections through GetNonRatioDataCollection and fires an event. Those
 * collections are built only by these setters, so they must run before CalculateResponse.
 * IsAveragingOn swaps which derived calculation CalculateResponseDelegate points at. DataBuffer
 * reads and writes through DataInterface, which must be set before either is used.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    /// <summary>
    /// Base class of the responses which are calculated as numerator/denominator of trace point data.
    /// </summary>
    internal abstract class Response : IIResponse, IResponse, IResponseSetting, IAveraging
    {
        #region Field Declaration
        /// <summary>
        /// Flags which raw parameters this response reads; the constructor clears it, and the
        /// parameter setters keep it in step.
        /// </summary>
        private IResponseTableBitField _bitField;
        protected IRatioData dataInterface;
        protected ParamDefEnum denominator;
        protected PortNumberEnum drivingPort;
        protected string label;
        protected ParamDefEnum numerator;
        protected ResponseEnum paramName;
        private bool _isAveragingOn;
        /// <summary>
        /// Called by CalculateResponse; it is public, so outside code can replace it too.
        /// </summary>
        public Action<int, int> CalculateResponseDelegate;
        #endregion

        #region Abstract methods
        protected abstract void CalculateResponseWithoutAveraging(int start, int stop);
        protected abstract void CalculateResponseWithAveraging(int start, int stop);
        #endregion

        #region C'tor
        protected Response(IResponseTableBitField bitField,
                           Dictionary<PortNumberEnum, List<ITracePoint>> tracePoints)
        {
            _bitField = bitField;
            // The response starts with no parameters flagged.
            _bitField.ClearField();
            TracePoints = tracePoints;
            // Matches _isAveragingOn starting false.
            CalculateResponseDelegate = CalculateResponseWithoutAveraging;
            AveragingFactor = 1;
        }
        #endregion

        #region Events
        public event EventHandler ResponseDenomEvent;
        public event EventHandler ResponseDrivingPortEvent;
        public event EventHandler ResponseNumeratorEvent;
        public event EventHandler<OneParamEventArg<int>> AveragingFactorChangedEvent;
        public event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;
        #endregion

        #region Properties
        public bool Visible { get; set; }

        public IResponseTableBitField BitField
        {
            get { return _bitField; }
            set { _bitField = value; }
        }

        public List<FloatComplex> DataBuffer
        {
            get { return DataInterface.DataBuffer; }
            set { DataInterface.DataBuffer = value; }
        }

        public virtual IRatioData DataInterface
        {
            get { return dataInterface; }
            set { dataInterface = value; }
        }

        public virtual ParamDefEnum Denominator
        {
            get
            {
                return denominator;
            }
            set
            {
                if (value != denominator)
                {
                    try
                    {
                        // The old flag is cleared before the new one is set; on the first change
                        // the old value is the enum's default.
                        _bitField.SetOff(denominator);
                        denominator = value;
                        _bitField.SetOn(denominator);
                        DenominatorDataCollection = GetNonRatioDataCollection(denominator);
                        UpdateLabel();
                    }
                    finally
                    {
                        // The event fires even if a step above throws, and it carries the value
                        // denominator holds at that point, the old one if the throw came first.
                        EventHandlerExtension.Fire(ResponseDenomEvent, this, denominator);
                    }
                }
            }
        }

        public virtual PortNumberEnum DrivingPort
        {
            get
            {
                return drivingPort;
            }
            set
            {
                if (value != drivingPort)
                {
                    try
                    {
                        // The whole field is cleared and both parameters are flagged again.
                        // drivingPort must be assigned before the collections are rebuilt, because
                        // GetNonRatioDataCollection indexes TracePoints by it.
                        BitField.ClearField();
                        drivingPort = value;
                        BitField.SetOn(numerator);
                        BitField.SetOn(denominator);
                        NumeratorDataCollection = GetNonRatioDataCollection(numerator);
                        DenominatorDataCollection = GetNonRatioDataCollection(denominator);
                    }
                    finally
                    {
                        EventHandlerExtension.Fire(ResponseDrivingPortEvent, this, drivingPort);
                    }
                }
            }
        }

        public virtual string Label
        {
            get { return label; }
            set { label = value; }
        }

        public bool IsAveragingOn
        {
            get
            {
                return _isAveragingOn;
            }
            set
            {
                // Setting the current value does nothing, so the delegate is not reassigned.
                if (_isAveragingOn == value)
                {
                    return;
                }

                _isAveragingOn = value;
                if (_isAveragingOn)
                {
                    // Later CalculateResponse calls run the averaging variant until this is set
                    // back to false.
                    CalculateResponseDelegate = CalculateResponseWithAveraging;
                    return;
                }

                CalculateResponseDelegate = CalculateResponseWithoutAveraging;
            }
        }

        public int AveragingFactor { get; set; }

        public int AveragingCount { get; set; }

        public virtual ParamDefEnum Numerator
        {
            get
            {
                return numerator;
            }
            set
            {
                if (value != Numerator)
                {
                    try
                    {
                        // The steps run in the same order as in Denominator, and the event in
                        // finally fires even when a step throws.
                        _bitField.SetOff(numerator);
                        numerator = value;
                        _bitField.SetOn(numerator);
                        NumeratorDataCollection = GetNonRatioDataCollection(numerator);
                        UpdateLabel();
                    }
                    finally
                    {
                        EventHandlerExtension.Fire(ResponseNumeratorEvent, this, numerator);
                    }
                }
            }
        }

        public ResponseEnum ParamName
        {
            get { return paramName; }
        }

        public ResponseEnum ResponseType { get; set; }

        public object SyncLock { get; set; }

        protected INonRatioDataCollection<FloatComplex> DenominatorDataCollection { get; set; }

        protected INonRatioDataCollection<FloatComplex> NumeratorDataCollection { get; set; }

        internal Dictionary<PortNumberEnum, List<ITracePoint>> TracePoints { get; set; }
        #endregion

        #region Methods
        public void ResetAveragingCount()
        {
            // In UserDefinedParameter the averaging pass weights the old buffer by AveragingCount,
            // so a count of 0 makes the next pass overwrite the buffer with the new ratio.
            AveragingCount = 0;
        }

        /// <summary>
        /// This method updates label upon numerator/denominator change event.
        /// </summary>
        public virtual void UpdateLabel()
        {
        }

        public void CalculateResponse(int start, int stop)
        {
            // start and stop pass through unchanged, and the derived loops treat stop as
            // inclusive.
            CalculateResponseDelegate(start, stop);
        }

        /// <summary>
        /// Creates the data collection of the trace points of the driving port for the given parameter.
        /// </summary>
        private NonRatioDataCollection<FloatComplex> GetNonRatioDataCollection(ParamDefEnum param)
        {
            NonRatioDataCollection<FloatComplex> dataCollection;
            // Each parameter maps to a selector over the driving port's trace points. An absent
            // driving port makes TracePoints[drivingPort] throw KeyNotFoundException.
            switch (param)
            {
                case ParamDefEnum.A1:
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => tp.a1);
                    break;
                case ParamDefEnum.A2:
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => tp.a2);
                    break;
                case ParamDefEnum.B1:
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => tp.b1);
                    break;
                case ParamDefEnum.B2:
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => tp.b2);
                    break;
                case ParamDefEnum.pm:
                    // pm is a real value, so it becomes a complex number with zero imaginary part,
                    // for example pm 0.5 gives (0.5, 0).
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => new FloatComplex(tp.pm, 0f));
                    break;
                default:
                    // Any other parameter yields the constant OneComplex at every point, so
                    // numerator One over denominator B1 gives 1/B1 for each point.
                    dataCollection = new NonRatioDataCollection<FloatComplex>(TracePoints[drivingPort], tp => IntMTConstants.OneComplex);
                    break;
            }

            return dataCollection;
        }
        #endregion
    }
}
