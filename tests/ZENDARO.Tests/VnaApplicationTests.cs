using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading;
using Xunit;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Markers;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The VNA application as VnaAppFactory builds it over the hardware module and the instrument
    /// stand-in, started as the program starts it (bound, StartApplication, out of idle): its
    /// device under test is a 3 m cable (velocity factor 0.66) ending in a 75-ohm load.
    /// </summary>
    [Collection(ProgramApplicationsLast.Applications)]
    public class VnaApplicationTests : IClassFixture<RunningVna>
    {
        private const double SpeedOfLight = 299792458.0;
        private const double CableLength = 3.0;
        private const double VelocityFactor = 0.66;
        private static readonly double LoadReturnLoss = -20 * Math.Log10((75.0 - 50.0) / (75.0 + 50.0));

        private readonly RunningVna _vna;

        public VnaApplicationTests(RunningVna vna)
        {
            _vna = vna;
        }

        private IVnaApplication App
        {
            get { return _vna.App; }
        }

        /// <summary>
        /// Waits for the next complete sweep of the trace's final data (after any change made
        /// before the call has gone through) and returns its values.
        /// </summary>
        internal static float[] NextSweep(IITrace trace, int skip = 1)
        {
            var done = new ManualResetEvent(false);
            float[] values = null;
            int sweeps = 0;
            EventHandler<ZENDARO.VnaApp.Events.TraceDataEventArgs> handler = (s, e) =>
            {
                var data = trace.FinalData;
                if (data.StopIndex == data.NumPoints - 1 && ++sweeps > skip && values == null)
                {
                    values = data.RealValues.Take(data.NumPoints).ToArray();
                    done.Set();
                }
            };
            trace.FinalData.DataReady += handler;
            try
            {
                Assert.True(done.WaitOne(20000), "the application delivers a sweep");
                return values;
            }
            finally
            {
                trace.FinalData.DataReady -= handler;
            }
        }

        [Fact]
        public void TheApplicationTurnsASweepIntoTheTracesReturnLoss()
        {
            var trace = _vna.Trace;
            float[] returnLoss = NextSweep(trace);

            Assert.Equal(GraphTypeEnum.ReturnLoss, trace.GraphType);
            Assert.Equal(ResponseEnum.S11, trace.ResponseType);
            // The sweep is the instrument's default, 2 MHz to 4 GHz in 517 points.
            int n = App.NumOfPoints;
            Assert.Equal(517, n);
            Assert.Equal(n, returnLoss.Length);
            // The 75-ohm load seen through the lossy cable: a little more than the load's own
            // 13.98 dB at the start, rising with frequency as the cable loses more.
            Assert.InRange(returnLoss[0], LoadReturnLoss, LoadReturnLoss + 0.5);
            Assert.All(Enumerable.Range(1, n - 1), i => Assert.True(returnLoss[i] > returnLoss[i - 1]));

            // The formatted values are -20 log10 |S11| of the measured reflection, whose phase
            // turns by the cable's round trip from one frequency to the next.
            var s11 = trace.RawData.Take(n).Select(c => new Complex(c.Real, c.Imag)).ToArray();
            Assert.All(Enumerable.Range(0, n), i => Assert.Equal(-20 * Math.Log10(s11[i].Magnitude), returnLoss[i], 2));
            double step = (4e9 - 2e6) / (n - 1);
            double turn = Math.IEEERemainder(2 * Math.PI * step * 2 * CableLength / (VelocityFactor * SpeedOfLight), 2 * Math.PI);
            Assert.All(Enumerable.Range(1, n - 1), i => Assert.Equal(turn, (s11[i - 1] / s11[i]).Phase, 2));
        }

        [Fact]
        public void TheAdmittanceGraphShowsTheInverseOfTheImpedance()
        {
            // A reflection of 0.5j on 50 ohms is 30 + 40j ohms, so 0.012 - 0.016j siemens.
            var graph = new ZENDARO.VnaApp.GraphTypeConversions.GraphTypeObject(GraphTypeEnum.SmithChartAdmitance);
            var y = graph.FinalDataConversionDelegate(0f, 0.5f, 50.0);
            Assert.Equal(0.012, y.Real, 5);
            Assert.Equal(-0.016, y.Imag, 5);
        }

        [Fact]
        public void MarkersFindThePeakAndTheValleyAndReadTheirDifference()
        {
            var trace = _vna.Trace;
            var markers = trace.MarkerCollection;
            var peak = markers[MarkerEnum.Mkr1];
            var valley = markers[MarkerEnum.Mkr2];
            peak.IsOn = true;
            valley.IsOn = true;
            float[] values = NextSweep(trace);

            peak.MarkerSearch.SearchType = MarkerSearchType.Peak;
            peak.MarkerSearch.Search();
            valley.MarkerSearch.SearchType = MarkerSearchType.Valley;
            valley.MarkerSearch.Search();
            // The markers read their values from the next sweep.
            values = NextSweep(trace);

            // Return loss is drawn with 0 dB at the top: the peak is the strongest reflection,
            // the smallest return loss (here the first point), the valley the largest (the last).
            Assert.Equal(0, peak.MarkerDataPointValue);
            Assert.Equal(App.NumOfPoints - 1, valley.MarkerDataPointValue);
            Assert.Equal(2e6, peak.MarkerPosition, 0);
            Assert.Equal(4e9, valley.MarkerPosition, 0);
            Assert.Equal(values.Min(), peak.MarkerRealValue, 1);
            Assert.Equal(values.Max(), valley.MarkerRealValue, 1);

            // As a delta marker the valley reads its distance from the peak.
            valley.RefMarker = peak;
            valley.IsDeltaMarker = true;
            Assert.True(valley.IsDeltaMarker);
            values = NextSweep(trace);
            Assert.Equal("\u0394 to  M1 3998.000 MHz", valley.PositionReadout);
            Assert.Equal((values.Max() - values.Min()).ToString("0.00") + " dB", valley.ValueReadout);
            valley.IsDeltaMarker = false;
        }

        [Fact]
        public void AMarkerOffTheOnlyPointOfAOnePointSweepTakesThatPoint()
        {
            // A one-point (CW) sweep, as the vector voltmeter's, has no step to extrapolate with.
            var sweepList = new List<double> { 1e9 };
            Assert.Equal(0f, MarkerHelper.FindAppropriateIndex(2e9, sweepList));
            Assert.Equal(0f, MarkerHelper.FindAppropriateIndex(5e8, sweepList));
        }
    
        [Fact]
        public void TheDistanceListBuiltByTheTaskThreadAndAPresenterAtOnceHoldsOnePointPerSweepPoint()
        {
            // As the task thread's time list action and a presenter bound on a mode switch do.
            var setup = App.TimeDomainSetup;
            int n = App.NumOfPoints;
            Exception failure = null;
            var task = new Thread(() => { try { for (int i = 0; i < 2000; i++) setup.UpdateTimeList(n); } catch (Exception e) { failure = e; } });
            task.Start();
            for (int i = 0; i < 2000; i++) setup.UpdateTimeList(n);
            task.Join();
            Assert.Null(failure);
            Assert.Equal(n, setup.DistanceList.Count);
        }

        [Fact]
        public void InDistanceTheReflectionOfTheCableEndShowsAtTheCablesLength()
        {
            var trace = _vna.Trace;
            var setup = App.TimeDomainSetup;
            Assert.Equal(LineType.Coaxial, setup.LineMediaSetup.LineType);
            setup.LineMediaSetup.LineMedia.PropVelOrCutOffFreq = VelocityFactor;
            setup.DistStart = 0;
            setup.DistStop = 6;
            trace.SweepDomain = SweepDomainEnum.Distance;
            // As the presenters do after a change of the view's settings.
            App.Commit();
            try
            {
                float[] returnLoss = NextSweep(trace, 2);
                var distances = trace.DisplayMode.ActiveSweepList;
                Assert.Equal(App.NumOfPoints, distances.Count);
                Assert.Equal(0.0, distances[0], 6);
                Assert.Equal(6.0, distances[distances.Count - 1], 6);

                // The 75-ohm load at the cable's end is the one reflection: the return loss is
                // smallest there, 3 m out (within one point, 12 mm), and well above it elsewhere.
                int at = Array.IndexOf(returnLoss, returnLoss.Min());
                Assert.InRange(distances[at], 2.985, 3.015);
                Assert.InRange(returnLoss[at], LoadReturnLoss - 1, LoadReturnLoss + 6);
                Assert.True(returnLoss.Take(50).Min() > returnLoss[at] + 20);
            }
            finally
            {
                trace.SweepDomain = SweepDomainEnum.Frequency;
                App.Commit();
                NextSweep(trace);
            }
        }

        // As the limit line presenter does: the defaults of the trace's scale (return loss is drawn
        // 0 dB at the top, 60 dB at the bottom), an upper line across the sweep.
        private static ZENDARO.Vna.App.LimitLines.ILimitLineMediator UpperLimitLines(IITrace trace)
        {
            var limits = trace.LimitLineMediator;
            limits.SetDefaultInfoDelegate(scale => new ZENDARO.Vna.App.LimitLines.LimitLineParams
            {
                Top = 0, Bottom = 60, IsTopGreaterThanBottom = false, Start = 2e6, Stop = 4e9,
                TestType = LimitTestType.Upper, ActiveLimitType = LimitTestType.Upper,
            });
            return limits;
        }

        [Fact]
        public void TheLimitLineFailsTheSweepWhereTheReturnLossCrossesIt()
        {
            var trace = _vna.Trace;
            var limits = UpperLimitLines(trace);
            var results = new List<Tuple<bool, bool>>();
            EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Vna.App.LimitLines.ILimitLineCollection, bool>> onResult = (s, e) =>
            {
                if (e.Arg2)
                {
                    lock (results) results.Add(Tuple.Create(e.Arg1.Current.Result.IsFullSweepFailed, e.Arg1.Current.Result.FailedPoints.Count > 0));
                }
            };
            limits.ResultReady += onResult;
            try
            {
                limits.State = true;
                float[] values = NextSweep(trace, 2);
                // An upper line at 16 dB across the sweep: the points above 16 dB fail (drawn below
                // the line, on the scale that has 0 dB at the top).
                var line = limits.LimitLines.Current;
                Assert.Equal(LimitTestType.Upper, line.LimitType);
                limits.EditSegment(0, line.LimitType, 2e6, 16f, 4e9, 16f);
                lock (results) results.Clear();
                values = NextSweep(trace, 3);
                var result = limits.LimitLines.Current.Result;
                Assert.True(result.IsFullSweepFailed);
                Assert.NotEmpty(result.FailedPoints);
                Assert.All(result.FailedPoints, i => Assert.True(values[i] > 16f));
                lock (results) Assert.Contains(Tuple.Create(true, true), results);

                // At 25 dB the whole sweep passes.
                limits.EditSegment(0, line.LimitType, 2e6, 25f, 4e9, 25f);
                lock (results) results.Clear();
                NextSweep(trace, 3);
                result = limits.LimitLines.Current.Result;
                Assert.False(result.IsFullSweepFailed);
                Assert.Empty(result.FailedPoints);
                lock (results) Assert.Contains(Tuple.Create(false, false), results);
            }
            finally
            {
                limits.ResultReady -= onResult;
                limits.State = false;
            }
        }

        [Fact]
        public void TheLimitLineTurnedOnWhileTheMemoryIsViewedTestsTheSweepWhenTheDataIsViewedAgain()
        {
            var trace = _vna.Trace;
            var limits = UpperLimitLines(trace);
            var results = new List<bool>();
            EventHandler<ZENDARO.Common.Events.TwoParamEventArgs<ZENDARO.Vna.App.LimitLines.ILimitLineCollection, bool>> onResult = (s, e) =>
            {
                if (e.Arg2)
                {
                    lock (results) results.Add(e.Arg1.Current.Result.IsFullSweepFailed);
                }
            };
            NextSweep(trace);
            ((Trace)trace).StoreTraceToMemory(new List<float>(), new List<float>(), true);
            trace.TraceMath.ViewTraceMode = ViewTraceEnum.Memory;
            App.Commit();
            limits.ResultReady += onResult;
            try
            {
                // On while the memory is viewed, then back to the data, and a line at 16 dB.
                limits.State = true;
                trace.TraceMath.ViewTraceMode = ViewTraceEnum.Active;
                App.Commit();
                var line = limits.LimitLines.Current;
                limits.EditSegment(0, line.LimitType, 2e6, 16f, 4e9, 16f);
                lock (results) results.Clear();
                NextSweep(trace, 3);
                lock (results) Assert.Contains(true, results);
            }
            finally
            {
                limits.ResultReady -= onResult;
                limits.State = false;
                trace.TraceMath.ViewTraceMode = ViewTraceEnum.Active;
                App.Commit();
                NextSweep(trace);
            }
        }

        [Fact]
        public void DataDividedByTheMemoryOfTheSameDeviceIsUnity()
        {
            var trace = _vna.Trace;
            NextSweep(trace);
            ((Trace)trace).StoreTraceToMemory(new List<float>(), new List<float>(), true);
            trace.TraceMath.DataMemOperationType = TraceMathEnum.Division;
            App.Commit();
            try
            {
                Assert.Equal(TraceMathEnum.Division, trace.TraceMath.DataMemOperationType);
                // The same cable and load: data / memory is 1, a return loss of 0 dB.
                float[] returnLoss = NextSweep(trace, 2);
                Assert.All(returnLoss, v => Assert.InRange(v, -0.01f, 0.01f));
            }
            finally
            {
                trace.TraceMath.DataMemOperationType = TraceMathEnum.None;
                App.Commit();
                NextSweep(trace);
            }
        }

        [Theory]
        [InlineData(TraceMathEnum.Average)]
        [InlineData(TraceMathEnum.MulDivByTwo)]
        public void DataAveragedWithTheMemoryOfTheSameDeviceIsTheData(TraceMathEnum average)
        {
            var trace = _vna.Trace;
            float[] before = NextSweep(trace);
            ((Trace)trace).StoreTraceToMemory(new List<float>(), new List<float>(), true);
            trace.TraceMath.DataMemOperationType = average;
            App.Commit();
            try
            {
                float[] averaged = NextSweep(trace, 2);
                for (int i = 0; i < before.Length; i++)
                    Assert.InRange(averaged[i], before[i] - 0.01f, before[i] + 0.01f);
            }
            finally
            {
                trace.TraceMath.DataMemOperationType = TraceMathEnum.None;
                App.Commit();
                NextSweep(trace);
            }
        }

        [Fact]
        public void GroupDelayPastTheApplicationsPointsFallsBackToTheProcessingRange()
        {
            var sweep = ((ZENDARO.VnaApp.GroupDelay.GroupDelay)_vna.Trace.GroupDelay).SweepContext;
            int n = sweep.SweepList.Count;
            var param = new ZENDARO.VnaApp.PostProcessings.VnaPostProcessingParam(ZENDARO.Core.MTEnum.ChannelEnum.Ch1) { ApplicationNumPoints = n / 2 };
            var phases = Enumerable.Range(0, n).Select(i => new ZENDARO.VnaApp.CMath.FloatComplex(Math.Cos(0.1 * i), -Math.Sin(0.1 * i))).ToList();
            var groupDelay = new ZENDARO.VnaApp.GroupDelay.GroupDelay(param, phases) { SweepContext = sweep, GroupDelayPoints = 3 };
            groupDelay.Execute(0, n - 1);
            Assert.Equal(0, param.StartIndex);
            Assert.Equal(n - 1, param.StopIndex);
        }

        [Fact]
        public void SmoothingAveragesTheReturnLossOverItsWindow()
        {
            var trace = _vna.Trace;
            float[] before = NextSweep(trace, 2);
            int n = before.Length;
            float[] smoothed;
            trace.SmoothingPercentage = 10;
            App.Commit();
            try
            {
                Assert.True(trace.SmoothingOn);
                smoothed = NextSweep(trace, 3);
            }
            finally
            {
                trace.SmoothingPercentage = 0;
                App.Commit();
            }
            float[] after = NextSweep(trace, 3);

            // Each smoothed point is an average over its window (a tenth of the sweep, 51 points),
            // so the smoothed trace stays within the raw trace's range and differs from it.
            Assert.True(Enumerable.Range(0, n).Max(i => Math.Abs(smoothed[i] - before[i])) > 0.01);
            Assert.All(smoothed, v => Assert.InRange(v, before.Min() - 0.01f, before.Max() + 0.01f));
            // The ends, averaged from one side, are drawn in; off again, the trace is as before.
            Assert.True(smoothed[0] > before[0] + 0.1 && smoothed[n - 1] < before[n - 1]);
            Assert.All(Enumerable.Range(0, n), i => Assert.Equal(before[i], after[i], 1));
        }
    }
}
