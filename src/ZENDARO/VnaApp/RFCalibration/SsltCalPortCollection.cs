/*
 * A port collection whose completed-measurement table tracks Short1, Short2 and Load, each with a
 * collection sized to the port count; all other behaviour comes from CalPortCollection.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{

    #region Used NameSpace

    #endregion

	internal class SsltCalPortCollection : CalPortCollection
	{

		/// <summary>
		/// 
		/// </summary>
		/// <param name="portList"></param>
		/// <param name="userThruPort"></param>
		internal SsltCalPortCollection(IList<IICalPort<ICalKit>> portList, IICalPort<IThruRecipModel> userThruPort)
			: base(portList, userThruPort)
		{
			// These three are the only keys, so a dictionary indexer lookup of any other
			// measurement type throws KeyNotFoundException.
			MeasurementsCompletedTable = new Dictionary<CalMeasurementType, ICalMeasurementCollection>
			{ 
				{ CalMeasurementType.Short1, new CalMeasurementCollection(portList.Count)},
			  { CalMeasurementType.Short2, new CalMeasurementCollection(portList.Count)},
			  { CalMeasurementType.Load, new CalMeasurementCollection(portList.Count) } };
		}

		#region Instance Variables

		#endregion
	}
}
