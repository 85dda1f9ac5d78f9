/*
 * An untyped, settable context object plus a lock object for access to its data.
 */
using System;


namespace ZENDARO.Core
{
    public interface IApplicationContext
    {
        object DataSyncObject { get; }
        Object Context { get; set; }
    }
}
