/*
 * Declares a math operation between two traces: an on flag, the operation type, and for each
 * operand a trace plus which of its data to use; every setting has a change event whose
 * ThreeParamEventArgs type matches that setting's type.
 */
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.MTEnum;
using System;

namespace ZENDARO.VnaApp.TraceMaths
{
    public interface IIntraTraceOp
    {
        bool IntraTraceIsOn { get; set; }

        MathOperationEnum IntraTraceOperationType { get; set; }

        TraceEnum Operand1 { get; set; }

        /// <summary>
        /// Data usage is set apart from the operand trace, so the two operands can draw different
        /// data.
        /// </summary>
        IntraTraceDataUsageTypeEnum Operand1DataType { get; set; }

        TraceEnum Operand2 { get; set; }

        IntraTraceDataUsageTypeEnum Operand2DataType { get; set; }

        event EventHandler<ThreeParamEventArgs<bool>> IntraTraceIsOnChangedEvent;

        event EventHandler<ThreeParamEventArgs<MathOperationEnum>> IntraTraceOperationTypeChangedEvent;

        event EventHandler<ThreeParamEventArgs<TraceEnum>> Operand1ChangedEvent;

        event EventHandler<ThreeParamEventArgs<IntraTraceDataUsageTypeEnum>> Operand1DataTypeChangedEvent;

        event EventHandler<ThreeParamEventArgs<TraceEnum>> Operand2ChangedEvent;

        event EventHandler<ThreeParamEventArgs<IntraTraceDataUsageTypeEnum>> Operand2DataTypeChangedEvent;
    }
}
