// Stand-in for OpenNETCF.WindowsCE.TimeZoneInformation, TimeZoneCollection and DateTimeHelper
// (Smart Device Framework): the time zones come from TimeZoneInfo. A zone's StandardName is its
// TimeZoneInfo id, which is unique, and its DisplayName gives the offset and the id, such as
// "(UTC+01:00) Europe/Berlin". The desktop's zone belongs to the host, so setting it does nothing.
using System;
using System.Collections.Generic;

namespace OpenNETCF.WindowsCE
{
    public class TimeZoneInformation
    {
        public TimeZoneInformation()
            : this(TimeZoneInfo.Utc)
        {
        }

        internal TimeZoneInformation(TimeZoneInfo zone)
        {
            StandardName = zone.Id;
            var offset = zone.BaseUtcOffset;
            DisplayName = string.Format("(UTC{0}{1:hh\\:mm}) {2}", offset < TimeSpan.Zero ? "-" : "+", offset, zone.Id);
        }

        public string StandardName { get; private set; }
        public string DisplayName { get; private set; }
    }

    public class TimeZoneCollection : List<TimeZoneInformation>
    {
        public void Initialize()
        {
            Clear();
            foreach (var zone in TimeZoneInfo.GetSystemTimeZones())
                Add(new TimeZoneInformation(zone));
        }
    }

    public static class DateTimeHelper
    {
        public static void GetTimeZoneInformation(ref TimeZoneInformation tzi)
        {
            tzi = new TimeZoneInformation(TimeZoneInfo.Local);
        }

        public static void SetTimeZoneInformation(TimeZoneInformation tzi)
        {
        }
    }
}
