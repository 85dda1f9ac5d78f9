/*
 * Parses raw data into, or clears data from, an application context passed by reference.
 */
namespace ZENDARO.Core.DataQueues
{
    public interface IApplicationDataHandler
    {       
        void ParseData(ref IApplicationContext context, object rawData);
        void ClearData(ref IApplicationContext context);
    }
}
