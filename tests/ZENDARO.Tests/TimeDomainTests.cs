/*
 * Builds frequency responses of a single reflection, passes them to TimeDomainWrapper as
 * interleaved float pairs in pinned buffers, and finds the strongest output point to check where
 * the reflection lands and how large it is. Transform runs tdCalcSetup before every ProcessTDData,
 * so a setup field changed between calls applies to the next transform. The tests vary the window,
 * distance or time display, path, cable loss, waveguide cut-off and lowpass mode. The last two
 * check that channels get separate controls and that a run aborted from another thread returns 1
 * while the next run still succeeds.
 */
using System;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;
using ZENDARO.Vna.App.Components.TimeDomains;
using ZENDARO.Vna.App.TimeDomains.Factory;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The time-domain transform as the time-domain traces call it, through TimeDomainWrapper
    /// (005), which routes to the engines' stand-ins: the distance-to-fault engine of the cable
    /// and antenna analysers and the KittyHawk's engine with lowpass responses.
    /// </summary>
    public class TimeDomainTests
    {
        /// <summary>
        /// Speed of light in vacuum, m/s; every delay here is a distance divided by v·C.
        /// </summary>
        private const double C = 299792458.0;

        /// <summary>The reflection of one discontinuity of coefficient g, a time tau away (round trip).</summary>
        private static Complex[] Reflection(double[] freqs, Complex g, Func<double, double> phase)
        {
            // phase gives the lag in radians at each frequency; for a delay τ the tests pass 2πfτ,
            // with τ = 2d/(vC) for a round trip.
            return freqs.Select(f => g * Complex.Exp(-Complex.ImaginaryOne * phase(f))).ToArray();
        }

        /// <summary>
        /// Evenly spaced and inclusive of both ends; 401 points over 10 MHz–3 GHz give a step of
        /// 7.475 MHz. n must be at least 2, because n = 1 divides 0 by 0 and gives NaN.
        /// </summary>
        private static double[] Frequencies(double start, double stop, int n)
        {
            return Enumerable.Range(0, n).Select(i => start + (stop - start) * i / (n - 1)).ToArray();
        }

        /// <summary>
        /// FreqStep is taken from the first two points, so the frequencies must be evenly spaced;
        /// the end frequencies are truncated to whole hertz.
        /// </summary>
        private static DspConst.TimeDomainParams Setup(double[] freqs)
        {
            // A path setting of 2 is the round trip of a reflection; the first test sets 1 for
            // one-way.
            return new DspConst.TimeDomainParams
            {
                StartFreq = (ulong)freqs[0],
                StopFreq = (ulong)freqs[freqs.Length - 1],
                NumPoints = (uint)freqs.Length,
                FreqStep = freqs[1] - freqs[0],
                TDReflParamTimePathCalculation = 2,
            };
        }

        private static Complex[] Transform(TimeDomainWrapper wrapper, DspConst.TimeDomainParams setup, Complex[] data,
            DspConst.TDLowpassParams lowpass = default(DspConst.TDLowpassParams))
        {
            // The output has as many complex points as the input, so each point index maps onto
            // the display span.
            Assert.Equal(0, wrapper.tdCalcSetup(setup, new DspConst.TDGateParams(), lowpass));
            var input = data.SelectMany(c => new[] { (float)c.Real, (float)c.Imaginary }).ToArray();
            var output = new float[input.Length];
            // Pinned so the addresses passed to the native transform stay valid; both handles are
            // freed even if the assert throws.
            GCHandle hIn = GCHandle.Alloc(input, GCHandleType.Pinned), hOut = GCHandle.Alloc(output, GCHandleType.Pinned);
            try
            {
                Assert.Equal(0, wrapper.ProcessTDData(hIn.AddrOfPinnedObject(), hOut.AddrOfPinnedObject()));
            }
            finally
            {
                hIn.Free();
                hOut.Free();
            }
            return Enumerable.Range(0, data.Length).Select(i => new Complex(output[2 * i], output[2 * i + 1])).ToArray();
        }

        private static int Peak(Complex[] response)
        {
            // OrderByDescending is stable, so among equal magnitudes the lowest index wins.
            return Enumerable.Range(0, response.Length).OrderByDescending(i => response[i].Magnitude).First();
        }

        [Fact]
        public void AReflectionOnACoaxialLineShowsAtItsDistanceWithItsSizeUnderEachWindow()
        {
            // false picks the distance-to-fault engine; true, in the lowpass test, picks the
            // KittyHawk one.
            var wrapper = new TimeDomainWrapper(false);
            double[] freqs = Frequencies(10e6, 3e9, 401);
            const double v = 0.66, d = 5.0;
            var g = Complex.FromPolarCoordinates(0.3, 1.0);
            // 5 m at 0.66 c, out and back: τ = 10 / (0.66 · C) ≈ 50.5 ns.
            var data = Reflection(freqs, g, f => 2 * Math.PI * f * 2 * d / (v * C));

            var setup = Setup(freqs);
            setup.LineMediaType = 0;        // as a trace in distance display sends it
            setup.PropVelOrCutOffFreq = v;
            setup.StartDist = 0;
            setup.StopDist = 10;

            double[] sideLobes = new double[4];
            for (uint window = 0; window < 4; window++)
            {
                // Window types 0 to 3, named after the loop, all on the same data.
                setup.WindowType = window;
                var response = Transform(wrapper, setup, data);
                int at = Peak(response);
                // 10 m over 400 steps: the reflection lands on point 200, 5 m out.
                Assert.Equal(200, at);
                // Magnitude and phase of g must come through to three decimals under every window,
                // not only the position.
                Assert.Equal(0.3, response[at].Magnitude, 3);
                Assert.Equal(g.Phase, response[at].Phase, 3);
                // The side lobes, 1 m and more away from the reflection.
                sideLobes[window] = response.Where((c, i) => Math.Abs(i - at) * 10.0 / 400 >= 1).Max(c => c.Magnitude);
            }
            // Rectangular, nominal, low and minimum side lobe: each window lowers them further.
            Assert.True(sideLobes[0] > sideLobes[1] && sideLobes[1] > sideLobes[2] && sideLobes[2] > sideLobes[3]);
            // Below 0.3·10⁻³, that is more than 60 dB under the 0.3 peak.
            Assert.True(sideLobes[3] < 0.3 * 1e-3);

            // In time display the same reflection shows at its one-way time, d / (v c).
            setup.WindowType = 1;
            setup.LineMediaType = 1;
            setup.StartTime = 0;
            setup.StopTime = 10 / (v * C);
            // One-way time 5/(vC) over a span of 10/(vC) is again the middle point, 200.
            Assert.Equal(200, Peak(Transform(wrapper, setup, data)));

            // One-way (a transmission) halves the delay a distance stands for.
            setup.TDReflParamTimePathCalculation = 1;
            setup.LineMediaType = 0;
            // With the delay read as one-way, the 2d/(vC) round trip maps to 10 m, the last point,
            // 400.
            Assert.Equal(400, Peak(Transform(wrapper, setup, data)));
        }

        [Fact]
        public void TheCableLossAlongTheLineIsMadeGoodAndAWaveguidesDispersionIsFollowed()
        {
            var wrapper = new TimeDomainWrapper(false);
            double[] freqs = Frequencies(10e6, 3e9, 401);
            const double v = 0.8, d = 20.0, loss = 0.1;   // dB/m
            // 20 m out and back at 0.1 dB/m: 4 dB down.
            var data = Reflection(freqs, 0.5 * Math.Pow(10, -loss * 2 * d / 20), f => 2 * Math.PI * f * 2 * d / (v * C));
            var setup = Setup(freqs);
            setup.PropVelOrCutOffFreq = v;
            setup.StartDist = 0;
            setup.StopDist = 40;
            setup.CableLoss = loss;
            var response = Transform(wrapper, setup, data);
            // 20 m of a 40 m span is point 200.
            Assert.Equal(200, Peak(response));
            Assert.Equal(0.5, response[200].Magnitude, 3);

            // WR90 (cut-off 6.557 GHz) over 8.2 to 12.4 GHz: the phase follows the guide's
            // propagation constant, not a velocity.
            const double fc = C / (2 * 0.9 * 0.0254), dw = 1.5;
            // fc = C / (2 · 0.9 in · 0.0254 m/in) = C / 0.04572 m.
            freqs = Frequencies(8.2e9, 12.4e9, 201);
            // Out and back over 1.5 m of guide, 2·dw·β, with β = 2π√(f² − fc²)/C; g = −1.
            data = Reflection(freqs, -1, f => 2 * dw * 2 * Math.PI * Math.Sqrt(f * f - fc * fc) / C);
            setup = Setup(freqs);
            setup.PropVelOrCutOffFreq = fc;
            setup.StartDist = 0;
            setup.StopDist = 3;
            response = Transform(wrapper, setup, data);
            // 1.5 m of a 3 m span over 201 points is point 100.
            Assert.Equal(100, Peak(response));
            Assert.Equal(1.0, response[100].Magnitude, 3);
        }

        [Fact]
        public void TheLowpassResponsesOfAShortAreRealAndItsStepFallsToMinusOneAtIt()
        {
            // The KittyHawk engine; lowpass wants harmonic frequencies, n times the step.
            var wrapper = new TimeDomainWrapper(true);
            // 10 MHz to 4.01 GHz, each point n times 10 MHz, with no start offset.
            double[] freqs = Enumerable.Range(1, 401).Select(i => i * 10e6).ToArray();
            const double v = 1.0, d = 2.0;
            var data = Reflection(freqs, -1, f => 2 * Math.PI * f * 2 * d / (v * C));
            var setup = Setup(freqs);
            setup.PropVelOrCutOffFreq = v;
            setup.StartDist = 0;
            setup.StopDist = 4;
            setup.WindowType = 1;

            // Response type 2 is the impulse and 0 the step; the short at 2 m of a 4 m span is
            // point 200 and must come out close to −1 with no imaginary part.
            var impulse = Transform(wrapper, setup, data, new DspConst.TDLowpassParams { LowpassMode = 1, LowpassRespType = 2 });
            int at = Peak(impulse);
            Assert.Equal(200, at);
            Assert.InRange(impulse[at].Real, -1.02, -0.95);
            Assert.All(impulse, c => Assert.Equal(0.0, c.Imaginary));

            var step = Transform(wrapper, setup, data, new DspConst.TDLowpassParams { LowpassMode = 1, LowpassRespType = 0 });
            // Point 100 lies at 1 m, before the short, where the step is still near 0; point 300
            // lies at 3 m, past it, where it has fallen to about −1.
            Assert.InRange(step[100].Real, -0.05, 0.05);
            Assert.InRange(step[300].Real, -1.05, -0.95);
        }

        [Fact]
        public void EachChannelKeepsItsOwnTimeDomainSetup()
        {
            // Two builders under different channel names must yield two different controls, so one
            // channel's setup cannot change the other's.
            TimeDomainFactory.GetTimeDomainChanBuilder("TimeDomainTests A", null, null, null, null, null);
            TimeDomainFactory.GetTimeDomainChanBuilder("TimeDomainTests B", null, null, null, null, null);
            Assert.NotSame(TimeDomainFactory.GetTimeDomainChanControl("TimeDomainTests A"),
                TimeDomainFactory.GetTimeDomainChanControl("TimeDomainTests B"));
        }

        [Fact]
        public void ARunningTransformStopsWhenAborted()
        {
            var wrapper = new TimeDomainWrapper(false);
            // 8001 points, twenty times the other tests' count, with a fixed 100 ns delay.
            double[] freqs = Frequencies(10e6, 3e9, 8001);
            var data = Reflection(freqs, 0.5, f => 2 * Math.PI * f * 1e-7);
            var setup = Setup(freqs);
            setup.PropVelOrCutOffFreq = 1;
            setup.StartDist = 0;
            setup.StopDist = 100;
            Assert.Equal(0, wrapper.tdCalcSetup(setup, new DspConst.TDGateParams(), new DspConst.TDLowpassParams()));

            var input = data.SelectMany(c => new[] { (float)c.Real, (float)c.Imaginary }).ToArray();
            var output = new float[input.Length];
            GCHandle hIn = GCHandle.Alloc(input, GCHandleType.Pinned), hOut = GCHandle.Alloc(output, GCHandleType.Pinned);
            try
            {
                // Left at −1 unless ProcessTDData returns, so the assert below also fails if the
                // thread never stored a status.
                int status = -1;
                var run = new Thread(() => status = wrapper.ProcessTDData(hIn.AddrOfPinnedObject(), hOut.AddrOfPinnedObject()));
                run.Start();
                // From another thread, as the action controller calls it, until the transform is
                // seen to end.
                while (run.IsAlive)
                {
                    // Abort is sent every millisecond until the thread has ended, so requests keep
                    // arriving for the whole run.
                    wrapper.AbortTDProcess();
                    Thread.Sleep(1);
                }
                // 1: failed or aborted; the trace then keeps its frequency data.
                Assert.Equal(1, status);
                // An aborted run leaves the output buffer all zeros.
                Assert.All(output, x => Assert.Equal(0f, x));
                // The next transform runs again.
                Assert.Equal(0, wrapper.ProcessTDData(hIn.AddrOfPinnedObject(), hOut.AddrOfPinnedObject()));
            }
            finally
            {
                hIn.Free();
                hOut.Free();
            }
        }
    }
}
