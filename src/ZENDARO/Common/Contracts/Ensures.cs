using System;

namespace ZENDARO.Common.Contracts
{
    /// <summary>
    /// Used to assert a postcondition.
    /// </summary>
    public class Ensures
    {
        /// <summary>
        /// Asserts a postcondition.
        /// </summary>
        /// <param name="postcondition">The condition to be true at runtime.</param>
        /// <param name="conditionDescription">The description of the condition.</param>
        public static void That(bool postcondition, string conditionDescription)
        {
            // Every overload throws the AssertException built by the factory, so failures are
            // stopped rather than returned.
            if (postcondition == false)
            {
                throw AssertException.Create("Postcondition", conditionDescription);
            }
        }

        /// <summary>
        /// Asserts a postcondition.
        /// </summary>
        /// <param name="postcondition">The condition to be true at runtime.</param>
        /// <param name="descriptionFormat">The descriptino format.</param>
        /// <param name="descriptionParameters">The necessary parameters to format the description.</param>
        public static void That(bool postcondition, string descriptionFormat, params object[] descriptionParameters)
        {
            if (postcondition == false)
            {
                throw AssertException.Create("Postcondition", descriptionFormat, descriptionParameters);
            }
        }

        public static void That(Func<bool> function)
        {
            // The function is invoked exactly once. A null function throws before the check.
            if(function.Invoke() == false)
            {
                throw AssertException.Create("Postcondition", function);
            }
        }

        public static void IsNotNull(object toBeTested, string objectName)
        {
            if (toBeTested == null)
            {
                // The message states the condition that was expected to hold, for example "sensor
                // is not null".
                throw AssertException.Create("Postcondition", objectName + " is not null");
            }
        }
    }
}
