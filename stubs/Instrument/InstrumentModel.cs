// Stand-in for the instrument hardware: the state of the simulated analyzer and the device under
// test it measures. SonicFpga, KH_Fpga_Nios, VNAMeasurementFPGA, the NIOS bus classes and the
// flash driver behind cPInvoke all answer from this one object.
//
// Device under test: a lossy 50-ohm coaxial cable (3 m, velocity factor 0.66, loss
// 0.40 dB/m * sqrt(f/GHz) + 0.02 dB/m * f/GHz) on port 1 whose far end meets a mismatched 75-ohm
// load; what the load passes reaches port 2. With g = (75 - 50) / (75 + 50) and
// e = exp(-(alpha + j*beta) * length):
//   S11 = g * e^2,   S21 = S12 = sqrt(1 - g^2) * e,   S22 = -g.
// The reference receiver sees the source wave after a 0.25 ns internal path; a source level of
// +13 dBm fills the ADC. The source takes a level code: 0 off, 1 or 3 low (-25 dBm), 2 high
// (0 dBm, the level it starts on), 4 maximum (+5 dBm). Each receiver value is the sum over the
// samples per point, as the hardware delivers it. The program powers the InstaCal module at
// start-up; a standard selected on the powered module (open, short or load, behind a 50 ps line)
// waits for the next sweep start and is on port 1 instead of the cable for that sweep's first pass,
// the pass a calibration step measures; then port 1 sees the cable again.
using System;
using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using NComplex = System.Numerics.Complex;

namespace SonicHWLib
{
    internal sealed class InstrumentModel
    {
        public static readonly InstrumentModel Instance = new InstrumentModel();

        public const int AdcMax = 32767;
        private const double SpeedOfLight = 299792458.0;
        private const double CableLength = 3.0;
        private const double VelocityFactor = 0.66;
        private const double ConductorLossAt1GHz = 0.40;
        private const double DielectricLossAt1GHz = 0.02;
        private const double LoadImpedance = 75.0;
        private const double SystemImpedance = 50.0;
        private const double ReferenceDelay = 0.25e-9;
        private const double StandardDelay = 50e-12;
        private const double FullScaleDbm = 13.0;
        private const uint HighLevel = 2;
        private static readonly double[] LevelDbm = { double.NegativeInfinity, -25.0, 0.0, -25.0, 5.0 };
        private const double DefaultStartFrequency = 2e6;
        private const double DefaultStopFrequency = 4e9;
        private const uint DefaultPoints = 201;

        private readonly object _lock = new object();
        private SweepConfigStruct _config;
        private double[] _frequencyList;
        private double[] _pendingDiscreteList;
        private bool _sweeping;
        private bool _holding;
        private int _pointIndex;
        private int _pass;

        private InstrumentModel()
        {
            var config = new SweepConfigStruct();
            config.baseConfig.StartFrequency = DefaultStartFrequency;
            config.baseConfig.StopFrequency = DefaultStopFrequency;
            config.baseConfig.NumberOfPoints = DefaultPoints;
            config.baseConfig.SamplesPerPoint = 1;
            config.SweepType = 1;
            ApplyConfiguration(config);
            OutputLevel = HighLevel;
            SingleFrequency = DefaultStartFrequency;
            HardwareConfig = new HardwareConfig { MinFreq = DefaultStartFrequency, MaxFreq = 6e9 };
        }

        #region Settings kept for read-back
        /// <summary>RF output level code, as written.</summary>
        public uint OutputLevel { get; set; }

        /// <summary>The source level the output level code sets, in dBm (an unknown code is high).</summary>
        public double OutputDbm
        {
            get { return LevelDbm[OutputLevel < LevelDbm.Length ? OutputLevel : HighLevel]; }
        }
        public bool RfMuted { get; set; }
        public double SingleFrequency { get; set; }
        public HardwareConfig HardwareConfig { get; set; }
        public MEAS_CONFIG MeasConfig { get; set; }
        public VnaMeasurementMode MeasurementMode { get; set; }
        public bool OptionBoardEnabled { get; set; }
        public CalComponent? CalStandard { get; set; }
        private CalComponent? _standardOnPort;
        #endregion Settings kept for read-back

        #region Sweep engine
        public SweepConfigStruct Configuration
        {
            get { lock (_lock) { return _config; } }
        }

        public double[] FrequencyList
        {
            get { lock (_lock) { return (double[])_frequencyList.Clone(); } }
        }

        /// <summary>
        /// A discrete list set before the next configuration replaces its linear list.
        /// </summary>
        public void SetDiscreteList(double[] list)
        {
            lock (_lock)
            {
                _pendingDiscreteList = list == null ? null : (double[])list.Clone();
            }
        }

        /// <summary>
        /// Points run from the start to the stop frequency in equal steps.
        /// </summary>
        public void ApplyConfiguration(SweepConfigStruct config)
        {
            lock (_lock)
            {
                _config = config;
                if (_pendingDiscreteList != null)
                {
                    _frequencyList = _pendingDiscreteList;
                    _pendingDiscreteList = null;
                }
                else
                {
                    int n = (int)Math.Max(1, config.baseConfig.NumberOfPoints);
                    double start = config.baseConfig.StartFrequency;
                    double step = n > 1 ? (config.baseConfig.StopFrequency - start) / (n - 1) : 0.0;
                    _frequencyList = new double[n];
                    for (int i = 0; i < n; i++)
                    {
                        _frequencyList[i] = start + i * step;
                    }
                }
                _pointIndex = 0;
                _pass = 0;
            }
        }

        public void StartSweep()
        {
            lock (_lock)
            {
                _sweeping = true;
                _holding = false;
                _pointIndex = 0;
                _pass = 0;
                if (CalStandard.HasValue)
                {
                    _standardOnPort = CalStandard;
                    CalStandard = null;
                }
            }
        }

        public void StopSweep()
        {
            lock (_lock)
            {
                _sweeping = false;
                _holding = false;
            }
        }

        public bool Hold
        {
            get { lock (_lock) { return _holding; } }
            set { lock (_lock) { _holding = value; } }
        }

        public bool IsSweeping
        {
            get { lock (_lock) { return _sweeping; } }
        }

        public void Rewind()
        {
            lock (_lock)
            {
                _pointIndex = 0;
                _pass = 0;
            }
        }

        /// <summary>
        /// The next point of the running sweep. In hold the sweep stays on its point. SweepType
        /// bit 0 drives port 1, bit 1 drives port 2; with both the passes alternate.
        /// </summary>
        public bool NextMeasurement(ref VNAMeasurementData data)
        {
            lock (_lock)
            {
                if (!_sweeping)
                {
                    return false;
                }
                ushort direction = DirectionOfPass(_config.SweepType, _pass);
                data = Measure(_pointIndex, _frequencyList[_pointIndex], direction);
                if (!_holding && ++_pointIndex >= _frequencyList.Length)
                {
                    _pointIndex = 0;
                    _pass++;
                    _standardOnPort = null;
                }
                return true;
            }
        }

        /// <summary>
        /// A measurement at the single (CW) frequency, port 1 driving.
        /// </summary>
        public VNAMeasurementData SingleMeasurement()
        {
            lock (_lock)
            {
                return Measure(0, SingleFrequency, 1);
            }
        }

        private static ushort DirectionOfPass(ushort sweepType, int pass)
        {
            bool forward = (sweepType & 1) != 0 || (sweepType & 2) == 0;
            bool reverse = (sweepType & 2) != 0;
            if (forward && reverse)
            {
                return (ushort)(pass % 2 == 0 ? 1 : 2);
            }
            return (ushort)(reverse ? 2 : 1);
        }
        #endregion Sweep engine

        #region Device under test
        public VNAMeasurementData Measure(int point, double frequency, ushort direction)
        {
            uint samples = Math.Max(1u, _config.baseConfig.SamplesPerPoint);
            double amplitude = RfMuted ? 0.0 : Math.Pow(10.0, (OutputDbm - FullScaleDbm) / 20.0) * AdcMax * samples;
            NComplex incident = NComplex.FromPolarCoordinates(amplitude, -2.0 * Math.PI * frequency * ReferenceDelay);

            NComplex reflection;
            NComplex transmission = Transmission(frequency);
            if (direction == 2)
            {
                reflection = new NComplex(-LoadReflection, 0.0);
            }
            else if (OptionBoardEnabled && _standardOnPort.HasValue)
            {
                reflection = StandardReflection(_standardOnPort.Value, frequency);
                transmission = NComplex.Zero;
            }
            else
            {
                reflection = CableReflection(frequency);
            }

            var data = new VNAMeasurementData();
            data.MeasBase.PointNumber = (ushort)point;
            data.MeasBase.MeasurementDirection = direction;
            data.MeasBase.IncdReal = ToReceiver(incident.Real);
            data.MeasBase.IncdImag = ToReceiver(incident.Imaginary);
            NComplex reflected = incident * reflection;
            data.MeasBase.ReflReal = ToReceiver(reflected.Real);
            data.MeasBase.ReflImag = ToReceiver(reflected.Imaginary);
            NComplex transmitted = incident * transmission;
            data.TransReal = ToReceiver(transmitted.Real);
            data.TransImag = ToReceiver(transmitted.Imaginary);
            data.Meas_Good = 1;
            data.Frequency = (ulong)Math.Round(frequency);
            return data;
        }

        private static double LoadReflection
        {
            get { return (LoadImpedance - SystemImpedance) / (LoadImpedance + SystemImpedance); }
        }

        /// <summary>exp(-(alpha + j*beta) * length) of the cable at this frequency.</summary>
        public static NComplex CablePropagation(double frequency)
        {
            double ghz = Math.Max(0.0, frequency) / 1e9;
            double lossDbPerMetre = ConductorLossAt1GHz * Math.Sqrt(ghz) + DielectricLossAt1GHz * ghz;
            double alpha = lossDbPerMetre / (20.0 / Math.Log(10.0));
            double beta = 2.0 * Math.PI * frequency / (VelocityFactor * SpeedOfLight);
            return NComplex.Exp(new NComplex(-alpha * CableLength, -beta * CableLength));
        }

        public static NComplex CableReflection(double frequency)
        {
            NComplex e = CablePropagation(frequency);
            return LoadReflection * e * e;
        }

        public static NComplex Transmission(double frequency)
        {
            return Math.Sqrt(1.0 - LoadReflection * LoadReflection) * CablePropagation(frequency);
        }

        public static NComplex StandardReflection(CalComponent standard, double frequency)
        {
            double gamma = standard == CalComponent.Open ? 1.0 : standard == CalComponent.Short ? -1.0 : 0.0;
            return NComplex.FromPolarCoordinates(gamma, -4.0 * Math.PI * frequency * StandardDelay);
        }

        private static int ToReceiver(double value)
        {
            return (int)Math.Round(Math.Max(int.MinValue, Math.Min(int.MaxValue, value)));
        }
        #endregion Device under test
    }
}
