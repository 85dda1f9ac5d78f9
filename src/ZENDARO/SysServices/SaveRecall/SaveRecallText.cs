/*
 * Saves the active application's data as a text or CSV file. Save checks that the target directory
 * exists and that its drive can be queried, then finds the active application of the active
 * channel in the current view. It hands an open UTF-8 StreamWriter to the IAppTextSaveRecall
 * registered for that application's type in AppSaveRecall. TextType picks the file extension and
 * is also passed to that handler.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.SysServices.SaveRecall
{
    public class SaveRecallText : ISaveRecall, ITextFile, IAppTextSaveRecallHandler
    {
        // -- members ------------------------------------
        private readonly IViewController _viewController;
        // -- constructors -------------------------------
        public SaveRecallText(IViewController viewController)
        {
            if (viewController == null)
            {
                throw new ArgumentNullException("viewController");
            }

            _viewController = viewController;
            // Starts empty; until a handler is registered for an application type, Save returns
            // false for it.
            AppSaveRecall = new Dictionary<CoreGuiEnum.ApplicationEnum, IAppTextSaveRecall>();
        }

        // -- member methods -----------------------------
        internal ISystemView ViewObject
        {
            get { return _viewController.CurrentView; }
        }

        internal IApplicationView ApplicationView
        {
            get
            {
                IChannelCollection channelCollection = ViewObject.ChannelCollection;
                IChannel ch = channelCollection.ActiveChannel;
                return ch.ApplicationCollection.ActiveApplication;
            }
        }

        #region ISaveRecall Members

        public bool Save(string path)
        {
            // Throws instead of returning false, and does so before the try block, so the caller
            // sees the ArgumentException.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving file failed because " + path + " has an invalid path.");
            }

            bool success;

            string extension = ".txt";
            // Only CSV changes the extension; any other TextType value gets .txt. For example,
            // \Storage\log.dat with CSV becomes \Storage\log.csv.
            if (TextType == TextType.CSV)
                extension = ".csv";

            string fileName = Path.GetDirectoryName(path) +
                              "\\"
                              + Path.GetFileNameWithoutExtension(path)
                              + extension;

            // The drive is looked up from the caller's path, which shares its directory with
            // fileName. A result of -1 means the drive could not be queried and ends the save.
            long availableSpace = GetAvaliableSpace(path);
            if (availableSpace == -1)
            {
                return false;
            }
            if (ViewObject == null || ViewObject.SystemControl == null)
            {
                return false;
            }
            ISystemControl systemControl = ViewObject.SystemControl as ISystemControl;
            if (systemControl == null || systemControl.SystemLog == null)
            {
                return false;
            }

            IChannelCollection channelCollection = ViewObject.ChannelCollection;
            IChannel ch = channelCollection.ActiveChannel;
            IApplicationView app = ch.ApplicationCollection.ActiveApplication;
            // The handler is chosen by the active application's type. With no registration, no
            // file is opened and false is returned.
            if (!AppSaveRecall.ContainsKey(app.ApplicationType))
                return false;

            try
            {
                // FileMode.Create truncates an existing file of the same name, and FileShare.None
                // blocks other openers until the stream closes.
                using (var fs = new FileStream(fileName, FileMode.Create,FileAccess.Write,FileShare.None))
                {
                    // UTF-8 is given explicitly. The using blocks flush and close the writer
                    // before success is returned, even when the handler throws.
                    using (var sw = new StreamWriter(fs, Encoding.UTF8))
                    {
                        success = AppSaveRecall[app.ApplicationType].Save(fileName, sw, TextType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while opening or writing is logged and reported as false. The file
                // created by FileMode.Create is left in place.
                MessageCenter.Instance.LogDebugMessage(SourceEnum.SysService, ex);
                success = false;
            }
            return success;
        }


        public bool TryRecall(string path)
        {
            throw new NotImplementedException();
        }

        public object Recall(string path, out SaveRecallMessage message)
        {
            throw new NotImplementedException();
        }

        public object Preview(string path)
        {
            throw new NotImplementedException();
        }

        public Dictionary<CoreGuiEnum.ApplicationEnum, IAppTextSaveRecall> AppSaveRecall { get; set; }

        #endregion

        #region ITextFile Members

        public TextType TextType { get; set; }

        #endregion

        #region Private members
        private long GetAvaliableSpace(string fileName)
        {
            // -1 is returned when the drive name is empty or the drive query raises an
            // IOException. Any other exception propagates to Save's caller.
            long availableSpace = -1;
            try
            {
                string driveName = new FileInfo(fileName).GetDriveName();
                if (!string.IsNullOrEmpty(driveName))
                {
                    var drive = new OpenNETCF.IO.DriveInfo(driveName);
                    availableSpace = drive.AvailableFreeSpace;
                }
            }
            catch (IOException)
            {
                // Shows a "not ready" message box with one Dismiss choice. The return value stays
                // -1, so Save then returns false.
                IMessageCenter center = MessageCenter.Instance;
                string caption = "Device Not Ready";
                string message = "The destination drive is not ready.";
                var type = MessageBoxType.OK;
                var options = new List<string>();
                options.Add("Dismiss");
                center.ShowMessageBox(caption, message, type, options);
            }
            return availableSpace;
        }
        #endregion
    }
}
