/*
 * Builds a sweep frequency list, sends it to the NIOS side and then runs list sweeps that read
 * measurements one point at a time. FreqListComputation computes the list, the hardware control
 * singleton takes the sweep configuration and the list bytes, and the measurement singleton
 * returns each point. Both list builders first stop any running sweep, then compute, write the
 * configuration and send, in that order. The point count they store is what the parameterless
 * SingleFullReversingSweep later reads, so a list must be built before that sweep. The other sweep
 * methods take their count from the caller and report lock failures through LockInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public class SweepEngineUtility
    {
        private IVnaConfiguration _vnaConfig;
        private INiosHWControl _IOControl;
		private IVNAMeasurement _VNAMeasurement;
		/// <summary>
		/// Replaced on every list build by the computation's MostRecentFrequencyList, so it holds
		/// the same list that was sent; null until the first build.
		/// </summary>
		private List<double> _currentFrequencyList;
		/// <summary>
		/// Point count of the most recent list build; the parameterless SingleFullReversingSweep
		/// reads twice this many measurements.
		/// </summary>
		private int _numSweepPoints;
		private const double MHZ = 1e+6;
    	private const int HwIoStatus_Sweeping = 4;

		public SweepEngineUtility()
		{
			Initialize();
		}

        public List<double> CurrentFrequencyList
        {
            get { return _currentFrequencyList; }
        }

        /// <summary>
        /// Copied from the hardware control once, at construction, and handed to
        /// FreqListComputation on each build, so a later change only affects lists built after it.
        /// </summary>
        internal bool Port1IsOnLeft
        {
            get; set;
        }

        private void Initialize()
        {
            // All three collaborators are process-wide singletons, so sweep state and measurement
            // mode are shared with every other user of these instances.
            _IOControl = KH_HWLib.Instance;
            _VNAMeasurement = VNAMeasurementFPGA.Instance;
            _vnaConfig = VnaConfiguration_KH.Instance;
            Port1IsOnLeft = _IOControl.Port1IsOnLeft;
        }


        /// <summary>
        /// Passes straight through to the measurement singleton; nothing is stored here.
        /// </summary>
        public VnaMeasurementMode SetMeasurementMode
        {
            get
            {
                return _VNAMeasurement.MeasurementMode;
            }
            set
            {
                _VNAMeasurement.MeasurementMode = value;
            }
        }

        

		/// <summary>
		/// Builds and sends the factory calibration list, taking the point count and frequency
		/// limits from the configuration singleton instead of from the caller. It returns true
		/// whenever it completes.
		/// </summary>
		public bool CreateAndSendFactoryFrequencyList(uint SamplesPerPoint, bool SingleSweep, uint powerLevel, ushort SweepDir)
		{
			// Calls StopSweep every 10 ms until the hardware is no longer busy, so no sweep is
			// running when the configuration and the list are written.
			while (_IOControl.Busy())
			{
				_IOControl.StopSweep();
				Thread.Sleep(10);
			}

			// TotalPointsInSweep is a ushort, so counts above 65535 would wrap; the factory counts
			// in the frequency plans are at most 498.
			_VNAMeasurement.TotalPointsInSweep = (ushort)_vnaConfig.NumFactoryCalPoints;
			_numSweepPoints = _vnaConfig.NumFactoryCalPoints;

            var myComputation = FreqListComputation.Instance;
			myComputation.NumFreqListPoints = (uint)_numSweepPoints;
			myComputation.PowerLevel = powerLevel;
			myComputation.SweepDirection = SweepDir;
            myComputation.Port1IsOnLeft = Port1IsOnLeft;

			// convert to Hz
            var StartFreq = Convert.ToUInt64(_vnaConfig.MinFrequency * MHZ + 0.1);    // convert to Hz, add 0.1 Hz for roundoff
			var StopFreq = Convert.ToUInt64(_vnaConfig.MaxFrequency * MHZ + 0.1);

			// build new frequency list
			int k = 0;
			// The list is computed before WriteConfiguration and sent after it, and
			// _currentFrequencyList comes from the same computation object that SendListToNios
			// reads.
			myComputation.ComputeCalibrationFrequencyList(ref k, 1, 0);
			_currentFrequencyList = myComputation.MostRecentFrequencyList;


			// write configuration here for subsequent sweeps - frequency list build triggered separately
			_IOControl.WriteConfiguration(StartFreq, StopFreq, 0, (uint)_numSweepPoints, SamplesPerPoint, SingleSweep, 0, 1);

			SendListToNios(myComputation);

			return true;
		}


        /// <summary>
        /// Builds coordinated frequency list between NIOS and host, using iterative integer computation necessary to eliminate
        /// roundoff errors.
        /// </summary>
        /// <param name="startFrequency_in_MHz"></param>
        /// <param name="stopFrequency_in_MHz"></param>
        /// <param name="numberOfPoints"></param>
        /// <param name="SamplesPerPoint"></param>
        /// <param name="SingleSweep"></param>
        /// <param name="dithering"></param>
        /// <param name="direction"></param>
        /// <param name="PowerLevel"></param>
        /// <returns>true if new list created sucessfully</returns>
		public bool CreateAndSendFrequencyList(double startFrequency_in_MHz, double stopFrequency_in_MHz, uint numberOfPoints, uint SamplesPerPoint, bool SingleSweep, ushort direction, byte dithering, uint PowerLevel)
		{
			_VNAMeasurement.TotalPointsInSweep = (ushort)numberOfPoints;
			_numSweepPoints = (int)numberOfPoints;

			// convert to Hz
			ulong StartFreq = Convert.ToUInt64(startFrequency_in_MHz * MHZ + 0.1);    // convert to Hz, add 0.1 Hz for roundoff
			ulong StopFreq = Convert.ToUInt64(stopFrequency_in_MHz * MHZ + 0.1);


			while (_IOControl.Busy())
			{
				_IOControl.StopSweep();
				Thread.Sleep(10);
			}

            var myComputation = FreqListComputation.Instance;
			myComputation.NumFreqListPoints = numberOfPoints;
			myComputation.PowerLevel = PowerLevel;
			myComputation.SweepDirection = direction;
		    myComputation.Port1IsOnLeft = Port1IsOnLeft; 

			// compute frequency step size in Hz
			var computedStepSize = Math.Floor(((stopFrequency_in_MHz * MHZ - startFrequency_in_MHz * MHZ) / (numberOfPoints - 1d)) + 0.5);    // convert to Hz

			myComputation.FastMode = false;
			myComputation.ComputeFrequencyList(startFrequency_in_MHz, stopFrequency_in_MHz, computedStepSize / MHZ, numberOfPoints, 1, dithering);
			_currentFrequencyList = myComputation.MostRecentFrequencyList;

			// write configuration here for subsequent sweeps - frequency list build triggered separately
			_IOControl.WriteConfiguration(StartFreq, StopFreq, 0, numberOfPoints, SamplesPerPoint, SingleSweep, dithering, 1);

			SendListToNios(myComputation);

			return true;
		}


        /// <summary>
        /// Sends the computed list: prepare the hardware, wait for busy to clear, write the buffer,
        /// then spin until the bulk transfer ends. Callers stop any sweep first.
        /// </summary>
        private void SendListToNios(FreqListComputation myComputation)
        {
            _IOControl.PrepareForFreqListSend();
            Thread.Sleep(1);

            // wait till command clears all bits because all other NIOS bits 
            //    are sticky and will block sending data
            while (_IOControl.Busy())
            {
            }
            
            var numInputBytes = myComputation.NumberOfBytesInList();

            // The byte count comes from the computation rather than the buffer length. DataBuffer
            // is passed by ref, which requires it to be a field of FreqListComputation.
            _IOControl.WriteSettingData(ref myComputation.DataBuffer, ref numInputBytes);

            // wait till sending is finished, confirmed by PCI_IO driver

            do
            {
            } while (_IOControl.BulkTransferInProgress());
        }


        /// <summary>
        /// Starts a list sweep and reads twice the stored point count, discarding the data. A
        /// failed read turns the result false, but reading continues for all of them.
        /// </summary>
        public bool SingleFullReversingSweep()
		{
			bool returnStatus = true;
			var measurementData = new VNAMeasurementData();

		    // Empties the FIFO named by ClearN2HFifo before starting, so the reads below begin
		    // with this sweep's data.
		    _IOControl.ResetFifo(FifoOperation.ClearN2HFifo);


			if (!_IOControl.StartListSweep())
			{
				return false;
			}
			Thread.Sleep(100);


			int k = _numSweepPoints * 2;		// seems to need a factor of two for NIOS to finish
			for (int n = 0; n < k; n++)
			{ 
				if (_VNAMeasurement.GetNextMeasurement(ref measurementData) == false)
				{
					returnStatus = false;
				}
				// Sleep(0) gives up the rest of the time slice to other ready threads between
				// reads.
				Thread.Sleep(0);
			}

			return returnStatus;
		}

        /// <summary>
        /// Returns false only if the sweep does not start or a read appears corrupt, which ends the
        /// loop at once. Lock failures never change the return value and are reported only through
        /// lockInfo. Unlike the parameterless overload, this one does not clear the FIFO first.
        /// </summary>
        public bool SingleFullReversingSweep(uint numMeasPoints, ref LockInfo lockInfo)
        {
            var measurementData = new VNAMeasurementData();
            var returnStatus = true;
            
            if (!_IOControl.StartListSweep())
            {
                return false;
            }
            Thread.Sleep(100);

            for (var i = 0; i < numMeasPoints; i++)
            {
                _VNAMeasurement.GetNextMeasurement(ref measurementData);
                if (_VNAMeasurement.DataAppearsCorrupt)
                {
                    return false;
                }

                // Only the first failing point fills LockFailValue and PointNumber, while
                // TotalFailPoints counts every failing point on top of whatever lockInfo already
                // held. Example: failures at points 5 and 9 record point 5 and add 2.
                if (measurementData.MeasBase.LockFail != 0)
                {
                    if (returnStatus)
                    {
                        lockInfo.LockFailValue = measurementData.MeasBase.LockFail;
                        lockInfo.PointNumber = measurementData.MeasBase.PointNumber;
                        returnStatus = false;
                    }
                    lockInfo.TotalFailPoints++;
                }
                Thread.Sleep(0);
            }

            return true;
        }


        /// <summary>
        /// Same loop as the overload above, but the caller's measurementData is read into, so
        /// afterwards it holds the last point read, or the corrupt one.
        /// </summary>
        public bool SingleSweep(uint numMeasPoints, ref LockInfo lockInfo, ref VNAMeasurementData measurementData)
        {
            bool returnStatus = true;

            if (!_IOControl.StartListSweep())
            {
                return false;
            }
            Thread.Sleep(100);

            for (var i = 0;  i < numMeasPoints; i++)
            {          
                _VNAMeasurement.GetNextMeasurement(ref measurementData);
                if (_VNAMeasurement.DataAppearsCorrupt)
                {
                    return false;
                }

                if (measurementData.MeasBase.LockFail != 0)
                {
                    if (returnStatus)
                    {
                        lockInfo.LockFailValue = measurementData.MeasBase.LockFail;
                        lockInfo.PointNumber = measurementData.MeasBase.PointNumber;
                        returnStatus = false;
                    }
                    lockInfo.TotalFailPoints++;
                }
                Thread.Sleep(0);
            }

            return true;
        }

		/// <summary>
		/// Resets the measurement state before taking the single reading.
		/// </summary>
		public bool GetSingleVnaMeasurement(ref VNAMeasurementData SingleMeasData)
		{
			_VNAMeasurement.ResetVNAMeasurements();
			return _VNAMeasurement.GetSingleMeasurement(ref SingleMeasData);
		}

		/// <summary>
		/// Returns StopSweep's result; the outcome of WaitOnNiosBusy(3000) is not checked.
		/// </summary>
		public bool CancelSweep()
		{
			// Wait for busy to be cleared
			bool retStatus = _IOControl.StopSweep();

			_IOControl.WaitOnNiosBusy(3000);

			return retStatus;

		}
	}


	/// <summary>
	/// A fresh instance has PointNumber -1, meaning no failing point has been recorded;
	/// TotalFailPoints accumulates across calls that reuse the same instance.
	/// </summary>
	public class LockInfo
	{
		public LockInfo()
		{
			LockFailValue = 0;
			PointNumber = -1;
			TotalFailPoints = 0;
		}

		public UInt16 LockFailValue
		{
			get; set;
		}
		public int PointNumber
		{
			get; set;
		}
		public int TotalFailPoints
		{
			get; set;
		}
	}
}
