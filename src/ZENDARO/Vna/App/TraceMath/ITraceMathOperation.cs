/*
 * Data and memory trace math: a copied-to-memory flag, the operation type and view mode with their
 * change events, and a settable ConvertMemData delegate. It also has a buffer-settings comparison,
 * a disable call and scale type notification.
 */
using System;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.TraceMath
{
    public interface ITraceMathOperation
    {
        bool IsTraceCopiedToMemory { get; set; }

        TraceMathEnum DataMemOperationType { get; set; }

        ViewTraceEnum ViewTraceMode { get; set; }

        Action ConvertMemData { get; set; }

        event EventHandler<OneParamEventArg<TraceMathEnum>> DataMemOperationTypeEvent;
        event EventHandler<OneParamEventArg<ViewTraceEnum>> ViewTraceModeEvent;

        bool IsMemoryBufferSettingsEqual();

        void DisableTraceMath();

        void NotifyScaleTypeChange(ScaleTypeEnum scaleType);
    }
}
