/*
 * Reads and sets the device clock through the Windows CE coredll GetSystemTime and SetSystemTime
 * calls, passing a SystemTime struct by reference. SetDataTime first reads the current clock into
 * the struct, then overwrites every field except DayOfWeek from the given DateTime and writes it
 * back.
 */
using System;
using System.Runtime.InteropServices;
using ZENDARO.Core.Interfaces.SysServices;

namespace ZENDARO.SysServices.SystemClock {
    internal class Time : ITime {
        public void SetDataTime(DateTime setDateTime) {
            var systemTime = new SystemTime();
            WinCEGetSystemTime(ref systemTime);

            try {
                // Each DateTime component fits in a ushort, since the year is at most 9999, so
                // these casts never truncate.
                systemTime.Hour = (ushort) setDateTime.Hour;
                systemTime.Minute = (ushort) setDateTime.Minute;
                systemTime.Second = (ushort) setDateTime.Second;
                systemTime.Millisecond = (ushort) setDateTime.Millisecond;
                systemTime.Day = (ushort) setDateTime.Day;
                systemTime.Month = (ushort) setDateTime.Month;
                systemTime.Year = (ushort) setDateTime.Year;

                WinCESetSystemTime(ref systemTime);
            }
            catch {
                throw;
            }
        }

        public DateTime GetDateTime() {
            var systemTime = new SystemTime();
            WinCEGetSystemTime(ref systemTime);

            // DayOfWeek is ignored here because DateTime works out the weekday from the date. The
            // result has DateTimeKind.Unspecified, even though GetSystemTime reports UTC.
            return new DateTime(systemTime.Year,
                                systemTime.Month,
                                systemTime.Day,
                                systemTime.Hour,
                                systemTime.Minute,
                                systemTime.Second,
                                systemTime.Millisecond);
        }

        #region Embedded Windows CE SDK

        [DllImport("coredll.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        internal static extern bool WinCESetSystemTime(ref SystemTime st);

        [DllImport("coredll.dll", EntryPoint = "GetSystemTime", SetLastError = true)]
        internal static extern void WinCEGetSystemTime(ref SystemTime st);

        /// <summary>
        /// The fields must keep this order: eight sequential ushorts, 16 bytes in all, matching the
        /// native SYSTEMTIME layout that the imported calls fill and read.
        /// </summary>
        internal struct SystemTime {
            public ushort Year; // Specifies the current year.
            public ushort Month; // Specifies the current month; January = 1.
            public ushort DayOfWeek; // Specifies the current day of the week; Sunday = 0.
            public ushort Day; // Specifies the current day of the month.
            public ushort Hour; // Specifies the current hour.
            public ushort Minute; // Specifies the current minute.
            public ushort Second; // Specifies the current second.
            public ushort Millisecond; // Specifies the current millisecond.
        }

        #endregion
    }
}
