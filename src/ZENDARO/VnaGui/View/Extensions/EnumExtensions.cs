using System;
using System.Collections.Generic;
using System.Globalization;
using OpenNETCF;
using System.Linq;

namespace ZENDARO.VnaGui.View.Extensions
{
	/// <summary>
	/// Utility class for working with Enumerations
	/// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns true if the specified enum contains the other enum
        /// </summary>
        /// <example>
        /// this Enum is comprised of multiple possible values
        /// Var myEnumSet = EnumType.Switch | EnumType.Select | EnumType.Function;
        /// if(myEnunSet.Contains(EnumType.Switch))
        /// 
        /// </example>
        /// <typeparam name="T">Enumeration Type</typeparam>
        /// <param name="value">Complete Enumeration collection</param>
        /// <param name="request">Single Enumeration value for testing</param>
        /// <returns></returns>
        public static bool Contains<T>(this Enum value, T request)
        {
            // Convert.ToInt32 throws OverflowException for members outside the int range, for
            // example in a long-based enum.
            int valueBits = Convert.ToInt32(value, CultureInfo.InvariantCulture);
            int requestBits = Convert.ToInt32(request, CultureInfo.InvariantCulture);

            // A zero request always matches, because 0 & n is 0. A multi-bit request matches only
            // when all of its bits are set.
            if ((requestBits == (valueBits & requestBits)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Enumeration of all the enumeration values
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static IEnumerable<T> GetAllItems<T>(this Enum value)
        {
            foreach (object item in Enum2.GetValues(typeof(T)))
            {
                yield return (T)item;
            }
        }

		/// <summary>
		/// Enumeration of all possible enumeration values
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
        public static IEnumerable<T> GetAllItems<T>()
		   where T : struct
        {
            foreach (object item in Enum2.GetValues(typeof(T)))
            {
                yield return (T)item;
            }
        }

		/// <summary>
		/// Gets all individual enums included in a selection. A drill down filter
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value"></param>
		/// <returns></returns>
        public static IEnumerable<T> GetAllSelectedItems<T>(this Enum value)
        {
            int val = Convert.ToInt32(value, CultureInfo.InvariantCulture);

            foreach (object item in Enum2.GetValues(typeof(T)))
            {
                int itemAsInt = Convert.ToInt32(item, CultureInfo.InvariantCulture);
                // A zero-valued member is yielded for every selection. For val = 5, members 1, 4
                // and 5 are yielded, but 2 and 6 are not.
                if (itemAsInt == (val & itemAsInt))
                {
                    yield return (T)item;
                }
            }
        }

        /// <summary>
        /// Converts a String to an Enum
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static TResult ToEnum<TResult>(this String source)
        {
            // T has no enum constraint, so this check is made at run time.
            if (!typeof(TResult).IsEnum)
            {
                throw new NotSupportedException("TResult must be an Enum");
            }

            // The name must match exactly, including case. Null, unknown, numeric or differently
            // cased strings return default(TResult), the zero value, instead of throwing.
            if (!Enum2.GetNames(typeof(TResult)).Contains(source))
            {
                return default(TResult);
            }
            
                return (TResult)Enum2.Parse(typeof(TResult), source);
            
        }
    }
}
