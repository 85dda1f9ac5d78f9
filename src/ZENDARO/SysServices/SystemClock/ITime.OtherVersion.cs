/*
 * Reads and sets the date and time as a DateTime through GetDateTime and SetDataTime.
 */
using System;

namespace ZENDARO.SysServices.SystemClock
{
    public interface ITime
    {
        DateTime GetDateTime();

        void SetDataTime(DateTime setDateTime);
    }
}
