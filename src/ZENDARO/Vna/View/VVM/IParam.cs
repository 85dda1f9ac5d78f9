/*
 * A single typed value with a terminator string and type, a HasValue check, and clearing and
 * cloning.
 */
using static ZENDARO.Common.Terminator;


namespace ZENDARO.Vna.View.VVM
{
    public interface IParam<T>
    {
        T Value { get; set; }

        string TerminatorString { get; set; }

        TerminatorType Terminator { get; set; }

        bool HasValue { get; }

        void ClearData();

        IParam<T> Clone();
    }
}
