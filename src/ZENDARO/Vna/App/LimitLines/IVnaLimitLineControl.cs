/*
 * Indexes limit line mediators by trace. Its GetEnumerator lets foreach walk them even though the
 * interface does not implement IEnumerable.
 */
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LimitLines
{
    public interface IVnaLimitLineControl
    {
        ILimitLineMediator this[TraceEnum key] { get; }

        IEnumerator<ILimitLineMediator> GetEnumerator();
    }
}
