/*
 * Groups the calibration ports with a separate user-thru port and looks ports up by port number.
 * CalKitDataIn loads kit and line-parameter data into the cal core for each port in list order,
 * then loads thru data from the source that ThruDevice picks. Each port whose connector has
 * waveguide parameters overwrites CutoffFreq, so the last such port processed sets the value.
 * Subclasses fill MeasurementsCompletedTable.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
	#region Used NameSpace

	using System.Linq;
	using CalKits;
	using Calibrations.Core;

	#endregion

    internal class CalPortCollection : IICalPortCollection, ICalPortCollection
    {
        private readonly IICalPort<IThruRecipModel> _userThruPort;

        public CalPortCollection(IList<IICalPort<ICalKit>> portList, IICalPort<IThruRecipModel> userThruPort)
        {
            CalPorts = portList;
            _userThruPort = userThruPort;
            // A new collection defaults to taking thru data from the user-thru port.
            ThruDevice = ThruSelection.UserThru;
        }

        #region IImodelCollection members

        internal IList<IICalPort<ICalKit>> CalPorts { get; set; }

        #endregion


		   public ThruSelection ThruDevice { get; set; }

		   public IThruRecipModel UserThru
        {
            get { return _userThruPort.ConnectorInfo; }
        }

        #region IModelCollection members
        public bool ContainsKey(PortNumberEnum key)
        {
            return CalPorts.Any(port => port.CalPortNum == key);
        }

        public ICalPort<ICalKit> this[PortNumberEnum key]
        {
            get
            {
                // First() throws InvalidOperationException when no port has that number, so check
                // ContainsKey first.
                return CalPorts.Where(port => port.CalPortNum == key).First();
            }
            set
            {
                var x = CalPorts.Where(port => port.CalPortNum == key).First();
                var newPort = (IICalPort<ICalKit>)value;
            }
        }

		   public IEnumerator<ICalPort<ICalKit>> GetEnumerator()
        {
            // Enumerates in list order, which is the order CalKitDataIn visits the ports.
            return CalPorts.Cast<ICalPort<ICalKit>>().GetEnumerator();
        }

        public int Count { get { return CalPorts.Count; } }
        #endregion

        public IDictionary<CalMeasurementType, ICalMeasurementCollection> MeasurementsCompletedTable { get; protected set;}

		public void CalKitDataIn(IRfCalCore cal)
		{
			foreach (ICalPort<ICalKit> port in this)
			{
				CalKitDataIn(cal,port.CalPortNum);
			}

			ThruDataIn(cal);
		}

		/// <summary>
		/// calPort must exist in the collection, because each this[calPort] lookup throws
		/// otherwise.
		/// </summary>
		public void CalKitDataIn(IRfCalCore cal, PortNumberEnum calPort)
		{
			((IICalPort<ICalKit>)this[calPort]).CalKitDataIn(cal);
			((IICalPort<ICalKit>)this[calPort]).LineParamDataIn(cal);

			// Ports without waveguide parameters leave any earlier CutoffFreq untouched.
			if (this[calPort].ConnectorInfo.WaveguideParams != null)
			{
				CutoffFreq = this[calPort].ConnectorInfo.WaveguideParams.CutOffFreq;
			}
		}

		public void ThruDataIn(IRfCalCore cal)
		{
			// With no thru port, no thru data is loaded at all, whatever ThruDevice says.
			if (_userThruPort == null)
				return;

			switch (ThruDevice)
			{
				case ThruSelection.None:
					break;
				case ThruSelection.UserThru:
					_userThruPort.CalKitDataIn(cal);
					
					break;
				case ThruSelection.FirstPortThru:
					// Picks by list position, not by port number: FirstPortThru needs at least one
					// port and SecondPortThru at least two.
					CalPorts[0].ThruDataIn(cal, _userThruPort.CalPortNum);
					break;
				case ThruSelection.SecondPortThru:
					CalPorts[1].ThruDataIn(cal, _userThruPort.CalPortNum);
					break;
			}
		}

		public void LineParamDataInForThru(IRfCalCore cal)
		{
			// Uses only the first port in the list, and updates CutoffFreq from it only when it
			// has waveguide parameters.
			CalPorts[0].LineParamDataIn(cal);
			if (CalPorts[0].ConnectorInfo.WaveguideParams != null)
			{
				CutoffFreq = CalPorts[0].ConnectorInfo.WaveguideParams.CutOffFreq;
			}
		}

		/// <summary>
		/// Stays 0 until some port with waveguide parameters is processed.
		/// </summary>
		public double CutoffFreq { get; internal set; }
    }
}
