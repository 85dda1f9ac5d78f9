/*
 * Maps each trace to its limit-line mediator and exposes them by trace key or as a sequence of
 * mediators.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.Components.LimitLines
{
    internal class VnaLimitLineControl : IVnaLimitLineControl
    {
        private IDictionary<TraceEnum, ILimitLineMediator> _controlDictionary;

        public VnaLimitLineControl(List<ILimitLineMediator> mediators)
        {
            var length = mediators.Count;

            _controlDictionary = new Dictionary<TraceEnum, ILimitLineMediator>(length);

            // Pairs each TraceEnum from Tr1 upward with the list entry at that value's integer
            // position. It stops before the value equal to the list count.
            for (var index = TraceEnum.Tr1; index < (TraceEnum)length; index++)
            {
                _controlDictionary.Add(index, mediators[(int)index]);
            }
        }

        public IDictionary<TraceEnum, ILimitLineMediator> ControlDictionary
        {
            get { return _controlDictionary; }
            set { _controlDictionary = value; }
        }

        public ILimitLineMediator this[TraceEnum key]
        {
            // Reads through ControlDictionary, so a dictionary assigned by the setter replaces the
            // constructor's map. With the constructor's Dictionary, a missing key throws
            // KeyNotFoundException.
            get { return ControlDictionary[key]; }
        }

        public IEnumerator<ILimitLineMediator> GetEnumerator()
        {
            return ControlDictionary.Values.GetEnumerator();
        }
    }
}
