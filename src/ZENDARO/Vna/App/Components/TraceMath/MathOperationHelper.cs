/*
 * Maps each math operation to a function that combines two complex values. The table is built on
 * the first read of MathOperationDelegates and reused after that.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.Components.TraceMath {
	internal class MathOperationHelper {
		private static Dictionary<MathOperationEnum, Func<FloatComplex, FloatComplex, FloatComplex>> _operationDelegates;

		internal static Dictionary<MathOperationEnum, Func<FloatComplex, FloatComplex, FloatComplex>> MathOperationDelegates {
			get {
				if (_operationDelegates == null)
				{
                    // AddDivByTwo gives the mean, so 2 and 4 give 3. MulDivByTwo gives the square
                    // root of the product, so 4 and 9 give 6.
                    _operationDelegates = new Dictionary<MathOperationEnum, Func<FloatComplex, FloatComplex, FloatComplex>>
					() {
						{ MathOperationEnum.Add, (c, v) => FloatComplex.Add(c, v) },
						{ MathOperationEnum.Subtract, (c, v) => FloatComplex.Subtract(c, v) },
						{ MathOperationEnum.Multiply, (c, v) => FloatComplex.Multiply(c, v) },
						{ MathOperationEnum.Divide, (c, v) => FloatComplex.Divide(c, v) },
						{ MathOperationEnum.AddDivByTwo, (c, v) => FloatComplex.Add(c, v) / 2.0f },
						{ MathOperationEnum.MulDivByTwo, (c, v) => NMathFunctions.Sqrt(FloatComplex.Multiply(c, v)) },
					};
				}

				return _operationDelegates;
			}
		}
	}
}
