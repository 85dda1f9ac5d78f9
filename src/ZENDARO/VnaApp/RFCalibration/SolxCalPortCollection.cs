/*
 * Builds a port collection through the base class and gives it a completion table for the open,
 * short and load standards. Each table entry holds a CalMeasurementCollection sized to the number
 * of ports, so progress is tracked per standard and per port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class SolxCalPortCollection : CalPortCollection
    {
        internal SolxCalPortCollection(IList<IICalPort<ICalKit>> portList,
                                       IICalPort<IThruRecipModel> userThruPort)
            : base(portList, userThruPort)
        {
            // The table has no thru entry; the user thru port goes only to the base constructor.
            MeasurementsCompletedTable = new Dictionary<CalMeasurementType, ICalMeasurementCollection>()
                 {
                     {CalMeasurementType.Open, new CalMeasurementCollection(portList.Count)},
                     {CalMeasurementType.Short, new CalMeasurementCollection(portList.Count)},
                     {CalMeasurementType.Load, new CalMeasurementCollection(portList.Count)}
                 };
        }
    }


}
