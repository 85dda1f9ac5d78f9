using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces;
using Microsoft.Win32;
using OpenNETCF.WindowsCE;

namespace ZENDARO.Gui.Common.Utilities
{
    /// <summary>
    /// This class will allow us to access
    /// system's apis to update the time
    /// manually.
    /// </summary>
    public class Time
    {
        private const string dllImport = "coredll.dll";

        /// <summary>
        /// The layout must match the Win32 SYSTEMTIME structure: eight 16-bit fields in this exact
        /// order. The kernel reads and writes them by position, so reordering fields or changing
        /// their types would put values into the wrong fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct SystemTimeStruct
        {
            /// <summary>
            ///Year of the time
            /// </summary>
            public ushort Year;
            /// <summary>
            ///Month of the time
            /// </summary>
            public ushort Month;
            /// <summary>
            ///Day of the week of the time
            /// </summary>
            public ushort DayOfWeek;
            /// <summary>
            ///Day of the month of the time
            /// </summary>
            public ushort Day;
            /// <summary>
            ///Hour of the time
            /// </summary>
            public ushort Hour;
            /// <summary>
            ///Minute of the time
            /// </summary>
            public ushort Minute;
            /// <summary>
            ///Second of the time
            /// </summary>
            public ushort Second;
            /// <summary>
            ///Milli seconds of the time
            /// </summary>
            public ushort Millisecond;
        }

        /// <summary>
        /// Get the system time from system
        /// </summary>
        /// <param name="st">SystemTimeStruct to store the system time</param>
        [DllImport(dllImport, SetLastError = true)]
        internal extern static void GetSystemTime(ref SystemTimeStruct st);

        /// <summary>
        /// Get the local time from system
        /// </summary>
        /// <param name="st">SystemTimeStruct to store the local time</param>
        [DllImport(dllImport, SetLastError = true)]
        internal extern static void GetLocalTime(ref SystemTimeStruct st);

        /// <summary>
        /// Set the time that the application
        /// display
        /// </summary>
        /// <param name="st">SystemTimeStruct to hold the system settings</param>
        [DllImport(dllImport, SetLastError = true)]
        internal extern static void SetLocalTime(ref SystemTimeStruct st);

        /// <summary>
        /// Set the time that the application
        /// holds
        /// </summary>
        /// <param name="st">SystemTimeStruct to hold the system settings</param>
        [DllImport(dllImport, SetLastError = true)]
        internal extern static void SetSystemTime(ref SystemTimeStruct st);

        /// <summary>
        /// Flush the time setting to the registry
        /// </summary>
        /// <param name="hKey">handle of the key
        /// to be flush, if zero is pass in in the
        /// key will be written to the flash</param>
        [DllImport(dllImport)]
        public static extern int RegFlushKey(uint hKey);

        /// <summary>
        /// Set the system time own by the system
        /// </summary>
        /// <param name="dst">0 if the time is not
        /// daylight and 1 if the time is daylight</param>
        [DllImport(dllImport)]
        public extern static void SetDaylightTime(int dst);

        /// <summary>
        /// Update the local time
        /// </summary>
        /// <param name="localTime">date time to be convert to
        /// system struct to be consumed by the Kernel API</param>
        internal static void UpdateLocalTime(DateTime localTime)
        {
            // The fields are copied as they are, whatever the DateTime Kind, so the caller must
            // pass a value that is already in local time. DayOfWeek is left at zero rather than
            // worked out from the date.
            var setTime = new SystemTimeStruct
                              {
                                  Hour = (ushort) localTime.Hour,
                                  Minute = (ushort) localTime.Minute,
                                  Second = (ushort) localTime.Second,
                                  Millisecond = (ushort) localTime.Millisecond,
                                  Day = (ushort) localTime.Day,
                                  Month = (ushort) localTime.Month,
                                  Year = (ushort) localTime.Year
                              };

            SetLocalTime(ref setTime);
        }

        /// <summary>
        /// Update the system time
        /// </summary>
        /// <param name="system">date time to be convert to
        /// system struct to be consumed by the Kernel API</param>
        internal static void UpdateSystemTime(DateTime system)
        {
            // SetSystemTime takes UTC, so the caller must pass a UTC value. Kind is not checked,
            // and DayOfWeek is left at zero.
            var setTime = new SystemTimeStruct
            {
                Hour = (ushort)system.Hour,
                Minute = (ushort)system.Minute,
                Second = (ushort)system.Second,
                Millisecond = (ushort)system.Millisecond,
                Day = (ushort)system.Day,
                Month = (ushort)system.Month,
                Year = (ushort)system.Year
            };

            SetSystemTime(ref setTime);
        }

        /// <summary>
        /// Get the local time in system struct
        /// </summary>
        /// <returns>the local time in date time</returns>
        internal static DateTime LocalTime()
        {
            SystemTimeStruct tsLocal = new SystemTimeStruct();
            GetLocalTime(ref tsLocal);

            // The DateTime constructor throws ArgumentOutOfRangeException if any field is out of
            // range. The result has DateTimeKind.Unspecified even though it holds local time.
            return new DateTime(tsLocal.Year, tsLocal.Month, tsLocal.Day,
                tsLocal.Hour, tsLocal.Minute, tsLocal.Second, tsLocal.Millisecond);
        }

        /// <summary>
        /// Get the system time in system struct
        /// </summary>
        /// <returns>the system time in date time</returns>
        internal static DateTime SystemTime()
        {
            SystemTimeStruct tsSystem = new SystemTimeStruct();
            GetSystemTime(ref tsSystem);

            // GetSystemTime returns UTC, but the DateTime built here has Kind Unspecified. Callers
            // must not treat it as local time.
            return new DateTime(tsSystem.Year, tsSystem.Month, tsSystem.Day,
                tsSystem.Hour, tsSystem.Minute, tsSystem.Second, tsSystem.Millisecond);
        }

        /// <summary>
        /// Check if daylight save is on
        /// </summary>
        /// <returns>true if daylight save is on</returns>
        internal static bool IsAutomaticDaylightTime()
        {
            object regOutcome;
            // This is false when the value cannot be read. Because of short-circuiting the
            // conversion is then skipped, and any stored value other than 1 also counts as off.
            return RegistryExtension.GetRegistry(Registry.LocalMachine,
                                                "AutoDST",
                                                out regOutcome) &&
                Convert.ToInt32(regOutcome) == 1;
        }

        /// <summary>
        /// Set the daylight save to be automatic or not
        /// </summary>
        /// <param name="isDaylight">true if automatic</param>
        internal static void SetDaylightTime(bool isDaylight)
        {
            RegistryExtension.SetRegistry(Registry.LocalMachine,
                                          "AutoDST", (isDaylight ? 1 : 0));
        }

        /// <summary>
        /// Update the time zone information
        /// </summary>
        /// <param name="item">TimeZoneInformation to be updated</param>
        internal static void UpdateTimeZone(TimeZoneInformation item)
        {
            // A null zone is ignored silently and the time is not touched.
            if (item == null) return;

            // The UTC time is read before the zone changes and written back afterwards, so the
            // moment in time stays the same and only the local reading moves. For example, at
            // 12:00 UTC, moving from UTC+1 to UTC+2 turns local 13:00 into 14:00.
            var info = SystemTime();
            DateTimeHelper.SetTimeZoneInformation(item);
            // This flushes the registry so the new zone survives a restart.
            Registry.LocalMachine.Flush();
            UpdateSystemTime(info);
            // .NET caches culture and time-zone data, so the cache is cleared for later local-time
            // conversions to see the new zone.
            CultureInfo.CurrentCulture.ClearCachedData();
        }
    }
}
