/*
 * Runs the hardware modules that the shared Ham instance exposes and checks what they deliver
 * against the cable-and-load model held in CableRoundTrip and LoadReflection. SingleSweep
 * subscribes to the VNA channel's raw-data event, configures and starts one sweep, and collects
 * messages until each direction has delivered its last point. Unpack turns each message's word
 * segment into a header plus per-point receiver values. The two Turn overloads let tests compare
 * the measured phase step between neighbouring points with the step the cable's delay predicts.
 * All tests share the one static Ham, so state they change (EEPROM characterization, the selected
 * hardware interface) is put back in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.Core.Ham;
using ZENDARO.Ham;
using ZENDARO.Ham.Factory;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.Ham.Vna;
using Xunit;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;
using PCMSG = ZENDARO.Core.Ham.DspConst.PCMSG;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The hardware modules (023) as HamFactory (020) builds them for the program: the real
    /// modules over the instrument stand-in, whose device under test is a 3 m cable (velocity
    /// factor 0.66) ending in a 75-ohm load, with the source at 0 dBm (high) or -25 dBm (low) and
    /// +13 dBm filling the ADC.
    /// </summary>
    public class HardwareModuleTests
    {
        /// <summary>
        /// Round-trip delay through 3 m of cable at velocity factor 0.66: 6 / (0.66 × 299792458) ≈
        /// 30.3 ns.
        /// </summary>
        private const double CableRoundTrip = 2 * 3.0 / (0.66 * 299792458.0);
        /// <summary>
        /// Reflection coefficient of 75 ohms in a 50-ohm system: 25 / 125 = 0.2.
        /// </summary>
        private const double LoadReflection = (75.0 - 50.0) / (75.0 + 50.0);

        private static readonly IHardwareAbstrationModule Ham = HamFactory.GetHardwareAbstrationModule("Sonic");

        private static IVnaHamChannel Vna
        {
            // Single throws unless the VnaTR application has exactly one channel, so a second
            // channel fails every test that sweeps.
            get { return (IVnaHamChannel)Ham.ApplicationChannels[MTEnum.ApplicationEnum.VnaTR].HamChannels.Single(); }
        }

        /// <summary>One delivered point: the sweep's header and the point's receiver values.</summary>
        private struct Point
        {
            /// <summary>
            /// Each Point carries a copy of its message's header, so the index window and direction
            /// can be read from any point.
            /// </summary>
            public DspConst.TRACE_HEAD Head;
            public DspConst.TRACE_PER_POINT Data;
            public Complex A1 { get { return new Complex(Data.a1.real, Data.a1.imag); } }
            public Complex A2 { get { return new Complex(Data.a2.real, Data.a2.imag); } }
            public Complex B1 { get { return new Complex(Data.b1.real, Data.b1.imag); } }
            public Complex B2 { get { return new Complex(Data.b2.real, Data.b2.imag); } }
        }

        /// <summary>
        /// Configures the VNA channel as the application does, runs one single sweep and returns
        /// the messages it delivered, each unpacked into its points.
        /// </summary>
        private static List<Point[]> SingleSweep(DspConst.SWEEP_CONFIG config, DspConst.PowerMode power)
        {
            IVnaHamChannel vna = Vna;
            var messages = new BlockingCollection<PCMSG>();
            // Each event's raw data is taken to be a PCMSG; the handler only queues it, and the
            // test thread drains the queue.
            EventHandler<GenericEventArgs> collect = (s, e) => messages.Add((PCMSG)((IRawMeasurementData)e.RawData).Data);
            vna.OnRawMeasurementData += collect;
            try
            {
                vna.NumPoints = (int)config.NumberOfPoints;
                // The point count and measurement mode are set before the sweep configuration, and
                // the sweep starts only after both.
                vna.IHamConfig.MeasConfig(new DspConst.MEAS_CONFIG { MeasurementMode = DspConst.MEAS_MODE_TYPE.VNA_MODE, SourcePower = (uint)power });
                // Whatever the caller passed, the sweep is forced to one pass with 100 samples per
                // point.
                config.SweepType = 1;
                config.SweepCount = 1;
                config.SamplesPerPoint = 100;
                vna.IHamConfig.SweepConfig(config);
                vna.IHamExec.Start(DspConst.START_FUNCTION.START_MEASURE_STATE);

                var sweep = new List<Point[]>();
                // A dual-direction sweep ends twice at the last index, once forward and once
                // reverse, so it needs two finished passes.
                uint passes = config.SweepDir == (uint)DspConst.SWEEP_DIR.DUAL_DIR_SWEEP ? 2u : 1u;
                // With 51 points, the windows 0-41 and 42-50 arrive per direction, and only the
                // 42-50 message ends at index 50 and counts as a finished pass.
                while (sweep.Count(m => m[m.Length - 1].Head.TraceStopIndex == config.NumberOfPoints - 1) < passes)
                {
                    PCMSG message;
                    // Waits at most 10 s per message, so a sweep that stops delivering fails
                    // instead of hanging.
                    Assert.True(messages.TryTake(out message, 10000), "the sweep delivers its points");
                    sweep.Add(Unpack(message));
                }
                return sweep;
            }
            finally
            {
                // Unsubscribing keeps later sweeps from adding to this call's queue.
                vna.OnRawMeasurementData -= collect;
            }
        }

        private static Point[] Unpack(PCMSG message)
        {
            // The segment is an array of 32-bit words, so the byte copy is four bytes per word.
            var bytes = new byte[message.m_Segment.Length * sizeof(uint)];
            Buffer.BlockCopy(message.m_Segment, 0, bytes, 0, bytes.Length);
            // Pinned so that the address stays valid while structures are read at offsets from it.
            GCHandle pin = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                IntPtr at = pin.AddrOfPinnedObject();
                var head = (DspConst.TRACE_HEAD)Marshal.PtrToStructure(at, typeof(DspConst.TRACE_HEAD));
                int headSize = Marshal.SizeOf(typeof(DspConst.TRACE_HEAD));
                int pointSize = Marshal.SizeOf(typeof(DspConst.TRACE_PER_POINT));
                // The header's word count must cover exactly the window's points; for window 42-50
                // that is 9 points times the point size.
                Assert.Equal(message.pcmsg_header.m_Segment_Words * sizeof(uint), (uint)((head.TraceStopIndex - head.TraceStartIndex + 1) * pointSize));
                // The points follow the header back to back, point i starting headSize + i ×
                // pointSize bytes in.
                return Enumerable.Range(0, (int)(head.TraceStopIndex - head.TraceStartIndex + 1))
                    .Select(i => new Point
                    {
                        Head = head,
                        Data = (DspConst.TRACE_PER_POINT)Marshal.PtrToStructure(at + headSize + i * pointSize, typeof(DspConst.TRACE_PER_POINT))
                    })
                    .ToArray();
            }
            finally
            {
                pin.Free();
            }
        }

        private static double[] FrequencyList()
        {
            var list = new DspConst.FREQ_LIST();
            Vna.IHamQuery.GetFrequencyList(ref list);
            return list.Freq;
        }

        /// <summary>The phase turn of a reflection from one point to the next.</summary>
        private static double Turn(Complex from, Complex to)
        {
            // Dividing gives the phase of from minus that of to, already wrapped to (-π, π].
            return (from / to).Phase;
        }

        /// <summary>The turn the cable gives a frequency step, wrapped as Turn is.</summary>
        private static double Turn(double step)
        {
            // For a 20 MHz step: 2π × 20e6 × 30.3 ns ≈ 3.81 rad, which the remainder wraps to ≈
            // -2.47 rad, the same range as the other overload.
            return Math.IEEERemainder(2 * Math.PI * step * CableRoundTrip, 2 * Math.PI);
        }

        [Fact]
        public void HamFactoryBuildsTheRealHardwareModulesOverTheInstrument()
        {
            Assert.NotNull(Vna.VnaControl.InstaCal);
            Assert.NotNull(Vna.VnaControl.PowerCal);
            Assert.IsAssignableFrom<IPowerMeasurementChannel>(Ham.ApplicationChannels[MTEnum.ApplicationEnum.PowerMeter].HamChannels.Single());
            Assert.IsAssignableFrom<IPowerSensorInline>(Ham.ApplicationChannels[MTEnum.ApplicationEnum.HiAccuracyPM].HamChannels.Single());

            // The system module reads the instrument: one battery at 85 %, the main board at 38.5 C.
            var system = Assert.IsAssignableFrom<ISonicHamSystem>(Ham.SystemControl);
            Assert.Equal(85, system.GetBatteryInfo().ChargeLevel);
            Assert.Equal(38.5f, system.Temperature.ReadTemperature());
        }

        [Fact]
        public void TheModulesCharacterizationKeepsFrequenciesOfTheUpperBand()
        {
            IInstaCalModule instaCal = Vna.VnaControl.InstaCal;
            var stored = instaCal.QueryCharacterizationFromEEPROM();
            try
            {
                // Writes a single point at 6 GHz and reads it back; the finally block restores the
                // previous characterization for the other tests.
                instaCal.SaveCharacterizationToEEPROM(new List<DspConst.OSLCharacterizationPointStruct> { new DspConst.OSLCharacterizationPointStruct { Frequency = 6e9 } });
                Assert.Equal(6e9, Assert.Single(instaCal.QueryCharacterizationFromEEPROM()).Frequency);
            }
            finally
            {
                instaCal.SaveCharacterizationToEEPROM(stored);
            }
        }

        [Fact]
        public void VnaChannelDeliversBothDirectionsOfASweepInSegmentsAtTheSetLevel()
        {
            var config = new DspConst.SWEEP_CONFIG
            {
                StartFrequency = 100e6,
                StopFrequency = 1100e6,
                NumberOfPoints = 51,
                SweepDir = (uint)DspConst.SWEEP_DIR.DUAL_DIR_SWEEP
            };
            // High power is 0 dBm at the source.
            List<Point[]> sweep = SingleSweep(config, DspConst.PowerMode.HIPOWER);

            // 51 points go in windows of 42: 0-41 and 42-50, forward from port 1, then reverse.
            Assert.Equal(new[] { "1:0-41", "1:42-50", "2:0-41", "2:42-50" },
                sweep.Select(m => (int)m[0].Head.Refchannel + ":" + m[0].Head.TraceStartIndex + "-" + m[0].Head.TraceStopIndex));
            // Only the first message of the sweep asks the display to synchronize.
            Assert.Equal(new uint[] { 1, 0, 0, 0 }, sweep.Select(m => m[0].Head.Synchronize_Display));
            // The forward messages report sweep count 0 and the reverse ones 1.
            Assert.Equal(new uint[] { 0, 0, 1, 1 }, sweep.Select(m => m[0].Head.SweepCount));
            // 51 points from 100 to 1100 MHz give steps of (1100 − 100) / 50 = 20 MHz.
            Assert.Equal(Enumerable.Range(0, 51).Select(i => 100e6 + i * 20e6), FrequencyList());

            Point[] forward = sweep[0].Concat(sweep[1]).ToArray();
            Point[] reverse = sweep[2].Concat(sweep[3]).ToArray();
            // The receivers are normalized to the ADC's full scale: 0 dBm is -13 dB of it.
            Assert.All(forward, p => Assert.Equal(Math.Pow(10, -13.0 / 20), p.A1.Magnitude, 4));
            // The forward reflection is B1 over A1, which removes the source level.
            double[] returned = forward.Select(p => (p.B1 / p.A1).Magnitude).ToArray();
            // The returned magnitude falls from each point to the next and stays below the bare
            // load's 0.2.
            Assert.All(Enumerable.Range(1, 50), i => Assert.True(returned[i] < returned[i - 1] && returned[i] < LoadReflection));
            // Each neighbouring pair must turn by the cable's 20 MHz step, about -2.47 rad, to
            // three decimals.
            Assert.All(Enumerable.Range(1, 50), i =>
                Assert.Equal(Turn(20e6), Turn(forward[i - 1].B1 / forward[i - 1].A1, forward[i].B1 / forward[i].A1), 3));
            // In reverse, the ratio's real part must be -0.2 at every point.
            Assert.All(reverse, p => Assert.Equal(-LoadReflection, (p.B2 / p.A2).Real, 4));

            // Direction 0 needs one finished pass, so the first message's first point is the one
            // checked.
            config.SweepDir = 0;
            Point low = SingleSweep(config, DspConst.PowerMode.LOWPOWER)[0][0];
            // Low power is -25 dBm, so 25 dB below the 0 dBm level: -13 − 25 = -38 dB of full
            // scale, about 0.0126.
            Assert.Equal(Math.Pow(10, -38.0 / 20), low.A1.Magnitude, 5);
        }

        [Fact]
        public void ADiscreteFrequencyListIsSweptAsGiven()
        {
            // Uneven steps, from 1 MHz between neighbours to jumps of over 2 GHz, each predict a
            // different turn.
            var list = new List<double> { 2e6, 10e6, 25e6, 26e6, 400e6, 401e6, 950e6, 3000e6, 3001e6, 4000e6 };
            var config = new DspConst.SWEEP_CONFIG
            {
                StartFrequency = list.First(),
                StopFrequency = list.Last(),
                NumberOfPoints = (uint)list.Count,
                SweepFactoryFrequencies = (uint)DataList.FREQ_DISCRETE,
                DiscreteFreqList = list
            };
            // The messages are flattened, so the sweep's points line up one to one with the list.
            Point[] sweep = SingleSweep(config, DspConst.PowerMode.HIPOWER).SelectMany(m => m).ToArray();

            Assert.Equal(list, FrequencyList());
            Assert.Equal(list.Count, sweep.Length);
            // For the 1 MHz step from 25 to 26 MHz, the expected turn is 2π × 1e6 × 30.3 ns ≈ 0.19
            // rad.
            Assert.All(Enumerable.Range(1, list.Count - 1), i =>
                Assert.Equal(Turn(list[i] - list[i - 1]), Turn(sweep[i - 1].B1 / sweep[i - 1].A1, sweep[i].B1 / sweep[i].A1), 3));
        }

        [Fact]
        public void KittyHawkSelfTestReportsTheControllersRailsAndSweepsEveryBand()
        {
            var reports = new List<SelfTestEventArgs>();
            // Only self-test reports are kept; other display messages are ignored.
            EventHandler report = (s, e) => { if (e is SelfTestEventArgs) reports.Add((SelfTestEventArgs)e); };
            Ham.SystemControl.OnRawDisplayMessage += report;
            // A KittyHawk instrument: its hardware interface as the sweep controller connects it.
            SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.KittyHawk;
            // Releasing the interface makes the next GetSonicHwInterface build one for the newly
            // selected instrument.
            SonicHWLibFactory.ReleaseSonicHwInterface();
            ISonicHW kittyHawk = SonicHWLibFactory.GetSonicHwInterface();
            Assert.True(kittyHawk.ConnectToSonic());
            ((ISonicHWSystem)kittyHawk).EstablishInterpolationDelegate(false);
            try
            {
                // The run must return 0 at the normal level.
                Assert.Equal(0, Ham.SystemControl.SelfTest.RunSelfTest(Core.Ham.DspConst.SELF_TEST_LEVEL.SELFTEST_LEVEL_NORMAL));
            }
            finally
            {
                // Switching back and releasing again leaves the Sonic interface to be built afresh
                // for later tests.
                SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.Sonic;
                SonicHWLibFactory.ReleaseSonicHwInterface();
                Ham.SystemControl.OnRawDisplayMessage -= report;
            }

            // The run must raise exactly one report.
            SelfTestEventArgs result = Assert.Single(reports);
            Assert.Equal("Pass", result.OverallPassFail);
            Assert.Equal(0u, result.Result);
            // The controller's records: the rails in volts, with their bounds, then board ID and EEPROM.
            Assert.Equal(new[] { "P3V3Vd 3.3 V 3.3 V +/- 0.165 V", "P5Va 5 V 5 V +/- 0.25 V", "N5Va -5 V -5 V +/- 0.25 V" },
                result.Tests.Where(t => t.TestType == "PowerSupply" && new[] { "P3V3Vd", "P5Va", "N5Va" }.Contains(t.TestName))
                    .Select(t => t.TestName + " " + t.NominalValue + " " + t.MeasuredValue + " " + t.Tolerance));
            // Apart from rails and band sweeps, the records come in this order.
            Assert.Equal(new[] { "BoardId", "EEPROM", "KeypadController", "Battery" },
                result.Tests.Select(t => t.TestType).Where(t => t != "PowerSupply" && t != "FactoryFrequencySweep"));
            // Every band of the configuration's frequency table must have one passed sweep record.
            Assert.Equal(SonicHWLib.Sonic_uWaveVnaNios.VnaConfiguration_KH.Instance.NumFreqTableBands,
                result.Tests.Count(t => t.TestType == "FactoryFrequencySweep" && t.Result == "Passed"));
        }
    }
}
