/*
 * One queued action: its action type, an abort delegate, and Execute to run it.
 */
using System;
using IntMTConstants = ZENDARO.Core.IntMTConstants;

namespace ZENDARO.Core.Actions
{
    public interface IActionItem
    {
        IntMTConstants.ActionType ActionType { get; }

        Action AbortDelegate { get; }

        void Execute();
    }
}
