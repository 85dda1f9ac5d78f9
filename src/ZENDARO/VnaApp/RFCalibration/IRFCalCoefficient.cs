#region using
using ZENDARO.VnaApp.CMath;
#endregion

namespace ZENDARO.VnaApp.RFCalibration
{
	/// <summary>
	/// WhiteSpace use Constant number of PortsConst
	/// </summary>
	public interface IRFCalCoefficient
	{
		/// <summary>
		/// Default value used when DataValue does not hold point values. DataValue length should
		/// equal NumPoints.
		/// </summary>
		FloatComplex DefaultValue { get; set; }
        System.Collections.Generic.List<FloatComplex> DataValue { get;  set;}
		int NumPoints { get;  set;}
        /// <summary>
        /// This ID is for the subject of AbstractValue: the intrinsic state, as the value of factoryDictionary
        /// is changing during runtime
        /// </summary>
		VnaEnum.ErrorTerms TermId { get;}
	}
}
