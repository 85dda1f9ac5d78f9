using System;
using System.Drawing.Imaging;
using System.IO;
using ZENDARO.Common.MessageCenters;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;

namespace ZENDARO.VIP.SaveRecall
{
    /// <summary>
    /// Do not set this class as Serialized object of SaveRecallManager
    /// </summary>
    internal class SaveRecallMeasurement : ISaveRecall
    {
        #region Public Properties

        public ISaveRecall ImageSaveRecall { get; set; }

        #endregion

        #region Constructor
        internal SaveRecallMeasurement()
        {
            _vipManager = VipManager.GetInstance();
            // Entry 3 of the shared extension table. Saved files always get this extension,
            // whatever extension the caller passed.
            _fileExtension = SSConstants.FileExtensionStrings[3];

            // Initialize Save Recall image for VIP
            ImageSaveRecall = new SaveRecallImage
            {
                ColorScheme = ImageColorSchemeEnum.Normal,
                ImageType = ImageFormat.Png,
                ImageNoteType = ImageNoteTypeEnum.None
            };
        }
        #endregion

        #region Private Fields
        private readonly String _fileExtension;
        private readonly IVipManager _vipManager;
        #endregion

        #region Private Properties

        internal Func<IVIPView> GetVIPView { get; set; }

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
            if (!GetVIPView().Measurement.ImageCaptured)
            {
                // With no captured image nothing is written. The error is logged and false is
                // returned, whereas a bad directory throws instead.
                MessageCenter.Instance.LogMessage(SourceEnum.VIP, MessageEnum.SaveFailedImageNotCaptured);
                return false;
            }

            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new ArgumentException("Saving VIP Image failed because " + path + " has an invalid path.");
            }

            // For example, "\Disk\a.txt" becomes "\Disk\a" plus the measurement extension, so the
            // wrong extension is replaced.
            var fileName = Path.GetDirectoryName(path) + @"\" + Path.GetFileNameWithoutExtension(path) + _fileExtension;
            // Only -1 is checked and is treated as the storage having been removed. Any other
            // value lets the save go ahead.
            var avalibleSpace = path.GetAvaliableSpace();
            if (avalibleSpace == -1)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.VIP, MessageEnum.DeviceNotReady);

                return false;
            }

            // Save VIP measurement 
            return _vipManager.SaveImage(fileName);
        }

        /// <summary>
        /// Load an image from the given file path. This function is used for file tree.
        /// </summary>
        /// <param name="path">full path of the Image file including folder path, file name and extension.</param> 
        public Boolean TryRecall(String path)
        {
            return _vipManager.TryLoadImage(path);
        }

        /// <summary>
        /// This function is used for multiple recall.
        /// </summary>
        public Object Recall(String path, out SaveRecallMessage message)
        {
            // A nonzero result means the load failed. The outcome is reported only through
            // message, because null is returned in both cases.
            if (_vipManager.LoadImage(path) != 0)
            {
                message = SaveRecallMessage.LoadVipImageFailed;
                return null;
            }

            // After a successful load the view shows the image as a result rather than live.
            GetVIPView().Measurement.MeasurementType = VIPEnum.MeasurementType.Loaded;
            message = SaveRecallMessage.None;
            return null;
        }

        public Object Preview(String path)
        {
            // The preview is delegated to the image helper set up in the constructor.
            return ImageSaveRecall.Preview(path);
        }
        #endregion
    }
}
