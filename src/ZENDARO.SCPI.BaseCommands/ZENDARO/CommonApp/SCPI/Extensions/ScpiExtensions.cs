using System;

namespace ZENDARO.CommonApp.SCPI.Extensions
{
    /// <summary>
    /// A response of several parts: the parts joined by the SCPI data separator (",").
    /// </summary>
    public static class MultipartParamString
    {
        public static char[] ToCharArray(params string[] parts)
        {
            return String.Join(",", parts).ToCharArray();
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// The text with leading zeros up to the given width, e.g. "7".PadWithZeros(3) gives "007".
        /// </summary>
        public static string PadWithZeros(this string value, int width)
        {
            return value.PadLeft(width, '0');
        }
    }
}
