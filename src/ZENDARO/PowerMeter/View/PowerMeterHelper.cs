/*
 * Converts power-meter readings between display strings and float values, and builds range
 * validators from named parameters. The static constructor fills two dictionaries that map each
 * unit type to a parser and a formatter, and ToFloat and ToViewFormat look up the delegate by
 * unit. Parsers for AbsolutePower and Watts both return dBm, because watt input is passed through
 * ToDBm. The dB, dBm and unitless formatters append a comma before the unit suffix, while the
 * public ToDBmView and ToWattView append the unit directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Common.Parameters;
using TerminatorType = ZENDARO.Common.PowerMeterTerminator.TerminatorType;
using TmTerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using TerminatorPrefix = ZENDARO.Common.Terminator.TerminatorPrefix;

namespace ZENDARO.PowerMeter.View
{
	public static class PowerMeterHelper
	{
		public const string NaN = "--";
		/// <summary>
		/// Only the five listed unit types have entries, so any other key makes the lookups in
		/// ToFloat and ToViewFormat throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<TerminatorType, Func<float, string>> FloatToStringRepo;
		private static readonly Dictionary<TerminatorType, Func<string, float>> StringToFloatRepo;

		static PowerMeterHelper()
		{
			StringToFloatRepo = new Dictionary<TerminatorType, Func<string, float>>()
			{
				{ TerminatorType.AbsolutePower, StringTodBm },
				{ TerminatorType.Watts, StringToWatt },
				{ TerminatorType.Power, StringTodB },
				{ TerminatorType.Percent, StringToPercent },
				{ TerminatorType.Unitless, StringWithoutUnits }
			};
			FloatToStringRepo = new Dictionary<TerminatorType, Func<float, string>>()
			{
				{ TerminatorType.AbsolutePower, ToViewIndBm },
				{ TerminatorType.Watts, ToViewInWatt },
				{ TerminatorType.Power, ToViewIndB },
				{ TerminatorType.Percent, ToViewInPercent },
				{ TerminatorType.Unitless, ToViewWithoutUnits }
			};
		}

		/// <summary>
		/// Converts the input with ToDBm, then rounds to three decimals before formatting. The
		/// suffix is "dBm" with no comma, unlike ToViewIndBm.
		/// </summary>
		public static Func<float, string> ToDBmView
		{
			get
			{
				return p =>
				{
					var pp = p.ToDBm<float>();
					pp = (float)Math.Round(pp, 3);
					var f = pp.GetViewFormaterWithNoPrefix();
					var v = f(pp);
					return new StringBuilder().Append(v).Append("dBm").ToString();
				};
			}
		}

		/// <summary>
		/// The input is converted with ToWatt before the prefix-aware formatter is chosen for that
		/// converted value.
		/// </summary>
		public static Func<float, string> ToWattView
		{
			get
			{
				return p =>
				{
					var pp = p.ToWatt<float>();
					var f = pp.GetViewFormater();
					var v = f(pp);
					return new StringBuilder().Append(v).Append("W").ToString();
				};
			}
		}

		#region string to float

		private static Func<string, float> StringTodBm
		{
			get
			{
				return p =>
				{
					// If the text carries a W terminator, it is routed to the watt parser so the
					// result is still in dBm.
					var type = p.GetTerminatorType();
					if (type == TmTerminatorType.W)
					{
						return StringToWatt(p);
					}
					return (float)p.MSKParse(TmTerminatorType.dBm);
				};
			}
		}

		private static Func<string, float> StringToWatt
		{
			get
			{
				// Parses with the W terminator, converts the number to float, then applies ToDBm.
				// The stored float is therefore dBm, not watts.
				return p => p.Into(r1 => r1.MSKParse(TmTerminatorType.W).Into(r2 => Convert.ToSingle(r2)).ToDBm<float>());
			}
		}

		private static Func<string, float> StringTodB
		{
			get
			{
				return p => (float)p.MSKParse(TmTerminatorType.dB);
			}
		}

		private static Func<string, float> StringToPercent
		{
			get
			{
				return p => (float)p.MSKParse(TmTerminatorType.Percent);
			}
		}

		private static Func<string, float> StringWithoutUnits
		{
			get
			{
				return p => (float)p.MSKParse(TmTerminatorType.SeparateByComma);
			}
		}

		#endregion

		#region float to string

		private static Func<float, string> ToViewIndBm
		{
			get
			{
				return p =>
				{
					// Keeps two decimals with invariant culture, so -3.456f becomes "-3.46,dBm".
					var v = p.ToString("0.00", CultureInfo.InvariantCulture);
					return new StringBuilder().Append(v).Append(",dBm").ToString();
				};
			}
		}

		private static Func<float, string> ToViewInWatt
		{
			get
			{
				return p =>
				{
					// The value is formatted as given, with no unit conversion. Callers such as
					// View_ConvertPowerString convert to watts first.
					var r = p.GetViewFormater()(p);
					return new StringBuilder().Append(r).Append("W").ToString();
				};
			}
		}

		private static Func<float, string> ToViewIndB
		{
			get
			{
				return p =>
				{
					var v = p.ToString("0.00", CultureInfo.InvariantCulture);
					return new StringBuilder().Append(v).Append(",dB").ToString();
				};
			}
		}

		private static Func<float, string> ToViewInPercent
		{
			get
			{
				return p =>
				{
					var r = p.ToPercentString();
					return new StringBuilder().Append(r).Append(",%").ToString();
				};
			}
		}

		private static Func<float, string> ToViewWithoutUnits
		{
			get
			{
				return p =>
				{
					var v = p.ToString("0.00", CultureInfo.InvariantCulture);
					// 2f becomes "2.00,", which keeps the comma layout without a unit.
					return new StringBuilder().Append(v).Append(",").ToString();
				};
			}
		}

		#endregion

		/// <summary>
		/// Copies Min, Max, MinStep and DefaultVal of the named parameter into a spec and wraps it
		/// in a RangeValidator. The float and int versions below differ only in the parameter
		/// getter and type.
		/// </summary>
		public static IValidator<double> GetDoubleTypeRangeValidator(string paramName)
		{
			var paramObject = ParameterFactory.GetParameters().GetDouble(paramName);

			var validationSpec = new ValidationSpec<double>(paramObject.Min, paramObject.Max, paramObject.MinStep)
			{
				DefaultVal = paramObject.DefaultVal
			};

			IValidator<double> parameter = new RangeValidator<double>(validationSpec);

			return parameter;
		}

		public static IValidator<float> GetFloatTypeRangeValidator(string paramName)
		{
			var paramObject = ParameterFactory.GetParameters().GetFloat(paramName);

			var validationSpec = new ValidationSpec<float>(paramObject.Min, paramObject.Max, paramObject.MinStep)
			{
				DefaultVal = paramObject.DefaultVal
			};

			IValidator<float> parameter = new RangeValidator<float>(validationSpec);

			return parameter;
		}

		public static IValidator<int> GetIntTypeRangeValidator(string paramName)
		{
			var paramObject = ParameterFactory.GetParameters().GetInt(paramName);

			var validationSpec = new ValidationSpec<int>(paramObject.Min, paramObject.Max, paramObject.MinStep)
			{
				DefaultVal = paramObject.DefaultVal
			};

			IValidator<int> parameter = new RangeValidator<int>(validationSpec);

			return parameter;
		}

		/// <summary>
		/// Converts the text only for a dBm-to-Watts or Watts-to-dBm change. Any other combination,
		/// including text already in the target unit, is returned unchanged.
		/// </summary>
		public static String View_ConvertPowerString(this String value, TerminatorType convertToUnits)
		{
			if (value.Contains(ZENDARO.Common.PowerMeterTerminator.TerminatorTypeString[(int)TerminatorType.AbsolutePower]) && convertToUnits == TerminatorType.Watts)
			{
				// ParseWOConversion takes the prefix by reference, so it starts at E00 and the
				// parsed dBm number is left unscaled before ToWatt.
				var prefix = TerminatorPrefix.E00;
				var expectedValue = value.ParseWOConversion(TmTerminatorType.dB, ref prefix);
				return TerminatorType.Watts.ToViewFormat(((float)expectedValue).ToWatt<float>());
			}
			if (value.Contains(ZENDARO.Common.PowerMeterTerminator.TerminatorTypeString[(int)TerminatorType.Watts]) && convertToUnits == TerminatorType.AbsolutePower)
			{
				var expectedValue = value.MSKParse(TmTerminatorType.W);
				// MSKParse with W gives watts, and ToDBm turns that into the dBm value the
				// AbsolutePower formatter expects.
				return TerminatorType.AbsolutePower.ToViewFormat(((float)expectedValue).ToDBm<float>());
			}
			return value;
		}

		#region Common Functions

		/// <summary>
		/// Reads a string from source through f1, parses it as watts, then writes the dBm display
		/// text back through a1. Each call goes through the source object, so f1 and a1 should
		/// address the same field.
		/// </summary>
		public static void TodBmUnitForView<T>(this T source, Func<T, string> f1, Action<T, string> a1)
		{
			var readInString = source.Into(f1);
			var readIn = readInString.MSKParse(TmTerminatorType.W);
			var showValue = ToDBmView((float)readIn);
			a1(source, showValue);
		}

		public static float ToFloat(this TerminatorType unit, string input)
		{
			return StringToFloatRepo[unit](input);
		}

		public static string ToViewFormat(this TerminatorType unit, float input)
		{
			return FloatToStringRepo[unit](input);
		}

		/// <summary>
		/// Argument-swapped form of the extension above, so either the string or the unit can be
		/// the receiver.
		/// </summary>
		public static float ToFloat(this string input, TerminatorType unit)
		{
			return unit.ToFloat(input);
		}

		public static string ToViewFormat(this float input, TerminatorType unit)
		{
			return unit.ToViewFormat(input);
		}

		public static string ToViewInDbmUnit(this float source)
		{
			return ToViewIndBm(source);
		}

		public static void ToWattUnitForView<T>(this T source, Func<T, string> f1, Action<T, string> a1)
		{
			var readInString = source.Into(f1);
			var readIn = readInString.MSKParse(TmTerminatorType.W);
			// The parsed watts are converted to dBm here because ToWattView converts back with
			// ToWatt before formatting with "W".
			var showValue = ToWattView(((float)readIn).ToDBm<float>());
			a1(source, showValue);
		}

		#endregion
	}
}
