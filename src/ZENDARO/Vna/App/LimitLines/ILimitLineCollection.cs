/*
 * Holds an upper and a lower limit line, with SelectLimitLine choosing which is Current, plus a
 * float range validator for limit values.
 */
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections;

namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLineCollection : IEnumerable
    {
        ILimitLine Current { get; }
        LimitTestType LimitType { get; }

        ILimitLine Upper { get; }
        ILimitLine Lower { get; }
        bool HasBoth { get; }
        void SelectLimitLine(LimitTestType limitType);
        IValidator<float> RangeValidator { get; set; }
    }
}
