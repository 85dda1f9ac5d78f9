/*
 * Declares how VNA measurements are pulled point by point, with a selectable mode, a reset, sweep
 * and return counts, a corruption flag and an external-trigger wait.
 */
using System;
using System.Collections;  // Interface
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RFVna;
using SonicHWLib.ModelConfiguration;

namespace SonicHWLib
{
	/// <summary>
	/// There are only four distinct values, and every later name is an alias. Normal, Vna and
	/// NETWORK_ANALYZER all equal 0, and VVM, Vvm and VVM_INT all equal 3, so a switch can use only
	/// one name per value.
	/// </summary>
	public enum VnaMeasurementMode
	{
		VNA_Measurement = 0,
		PM_Measurement = 1,
		VVM_Measurement_Ext = 2,
		VVM_Measurement_Int = 3,
		Normal = VNA_Measurement,
		kReflectionHighFrequency = VNA_Measurement,
		VVM_EXT = VVM_Measurement_Ext,
		VVM_INT = VVM_Measurement_Int,
		NETWORK_ANALYZER = VNA_Measurement,
		Vna = VNA_Measurement,
		VVM = VVM_Measurement_Int,
		Vvm = VVM_Measurement_Int
	}
		
	public interface IVNAMeasurement
    {
        VnaMeasurementMode MeasurementMode { get; set;}

        bool GetNextMeasurement(ref VNAMeasurementData MeasurementData);

        bool GetNextMeasurement(ref VNAMeasurementData MeasurementData, int numPoints);

        bool GetSingleMeasurement( ref VNAMeasurementData MeasurementData);

        void ResetVNAMeasurements();

        int NumberMeasurementsToReturn { get; set; }

        UInt16 TotalPointsInSweep { get; set;}
		
		bool DataAppearsCorrupt { get;}

        bool WaitOnExternalTrigger { get; set; }
    }
}
