/*
 * Declares the data-memory math operation type with its change event, plus a read-only view trace
 * mode.
 */
using static ZENDARO.VnaApp.MTEnum;
using System;

namespace ZENDARO.VnaApp.TraceMaths
{
    public interface ITraceMathOperations
    {
        MathOperationEnum DataMemOperationType { get; set; }

        ViewTraceEnum ViewTraceMode { get; }

        event EventHandler DataMemOperationTypeEvent;
    }
}
