/*
 * Hands out one SolidBrush per color, creating it on the first request and keeping it in a static
 * table keyed by the color.
 */
using System.Collections;

namespace EvreRex
{
	/// <summary>
	/// Caches solid brushes by their color.
	/// </summary>
	internal class Brushes
	{
		private static Hashtable  mBrushes;
		static Brushes()
		{
			mBrushes = new Hashtable();
		}

		public Brushes()
		{
		}



		public static System.Drawing.SolidBrush GetSolidBrush(System.Drawing.Color anBrushColor)
		{
			// Later requests for the same color get the cached brush.
			if (mBrushes[anBrushColor] != null)
				return (System.Drawing.SolidBrush)mBrushes[anBrushColor];

			System.Drawing.SolidBrush tmpBrush = new System.Drawing.SolidBrush(anBrushColor);
			mBrushes[anBrushColor] = tmpBrush;

			return tmpBrush;
		}

		public static void Dispose()
		{
			mBrushes.Clear();
		}
	}

}
