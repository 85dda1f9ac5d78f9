/*
 * Extension methods that render a parameter's default value as display text with its terminator,
 * by passing both to TmUtilities.Format.
 */
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Common.Extensions
{
    public static class Parameter
    {
        public static string ToDefaultString(this IParameter<double> param)
        {
            return TmUtilities.Format(param.DefaultVal, param.Terminator);
        }

        public static string ToDefaultString(this IParameter<int> param)
        {
            // int and float defaults are cast to decimal and use the decimal Format overload;
            // double uses the double overload.
            return TmUtilities.Format((decimal)param.DefaultVal, param.Terminator);
        }

        public static string ToDefaultString(this IParameter<float> param)
        {
            return TmUtilities.Format((decimal)param.DefaultVal, param.Terminator);
        }
    }
}
