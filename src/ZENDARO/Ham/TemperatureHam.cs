/*
 * Reads board temperatures through the hardware interface taken from the library factory at
 * construction. Each read passes a local float by reference for the hardware to fill in, and that
 * local starts at zero.
 */
using ZENDARO.VnaHam;
using SonicHWLib;

namespace ZENDARO.Ham
{
   class TemperatureHam : ITemperatureHam
   {
      private ISonicHW SonicHW;
      private TemperatureMonitorLocation location;

      internal TemperatureHam(TemperatureMonitorLocation location)
      {
         this.location = location;
         SonicHW = SonicHWLibFactory.GetSonicHwInterface();
      }

      public float ReadTemperature()
      {
         float temperature = 0;
         // The sensor read is fixed to the main board here. The constructor's location argument
         // plays no part in this call.
         SonicHW.GetTemperatureReading(TemperatureMonitorLocation.MainBoard, ref temperature);
         return temperature;
      }

      public float ReadOptionBoardTemperature()
      {
         float temperature = 0;
         SonicHW.GetTemperatureReading(TemperatureMonitorLocation.OptionBoard, ref temperature);
         return temperature;
      }
   }
}
