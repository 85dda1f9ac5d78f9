/*
 * Describes how one graph type is shown: its Y, secondary Y and X axis units, its group, and the
 * delegates that turn raw values into displayed ones. Everything is derived when the constructor
 * assigns GraphType, whose setter is private. Afterwards only XAxisUnit can change, raising
 * XAxisUnitChanged, while the internal setters let a creator attach the end-of-sweep and
 * phase-unwrap delegates.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    internal class GraphTypeObject : IGraphType
    {
        private GraphTypeEnum _graphType;
        public GraphTypeObject(GraphTypeEnum graphType)
        {
            GraphType = graphType;
        }

        public GraphTypeEnum GraphType
        {
            get
            {
                return _graphType;
            }
            private set
            {
                _graphType = value;

                // The axis units come from extension methods on the graph type; the X unit starts
                // as the frequency-domain unit whatever the graph type, with Meter passed as the
                // distance unit.
                _yTm = _graphType.ToYTerminator();
                _y2Tm = _graphType.ToY2Terminator();
                _xTm = SweepDomainEnum.Frequency.ToXTerminator(DistanceUnit.Meter);
                GraphTypeGroup = _graphType.ToGraphTypeGroup();

                // This lookup needs an entry in ConversionDelegates for each graph type that gets
                // constructed.
                ValueConversionDelegate = ConversionHelper.ConversionDelegates[_graphType];

                // FinalDataConversionDelegate is set only for the Impedance and Admittance groups,
                // so it stays null for every other group.
                switch (GraphTypeGroup)
                {
                    case GraphTypeGroup.Impedance:
                        FinalDataConversionDelegate = ConversionHelper.ConvertToImpedance;
                        break;
                    case GraphTypeGroup.Admittance:
                        FinalDataConversionDelegate = ConversionHelper.ConvertToAdmitance;
                        break;
                }

                // Cleared on every assignment; callers that want these delegates set them after
                // construction.
                EndOfSweepConversionDelegate = null;
                UnwrapPhaseDelegate = null;
            }
        }

        private TerminatorType _yTm = TerminatorType.None;
        public TerminatorType YAxisUnit
        {
            get { return _yTm; }
        }

        private TerminatorType _y2Tm = TerminatorType.None;
        public TerminatorType Y2AxisUnit
        {
            get { return _y2Tm; }
        }

        private TerminatorType _xTm = TerminatorType.None;
        public TerminatorType XAxisUnit
        {
            get
            {
                return _xTm;
            }

            set
            {
                // Assigning the same unit is a no-op, so XAxisUnitChanged fires only on a real
                // change.
                if (_xTm == value)
                {
                    return;
                }

                _xTm = value;
                _xAxisUnitChanged.Fire(this, _xTm);
            }
        }

        public GraphTypeGroup GraphTypeGroup { get; private set; }

        public Func<float, float, CMath.FloatComplex> ValueConversionDelegate { get; private set; }

        private EventHandler<OneParamEventArg<TerminatorType>> _xAxisUnitChanged;
        public event EventHandler<OneParamEventArg<TerminatorType>> XAxisUnitChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _xAxisUnitChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _xAxisUnitChanged -= value; }
        }

        public Func<System.Collections.Generic.List<float>, float> EndOfSweepConversionDelegate { get; internal set; }

        public Func<float, float, float, float> UnwrapPhaseDelegate { get; internal set; }

        public Func<float, float, double, CMath.FloatComplex> FinalDataConversionDelegate { get; private set; }

        /// <summary>
        /// Add and remove have empty bodies: subscriptions are discarded and handlers attached here
        /// are never invoked.
        /// </summary>
        public event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent
        {
            add
            {
            }
            remove
            {
            }
        }
    }
}
