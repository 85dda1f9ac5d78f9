/*
 * A list of action items that can abort its processing and takes a caller's queue by reference to
 * add to.
 */
using System.Collections.Generic;
using IntMTConstants = ZENDARO.Core.IntMTConstants;

namespace ZENDARO.Core.Actions
{
    public interface IActionList
    {
        List<IActionItem> Actions { get; }
        bool AbortProcessing();
        void AddToQueue(ref Queue<IActionItem> localQueue);
    }
}
