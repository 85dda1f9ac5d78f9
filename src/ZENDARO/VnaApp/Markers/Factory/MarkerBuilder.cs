/*
 * Creates the marker control for a channel. For each trace in the marker input it makes a display
 * control and a marker collection of lazily created markers, then wraps all collections and
 * display controls in a VnaMarkerControl. Mkr1 becomes a SonicMarker1 and later markers become
 * SonicMarkerX. Each marker is built the first time its Lazy is read, with its own point, delta,
 * reference and search objects tied to the trace's data and graph. Each marker also gets a readout
 * style based on the graph type and a delegate that places it at a fixed fraction of the trace's
 * points.
 */
using System.Collections.Generic;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces.Common.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaApp.Markers.Factory
{
    internal class MarkerBuilder : IMarkerBuilder
    {
        private string _appName;
        private IMarkerInput _mrkInput;
        /// <summary>
        /// Default marker limit, replaced by WithModuleInput. Mkr1 is always created, and further
        /// markers run from Mkr2 up to, but not including, this number cast to MarkerEnum.
        /// </summary>
        private int _maxNumMarkers = 8;
        /// <summary>
        /// Replaced by the input's trace count; trace numbers from Tr1 up to, but not including,
        /// this count get markers.
        /// </summary>
        private int _maxNumTraces = 1;

        public IMarkerBuilder WithNameInfo(string appName)
        {
            _appName = appName;
            return this;
        }

        public IMarkerBuilder WithModuleInput(IMarkerInput markerInput, int maxNumMarkers)
        {
            _maxNumMarkers = maxNumMarkers;
            // Reads Traces.Count, so markerInput must not be null.
            _maxNumTraces = markerInput.Traces.Count;
            _mrkInput = markerInput;
            return this;
        }

        public IVnaMarkerControl Build()
        {
            var displayControls = new List<IMarkerDisplayControl>(_maxNumTraces);

            for (var traceNum = TraceEnum.Tr1; (int)traceNum < _maxNumTraces; traceNum++)
            {
                var displayControl = new MarkerDisplayControl(traceNum);
                displayControls.Add(displayControl);
            }

            IVnaMarkerControl mrkControls;
            if (_appName.Contains(InstrumentEnum.Sonic.ToString()) || _appName.Contains(InstrumentEnum.KittyHawk.ToString()))
            {
                mrkControls = CreateSonicChanMarkers();
            }
            else
            {
                mrkControls = CreateSonicChanMarkers();
            }
            return mrkControls;
        }

        public static IMarkerBuilder Instance()
        {
            return new MarkerBuilder();
        }

        private IVnaMarkerControl CreateSonicChanMarkers()
        {
            // One collection and one display control are added per trace in the same order, so
            // index n in both lists belongs to the same trace.
            var mrkColls = new List<IMarkerCollection>(_maxNumTraces);
            var displayControls = new List<IMarkerDisplayControl>(_maxNumTraces);

            // The loop starts at Tr1's integer value and uses it to index Traces, so Traces must
            // have an entry at each position reached.
            for (var traceNum = (int)TraceEnum.Tr1; traceNum < _maxNumTraces; traceNum++)
            {
                var eTraceNum = (TraceEnum) traceNum;
                // One display control per trace, shared by all of that trace's markers and also
                // added to the returned display list.
                var displayControl = new MarkerDisplayControl(eTraceNum);

                // Wrapping markers in Lazy means no marker objects are built until a marker's
                // Value is first read.
                var lazyMarkers = new List<Lazy<IMarker>>(_maxNumMarkers);

                // Captured by every lambda below. trace.TraceData and trace.GraphObject are read
                // when each lambda runs, not at this point.
                var trace = _mrkInput.Traces[traceNum];
                var mrkCollection = new MarkerCollection
                {
                    SweepContext = _mrkInput.SweepContext,
                    MarkerTraceInput = trace
                };

                // Mkr1 is built apart from the others because it uses SonicMarker1 and its own
                // start position.
                var marker1 = new Lazy<IMarker>(() =>
                {
                    // The delta and reference markers share this single MarkerPoint, which reads
                    // the trace's data and active sweep list.
                    var mrkPoint1 = new MarkerPoint
                    {
                        FinalData = trace.TraceData,
                        MarkerSweepList = trace.DisplayMode.ActiveSweepList
                    };
                    var eIndex = MarkerEnum.Mkr1;

                    var mrkDelta1 = new DeltaMarker(mrkPoint1)
                    {
                        GraphObject = trace.GraphObject
                    };
                    var mrkRef1 = new ReferenceMarker(mrkPoint1) { GraphObject = trace.GraphObject };

                    var marker = new Marker(eIndex, mrkDelta1, mrkRef1)
                    {
                        DisplayControl = displayControl,
                        Parent = mrkCollection,
                        FinalData = trace.TraceData,
                        MarkerConversionDelegates = _mrkInput.MarkerConversionDelegates
                    };
                    // GraphObjectSource reads trace.GraphObject each time it is called, while
                    // GraphObject holds the object current at creation.
                    var mrkSearch1 = new MarkerSearch
                    {
                        FinalData = trace.TraceData,
                        GraphObject = trace.GraphObject,
                        GraphObjectSource = () => trace.GraphObject
                    };
                    var sonicMarker1 = new SonicMarker1(marker)
                    {
                        Parent = mrkCollection,
                        MarkerSearch = mrkSearch1
                    };
                    // The search and the marker refer to each other, so the search's parent can
                    // only be set once the marker that holds it exists.
                    mrkSearch1.Parent = sonicMarker1;

                    // Passes the trace's current sweep domain to the new marker.
                    marker.NotifySweepDomainChanged(trace.DisplayMode.SweepDomain);

                    // Rectangular graphs read out linear magnitude, polar graphs polar linear
                    // magnitude, and any other graph group log magnitude.
                    switch (trace.GraphObject.GraphTypeGroup)
                    {
                        case GraphTypeGroup.RectangularGraph:
                            marker.ReadoutStyle = MarkerReadoutStyle.LinearMag;
                            break;
                        case GraphTypeGroup.PolarGraph:
                            marker.ReadoutStyle = MarkerReadoutStyle.PolarLinearMag;
                            break;
                        default:
                            marker.ReadoutStyle = MarkerReadoutStyle.LogMag;
                            break;
                    }

                    ILazyMarkerOperations operations = sonicMarker1;
                    // Places Mkr1 at the middle point using integer division; for example, 201
                    // points gives index 100.
                    operations.SetMarkerDataPoint =
                        (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 2;

                    return sonicMarker1;
                });
                lazyMarkers.Add(marker1);

                // Each pass creates one lazy marker. iIndex copies the loop variable, which a for
                // loop shares across passes, so each lambda keeps its own marker number instead of
                // the final one.
                for (var i = MarkerEnum.Mkr2; i < (MarkerEnum) _maxNumMarkers; i++)
                {
                    var iIndex = i;
                    var iLazyMarker = new Lazy<IMarker>(() =>
                    {
                        var mrkPoint = new MarkerPoint
                        {
                            FinalData = trace.TraceData,
                            MarkerSweepList = trace.DisplayMode.ActiveSweepList
                        };

                        var eIndex = iIndex;
                        var mrkDelta = new DeltaMarker(mrkPoint) { GraphObject = trace.GraphObject };
                        var refMarker = new ReferenceMarker(mrkPoint) { GraphObject = trace.GraphObject };
                        var marker = new Marker(eIndex, mrkDelta, refMarker)
                        {
                            DisplayControl = displayControl,
                            Parent = mrkCollection,
                            FinalData = trace.TraceData,
                            MarkerConversionDelegates = _mrkInput.MarkerConversionDelegates
                        };
                        var mrkSearch = new MarkerSearch
                        {
                            FinalData = trace.TraceData,
                            GraphObject = trace.GraphObject,
                            GraphObjectSource = () => trace.GraphObject
                        };
                        var sonicMarkerX = new SonicMarkerX(marker)
                        {
                            Parent = mrkCollection,
                            MarkerSearch = mrkSearch
                        };
                        mrkSearch.Parent = sonicMarkerX;

                        marker.NotifySweepDomainChanged(trace.DisplayMode.SweepDomain);

                        switch (trace.GraphObject.GraphTypeGroup)
                        {
                            case GraphTypeGroup.RectangularGraph:
                                marker.ReadoutStyle = MarkerReadoutStyle.LinearMag;
                                break;
                            case GraphTypeGroup.PolarGraph:
                                marker.ReadoutStyle = MarkerReadoutStyle.PolarLinearMag;
                                break;
                            default:
                                marker.ReadoutStyle = MarkerReadoutStyle.LogMag;
                                break;
                        }

                        ILazyMarkerOperations operations = sonicMarkerX;

                        // Each position divides the point count by 9 first and then multiplies, so
                        // truncation happens before scaling. For example, with 201 points 201 / 9
                        // = 22, which puts Mkr2 at 22, Mkr3 at 110 and Mkr4 at 176.
                        switch (iIndex)
                        {
                            case MarkerEnum.Mkr2:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9;
                                break;
                            case MarkerEnum.Mkr3:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 5;
                                break;
                            case MarkerEnum.Mkr4:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 8;
                                break;
                            case MarkerEnum.Mkr5:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 2;
                                break;
                            case MarkerEnum.Mkr6:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 6;
                                break;
                            case MarkerEnum.Mkr7:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 3;
                                break;
                            case MarkerEnum.Mkr8:
                                operations.SetMarkerDataPoint =
                                    (m, n) => m.MarkerDataPointValue = trace.TraceData.NumPoints / 9 * 7;
                                break;

                            // Any marker number without a listed position gets a delegate that
                            // does nothing and so leaves its data point as it is.
                            default:
                                operations.SetMarkerDataPoint =
                                    (m, n) => { };
                                break;
                        }

                        return sonicMarkerX;
                    });
                    lazyMarkers.Add(iLazyMarker);
                }

                // The lazy list is ordered Mkr1, Mkr2, and so on.
                mrkCollection.LazyMarkers = lazyMarkers;
                mrkColls.Add(mrkCollection);

                displayControls.Add(displayControl);
            }

            return new VnaMarkerControl(mrkColls, displayControls);
        }
    }
}
