/*
 * Indexes calibration ports, each typed on a calibration kit, by port number, alongside a thru
 * selection, a user thru model, a cutoff frequency and a count.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
    public interface ICalPortCollection
    {
        VnaEnum.ThruSelection ThruDevice { get; set; }
        IThruRecipModel UserThru { get;}
        double CutoffFreq { get;}

        int Count { get;}

        IEnumerator<ICalPort<ICalKit>> GetEnumerator();
        ICalPort<ICalKit> this[PortNumberEnum key] { get; set; }

        bool ContainsKey( PortNumberEnum key );

    }
}
