/*
 * Decides whether an auto-save of the active channel's view may go ahead, then calls the inherited
 * Save. The file name and start number are read from the active view's setup on every access, so
 * they follow whichever channel is active. HandleAutoSave checks that the target folder exists,
 * asks before overwriting an existing file, and for an uncaptured image either cancels or switches
 * the measurement to a capture.
 */
using System;
using ZENDARO.Builder;
using ZENDARO.VIP.View;
using ZENDARO.Configurable;
using ZENDARO.VIP.App;
using ZENDARO.Common.MessageCenters;
using System.IO;

namespace ZENDARO.Gui.VIP
{
    public class VIPApplicationAutoSave : ApplicationAutoSave
    {
        /// <summary>
        /// The same folder text with its trailing backslash removed, so a path that ends at the
        /// Internal folder without a separator still matches below.
        /// </summary>
        readonly string _internalDir = @"\User\Internal\".Remove(@"\User\Internal\".Length-1, 1);

        /// <summary>
        /// Fetched from the factory on each use rather than cached, so every step below works on
        /// whichever channel is active at that moment.
        /// </summary>
        internal IVIPView VIPView { get { return VIPFactory.GetInstance().GetActiveChannelView(); } }


        public override string Filename { get { return VIPView.Setup.GetNextFileName(); } }

        public override int StartNumber
        {
            get { return VIPView.Setup.AutoFileNameSetup.StartNumber; }
            set { VIPView.Setup.AutoFileNameSetup.StartNumber = value; }
        }

        internal override void HandleAutoSave()
        {
            bool saveOk = true;
            // Filename is appended straight after DirectoryPath with no separator added.
            string filePath = DirectoryPath + Filename;

            /// Check to determine if directory and file name are valid and that there is
            /// no conflict with existing files.
            if (!Directory.Exists(Path.GetDirectoryName(DirectoryPath)))
            {
                saveOk = false;

                MessageBoxHandler msgBox = DialogMngr.MsgBox;
                string text = DirectoryPath;

                if (DirectoryPath.Contains(@"\User\Internal\") || DirectoryPath.Contains(_internalDir))
                {
                    // Only the message text changes, and DirectoryPath stays as it is. Every
                    // "\User\" is replaced, so "D:\User\Internal\Data\" is shown as
                    // "D:\Internal\Data\".
                    text = DirectoryPath.Replace(@"\User\", @"\"); // Correct manually in case user accidentally added User folder
                }

                msgBox.Text = text + " does not exist.  Please update Auto Filename Settings.";
                msgBox.Title = "Directory Missing";
                msgBox.Buttons = new string[] { "Dismiss" };
                msgBox.AutoCloseDelay = 5;
                msgBox.DefaultButton = 0;
                msgBox.ShowDialog(DialogMngr.ControlParent);
            }
            else if (File.Exists(filePath))
            {
                MessageBoxHandler msgBox = DialogMngr.MsgBox;
                msgBox.Title = "Confirm File Overwrite";
                msgBox.Text = filePath + " exists. Do you wish to overwrite?";
                msgBox.Buttons = new string[] { "Yes", "No" };
                msgBox.AutoCloseDelay = 0;
                // Index 1 is "No", so accepting the default keeps the existing file.
                msgBox.DefaultButton = 1;
                msgBox.ShowDialog(DialogMngr.ControlParent);

                // Only "No" cancels the save; "Yes" or any other result lets it continue.
                if (msgBox.ClickedButtonIndex == 1)
                {
                    saveOk = false;
                }
            }


            /// Other checks and corrections 
            if (saveOk && !VIPView.Measurement.ImageCaptured)
            {
                // Any other video status leaves saveOk unchanged.
                switch (VIPView.VideoStatus)
                {
                    case VIPEnum.VideoStatus.NoVideo:
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.SaveFailedImageNotCaptured);
                        saveOk = false;
                        break;
                    case VIPEnum.VideoStatus.Live:
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.LiveToCapture);
                        // While video runs the save still goes ahead, now as a capture.
                        VIPView.Measurement.MeasurementType = VIPEnum.MeasurementType.Captured;
                        break;
                }
            }

            // Reached with saveOk still true only when the folder exists, any overwrite was
            // accepted and an image is captured or the view is live.
            if (saveOk)
            {
                Save();
            }
        }

    }
}
