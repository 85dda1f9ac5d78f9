/*
 * Helpers for the command classes. The count checks only ever set status to CommandError and never
 * clear an earlier status, and a bool converts to query reply text.
 */
using System;
using ZENDARO.CommonApp.SCPI.Parser;


namespace ZENDARO.CommonApp.SCPI.Commands
{
    public static class CommandHelper
    {
        public static void CheckForParameter(int numberOfExpectedParameters, int dataCount, ref cParser.eStatus status)
        {
            if (dataCount != numberOfExpectedParameters)
            {
                status = cParser.eStatus.CommandError;
            }
        }

        /// <summary>
        /// Accepts only the full count or the required-only count, not a count between them; e.g.
        /// expected 3 and required 1 accept 1 or 3 data items but reject 2.
        /// </summary>
        public static void CheckForParameter(int numberOfExpectedParameters, int numberOfNonOptionalParameters, int dataCount, ref cParser.eStatus status)
        {
            if (dataCount != numberOfExpectedParameters && dataCount != numberOfNonOptionalParameters)
            {
                status = cParser.eStatus.CommandError;
            }
        }

        /// <summary>
        /// true gives "1" and false gives "0".
        /// </summary>
        public static char[] ToQueryForm(this bool isTrue)
        {
            return Convert.ToInt16(isTrue).ToString().ToCharArray();
        }
    }
}
