/*
 * Checks the hardware library through the interface its factory hands out and through the FPGA
 * measurement reader, comparing what comes back with the device under test. Each test first
 * connects through Hardware. Sweep then configures a sweep, sets the output level, starts it,
 * resets the shared reader, reads the points and stops. The frequency-list test only queries the
 * connected interface. The last test swaps the library's private static bus by reflection and
 * always puts the connected one back.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The hardware library (029) as the hardware modules use it: the interface SonicHWLibFactory
    /// hands out and the measurement reader, here on the instrument stand-in, whose device under
    /// test is a 3 m cable (velocity factor 0.66) ending in a mismatched load.
    /// </summary>
    public class SonicHWLibTests
    {
        /// <summary>
        /// Round trip of the cable in seconds: twice 3 m over 0.66 × c, about 30.3 ns. The phase
        /// check in the first test measures against this value.
        /// </summary>
        private const double CableRoundTrip = 2 * 3.0 / (0.66 * 299792458.0);
        // The source's level codes (as the power calibration names them): high 0 dBm, low -25 dBm.
        private const uint HighLevel = 2, LowLevel = 3;

        /// <summary>
        /// The factory state is static, so the instrument kind is chosen, any interface held from
        /// before is released and a new one fetched. The connection must succeed, or the calling
        /// test fails here.
        /// </summary>
        private static ISonicHW Hardware()
        {
            SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.Sonic;
            SonicHWLibFactory.ReleaseSonicHwInterface();
            ISonicHW hw = SonicHWLibFactory.GetSonicHwInterface();
            Assert.True(hw.ConnectToSonic());
            return hw;
        }

        /// <summary>Runs a sweep and reads one point more than it has.</summary>
        private static VNAMeasurementData[] Sweep(ISonicHW hw, double start, double stop, uint points, uint level)
        {
            // Start, stop and point count define the grid the first test checks, with points
            // spaced (stop − start)/(points − 1) apart.
            var config = new SweepConfigStruct { SweepType = 1 };
            config.baseConfig.StartFrequency = start;
            config.baseConfig.StopFrequency = stop;
            config.baseConfig.NumberOfPoints = points;
            config.baseConfig.SamplesPerPoint = 100;
            // Each step must succeed in this order: prepare, output level, start.
            Assert.True(hw.PrepareForStartSweep(config));
            Assert.True(hw.WriteOutputLevel(level));
            Assert.True(hw.StartListSweep());
            IVNAMeasurement measurement = VNAMeasurementFPGA.Instance;
            // The reader is one shared instance, so it is reset before this sweep's points are
            // read.
            measurement.ResetVNAMeasurements();
            // One entry more than the sweep has. The first test expects this extra read to carry
            // point number 0, the sweep starting over, e.g. data[51] for a 51-point sweep.
            var data = new VNAMeasurementData[points + 1];
            for (int i = 0; i < data.Length; i++)
                Assert.True(measurement.GetNextMeasurement(ref data[i]));
            // Stopped before returning, so the next Sweep call starts on a stopped instrument.
            hw.StopSweep();
            return data;
        }

        /// <summary>
        /// Reflected over incident wave as complex numbers. Dividing removes the source's own level
        /// and phase, leaving the reflection coefficient.
        /// </summary>
        private static Complex Reflection(VNAMeasurementData d) =>
            new Complex(d.MeasBase.ReflReal, d.MeasBase.ReflImag) / new Complex(d.MeasBase.IncdReal, d.MeasBase.IncdImag);

        /// <summary>
        /// With 101 points from 100 MHz to 1100 MHz the step is 10 MHz, so point 50 must read 600
        /// MHz. Precision 0 compares to whole hertz.
        /// </summary>
        [Fact]
        public void SweepReturnsItsPointsWithTheCableReflectionAtTheSetLevel()
        {
            ISonicHW hw = Hardware();
            foreach (uint points in new uint[] { 51, 101 })
            {
                VNAMeasurementData[] data = Sweep(hw, 100e6, 1100e6, points, HighLevel);
                Assert.Equal(0, data[points].MeasBase.PointNumber);
                for (int i = 0; i < points; i++)
                {
                    Assert.Equal(i, data[i].MeasBase.PointNumber);
                    Assert.Equal(100e6 + i * 1000e6 / (points - 1), data[i].Frequency, 0);
                }
            }

            // Take(101) drops the extra point read past the end.
            VNAMeasurementData[] sweep = Sweep(hw, 100e6, 1100e6, 101, HighLevel).Take(101).ToArray();
            double[] magnitude = sweep.Select(d => Reflection(d).Magnitude).ToArray();
            // The reflection must be small at the first point and then fall strictly at every
            // step.
            Assert.True(magnitude[0] < 0.2);
            Assert.All(Enumerable.Range(1, 100), i => Assert.True(magnitude[i] < magnitude[i - 1]));
            // Summing the phase of each ratio Γ[i−1]/Γ[i] unwraps the total turn with no 2π jumps,
            // as long as each step stays under π. Here 2π × 30.3 ns × 10 MHz is about 1.9 rad.
            // Dividing by 2π × the 1 GHz span gives the delay.
            double turn = Enumerable.Range(1, 100).Sum(i => (Reflection(sweep[i - 1]) / Reflection(sweep[i])).Phase);
            Assert.Equal(CableRoundTrip, turn / (2 * Math.PI * 1000e6), 10);

            // At the low level the incident wave must be 25 dB below the high level's first point:
            // 20·log10 of the magnitude ratio, within two decimals.
            VNAMeasurementData lower = Sweep(hw, 100e6, 1100e6, 101, LowLevel)[0];
            double drop = 20 * Math.Log10(new Complex(lower.MeasBase.IncdReal, lower.MeasBase.IncdImag).Magnitude
                                        / new Complex(sweep[0].MeasBase.IncdReal, sweep[0].MeasBase.IncdImag).Magnitude);
            Assert.Equal(-25.0, drop, 2);
        }

        /// <summary>
        /// Marshal.SizeOf gives the unmanaged size: 9 × 2 + 6 × 2 = 30 bytes. It only matches if
        /// the arrays marshal inline rather than as references.
        /// </summary>
        [Fact]
        public void AmplitudeOverridesHaveTheirNativeSizeAsInlineArraysPerChannel()
        {
            // Three 16-bit values for each of the three control registers, two for each attenuator.
            Assert.Equal(3 * 3 * 2 + 3 * 2 * 2, Marshal.SizeOf(typeof(SonicHWLib.Sonic_uWaveVnaNios.AmplitudeOverrideStruct)));
        }

        /// <summary>
        /// The factory list must have 1175 strictly rising frequencies from 2 MHz to 4 GHz, plus 10
        /// band switch points.
        /// </summary>
        [Fact]
        public void FactoryFrequencyListRunsBandByBandUpToEachBandSwitch()
        {
            ISonicHW hw = Hardware();
            double[] list = null, switches = null;
            Assert.True(hw.GetFrequencyList(QueriableDataEnum.FactoryFrequencyList, ref list));
            Assert.True(hw.GetFrequencyList(QueriableDataEnum.FactoryCalBandswitchPoints, ref switches));

            Assert.Equal(1175, list.Length);
            Assert.Equal(2e6, list.First());
            Assert.Equal(4e9, list.Last());
            Assert.All(Enumerable.Range(1, list.Length - 1), i => Assert.True(list[i] > list[i - 1]));
            Assert.Equal(10, switches.Length);
            foreach (double bandStart in switches)
            {
                // IndexOf returns −1 when the rounded switch point is absent, so i > 0 also
                // rejects a missing point. The entry before must be exactly 1 Hz lower, so each
                // band ends just below the next band's start.
                int i = Array.IndexOf(list, Math.Round(bandStart));
                Assert.True(i > 0);
                Assert.Equal(Math.Round(bandStart) - 1, list[i - 1]);
            }
        }

        /// <summary>A bus whose bulk transfer fails, as when the link stalls during an image.</summary>
        private sealed class BulkWriteFailingBus : SonicHWLib.Sonic_uWaveVnaNios.DriverAccess.NiosBusStandIn,
                                                  SonicHWLib.Sonic_uWaveVnaNios.DriverAccess.INiosIO
        {
            /// <summary>
            /// The new method hides the base one. Because the class lists INiosIO again, calls made
            /// through that interface map to this method and throw.
            /// </summary>
            public new bool IoBulkWrite(ref byte[] data, ref int numBytesToWrite)
            {
                throw new System.IO.IOException("The bulk transfer stalled.");
            }
        }

        [Fact]
        public void AnFpgaImageUpdateWhoseBulkTransferFailsIsReportedToTheCallerNotTakenAsWritten()
        {
            // The library keeps its bus in a private static field. The connected bus is saved, the
            // failing one swapped in, and the original restored in finally, so a failure here
            // cannot leave other tests on the failing bus.
            var bus = typeof(SonicHWLib.Sonic_uWaveVnaNios.KH_HWLib).GetField("_buss",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object connected = bus.GetValue(null);
            bus.SetValue(null, new BulkWriteFailingBus());
            try
            {
                var image = new byte[4096];
                // The bus's IOException must reach the caller of UpdateUserFpgaImage instead of
                // the update ending as if written.
                Assert.Throws<System.IO.IOException>(() => SonicHWLib.Sonic_uWaveVnaNios.KH_HWLib.Instance.UpdateUserFpgaImage(image, image.Length));
            }
            finally
            {
                bus.SetValue(null, connected);
            }
        }
    }
}
