/*
 * Pairs an integer id with a time zone record. StandardName and DisplayName read through to the
 * current TimeZoneInfo, so they throw NullReferenceException while it is null.
 */
using System;
using OpenNETCF.WindowsCE;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DateAndTimeEditor
{
    public class TimeZoneItem
    {
        public TimeZoneItem(int id, TimeZoneInformation info)
        {
            Id = id;
            TimeZoneInfo = info;
        }

       
        #region properties

        public int Id { get; set; }

        public TimeZoneInformation TimeZoneInfo { get; set; }

        public String StandardName
        {
            get { return TimeZoneInfo.StandardName; }
        }

        public String DisplayName
        {
            get { return TimeZoneInfo.DisplayName; }
        }

        #endregion
    }
}
