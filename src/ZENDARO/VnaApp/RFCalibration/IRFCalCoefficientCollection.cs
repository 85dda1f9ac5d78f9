using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Diagnostics;

namespace ZENDARO.VnaApp.RFCalibration
{
	/// <summary>
	/// Existing Calibration Coefficient, it referred to the first entry in the tag. All cal coeffs 
	/// of VNADef will be derived by this class. However not more of this interface should client expect
	/// to retrieve
	/// </summary>
	public interface IRFCalCoefficientCollection
    {

        /// <summary>
        /// This is the cross facade in the API who needs to be visible to both RFCalibrator and PowerCalibrator
        /// </summary>
        IExistingCalInfo CalInfo { get; }

		/// <summary>
		/// Calibration coefficients keyed by error term, all sharing FrequencyList and NumPoints.
		/// </summary>
		int Count { get; }

        List<double> FrequencyList { get; }
		int NumPoints { get;  set;}

        /// <summary>
        /// This is the row-major order two dimensional map
        /// </summary>
        /// <code>
        /// 1
        /// 2
        /// 3
        /// 4
        /// 5
        /// 6
        /// 7
        /// 8
        /// 9
        /// 10
        /// 11
        /// 12
        /// </code>
        IRFCalCoefficient this[VnaEnum.ErrorTerms key] 
        { get; set; }
        /// <summary>
        /// The indexer reads and writes the same entries as this dictionary.
        /// </summary>
        Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient> Coefficients
        { get; set; }
        /// <summary>
        /// Resize the calibration coefficient 
        /// </summary>
        void Resize(int numPoint);
	}
}
