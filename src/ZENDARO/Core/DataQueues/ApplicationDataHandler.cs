/*
 * Both virtual methods have empty bodies, so context and rawData are left unchanged unless an
 * override supplies the behavior.
 */
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.DataQueues
{
    public class ApplicationDataHandler
        : IApplicationDataHandler
    {
        public virtual void ParseData(ref IApplicationContext context, object rawData)
        {

        }

        public virtual void ClearData(ref IApplicationContext context)
        {
            
        }
    }
}
