/*
 * Answers the identification and operation-complete queries, each handler chosen by its command
 * string attribute. Each handler wraps a reply delegate in a QueryCommand and runs it against the
 * parsed message unit, returning the parser status from that run. The identification reply reads
 * its fields from the system log of whichever view the controller currently holds.
 */
using System;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.CommonApp.SCPI.Commands;
using ZENDARO.VnaGui.View;

namespace WELRETIX.SCPI.CommonCommands
{
    public class cCommonDeviceFunctions
    {
        /// <summary>
        /// Re-read on every access, so each query follows the view that is current when it runs
        /// rather than a cached one.
        /// </summary>
        private ISystemView systemView { get { return ViewController.GetController().CurrentView; } }
        private ISystemLog SystemLog { get { return (systemView.SystemControl as ISystemControl).SystemLog; } }

        [cCommandString("*IDN")]
        public cParser.eStatus RequestIdn(cProgramMessageUnit messageUnit)
        {
            var cmd = new QueryCommand()
            {
                QueryDelegate = () =>
                    {
                        // Runs before any property below is read.
                        SystemLog.QuerySystemConfig();

                        string vendor = "Rendalor";
                        string model = SystemLog.ModelNumberProperty;
                        string options = SystemLog.OptionsInstalledProperty;
                        // The slash is added only when options exist, so an empty options string
                        // yields "Rendalor,<model>,<serial>,<firmware>" with no trailing "/" after
                        // the model.
                        if (options != string.Empty) options = "/" + options;
                        // An int, so it is written as plain decimal digits with no padding.
                        int serial = SystemLog.ExternalSerialNumberProperty;
                        string firmware = SystemLog.PackageInfoProperty;

                        // Fields are joined in the order vendor, model with options, serial,
                        // firmware; e.g. model "X", options "A" gives
                        // "Rendalor,X/A,<serial>,<firmware>".
                        String idn = vendor + "," + model + options + "," + serial + "," + firmware;

                        return idn.ToCharArray();
                    }
            };

            return cmd.Run(messageUnit);
        }

        [cCommandString("*OPC")]
        public cParser.eStatus RequestOpc(cProgramMessageUnit messageUnit)
        {
            var cmd = new QueryCommand()
            {
                QueryDelegate = () =>
                {
                    // A constant reply; nothing here waits on pending operations before answering.
                    return "1".ToCharArray();
                }
            };

            return cmd.Run(messageUnit);
        }
    }
}
