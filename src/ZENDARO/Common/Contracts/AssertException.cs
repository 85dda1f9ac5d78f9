using System;

namespace ZENDARO.Common.Contracts
{
    /// <summary>
    /// Thrown when a precondition (Requires) or a postcondition (Ensures) does not hold. The
    /// message names the kind of condition and the condition that was expected.
    /// </summary>
    public class AssertException : Exception
    {
        private AssertException(string message) : base(message)
        {
        }

        public static AssertException Create(string kind, string conditionDescription)
        {
            return new AssertException(kind + " failed: " + conditionDescription);
        }

        public static AssertException Create(string kind, string descriptionFormat, params object[] descriptionParameters)
        {
            return Create(kind, String.Format(descriptionFormat, descriptionParameters));
        }

        public static AssertException Create(string kind, Func<bool> function)
        {
            return Create(kind, function.Method.DeclaringType.Name + "." + function.Method.Name);
        }
    }
}
