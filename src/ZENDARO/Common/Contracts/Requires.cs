/*
 * Precondition guards that do nothing when the check passes and otherwise throw the exception
 * built by AssertException.Create under the label "Precondition".
 */
using System;

namespace ZENDARO.Common.Contracts
{
	public class Requires
	{
		public static void That(bool precondition, String conditionDescription)
		{
			if (!precondition)
			{
				throw AssertException.Create("Precondition", conditionDescription);
			}
		}

		public static void That(bool precondition, String descriptionFormat, params object[] descriptionParameters)
		{
			if (!precondition)
			{
				throw AssertException.Create("Precondition", descriptionFormat, descriptionParameters);
			}
		}

		/// <summary>
		/// The delegate itself is handed to AssertException.Create in place of a text description.
		/// </summary>
		public static void That(Func<bool> function)
		{
			if (!function())
			{
				throw AssertException.Create("Precondition", function);
			}
		}

		public static void IsNotNull(Object toBeTested, String objectName)
		{
			if (toBeTested == null)
			{
				// The message states the condition that failed. For example, objectName "port"
				// gives "port is not null".
				throw AssertException.Create("Precondition", objectName + " is not null");
			}
		}
	}
}
