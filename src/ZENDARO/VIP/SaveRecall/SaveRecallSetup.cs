/*
 * Saves and recalls VIP setup files through the VipManager singleton. Save checks three things in
 * order: an image is captured, the target directory exists, and the device reports space. It then
 * writes under the setup extension. Recall loads the file and, on success, marks the view's
 * measurement as Loaded. GetVIPView must be assigned before a successful Recall. TryRecall accepts
 * every path, and Preview is not supported.
 */
using System;
using System.IO;
using ZENDARO.Common.MessageCenters;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;

namespace ZENDARO.VIP.SaveRecall
{
    internal class SaveRecallSetup : ISaveRecall
    {
        #region Constructor
        public SaveRecallSetup()
        {
            _vipManager = VipManager.GetInstance();
            // Entry 15 of the shared extension table is forced onto every saved file name.
            _fileExtension = SSConstants.FileExtensionStrings[15];
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Recall invokes this after a successful load, so it must be set by then.
        /// </summary>
        internal Func<IVIPView> GetVIPView { get; set; }

        #endregion

        #region Private Fields

        private readonly String _fileExtension;
        private readonly IVipManager _vipManager;
        #endregion

        #region ISaveRecall implementation

        /// <summary>
        /// Saves a Measurement to the given path by the fileTree.
        /// </summary>
        /// <param name="path">File path including file name and extension. Extension will be adjusted if wrong.</param>
        /// <returns>The save result</returns>
        public Boolean Save(String path)
        {
            // Checking whether image is captured or not.
            if (!_vipManager.ImageCaptured)
            {
                // A missing capture is reported through the message center and returns false
                // rather than throwing.
                MessageCenter.Instance.LogMessage(SourceEnum.VIP, MessageEnum.SaveFailedImageNotCaptured);
                return false;
            }

            // A nonexistent directory is the one Save failure that throws instead of returning
            // false.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving file failed because " + path + " has an invalid path.");
            }

            // The given extension is replaced. For example, C:\data\run1.txt becomes C:\data\run1
            // followed by the setup extension.
            var fileName = Path.GetDirectoryName(path) + @"\" + Path.GetFileNameWithoutExtension(path) + _fileExtension;

            var avaliableSpace = path.GetAvaliableSpace();
            // GetAvaliableSpace returning -1 is treated as the device not being ready.
            if (avaliableSpace == -1)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.VIP, MessageEnum.DeviceNotReady);

                return false;
            }

            return _vipManager.SaveVipi(fileName);
        }

        public Boolean TryRecall(String path)
        {
            // No check on the path or file is made here.
            return true;
        }

        public Object Recall(String path, out SaveRecallMessage message)
        {
            // None (success) is the default and is replaced only when LoadVipi returns nonzero.
            message = SaveRecallMessage.None;

            // A zero result from LoadVipi means success. Any other value sets LoadVipSetupFailed
            // and leaves the measurement type unchanged.
            if (_vipManager.LoadVipi(path) == 0)
            {
                GetVIPView().Measurement.MeasurementType = VIPEnum.MeasurementType.Loaded;
            }
            else
            {
                message = SaveRecallMessage.LoadVipSetupFailed;
            }

            return null;
        }

        public Object Preview(String path)
        {
            // Setup files have no preview, so callers must not request one.
            throw new NotSupportedException();
        }

        #endregion
    }
}
