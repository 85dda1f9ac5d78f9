/*
 * Holds a context object and a lock object. DataSyncObject is created once per instance and cannot
 * be replaced from outside.
 */
using System;
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.DataQueues
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Reviewed. Suppression is OK here.")]
    public class ApplicationContext
        : IApplicationContext
    {
        public ApplicationContext()
        {

            DataSyncObject = new Object();
        }

        public object DataSyncObject { get; private set; }

        public Object Context { get; set; }
    }
}
