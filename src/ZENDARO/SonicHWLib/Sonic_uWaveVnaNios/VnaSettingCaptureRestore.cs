using System;
using SonicHWLib.SonicVnaCommon;
using System.Threading;

namespace SonicHWLib.Sonic_uWaveVnaNios
{ // NOT REQUIRED FOR V2.0 Sonic
	public class VnaSettingCaptureRestore
	{
		/// <summary>
		/// Bit flags in the measurement type byte. Bit 0 selects forward, bit 1 selects reverse,
		/// both bits together mean a full two-port sweep, and bit 7 marks port 1 on the left.
		/// </summary>
		const byte ForwardSweepOnly = 0x01;
		const byte ReverseSweepOnly = 0x02;
		const byte ForwardReverseSweep = 0x03;
		const byte Port1IsOnLeft_Flag = 0x80;
		const double MHZ = 1E6;
        
		private IVnaConfiguration _vnaConfig;		
		private INiosHWControl _IOControl;
		private VNAMeasurementFPGA _vnaMeasurement;

		private SweepConfiguration _sweepConfiguration = new SweepConfiguration();
		/// <summary>
		/// Defaults to fast mode, so calling RestoreSweepSettings before
		/// CaptureExistingSweepSettings restores in fast mode.
		/// </summary>
		bool _FastSweepFlag = true;

		public VnaMeasurementMode CurrentVnaMeasurementMode { get; set; }

		private static VnaSettingCaptureRestore m_Instance;
		/// <summary>
		/// The dependencies are bound to the KH singletons at construction, so those must be usable
		/// before the first access to Instance.
		/// </summary>
		public VnaSettingCaptureRestore()
		{
			_IOControl = KH_HWLib.Instance;
			_vnaConfig = VnaConfiguration_KH.Instance;
			_vnaMeasurement = VNAMeasurementFPGA.Instance;
		}

		public static VnaSettingCaptureRestore Instance
		{
			get
			{
				// Not synchronized, so concurrent first access can create two instances.
				if (m_Instance == null)
				{

					m_Instance = new VnaSettingCaptureRestore();
				}

				return m_Instance;
			}
		}


		/// <summary>
		/// Invoked when the screen capability is invoked and the form is about
		/// to close.
		/// </summary>
		public void CaptureExistingSweepSettings()
		{
			// The fast mode flag is kept separately because it is application state and is not
			// read back from the hardware configuration.
			_FastSweepFlag = FreqListComputation.Instance.FastMode;
			_IOControl.ReadConfiguration(ref _sweepConfiguration);
			// The sweep count is read after the configuration so that it overwrites whatever the
			// configuration read left in SweepCount.
			_IOControl.ReadSweepCount(ref _sweepConfiguration.SweepCount);
			// Since there is no UI way to set Port1IsOnLeft=false..the Screen Capture
			// app sends reversed forward, and reversed reverse sweeps. The flag gets set to
			// true always. For V2.0, we don't want to store this flag into NVRAM.
			// copy some fields.
			if (IsFullReversingSweep())
			{
				// Masking with 0x03 clears bit 7 and every other flag, leaving only the forward
				// and reverse bits, so a full sweep is stored without the port flag.
				_sweepConfiguration.MeasurementType &= ForwardReverseSweep;
			}
			else if (IsPort1OnLeft())
				// It seems the MinKNOW was not able to capture forward sweep in this case
				// For safetysake, if there is a forward sweep then record the reverse
				// sweep otherwise record the forward sweep. 
			{
				// sicne this a forced sweep..maybe neither of the measurement type
				// is set. May be instead of getting a forward sweep we are recording
				// a reverese sweep
				if ((_sweepConfiguration.MeasurementType & ForwardSweepOnly) == ForwardSweepOnly)
				{
					// Replaces the whole byte, so the port flag and all other bits are dropped and
					// only a single direction is kept.
					_sweepConfiguration.MeasurementType = ReverseSweepOnly;
				}
				else
				{
					_sweepConfiguration.MeasurementType = ForwardSweepOnly;
				}
			}

			// capture the measurement mode.
			CurrentVnaMeasurementMode = _vnaMeasurement.MeasurementMode;
		}

		/// <summary>
		/// The msb of measurement type coding determines the sweep type.
		/// </summary>
		/// <returns></returns>
		private bool IsPort1OnLeft()
		{
			// Tests bit 7 (0x80) only.
			return ((_sweepConfiguration.MeasurementType & Port1IsOnLeft_Flag) == Port1IsOnLeft_Flag);
		}

		/// <summary>
		/// The Port1IsOnLeft=false situation only happens if a sweep is done in reverse order.
		/// </summary>
		/// <returns>true may NOT happen in production level app.</returns>

		private bool IsFullReversingSweep()
		{
			// True only when both the forward and reverse bits are set.
			return ((_sweepConfiguration.MeasurementType & ForwardReverseSweep) == ForwardReverseSweep);
		}

		/// <summary>
		/// Primarily used for debugging. "Keep Settings" does not restore the
		/// uWave output values properly.
		/// </summary>
		private void DebugSweepConfigDump()
		{
		}

		public void RestoreSweepSettings()
		{
			// The sweep must be stopped and the controller must be idle before the FIFOs are
			// cleared and the settings are rewritten. The wait result is not checked, so the
			// restore continues after the 3000 timeout regardless.
			_IOControl.StopSweep();
			_IOControl.WaitOnNiosBusy(3000);
			// Both the application-level flag and the hardware fast mode are restored. The
			// hardware call runs only when fast mode was on, so this step does not switch the
			// hardware back out of fast mode.
			FreqListComputation.Instance.FastMode = _FastSweepFlag;
			if (_FastSweepFlag)
			{
				// This does not manipulate the FreqListComputation class.
				// It simply turns the Nios code that does the same settling 
				// routines. However, there is a difference ! Use it when the
				// Power Level went 0 -> 12 -> 0.
				_IOControl.SetFastMode();
			}

			// The FIFOs are cleared before any write, so stale data from the interrupted sweep
			// cannot mix with the restored settings.
			_IOControl.ResetUSBFifos();
			_IOControl.ResetFifo(FifoOperation.ClearH2NFifo);
			_IOControl.ResetFifo(FifoOperation.ClearN2HFifo);

			// this will restore the Port1IsOnLeft and Forward reverse flags.
			_IOControl.WriteMeasurementType((byte)_sweepConfiguration.MeasurementType);
			// for RefDac and FMADAC settings
			_IOControl.WriteCalModeType(_sweepConfiguration.CalMode);
			// Restore the power level 
			_IOControl.WriteOutputLevel(_sweepConfiguration.OutputLevel);
			// restore Gain ranging type
			_IOControl.WriteGainRangingType(_sweepConfiguration.GainRanging);
			//restore sweepcount.
			_IOControl.WriteSweepCount(_sweepConfiguration.SweepCount);

			// Mode is set on both the hardware and the measurement object, so that the two stay
			// consistent.
			_IOControl.SetVnaMeasurementMode(CurrentVnaMeasurementMode);
			// since the hardware capture and restore, we do not use the
			// vnaMeasurementFPGA class hence the duplicate code to 
			// restore to the measurement mode.
			_vnaMeasurement.MeasurementMode = CurrentVnaMeasurementMode;
			// task: make sure the setting is complete !
			Thread.Sleep(10);

			// A point count that equals the factory calibration count is treated as a factory
			// sweep. Any other count gets an evenly stepped list.
			if (isFactoryNumberOfPoints(_sweepConfiguration.NumPoints))
			{
				// For a factory sweep, single sweep is signalled by the value 1.
				CreateAndSendFactoryFrequencyList(_sweepConfiguration.iStartFrequency / MHZ,
					_sweepConfiguration.iStopFrequency / MHZ,
					_sweepConfiguration.NumPoints,
					_sweepConfiguration.SamplesPerPoint,
					_sweepConfiguration.SingleSweep == 1, // single sweep
					_sweepConfiguration.OutputLevel,
					_sweepConfiguration.MeasurementType);
			}
			else
			{
				// For a stepped sweep, single sweep is signalled by the value 0xFF, which is a
				// different encoding from the factory branch.
				CreateAndSendFrequencyList(_sweepConfiguration.iStartFrequency / MHZ,
					_sweepConfiguration.iStopFrequency / MHZ,
					_sweepConfiguration.NumPoints,
					_sweepConfiguration.SamplesPerPoint,
					_sweepConfiguration.SingleSweep == 0xFF,
					_sweepConfiguration.MeasurementType,
					_sweepConfiguration.Dithering,
					_sweepConfiguration.OutputLevel);
			}
		}

		/// <summary>
		/// The factory list ignores start, stop and step when computing points. Start and stop are
		/// only written into the configuration, with step 0.
		/// </summary>
		private bool CreateAndSendFactoryFrequencyList(double startFrequency_in_MHz,
			double stopFrequency_in_MHz,
			uint numberOfPoints,
			uint SamplesPerPoint,
			bool SingleSweep,
			uint powerLevel,
			UInt16 SweepDir)
		{
			// compute the start frequency by converting MHz.
			ulong startFrequency = Convert.ToUInt64(startFrequency_in_MHz * MHZ + 0.1);
			// compute the stop freq by converting from MHz.
			ulong stopFrequency = Convert.ToUInt64(stopFrequency_in_MHz * MHZ + 0.1);
			// stepSize is not used is factory list is calculated. This is a configuration word.

			// create an instance of the calculator and configure the number
			// of points before the list is computed. also set the sweep direction.
			FreqListComputation myComputation = FreqListComputation.Instance;
			// The number of list points comes from the configuration, not from the recalled count,
			// which ComputeCalibrationFrequencyList may change through ref.
			myComputation.NumFreqListPoints = (uint)_vnaConfig.NumFactoryCalPoints;
			myComputation.PowerLevel = powerLevel;
			myComputation.SweepDirection = SweepDir;
			myComputation.Port1IsOnLeft = _IOControl.Port1IsOnLeft;
			// compute the frequency list.
			int _numPoints = (int)numberOfPoints;
			// _numPoints is passed by ref, and the value that comes back is the count that gets
			// written to the hardware.
			myComputation.ComputeCalibrationFrequencyList(ref _numPoints, 1, 0);

			// # write the configuration in configurationl; Just to make sure
			// # two frequency lists are not being written because the configuration
			// # is in Nios2 code is responsible for building the list and putting in code.
			_IOControl.WriteConfiguration(startFrequency, stopFrequency, 0, (uint)_numPoints, 
				SamplesPerPoint, SingleSweep, 0, 1);

			// send the frequency list to the hardware controller.

			SendListToNios(myComputation);
			// Always returns true. Hardware call failures are not reported here.
			return true;
		}

		/// <summary>
		/// Method for Create and Send Frequency list operation for Discrete Single Frequency operation, Unequal spaced sweep
		/// </summary>
		/// <param name="startFrequency_in_MHz"></param>
		/// <param name="stopFrequency_in_MHz"></param>
		/// <param name="numberOfPoints"></param>
		/// <param name="SamplesPerPoint"></param>
		/// <param name="SingleSweep"></param>
		/// <param name="direction"></param>
		/// <param name="dithering"></param>
		/// <param name="PowerLevel"></param>
		/// <returns></returns>
		private bool CreateAndSendFrequencyList(double startFrequency_in_MHz, double stopFrequency_in_MHz, uint numberOfPoints,
			uint SamplesPerPoint, bool SingleSweep, UInt16 direction, byte dithering, uint PowerLevel)
		{
			// compute the start frequency by converting MHz.
			ulong startFrequency = Convert.ToUInt64(startFrequency_in_MHz * MHZ + 0.1);
			// compute the stop freq by converting from MHz.
			ulong stopFrequency = Convert.ToUInt64(stopFrequency_in_MHz * MHZ + 0.1);
			// calculate the freq step. Use a special formula to avoid repeated hbk frequencies
			ulong stepSize = 0UL;

			// Equal start and stop give a step of 0, which avoids dividing by zero for a single
			// point. With a single point and start not equal to stop, the divisor is 0 and the
			// result is infinite.
			if (startFrequency_in_MHz != stopFrequency_in_MHz)
			{
				// Rounds to the nearest Hz. For example, 100 to 200 MHz over 11 points gives 100e6
				// / 10 = 10000000 Hz.
				stepSize = Convert.ToUInt64(Math.Floor((stopFrequency_in_MHz * MHZ - startFrequency_in_MHz * MHZ) / (numberOfPoints - 1d) + 0.5));
			}
			// Before writing the frequency configuration settings,
			// the step size needs to calculated by dividing by 1 MHz.
			double stepSize_in_MHz = stepSize / MHZ;

			// create an instance of the calculator and configure the number
			// of points before the list is computed. also set the sweep direction.
			FreqListComputation myComputation = FreqListComputation.Instance;
			// The point count must be set before ComputeFrequencyList runs.
			myComputation.NumFreqListPoints = numberOfPoints;
			myComputation.PowerLevel = PowerLevel;
			myComputation.SweepDirection = direction;
			myComputation.Port1IsOnLeft = _IOControl.Port1IsOnLeft;

			// compute the frequency list.
			myComputation.ComputeFrequencyList(startFrequency_in_MHz, stopFrequency_in_MHz, stepSize_in_MHz,
				numberOfPoints, 1, dithering);

			// # write the configuration in configurationl; Just to make sure
			// # two frequency lists are not being written because the configuration
			// # is in Nios2 code is responsible for building the list and putting in code.
			_IOControl.WriteConfiguration(startFrequency, stopFrequency, stepSize, numberOfPoints, SamplesPerPoint,
				SingleSweep, dithering, 1);

			// send the frequency list to the hardware controller.
			// the frequency list should be sent only if the hardware mode is in Fast Mode.
			// This is an app. level attribute.
			if (_FastSweepFlag == false)
			{
				// Sent only when not in fast mode; in fast mode the controller builds the list
				// from the written configuration.
				SendListToNios(myComputation);
			}

			// Always returns true, whatever the outcome of the hardware calls.
			return true;
		}

		/// <summary>
		/// Send the frequency list configuration to Nios2
		/// </summary>
		/// <param name="myComputation">The object used to compute frequency lists.</param>
		private void SendListToNios(FreqListComputation myComputation)
		{
			// Let the penguin know that the list is incoming.
			_IOControl.PrepareForFreqListSend();
			// The short pause gives the controller time to raise busy after the pre-amble. The
			// busy-wait that follows has no timeout and blocks indefinitely if the controller
			// never clears.
			Thread.Sleep(1);
			while (_IOControl.Busy());

			// The byte count is read before the transfer, and the data buffer is passed by ref.
			// The bulk wait after the transfer also has no timeout.
			int numOfBytes = myComputation.NumberOfBytesInList();
			// send the frequency list
			_IOControl.WriteSettingData(ref myComputation.DataBuffer, ref numOfBytes);
			while (_IOControl.BulkTransferInProgress());
		}

		/// <summary>
		/// This method is used to check if the recalled number of points correspond to a 
		/// known factory set of configuration points.
		/// </summary>
		/// <param name="numberOfPoints">the recalled number of trace points.</param>
		/// <returns></returns>
		private bool isFactoryNumberOfPoints(uint numberOfPoints)
		{
			// Compares against the configured factory point count, so the result depends on
			// NumFactoryCalPoints having been set.
			return (_vnaConfig.NumFactoryCalPoints == (int)numberOfPoints);
		}
	}
}
