/*
 * Wraps a list of per-port DSP parameters and lets callers index it with PortNumberEnum.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.DataQueues
{
    internal class DSPParamsList : IDSPParamsList
    {
        List<IDspParam> dspParams = null;

        public DSPParamsList(List<IDspParam> dspParamList)
        {
            this.dspParams = dspParamList;
        }

        public List<IDspParam> DspParams
        {
            get { return dspParams; }
            set { dspParams = value; }
        }
        
        public IDspParam this[PortNumberEnum key]
        {
            // The enum's integer value is used directly as the list position.
            get { return DspParams[(int)key]; }
            set { DspParams[(int)key] = value; }
        }
    }
}
