// Stand-in for the instrument hardware: the measurement reader VNAMeasurementFPGA, which pulls
// the receiver records of the running sweep. The records come from the simulated analyzer
// (InstrumentModel), computed per point from the sweep configuration and source level the
// hardware interface was given.
using System;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib
{
    public class VNAMeasurementFPGA : IVNAMeasurement
    {
        private static VNAMeasurementFPGA _instance;
        private static readonly object instanceLock = new object();

        public static VNAMeasurementFPGA Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return _instance ?? (_instance = new VNAMeasurementFPGA());
                }
            }
        }

        public VnaMeasurementMode MeasurementMode
        {
            get { return InstrumentModel.Instance.MeasurementMode; }
            set { InstrumentModel.Instance.MeasurementMode = value; }
        }

        public bool GetNextMeasurement(ref VNAMeasurementData MeasurementData)
        {
            return InstrumentModel.Instance.NextMeasurement(ref MeasurementData);
        }

        /// <summary>
        /// Records arrive one at a time here, so the batch size does not change what is returned.
        /// </summary>
        public bool GetNextMeasurement(ref VNAMeasurementData MeasurementData, int numPoints)
        {
            return InstrumentModel.Instance.NextMeasurement(ref MeasurementData);
        }

        public bool GetSingleMeasurement(ref VNAMeasurementData MeasurementData)
        {
            MeasurementData = InstrumentModel.Instance.SingleMeasurement();
            return true;
        }

        public void ResetVNAMeasurements()
        {
            InstrumentModel.Instance.Rewind();
        }

        public int NumberMeasurementsToReturn { get; set; }

        public UInt16 TotalPointsInSweep { get; set; }

        public bool DataAppearsCorrupt
        {
            get { return false; }
        }

        public bool WaitOnExternalTrigger { get; set; }
    }
}
