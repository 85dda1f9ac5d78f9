/*
 * Keeps the model number, options and serial numbers in step between a system-configuration view,
 * a system-log app and a second log object. View-to-app writes run through registrations that map
 * each view property to an app setter, converting the serial numbers to unsigned integers.
 * App-to-view updates run through UpdateViewPerMT, which also mirrors each value into the second
 * log. UpdateViewPerMT runs at construction and again after each EEPROM query.
 */
using System;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Presenter
{
    public class SystemConfig : PropertyContainer<ISystemConfig, ZENDARO.SysServices.SystemLogs.ISystemLog>
    {
        /// <summary>
        /// Receives copies of the configuration values and supplies the board ID shown in the view.
        /// </summary>
        private ISystemLog _sysLog;

        internal SystemConfig(ISystemConfig view, ZENDARO.SysServices.SystemLogs.ISystemLog app, ISystemLog sysLog) : base(view, app)
        {
            _sysLog = sysLog;

            Register(view.GetPropertyName(i => i.Model), (v, a) => { a.ModelNumberProperty = v.Model; });
            // Convert.ToUInt32 on the view's int throws OverflowException for a negative serial
            // number.
            Register(view.GetPropertyName(i => i.SerialNum),
                (v, a) => { a.ExternalSerialNumberProperty = Convert.ToUInt32(v.SerialNum); });
            Register(view.GetPropertyName(i => i.InternalSerialNum),
                (v, a) => { a.InternalSerialNumberProperty = Convert.ToUInt32(v.InternalSerialNum); });
            Register(view.GetPropertyName(i => i.Options), (v, a) => { a.SystemOptions = v.Options; });
            Register(view.GetPropertyName(i => i.OptionBoardSerialNum),
                (v, a) => { a.OptionBoardSerialNumber = Convert.ToUInt32(v.OptionBoardSerialNum); });

            view.QuerySysConfigFromEEPROMEvent += ViewQuerySysConfigFromEEPROMEvent;
            view.SetUSBSerialNumEvent += ViewSetUsbSerialNumEvent;

            // Runs in the constructor so the view shows the app's current configuration before any
            // event arrives.
            UpdateViewPerMT();
        }

        private void ViewQuerySysConfigFromEEPROMEvent(object sender, EventArgs e)
        {
            // The view is refreshed only after the app has re-read the EEPROM, so it shows the
            // values just loaded.
            App.QuerySystemConfigFromEEPROM();
            UpdateViewPerMT();
        }

        public override void Dispose()
        {
            base.Dispose();

            View.SetUSBSerialNumEvent -= ViewSetUsbSerialNumEvent;
            View.QuerySysConfigFromEEPROMEvent -= ViewQuerySysConfigFromEEPROMEvent;
        }

        private void ViewSetUsbSerialNumEvent(object sender, EventArgs e)
        {
            App.SetUSBSerialNum();
        }

        /// <summary>
        /// Each value flows from App to View and then from View into _sysLog. The unsigned serial
        /// numbers are cast to int for the view, so a value above 2147483647 appears as a negative
        /// number. The board ID flows the other way, from _sysLog to the view.
        /// </summary>
        private void UpdateViewPerMT()
        {
            View.Model = App.ModelNumberProperty;
            View.Options = App.SystemOptions;
            _sysLog.ModelNumberProperty = View.Model;
            _sysLog.OptionsInstalledProperty = App.OptionsInstalledProperty;
            View.SerialNum = (int)App.ExternalSerialNumberProperty;
            _sysLog.ExternalSerialNumberProperty = View.SerialNum;
            View.InternalSerialNum = (int)App.InternalSerialNumberProperty;
            _sysLog.InternalSerialNumberProperty = View.InternalSerialNum;
            View.OptionBoardSerialNum = (int)App.OptionBoardSerialNumber;
            _sysLog.OptionBoardSerialNumber = View.OptionBoardSerialNum;
            View.BoardID = _sysLog.BoardID;
        }
    }
}
