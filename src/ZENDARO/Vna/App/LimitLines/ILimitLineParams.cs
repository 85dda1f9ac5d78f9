/*
 * Limit line parameters: float top and bottom levels, double start and stop, active and tested
 * limit types, a both-lines flag and a float validator.
 */
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Validations;

namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLineParams
    {
        float Top { get; set; }
        float Bottom { get; set; }
        bool IsTopGreaterThanBottom { get; set; }
        double Start { get; set; }
        double Stop { get; set; }
        LimitTestType ActiveLimitType { get; set; }
        LimitTestType TestType { get; set; }
        bool HasBothLines { get; set; }
        IValidator<float> RangeValidator { get; set; }
    }
}
