/*
 * An Exception subclass whose only addition is passing message text to its base.
 */
using System;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    class CalException: Exception
    {
        public CalException(string text)
            : base(text)
        {
        }
    }
}
