/*
 * Helpers for a firmware update from a USB drive: two ways of waiting for a drive, one asking the
 * user and one polling, and a lookup for an FPGA image file under the drive's update directory.
 * FpgaUpdateNeeded records the first file it finds in a static field.
 */
using System.Collections.Generic;
using ZENDARO.Common.Utilities;
using System.IO;
using static ZENDARO.VnaGui.VnaGui.MenuEnum;
using ZENDARO.Gui.Common;
using System.Windows.Forms;
using System.Threading;

namespace ZENDARO.Gui.Util
{
    static class Util
    {
        // return state.  If we detect an error, return that state indicating failure
        public static FirmwareUpdateState CheckUsbAvailable(Control parent, IDialogsManager dialogHandler, out List<string> driveDirs)
        {
            // Returns Ok at once when a drive is found. Otherwise it shows a Retry/Cancel box and
            // maps the first button to Retry and any other result to Cancel. The parent is
            // refreshed in both cases.
            FirmwareUpdateState state = FirmwareUpdateState.Ok;

            MessageBoxHandler messageBox = dialogHandler.MsgBox;
            if (!FileManager.IsUsbDriveConnected(out driveDirs))
            {
                messageBox.Buttons = new[] { "Retry", "Cancel" };
                messageBox.Title = "USB Drive Not Found";
                messageBox.Text = "Insert USB drive with new firmware package and press Retry to continue with firmware update.";
                messageBox.AutoCloseDelay = 0;
                messageBox.ShowDialog(parent);

                // retried
                state = messageBox.ClickedButtonIndex == 0 ? FirmwareUpdateState.Retry : FirmwareUpdateState.Cancel;
            }

            parent.Refresh();

            return state;
        }

        public static FirmwareUpdateState CheckUsbAvailable(out List<string> driveDirs)
        {
            // Polls up to three times: retries-- > 0 passes with 2 and with 1 and fails with 0.
            // Each failed check is followed by a one-second sleep, the last one included, so about
            // three seconds pass before Retry is returned.
            FirmwareUpdateState state = FirmwareUpdateState.Retry;
            int retries = 2;

            do
            {
                if (FileManager.IsUsbDriveConnected(out driveDirs))
                {
                    state = FirmwareUpdateState.Ok;
                    break;
                }

                Thread.Sleep(1 * 1000);
            } while (retries-- > 0);

            return state;
        }

        static string _fpgaPathAndFileName = "";

        /// <summary>
        /// Returns null when the directory does not exist and an empty list when it exists but
        /// holds no match, so callers must test for both.
        /// </summary>
        static List<string> LocateFiles(string path, string fileName, bool bRecursive)
        {
            List<string> paths = null;
            if (!Directory.Exists(path))
                return paths;

            paths = new List<string>();
            if (bRecursive)
                GetFilesRec(path, fileName, paths);
            else
            {
                var files = Directory.GetFiles(path, fileName);
                foreach (var file in files)
                    paths.Add(file);
            }

            return paths;
        }

        /// <summary>
        /// Depth-first: files in subdirectories are added before the files of dirpath itself.
        /// </summary>
        static void GetFilesRec(string dirpath, string fileName, List<string> paths)
        {
            var subdirs = Directory.GetDirectories(dirpath);
            foreach (var dir in subdirs)
                GetFilesRec(dir, fileName, paths);

            var files = Directory.GetFiles(dirpath, fileName);
            foreach (var file in files)
                paths.Add(file);
        }

        public static bool FpgaUpdateNeeded(string srcDrive)
        {
            bool oneLevelOnly = false;
            // Only the Fpga folder itself is searched, not its subfolders; the first *.dat in the
            // order Directory.GetFiles returns is kept.
            string path = srcDrive + Constants.UsbUpdateDir + "\\Fpga\\";

            // only one file (*.dat)
            var pathAndFileName = LocateFiles(path, "*.dat", oneLevelOnly);
            if (pathAndFileName != null && pathAndFileName.Count > 0)
                _fpgaPathAndFileName = pathAndFileName[0];
            else
                _fpgaPathAndFileName = "";

            return pathAndFileName != null && pathAndFileName.Count > 0;
        }

        public static bool LoadFpgaFirmware()
        {
            return true;
        }
    }
}
