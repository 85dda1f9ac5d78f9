using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Threading;
using Xunit;
using ZENDARO.Common.Events;
using ZENDARO.Core;
using ZENDARO.ObjectContainer;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.VnaApp.VnaEnum;
using Port = ZENDARO.Core.MTEnum.PortNumberEnum;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The calibration engines (005) as CalFactory builds them over the VNA application's own
    /// S-parameter buffers and sweep (the application is built and not sweeping). Each test
    /// measures the standards through a known error box, as the hardware would, computes the
    /// calibration, and corrects a known device seen through the same box.
    /// </summary>
    [Collection(ProgramApplicationsLast.Applications)]
    public class CalibrationTests : IDisposable
    {
        private sealed class CalInput : ICalCoreInput
        {
            public IVnaPostProcessingParam PostProcessingParam { get; set; }
            public ISParamDataCollection SParamData { get; set; }
            public ISweepContext SweepContext { get; set; }
            public IRFCalCoefficientCollection RFCalCoefficients { get; set; }
            public IRFCalSetting CalSetting { get; set; }
        }

        private readonly ICalAccess _access;
        private readonly ISParamDataCollection _sParams;
        private readonly double[] _freqs;
        private readonly RFCalCoefficientCollection _coefficients = new RFCalCoefficientCollection();
        private readonly IRFCalContext _rfCalContext;
        private readonly IRFCalCoefficientCollection _activeBefore;

        public CalibrationTests()
        {
            VnaAppFixture.Get();
            var context = ObjectRepository.GetAppObjectStoreContainer().ResolveNamed<IVnaAppContext>(VnaAppFixture.ChannelName);
            var sweep = context.SweepContext;
            _sParams = context.PostProcessingContext.SparamData;
            _sParams.NumPoints = sweep.NumPoints;
            _freqs = Enumerable.Range(0, sweep.NumPoints).Select(i => sweep.FreqList[sweep.FreqIndexes[i]]).ToArray();
            // The engines are shared by the application's calibrator (it orders its first one-port
            // engine when it is built); they all keep their terms in the calibrator's active
            // coefficients, as after a completed calibration.
            var calibrator = VnaAppFixture.Get().App.RFCalibrator;
            _rfCalContext = (IRFCalContext)calibrator.GetType()
                .GetField("_rfCalContext", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(calibrator);
            _activeBefore = _rfCalContext.RFCalActiveCoefficients;
            _rfCalContext.RFCalActiveCoefficients = _coefficients;
            var input = new CalInput
            {
                PostProcessingParam = context.PostProcessingContext.PostProcessingParam,
                SParamData = _sParams,
                SweepContext = sweep,
                RFCalCoefficients = _coefficients,
                CalSetting = new RFCalSetting(2, null)
            };
            _access = CalFactory.GetBaseCal("VNA_APP", ZENDARO.Core.MTEnum.ChannelEnum.Ch1, input);
        }

        public void Dispose()
        {
            _rfCalContext.RFCalActiveCoefficients = _activeBefore;
        }

        /// <summary>
        /// Orders a calibration as the calibrator's repository does: the engine for the method,
        /// type and port, at 50 ohms, on the sweep's frequencies, with its coefficient table.
        /// </summary>
        private IRfCalCore Order(CalType type, Port port)
        {
            var cal = _access.OrderCal(CalMethod.SOLT, type, port, false, false);
            cal.RefImpedance = 50;
            cal.AdjustFreqNow();
            _coefficients.CreateCoefficientTable(Enum.GetValues(typeof(ErrorTerms)).Cast<ErrorTerms>().Distinct().ToList(), N);
            _coefficients.CreateFreqList(N, _freqs.ToList());
            return cal;
        }

        private int N
        {
            get { return _freqs.Length; }
        }

        /// <summary>A term of the error box that varies smoothly over the sweep.</summary>
        private Complex Term(int i, double magnitude, double phase, double delay)
        {
            return Complex.FromPolarCoordinates(magnitude, phase - 2 * Math.PI * _freqs[i] * delay);
        }

        /// <summary>The 12-term error box (without leakage), forward and reverse.</summary>
        private struct ErrorBox
        {
            public Complex E00, E11, E10E01, E22, E10E32;       // forward: directivity, source match, reflection tracking, load match, transmission tracking
            public Complex R33, R22, R23E32, R11, R23E01;        // reverse
        }

        private ErrorBox Box(int i)
        {
            return new ErrorBox
            {
                E00 = Term(i, 0.05, 0.3, 0.2e-9), E11 = Term(i, 0.1, -0.5, 0.3e-9), E10E01 = Term(i, 0.9, 0.1, 1e-9),
                E22 = Term(i, 0.08, 1.0, 0.4e-9), E10E32 = Term(i, 0.85, -0.2, 1.5e-9),
                R33 = Term(i, 0.04, -0.7, 0.2e-9), R22 = Term(i, 0.12, 0.4, 0.3e-9), R23E32 = Term(i, 0.88, 0.2, 1.1e-9),
                R11 = Term(i, 0.07, -1.2, 0.4e-9), R23E01 = Term(i, 0.8, 0.5, 1.6e-9),
            };
        }

        /// <summary>What the receivers give for a two-port s (s11, s21, s12, s22) behind the box.</summary>
        private static Complex[] Measure(ErrorBox e, Complex s11, Complex s21, Complex s12, Complex s22)
        {
            var det = s11 * s22 - s21 * s12;
            var d = 1 - e.E11 * s11 - e.E22 * s22 + e.E11 * e.E22 * det;
            var dr = 1 - e.R11 * s11 - e.R22 * s22 + e.R11 * e.R22 * det;
            return new[]
            {
                e.E00 + e.E10E01 * (s11 - e.E22 * det) / d,
                e.E10E32 * s21 / d,
                e.R23E01 * s12 / dr,
                e.R33 + e.R23E32 * (s22 - e.R11 * det) / dr,
            };
        }

        private static readonly ResponseEnum[] Parameters = { ResponseEnum.S11, ResponseEnum.S21, ResponseEnum.S12, ResponseEnum.S22 };

        /// <summary>Puts what the receivers give for the device into the raw S-parameter buffers.</summary>
        private void Connect(Func<int, Complex[]> device, Func<int, ErrorBox> box)
        {
            for (int i = 0; i < N; i++)
            {
                var s = device(i);
                var m = Measure(box(i), s[0], s[1], s[2], s[3]);
                for (int p = 0; p < 4; p++)
                {
                    _sParams[Parameters[p]][SparamBufferEnum.Raw].DataBuffer[i] = new FloatComplex((float)m[p].Real, (float)m[p].Imaginary);
                }
            }
        }

        private Complex Corrected(ResponseEnum parameter, int i)
        {
            var c = _sParams[parameter][SparamBufferEnum.Corrected].DataBuffer[i];
            return new Complex(c.Real, c.Imag);
        }

        private static Complex[] Reflect(Complex g)
        {
            return new[] { g, Complex.Zero, Complex.Zero, g };
        }

        private Complex[] Dut(int i)
        {
            return new[]
            {
                Term(i, 0.3, 0.7, 2e-9), Term(i, 0.5, -0.4, 3e-9), Term(i, 0.45, -0.4, 3e-9), Term(i, 0.2, 1.3, 1e-9),
            };
        }

        /// <summary>
        /// The device's forward half alone: what one path corrects exactly, a device that sends
        /// nothing back and is matched at port 2 (an isolator, an amplifier).
        /// </summary>
        private Complex[] OneWay(int i)
        {
            var s = Dut(i);
            return new[] { s[0], s[1], Complex.Zero, Complex.Zero };
        }

        private void MeasureReflectStandards(IRfCalCore cal, Func<int, ErrorBox> box, params Port[] ports)
        {
            foreach (var standard in new[] { Tuple.Create(CalMeasurementType.Open, 1.0), Tuple.Create(CalMeasurementType.Short, -1.0), Tuple.Create(CalMeasurementType.Load, 0.0) })
            {
                Connect(i => Reflect(standard.Item2), box);
                foreach (var port in ports)
                {
                    cal.CalDataIn(standard.Item1, port);
                }
            }
        }

        private static void Near(Complex expected, Complex actual, double tolerance = 2e-4)
        {
            Assert.True((expected - actual).Magnitude < tolerance, "expected " + expected + ", corrected " + actual);
        }

        [Fact]
        public void ACwFrequencyBetweenCalibratedPointsTakesTheIndexOfTheCloserOne()
        {
            var calibrated = new List<double> { 1e9, 2e9, 3e9 };
            Assert.Equal(new List<int> { 1, 1 }, ZENDARO.VnaApp.Helper.GetCWCalibratedIndexes(2, 1.9e9, calibrated));
            Assert.Null(ZENDARO.VnaApp.Helper.GetCWCalibratedIndexes(2, 4e9, calibrated));
        }

        [Fact]
        public void AOnePortCalibrationWithOpenShortAndLoadGivesBackTheReflection()
        {
            var cal = Order(CalType.FullOnePort, Port.Port1);
            MeasureReflectStandards(cal, Box, Port.Port1);
            cal.PerformCal();
            // A one-port device (the reflection of the two-port, with nothing beyond it).
            Connect(i => Reflect(Dut(i)[0]), Box);
            cal.PerformCorrection(0, N - 1);
            for (int i = 0; i < N; i += 16)
            {
                Near(Dut(i)[0], Corrected(ResponseEnum.S11, i));
            }
        }

        [Fact]
        public void AResponseCalibrationTakesOutTheTrackingAndTheDirectivity()
        {
            // A response calibration knows the tracking (from the short) and the directivity
            // (from the load) and assumes a matched source.
            Func<int, ErrorBox> box = i => { var e = Box(i); e.E11 = Complex.Zero; return e; };
            var cal = Order(CalType.ResponseOnePort, Port.Port1);
            Connect(i => Reflect(-1), box);
            cal.CalDataIn(CalMeasurementType.Short, Port.Port1);
            Connect(i => Reflect(0), box);
            cal.CalDataIn(CalMeasurementType.Load, Port.Port1);
            cal.PerformCal();

            Connect(i => Reflect(Dut(i)[0]), box);
            cal.PerformCorrection(0, N - 1);
            for (int i = 0; i < N; i += 16)
            {
                Near(Dut(i)[0], Corrected(ResponseEnum.S11, i));
            }
        }

        [Fact]
        public void AOnePathTwoPortCalibrationCorrectsReflectionAndTransmissionOfAOneWayDevice()
        {
            var cal = Order(CalType.OnePathTwoPortForward, Port.Port12);
            MeasureReflectStandards(cal, Box, Port.Port1);
            // A zero-length thru.
            Connect(i => new[] { Complex.Zero, Complex.One, Complex.One, Complex.Zero }, Box);
            cal.CalDataIn(CalMeasurementType.Thru, Port.Port12);
            cal.PerformCal();

            Connect(OneWay, Box);
            cal.PerformCorrection(0, N - 1);
            for (int i = 0; i < N; i += 16)
            {
                Near(OneWay(i)[0], Corrected(ResponseEnum.S11, i));
                Near(OneWay(i)[1], Corrected(ResponseEnum.S21, i));
            }
        }

        /// <summary>A cal kit whose user thru is the given line.</summary>
        private sealed class UserThruKit : ZENDARO.VnaApp.CalKits.ICalKitAccess
        {
            private readonly ZENDARO.VnaApp.CalKits.IThruRecipModel _thru;
            public UserThruKit(double length) { _thru = new ZENDARO.VnaApp.CalKits.ThruRecipModel(length); }
            public T ResolveLine<T>() { return (T)_thru; }
            public T ResolveUserKit<T>(ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId connectorId) { throw new NotSupportedException(); }
            public T ResolveKit<T>(CalMethod calMethod, LineType lineType, ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId connectorId) { throw new NotSupportedException(); }
            public List<ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId> GetAvailableConnectors(CalMethod calMethod, LineType lineType, CalType calType, bool useExternalSensor) { throw new NotSupportedException(); }
            public List<ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId> GetAvailableIds(ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId connectorType, ConnectorSex sex) { throw new NotSupportedException(); }
        }

        [Fact]
        public void AUserThruOfSomeLengthIsTakenOutOfTheTransmission()
        {
            var cal = Order(CalType.OnePathTwoPortForward, Port.Port12);
            MeasureReflectStandards(cal, Box, Port.Port1);
            // The user thru, a 5 cm line, defined as the application's thru port gives it.
            new ThruRecipCalPort(new UserThruKit(0.05), Port.Port3).CalKitDataIn(cal);
            Func<int, Complex> line = i => Complex.Exp(new Complex(0, -2 * Math.PI * _freqs[i] * 0.05 / 2.99792458e8));
            Connect(i => new[] { Complex.Zero, line(i), line(i), Complex.Zero }, Box);
            cal.CalDataIn(CalMeasurementType.Thru, Port.Port12);
            cal.PerformCal();

            Connect(OneWay, Box);
            cal.PerformCorrection(0, N - 1);
            for (int i = 0; i < N; i += 16)
            {
                Near(OneWay(i)[1], Corrected(ResponseEnum.S21, i));
            }
        }

        [Fact]
        public void AFullTwoPortCalibrationGivesBackAllFourSParameters()
        {
            var cal = Order(CalType.FullTwoPort, Port.Port12);
            MeasureReflectStandards(cal, Box, Port.Port1, Port.Port2);
            Connect(i => new[] { Complex.Zero, Complex.One, Complex.One, Complex.Zero }, Box);
            cal.CalDataIn(CalMeasurementType.Thru, Port.Port12);
            cal.PerformCal();

            Connect(Dut, Box);
            cal.PerformCorrection(0, N - 1);
            for (int i = 0; i < N; i += 16)
            {
                var s = Dut(i);
                Near(s[0], Corrected(ResponseEnum.S11, i));
                Near(s[1], Corrected(ResponseEnum.S21, i));
                Near(s[2], Corrected(ResponseEnum.S12, i));
                Near(s[3], Corrected(ResponseEnum.S22, i));
            }
        }

        [Fact]
        public void AThruOfLowerImpedanceReflectsWithTheSignOfItsMismatch()
        {
            // A lossless 25-ohm thru, 0.1 m long, between the 50-ohm ports: its reflection is
            // (Z0^2 - Zl^2) sinh(jX) / (2 Z0 Zl cosh(jX) + (Z0^2 + Zl^2) sinh(jX)).
            var thru = new ThruModel();
            thru.DataIn(StdParam.Z0, 25);
            thru.DataIn(StdParam.L0, 0.1);
            double x = 2 * Math.PI * 1e9 / 2.99792458e8 * 0.1;
            Complex sinh = Complex.Sinh(new Complex(0, x));
            Complex expected = (25.0 * 25 - 50.0 * 50) * sinh / (2 * 25.0 * 50 * Complex.Cosh(new Complex(0, x)) + (25.0 * 25 + 50.0 * 50) * sinh);
            FloatComplex s11 = thru.ModelOut_S11(new List<double> { 1e9 })[0];
            Near(expected, new Complex(s11.Real, s11.Imag), 1e-5);
        }

        /// <summary>A calibration module whose memory holds two points that are not numbers.</summary>
        private sealed class NaNInstaCalModule : ZENDARO.Ham.Vna.IInstaCalModule
        {
            public bool ConnectOpen(int portNum) { return true; }
            public bool ConnectShort(int portNum) { return true; }
            public bool ConnectLoad(int portNum) { return true; }
            public bool EnableOptionBoard(bool bEnable) { return true; }
            public bool QuerySerialNumer(ref string serialNumber) { return false; }
            public bool QueryModelString(ref string modelString) { return false; }
            public void SaveCharacterizationToEEPROM(List<ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationPointStruct> charac) { }
            public void SaveCharacterizationHeader(ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationHeaderStruct characHeader) { }
            public bool QueryOSLCharacterizationStatus() { return true; }
            public bool QueryHWPresent() { return true; }

            public ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationHeaderStruct QueryCharacterizationHeader()
            {
                return new ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationHeaderStruct { TimeStamp = "2020-01-02,10:00" };
            }

            public List<ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationPointStruct> QueryCharacterizationFromEEPROM()
            {
                return new[] { 1e6, 2e6 }.Select(f => new ZENDARO.VnaHam.ManagedDspTypes.DspConst.OSLCharacterizationPointStruct
                {
                    Frequency = f, OpenReal = double.NaN, ShortReal = double.NaN, LoadReal = double.NaN,
                }).ToList();
            }
        }

        [Fact]
        public void ModuleDataThatIsNotANumberGivesWayToTheDefaultCharacterization()
        {
            InFolder(folder =>
            {
                System.IO.File.WriteAllText(folder + "Default.acd", "<InstaCal.Characterization><NumberPts>2</NumberPts><FreqList>1e6\n2e6\n</FreqList>"
                    + "<Load>0,0\n0,0\n</Load><Open>1,0\n1,0\n</Open><Short>-1,0\n-1,0\n</Short></InstaCal.Characterization>");
                var charac = new ZENDARO.VnaApp.RFCalibration.Characterization.InstaCalCharacterization(folder, new NaNInstaCalModule());
                Assert.Equal(new[] { 1.0, 1.0 }, charac.Open.Select(c => c.Real));
                Assert.Equal(new[] { -1.0, -1.0 }, charac.Short.Select(c => c.Real));
            });
        }

        /// <summary>Runs the check on a new empty folder, deleted afterwards.</summary>
        private static void InFolder(Action<string> check)
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                check(folder);
            }
            finally
            {
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ASelectedFileWithTheModulesTimeStampButNoDataIsBuiltAgainFromTheModule()
        {
            InFolder(folder =>
            {
                System.IO.File.WriteAllText(folder + "Selected.acd", "<InstaCal.Characterization Date=\"2020-01-02\" Time=\"10:00\"><MainBoardTemperature>0</MainBoardTemperature>"
                    + "<OptionBoardTemperature>0</OptionBoardTemperature><Version>1.0</Version><Serial /><ModuleType>InstaCal</ModuleType><StartFreq>1e6</StartFreq>"
                    + "<StopFreq>2e6</StopFreq><DeltaFreq>1e6</DeltaFreq><NumberPts>2</NumberPts></InstaCal.Characterization>");
                System.IO.File.WriteAllText(folder + "Default.acd", "<InstaCal.Characterization />");
                var charac = new ZENDARO.VnaApp.RFCalibration.Characterization.InstaCalCharacterization(folder, new NaNInstaCalModule());
                Assert.Equal(new[] { 1e6, 2e6 }, charac.Frequencies);
            });
        }

        [Fact]
        public void PointsBetweenTheSameSamplesFollowOneCircle()
        {
            // Samples on the unit circle at 0, 140 and 200 degrees: both points half-way between
            // the first two lie at 70 degrees, the second on the circle the first one fitted.
            var samples = new List<FloatComplex> { FloatComplex.FromPolar(1, 0), FloatComplex.FromPolar(1, (float)(140 * Math.PI / 180)), FloatComplex.FromPolar(1, (float)(200 * Math.PI / 180)) };
            var values = new CalInterpolation().InterpolateValues(new List<double> { 0.5, 0.5 }, samples, 0, 2, CalEnum.InterpType.Circular);
            var expected = Complex.FromPolarCoordinates(1, 70 * Math.PI / 180);
            Near(expected, new Complex(values[0].Real, values[0].Imag), 1e-5);
            Near(expected, new Complex(values[1].Real, values[1].Imag), 1e-5);
        }

        /// <summary>A directivity term calibrated at the given frequencies, its value the frequency in GHz.</summary>
        private static RFCalCoefficientCollection Directivity(params double[] freqs)
        {
            var coefficients = new RFCalCoefficientCollection();
            coefficients.CreateCoefficientTable(new List<ErrorTerms> { ErrorTerms.ED1 }, freqs.Length);
            coefficients.CreateFreqList(freqs.Length, freqs.ToList());
            coefficients[ErrorTerms.ED1].DataValue = freqs.Select(f => new FloatComplex((float)(f / 1e9), 0f)).ToList();
            return coefficients;
        }

        [Fact]
        public void APointAWholeStepAboveABandsCalibratedPointsIsExtrapolatedFromThatBand()
        {
            // The band below 1 GHz is calibrated at 0.2, 0.4 and 0.6 GHz, the next at 1.2 and
            // 1.4 GHz: 0.8 GHz follows the first band's line, not the next band's first point.
            var interpolation = new CalInterpolation { BandswitchFreqList = new List<double> { 1e9 } };
            var sweep = Directivity(0.8e9);
            interpolation.PerformInterpCal(Directivity(0.2e9, 0.4e9, 0.6e9, 1.2e9, 1.4e9), sweep);
            var value = sweep[ErrorTerms.ED1].DataValue[0];
            Near(new Complex(0.8, 0), new Complex(value.Real, value.Imag), 1e-5);
        }

        [Fact]
        public void ASecondCalibrationInTheFirstBandOnlyLeavesTheLaterBandsWithoutCalibratedPoints()
        {
            // Bands switch at 1 and 2 GHz. The first calibration covers all three bands; the
            // second, on the same bands, only the first: the sweep's points above it take the
            // term's default value.
            var interpolation = new CalInterpolation { BandswitchFreqList = new List<double> { 1e9, 2e9 } };
            var sweep = Directivity(0.3e9, 1.5e9, 2.5e9);
            interpolation.PerformInterpCal(Directivity(0.2e9, 0.4e9, 0.6e9, 1.2e9, 1.4e9, 1.6e9, 2.2e9, 2.4e9, 2.6e9), sweep);

            sweep = Directivity(0.3e9, 1.5e9, 2.5e9);
            interpolation.PerformInterpCal(Directivity(0.2e9, 0.4e9, 0.6e9), sweep);
            var values = sweep[ErrorTerms.ED1].DataValue;
            Assert.Equal(3, values.Count);
            Near(new Complex(0.3, 0), new Complex(values[0].Real, values[0].Imag), 1e-5);
            Assert.Equal(0f, values[1].Real);
            Assert.Equal(0f, values[2].Real);
        }

        /// <summary>A sweep of the given frequencies; its point count is their number.</summary>
        private sealed class Frequencies : System.Runtime.Remoting.Proxies.RealProxy
        {
            internal List<double> List = new List<double>();

            public Frequencies() : base(typeof(ISweepContext)) { }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                object value = call.MethodName == "get_NumPoints" ? (object)List.Count : call.MethodName == "get_FreqList" ? List : null;
                return new System.Runtime.Remoting.Messaging.ReturnMessage(value, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void TheReferencePlaneRotationFollowsASweepThatGainsPoints()
        {
            // The rotation is set on a 3-point sweep; the sweep then takes 5 points, its
            // frequencies are updated, and the rotation is set again over all 5, each point
            // turned by its own frequency.
            var sweep = new Frequencies { List = new List<double> { 1e9, 2e9, 3e9 } };
            var extender = new ZENDARO.Vna.App.Components.Calibrations.Core.ReferencePlaneExtender((ISweepContext)sweep.GetTransparentProxy());
            // Two ports at 1 m, on the application's coaxial line.
            var refPlane = new ZENDARO.Vna.App.ReferencePlaneExtension.ReferencePlane(null, null, null, null, 2) { LineMediaSetup = VnaAppFixture.Get().App.LineMediaSetup };
            refPlane.ReferencePorts.ForEach(p => p.Distance = 1);
            extender.RotationSet(refPlane);

            sweep.List.AddRange(new[] { 4e9, 5e9 });
            extender.UpdateRotateFreq();
            extender.RotationSet(refPlane);
            Assert.Equal(5, extender.GetRotationArraySize());
            Assert.NotEqual(extender.Rot1[3].Imag, extender.Rot1[4].Imag);
        }

        [Fact]
        public void TheReferencePlaneRotationOnACoaxialLineIgnoresAWaveguideUsedBefore()
        {
            // One extender is set on a waveguide with a 1.5 GHz cutoff, then the line type is
            // switched to coaxial and the rotation set again: it equals that of an extender that
            // only saw the coaxial line.
            var sweep = new Frequencies { List = new List<double> { 2e9, 3e9 } };
            var media = new Dictionary<LineType, ZENDARO.Vna.App.LineMediaSetup.ILineMedia>(VnaAppFixture.Get().App.LineMediaSetup.LineMediaCollection);
            media[LineType.Waveguide] = new ZENDARO.Vna.App.LineMediaSetup.LineMedia(LineType.Waveguide, null,
                new ZENDARO.Common.Validations.RangeValidator<double>(new ZENDARO.Common.Validations.ValidationSpec<double>(0, 1e10))) { PropVelOrCutOffFreq = 1.5e9 };
            var setup = new ZENDARO.Vna.App.LineMediaSetup.LineMediaSetup { LineMediaCollection = media, LineType = LineType.Waveguide };
            var refPlane = new ZENDARO.Vna.App.ReferencePlaneExtension.ReferencePlane(null, null, null, null, 2) { LineMediaSetup = setup };
            refPlane.ReferencePorts.ForEach(p => p.Distance = 1);
            var extender = new ZENDARO.Vna.App.Components.Calibrations.Core.ReferencePlaneExtender((ISweepContext)sweep.GetTransparentProxy());
            extender.RotationSet(refPlane);

            setup.LineType = LineType.Coaxial;
            extender.RotationSet(refPlane);
            var coaxial = new ZENDARO.Vna.App.Components.Calibrations.Core.ReferencePlaneExtender((ISweepContext)sweep.GetTransparentProxy());
            coaxial.RotationSet(refPlane);
            Assert.Equal(coaxial.Rot1[0].Imag, extender.Rot1[0].Imag);
        }
    }

    /// <summary>
    /// Calibration > Start Cal on the program (ProgramGui), through its RF cal view as the
    /// calibration dialog runs it: each step measures the standard selected on the module on
    /// port 1, and Apply turns correction on.
    /// The actions a step or an abort queues are run by whichever comes first: the application's
    /// task thread, woken as the calibration leaves the idle state, or the calibration's own
    /// commit. Holding the action controller's lock keeps the task thread out, as when the
    /// calibration's thread is first.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class MenuCalibrationTests
    {
        private readonly ProgramGui _gui;

        public MenuCalibrationTests(ProgramGui gui)
        {
            _gui = gui;
        }

        private object ActionLock
        {
            get
            {
                return typeof(ZENDARO.Core.Actions.ActionController).GetField("_contextLock", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .GetValue(((ZENDARO.Core.Channels.AbstractApplication)_gui.App).ActionController);
            }
        }

        private void Step(string standard, CalMeasurementType type, bool ownCommit = false)
        {
            var rfCal = _gui.View.RFCal;
            var done = new ManualResetEvent(false);
            EventHandler<TwoParamEventArgs<Port, CalMeasurementType>> step = (s, e) => done.Set();
            rfCal.CalStepCompleted += step;
            try
            {
                Assert.Equal("1", Scpi.Ask(":DIAG:INST:" + standard + "?"));
                if (ownCommit)
                    lock (ActionLock) rfCal.Measure(Port.Port1, type);
                else
                    rfCal.Measure(Port.Port1, type);
                Assert.True(done.WaitOne(30000), standard);
            }
            finally
            {
                rfCal.CalStepCompleted -= step;
            }
        }

        /// <summary>
        /// Each step's standard measured in turn (open, short, load), then Apply once the
        /// calibration has its needed measurements (the step's event may come first), to the
        /// calibration completed.
        /// </summary>
        private void Calibrate()
        {
            var rfCal = _gui.View.RFCal;
            var needed = new ManualResetEvent(false);
            var done = new ManualResetEvent(false);
            EventHandler measured = (s, e) => needed.Set();
            EventHandler complete = (s, e) => done.Set();
            rfCal.CompleteNeededMeasurementEvent += measured;
            rfCal.CalCompletedEvent += complete;
            try
            {
                Step("OPEN", CalMeasurementType.Open);
                Step("SHOR", CalMeasurementType.Short);
                Step("LOAD", CalMeasurementType.Load);
                Assert.True(needed.WaitOne(30000));
                rfCal.SetCalComplete();
                Assert.True(done.WaitOne(30000));
            }
            finally
            {
                rfCal.CompleteNeededMeasurementEvent -= measured;
                rfCal.CalCompletedEvent -= complete;
            }
        }

        /// <summary>
        /// Calibration > Start Cal, as each Enter of its dialog runs it on the view: each step
        /// measures the standard selected on the module (:DIAG:INST:OPEN?, ...) on port 1, and
        /// Apply turns correction on.
        /// </summary>
        [Fact]
        public void TheMenuCalibrationMeasuresEachStandardAndTurnsCorrectionOn()
        {
            var rfCal = _gui.View.RFCal;
            rfCal.ClearMeasurementCompletedTable();
            rfCal.UserCalStatus = OnOffStatus.Off;
            try
            {
                Calibrate();
                Assert.Equal("1", Scpi.Ask(":SENS:CORR:STAT?"));
                Assert.Equal("CALIBRATION ON", _gui.DisplayTrace.TraceLabelManager.TraceLabels.Single(l => l.Placement == ZENDARO.VnaGui.View.PlacementEnum.TopLeft).Text);
            }
            finally
            {
                rfCal.ClearCal();
            }
        }

        /// <summary>
        /// The first step raises the sweep to the calibration's 1033 points and orders the
        /// calibration engine on them.
        /// </summary>
        [Fact]
        public void StartCalMeasuresItsFirstStepWhenItsOwnCommitRunsTheActions()
        {
            var rfCal = _gui.View.RFCal;
            rfCal.ClearMeasurementCompletedTable();
            rfCal.UserCalStatus = OnOffStatus.Off;
            try
            {
                Step("OPEN", CalMeasurementType.Open, true);
            }
            finally
            {
                rfCal.AbortCal();
                rfCal.ClearCal();
            }
        }

        /// <summary>
        /// After a completed calibration, Start Cal (the dialog turns the calibration off), the
        /// open measured, then Escape: the abort sends the sweep back itself, and the dialog turns
        /// the calibration on again.
        /// </summary>
        [Fact]
        public void AnAbortedCalibrationLeavesTheSweepRunningWithTheCalibrationBefore()
        {
            var rfCal = _gui.View.RFCal;
            try
            {
                rfCal.UserCalStatus = OnOffStatus.Off;
                Calibrate();
                var before = VnaApplicationTests.NextSweep(_gui.AppTrace, 2);

                rfCal.UserCalStatus = OnOffStatus.Off;
                Step("OPEN", CalMeasurementType.Open);
                lock (ActionLock)
                {
                    rfCal.AbortCal();
                    // The abort's own commit has put the instrument back on the sweep's points.
                    Assert.Equal(before.Length, _gui.App.LinearFrequencySweep.SweepList.Count);
                }
                rfCal.UserCalStatus = OnOffStatus.On;

                Assert.Equal("1", Scpi.Ask(":SENS:CORR:STAT?"));
                var after = VnaApplicationTests.NextSweep(_gui.AppTrace, 2);
                Assert.All(Enumerable.Range(0, before.Length), i => Assert.Equal(before[i], after[i], 2));
            }
            finally
            {
                rfCal.ClearCal();
            }
        }
    }
}
