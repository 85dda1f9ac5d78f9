/*
 * Converts a complex reflection or ratio sample (re, im) into plotted values, with one lambda per
 * graph type in a dictionary built on first access. Single-value types put their result in the
 * real part and zero the imaginary part. LogMagAndPhase, LinMagAndPhase, RealImpedAndImagImped and
 * the Smith chart types use both parts. Impedance conversions read the static RefImpedance when
 * called, and VnaApplication.ReferenceImpedance keeps it in step.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
	public class ConversionHelper
	{
		#region Members
		private static Dictionary<GraphTypeEnum, Func<float, float, FloatComplex>> _conversionDelegates;
		public static Dictionary<GraphTypeEnum, Func<float, float, FloatComplex>> ConversionDelegates
		{
			get
			{
				// The lambdas read RefImpedance each time they run, so later impedance changes
				// apply without rebuilding. Example with magnitude 0.1: LogMag gives -20,
				// ReturnLoss 20, CableLoss 10 and LogMagDivByTwo -10.
				return _conversionDelegates ?? (_conversionDelegates = new Dictionary<GraphTypeEnum, Func<float, float, FloatComplex>>
				                                                       	{
				                                                       		{GraphTypeEnum.LogMag, (re, im) => new FloatComplex(ConvertToLogMag(re, im), 0)},
				                                                       		{GraphTypeEnum.ReturnLoss, (re, im) => new FloatComplex(-ConvertToLogMag(re, im), 0)},
				                                                       		{GraphTypeEnum.CableLoss, (re, im) => new FloatComplex(-ConvertToLogMag(re, im) / 2, 0)},
				                                                       		{GraphTypeEnum.SWR, (re, im) => new FloatComplex(ConvertToSWR(re, im), 0)},
				                                                       		{GraphTypeEnum.Phase, (re, im) => new FloatComplex(ConvertToPhase(re, im), 0)},
				                                                       		{GraphTypeEnum.SmithChartImpedance, (re, im) => new FloatComplex(re, im)},
				                                                       		{GraphTypeEnum.SmithChartAdmitance, (re, im) => new FloatComplex(re, im)},
				                                                       		{GraphTypeEnum.Real, (re, im) => new FloatComplex(re, 0)},
				                                                       		{GraphTypeEnum.Polar, (re, im) => new FloatComplex(re, 0)},
				                                                       		{GraphTypeEnum.Imaginary, (re, im) => new FloatComplex(im, 0)},
				                                                       		{GraphTypeEnum.LogMagDivByTwo, (re, im) => new FloatComplex(ConvertToLogMag(re, im) / 2, 0)},
				                                                       		{GraphTypeEnum.RealImpedance, (re, im) => new FloatComplex(ConvertToRealImpedance(re, im, RefImpedance), 0)},
				                                                       		{GraphTypeEnum.ImaginaryImpedance, (re, im) => new FloatComplex(ConvertToImagImpedance(re, im, RefImpedance), 0)},
				                                                       		{GraphTypeEnum.LogMagAndPhase, (re, im) => new FloatComplex(ConvertToLogMag(re, im), ConvertToPhase(re, im))},
				                                                       		{GraphTypeEnum.LinMagAndPhase, (re, im) => new FloatComplex(ConvertToLinMag(re, im), ConvertToPhase(re, im))},
				                                                       		{GraphTypeEnum.RealImpedAndImagImped, (re, im) => ConvertToImpedance(re, im, RefImpedance)},
				                                                       		{GraphTypeEnum.GroupDelay, (re, im) => new FloatComplex(ConvertToPhase(re, im), 0)}
				                                                       	});
			}
		}

		/// <summary>
		/// 50 ohms until ReferenceImpedance is set.
		/// </summary>
		private static double _refImpedance = 50;
		public static double RefImpedance
		{
			get { return _refImpedance; }
			set { _refImpedance = value; }
		}

		#endregion

		#region Methods

		internal static float ConvertToLinMag(float real, float imag)
		{
			return NMathFunctions.Sqrt(real * real + imag * imag);
		}

		internal static float ConvertToLogMag(float real, float imag)
		{
			// Ten times log10 of the squared magnitude equals 20·log10 of the magnitude, so no
			// square root is needed.
			return 10f * NMathFunctions.Log10(real * real + imag * imag);
		}

		/// <summary>
		/// SWR is (1+|Γ|)/(1-|Γ|); magnitude 0.5 gives 1.5/0.5 = 3. At magnitude exactly 1, the
		/// zero denominator is replaced by 1e-20, giving a very large finite value instead of
		/// infinity. Abs keeps results for magnitudes above 1 positive.
		/// </summary>
		internal static float ConvertToSWR(float real, float imag)
		{
			float magnitude = NMathFunctions.Sqrt(real * real + imag * imag);
			float denominator = 1 - magnitude;
			denominator = Math.Abs(denominator - 0) < Single.Epsilon ? 0.00000000000000000001f : denominator;
			return NMathFunctions.Abs((1 + magnitude) / denominator);
		}

		internal static float ConvertToPhase(float real, float imag)
		{
			// 57.29578 is 180/π, converting radians to degrees. Atan2 stays within ±π, so the wrap
			// below only catches values that round past ±180.
			var phaseValue = 57.29578f*NMathFunctions.Atan2(imag, real);
			if (phaseValue > 180)
			{
				phaseValue -= 360;
			}
			else if (phaseValue < -180)
			{
				phaseValue += 360;
			}
			return phaseValue;
		}

		/// <summary>
		/// Z = Z0·(1+Γ)/(1−Γ), split into real and imaginary parts over |1−Γ|². Example with Γ =
		/// 0.2 and Z0 = 50: numerator 0.96 and denominator 0.64 give 75 + 0j ohms.
		/// </summary>
		internal static FloatComplex ConvertToImpedance(float real, float imag, double refImpedance)
		{
			float denom = (1 - real) * (1 - real) + imag * imag;
			float deNumer = 1 - real * real - imag * imag;

			var real2 = deNumer * (float)refImpedance / denom;
			var imag2 = 2 * imag * (float)refImpedance / denom;

			return new FloatComplex(real2, imag2);
		}

		internal static float ConvertToRealImpedance(float real, float imag, double refImpedance)
		{
			float denom = (1 - real) * (1 - real) + imag * imag;
			float deNumer = 1 - real * real - imag * imag;
			return deNumer * (float)refImpedance / denom;
		}

		internal static float ConvertToImagImpedance(float real, float imag, double refImpedance)
		{
			float denom = (1 - real) * (1 - real) + imag * imag;
			return 2 * imag * (float)refImpedance / denom;
		}

		/// <summary>
		/// The impedance formula above, inverted: with Γ = 0.2 and Z0 = 50 the impedance is 75
		/// ohms, giving an admittance of 1/75 siemens.
		/// </summary>
		internal static FloatComplex ConvertToAdmitance(float real, float imag, double refImpedance)
		{
			float denom = (1 - real) * (1 - real) + imag * imag;
			float deNumer = 1 - real * real - imag * imag;

			var real2 = deNumer * (float)refImpedance / denom;
			var imag2 = 2 * imag * (float)refImpedance / denom;

			denom = real2 * real2 + imag2 * imag2;
			return new FloatComplex(real2 / denom, -imag2 / denom);
		}

		#endregion
	}
}
