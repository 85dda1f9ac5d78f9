/*
 * Declares save and recall for the display: target directory and name, file type with image, S2P
 * and text sub-types, screen capture setup and sort settings. It has calls to save, recall,
 * preview, try a recall and take a quick snapshot. Each Fire method is named for one of the
 * completed, failed or message events.
 */
using System;
using System.Drawing.Imaging;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.SaveRecall;
using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;

namespace ZENDARO.VnaGui.View
{
    public interface IFile
    {
        string DirectoryPath { get; set; }

        string FileName { get; set; }

        SSEnum.FileType FileType { get; set; }

        ImageFormat ImageType { get; set; }

        SSEnum.S2PType S2PType { get; set; }

        SSEnum.TextType TextType { get; set; }

        IScreenCapture ScreenCaptureSetup { get; set; }

        /// <summary>
        /// Validity is set through SetDataValidStatus and read through IsDataValid, and
        /// GetDataValidStatusEvent carries no data.
        /// </summary>
        bool IsDataValid();

        void SetDataValidStatus(bool isValid);

        void FireRecallCompletedEvent();

        void FireSaveCompletedEvent();

        void FireSaveFailedEvent();

        void FireRecallFailedEvent();

        void FireRecallMessageEvent(SaveRecallMessage message);

        GuiEnum.SortOrder SortOrder { get; set; }
        GuiEnum.SortType SortType { get; set; }

        void Save();

        void Recall();

        /// <summary>
        /// This overload takes the capture setup and file name directly, the same two values
        /// SaveImageEvent carries.
        /// </summary>
        void Save(IScreenCapture imageSetup, string fileName);

        /// <summary>
        /// Returns raw bytes rather than an image object, and PreviewEvent carries no data.
        /// </summary>
        byte[] Preview();

        /// <summary>
        /// TryRecall returns a bool, TryRecallReturn is a settable bool, and TryRecallEvent carries
        /// no data.
        /// </summary>
        bool TryRecall();

        event EventHandler RecallCompletedEvent;
        event EventHandler SaveCompletedEvent;
        event EventHandler SaveFailedEvent;
        event EventHandler RecallFailedEvent;
        event EventHandler<OneParamEventArg<SaveRecallMessage>> RecallMessageEvent;

        event EventHandler<OneParamEventArg<string>> QuickSnapShotEvent;

        void QuickSnapShot(string filename);

        event EventHandler PreviewEvent;
        event EventHandler SaveEvent;
        event EventHandler RecallEvent;
        event EventHandler<TwoParamEventArgs<IScreenCapture, string>> SaveImageEvent;
        event EventHandler TryRecallEvent;
        event EventHandler GetDataValidStatusEvent;
        bool TryRecallReturn { get; set; }
    }
}
