/*
 * Extension helpers for enums: bit-flag tests, listing members through Enum2, converting names or
 * prefixed integers to enum values and back, plus an indexed ForEach. Name lookups check
 * Enum2.GetNames before parsing, so an unknown name yields a default instead of an exception. The
 * string and int conversions throw NotSupportedException when the type argument is not an enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using OpenNETCF;

namespace ZENDARO.Common.Extensions
{
	public static class EnumExtension
	{
		#region [  Enum Function  ]
		public static bool Contains<T>(this Enum value, T request)
		{
			int valInt = Convert.ToInt32(value, CultureInfo.InvariantCulture);
			int reqInt = Convert.ToInt32(request, CultureInfo.InvariantCulture);
			// True when every bit of request is also set in value; e.g. value 5 (101) with request
			// 4 gives 5 & 4 = 4, true, while request 2 gives 0, false. A request of 0 is always
			// contained.
			if ( reqInt == (valInt & reqInt) )
			{
				return true;
			}
			return false;
		}

		public static bool Contains<T>(string value)
		{
			// LINQ Contains uses the default string comparer, so the name match is case-sensitive.
			if ( !Enum2.GetNames(typeof(T)).Contains(value) )
				return false;
			return true;
		}

		public static bool Contains<T>(int value)
		{
			// Only defined members are compared, so a combination of flags that no single member
			// equals returns false.
			Enum[] enumValues = Enum2.GetValues(typeof(T));
			List<int> listEnum = new List<int>();
			foreach ( Enum enumVal in enumValues )
			{
				int valInt = Convert.ToInt32(enumVal, CultureInfo.InvariantCulture);
				if ( value == valInt )
					return true;
			}
			return false;
		}
		public static IEnumerable<T> GetAllItems<T>(this Enum value)
		{
			// The receiver value is ignored; T alone decides what is yielded, each member unboxed
			// through object.
			foreach ( Enum val in Enum2.GetValues(typeof(T)) )
				yield return (T)((object)val);
		}

		public static IEnumerable<T> GetAllItems<T>()
			where T : struct
		{
			foreach ( Enum val in Enum2.GetValues(typeof(T)) )
			{
				yield return (T)((object)val);
			}
		}


		public static IEnumerable<T> GetAllSelectedItems<T>(this Enum value)
		{
			int valInt = Convert.ToInt32(value, CultureInfo.InvariantCulture);
			foreach ( Enum val in Enum2.GetValues(typeof(T)) )
			{
				int checkValInt = Convert.ToInt32(val, CultureInfo.InvariantCulture);
				// Yields each defined member whose bits are all set in value; a zero-valued member
				// always qualifies.
				if ( checkValInt == (valInt & checkValInt) )
					yield return (T)((object)val);
			}
		}

		public static TResult ToEnum<TResult>(this string source, TResult defaultVal)
		{
			if ( !typeof(TResult).IsEnum )
			{
				throw new NotSupportedException("TResult must be an Enum");
			}

			// A numeric string such as "3" is not a name, so it also falls back to defaultVal.
			if ( !Enum2.GetNames(typeof(TResult)).Contains(source) )
				return defaultVal;
			return (TResult)Enum2.Parse(typeof(TResult), source);
		}


		public static TResult ToEnumIgnoreCase<TResult>(this string source)
		{
			if ( !typeof(TResult).IsEnum )
			{
				throw new NotSupportedException("TResult must be an Enum");
			}

			try
			{
				// Any parse failure, including a null or unknown name, returns default(TResult),
				// the value 0 of the enum.
				return (TResult)Enum2.Parse(typeof(TResult), source, true);
			}
			catch ( Exception )
			{
				return default(TResult);
			}
		}

		public static TResult ToEnum<TResult>(this string source)
		{
			if ( !typeof(TResult).IsEnum )
			{
				throw new NotSupportedException("TResult must be an Enum");
			}

			if ( !Enum2.GetNames(typeof(TResult)).Contains(source) )
				return default(TResult);
			return (TResult)Enum2.Parse(typeof(TResult), source);
		}

		public static T ToEnum<T>(this int val, string prefix, T defaultVal)
		{
			if ( !typeof(T).IsEnum )
			{
				throw new NotSupportedException("T must be an Enum");
			}

			// With prefix "Code" and val 12 the looked-up name is "Code12".
			string sVal = prefix + val.ToString();

			if ( !Enum2.GetNames(typeof(T)).Contains(sVal) )
				return defaultVal;

			return (T)Enum.Parse(typeof(T), sVal, true);
		}

		public static T ToEnum<T>(this int val, string prefix)
		{
			if ( !typeof(T).IsEnum )
			{
				throw new NotSupportedException("T must be an Enum");
			}

			string sVal = prefix + val.ToString();

			if ( !Enum2.GetNames(typeof(T)).Contains(sVal) )
				return default(T);

			return (T)Enum.Parse(typeof(T), sVal, true);
		}

		public static int ToInt<T>(this Enum val, string prefix, int defaultVal)
		{
			try
			{
				// TrimStart strips any leading characters found in prefix, not the prefix as a
				// whole; "Code12" becomes "12", giving 12, while a name with no numeric remainder
				// fails and returns defaultVal.
				return Convert.ToInt32(val.ToString().TrimStart(prefix.ToCharArray()));
			}
			catch
			{
				return defaultVal;
			}
		}

		public static int ToInt<T>(this Enum val, string prefix)
		{
			try
			{
				return Convert.ToInt32(val.ToString().TrimStart(prefix.ToCharArray()));
			}
			catch
			{
				// -1 signals that the name had no numeric remainder after trimming.
				return -1;
			}
		}

		public static string ToString<T>(this Enum val, string prefix, int defaultVal)
		{
			try
			{
				return Convert.ToInt32(val.ToString().TrimStart(prefix.ToCharArray())).ToString();
			}
			catch ( Exception )
			{
				return defaultVal.ToString();
			}
		}

		public static string ToString<T>(this Enum val, string prefix)
		{
			// Without a catch, a non-numeric remainder throws a FormatException to the caller.
			return Convert.ToInt32(val.ToString().TrimStart(prefix.ToCharArray())).ToString();
		}

		public static List<T> ConvertEnumToDistinctList<T>()
		{
			var collection = Enum2.GetValues(typeof(T)).Cast<T>();

			var list = new List<T>();
			foreach ( var item in collection )
			{
				list.Add(item);
			}
			// Distinct drops repeated values, so two names sharing one value appear once.
			return list.Distinct().ToList();
		}

		public static List<T> ConvertEnumToList<T>()
		{
			var collection = Enum2.GetValues(typeof(T)).Cast<T>();
			var list = new List<T>();
			foreach ( var item in collection )
			{
				list.Add(item);
			}
			return list;
		}

		#endregion

		/// <summary>
		/// IEnumerable ForEach extension
		/// </summary>
		/// <typeparam name="T">type</typeparam>
		/// <param name="list">IEnumerable list</param>
		/// <param name="action">lamda action</param>
		/// <returns>iterated number</returns>
		public static int ForEach<T>(this IEnumerable<T> list, Action<int, T> action)
		{
			if ( action == null ) throw new ArgumentNullException("action");

			int rowId = 0;
			foreach ( T row in list )
			{
				// The index passed is the zero-based position, and the returned rowId equals the
				// number of items visited.
				action(rowId++, row);
			}
			return rowId;
		}
	}
}
