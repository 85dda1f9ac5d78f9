/*
 * Saves the active application's data to a file with the .s2p extension. Save checks the target
 * directory and drive, then finds the active application of the active channel in the current
 * view. It passes an open StreamWriter to the IAppS2PSaveRecall registered for that application's
 * type in AppSaveRecall, and that handler writes the content. The view is read through the
 * IViewController on every access, so it follows whichever view is current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.View;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.SysServices.SaveRecall
{
    public class SaveRecallS2P : ISaveRecall, IS2PFile, IAppS2PSaveRecallHandler
    {
        // -- members ------------------------------------
        private readonly IViewController _viewController;
        // -- constructors -------------------------------
        public SaveRecallS2P(IViewController viewController)
        {
            if (viewController == null)
            {
                throw new ArgumentNullException("viewController");
            }

            _viewController = viewController;
            // Starts empty, so Save returns false for every application type until a handler is
            // added here.
            AppSaveRecall = new Dictionary<CoreGuiEnum.ApplicationEnum, IAppS2PSaveRecall>();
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
                // Resolves the application being worked in: the active application of the active
                // channel in the current view.
                IChannelCollection channelCollection = ViewObject.ChannelCollection;
                IChannel ch = channelCollection.ActiveChannel;
                return ch.ApplicationCollection.ActiveApplication;
            }
        }

        internal IVnaView VnaView
        {
            get { return ApplicationView as IVnaView; }
        }

        #region IAppS2PSaveRecallHandler Members
        public Dictionary<CoreGuiEnum.ApplicationEnum, IAppS2PSaveRecall> AppSaveRecall
        {
            get;
            set;
        }
        #endregion

        #region ISaveRecall Members
        public bool Save(string path)
        {
            // A missing directory is reported by throwing, unlike the later checks that return
            // false. This check sits outside the try block, so the exception reaches the caller.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving file failed because " + path + " has an invalid path.");
            }

            bool success;

            // Any extension on the caller's path is replaced. For \Storage\trace.dat the file
            // written is \Storage\trace.s2p in the same directory.
            string fileName = Path.GetDirectoryName(path) +
                              "\\"
                              + Path.GetFileNameWithoutExtension(path)
                              + ".s2p";


            // Queried with the caller's path rather than fileName. Both share a directory, so they
            // resolve to the same drive. A result of -1 means the drive could not be read.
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
            // The handler is picked by the active application's type. If none is registered, no
            // file is created and false is returned.
            if (!AppSaveRecall.ContainsKey(app.ApplicationType))
                return false;

            try
            {
                // FileMode.Create overwrites an existing file of that name, and FileShare.None
                // keeps other openers out while writing. The using blocks close the writer and
                // stream even if the handler throws.
                using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    using (var sw = new StreamWriter(fs))
                    {
                        // The result is whatever the application handler reports. The current
                        // S2PType setting is passed through to it.
                        success = AppSaveRecall[app.ApplicationType].Save(fileName, sw, S2PType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from opening or writing is logged and turned into false. A file
                // already created by FileMode.Create stays on disk.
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
        #endregion

        #region IS2PFile Members

        public S2PType S2PType { get; set; }

        #endregion

        #region Private members
        private long GetAvaliableSpace(string fileName)
        {
            // Stays -1 when the drive name is empty or the query throws an IOException. Other
            // exception types are not caught here and propagate out of Save.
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
                // Tells the user the destination drive is not ready and offers a single Dismiss
                // option. The caller still receives -1.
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
