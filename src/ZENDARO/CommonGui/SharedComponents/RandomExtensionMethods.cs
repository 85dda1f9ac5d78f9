/*
 * Maps NextDouble's [0, 1) onto [min, max); for 20 and 800 a draw of 0.5 gives 410.
 */
using System;

namespace ZENDARO.CommonGui.SharedComponents {
	public static class RandomExtensionMethods{
		public static float NextFloat(this Random random, float min, float max) {
			var val = random.NextDouble() * (max - min) + min;
			return (float)(val);
		}
	}
}
