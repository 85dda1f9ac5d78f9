/*
 * Extension helpers that convert between char, byte, float, int and ulong arrays. The conversions
 * use BitConverter or Buffer.BlockCopy, so the byte order follows the machine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Common.Extensions
{
	public static class ArrayExtension
	{
		private const int bytesPerUInt64 = 8;
		
		public static char[] Reverse(this char[] array)
		{
			var list = array.ToList();
			list.Reverse();
			
			return list.ToArray();
		}
		
		/// <summary>
		/// Convert.ToByte throws OverflowException for any char above 255.
		/// </summary>
		public static byte[] ToByte(this char[] array)
		{
			var bytes = new byte[array.Length];
			for (var i = 0; i < array.Length; i++)
				bytes[i] = System.Convert.ToByte(array[i]);
			
			return bytes;
		}
		
		public static byte[] Reverse(this byte[] array)
		{
			var list = array.ToList();
			list.Reverse();
			
			return list.ToArray();
		}
		
		/// <summary>
		/// Takes count bytes from start and maps each byte to the char with the same code. GetRange
		/// throws if the range runs past the array.
		/// </summary>
		public static string ToString(this byte[] array, int start, int count)
		{
			var list = array.ToList();
			list = list.GetRange(start, count);
			
			return new string(list.Select(b => (char)b).ToArray());
		}
		
		public static ulong[] ToUInt64Array(this byte[] source)
		{
			// Trailing bytes that don't fill a whole ulong are dropped; for example 20 bytes give
			// 2 values.
			var len = source.Length / bytesPerUInt64;
			var dest = new ulong[len];
			
			for (var i = 0; i < len; i++)
				dest[i] = System.BitConverter.ToUInt64(source, i * bytesPerUInt64);
			
			return dest;
		}

		public static byte[] ToByteArray(this ulong[] source)
		{
			var dest = new byte[source.Length * bytesPerUInt64];
			
			for (var i = 0; i < source.Length; i++)
			{
				var bytes = System.BitConverter.GetBytes(source[i]);
				
				for (var j = 0; j < bytesPerUInt64; j++)
					dest[i * bytesPerUInt64 + j] = bytes[j];
			}
			
			return dest;
		}

		/// <summary>
		/// Sets one bit in a 256-bit mask of four ulongs. For example 70 gives word 1, bit 6. A
		/// source outside 0 to 255 throws IndexOutOfRangeException.
		/// </summary>
		public static ulong[] ToUInt64Array(this int source)
		{
			var dest = new ulong[4];
			var i = source / 64;
			var j = source % 64;
			
			var bytes = System.BitConverter.GetBytes(dest[i]);
			var ba = new BitArray(bytes);
						
			ba[j] = true;
			ba.CopyTo(bytes, 0);
			
			dest[i] = System.BitConverter.ToUInt64(bytes, 0);
			
			return dest;
		}
		
		/// <summary>
		/// Copies the raw 4-byte memory image of each element.
		/// </summary>
		public static byte[] ToByteArray(this float[] source)
		{
			var dest = new byte[source.Length * 4];

			System.Buffer.BlockCopy(source, 0, dest, 0, dest.Length);

			return dest;
		}
		
		public static byte[] ToByteArray(this int[] source)
		{
			var dest = new byte[source.Length * 4];

			System.Buffer.BlockCopy(source, 0, dest, 0, dest.Length);

			return dest;
		}
	}
}
