/*
 * Exposes a static IsSimulationMode flag that the static constructor sets to true; its private
 * setter keeps other classes from changing it.
 */
using ZENDARO.Common.Parameters;
using OptionManager;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Configurable
{
    public class SpaConfigurable
    {
        static SpaConfigurable()
        {
            IsSimulationMode = true;
        }

        public static bool IsSimulationMode { get; private set; }
    }
}
