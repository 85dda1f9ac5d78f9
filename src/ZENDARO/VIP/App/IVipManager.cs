using ZENDARO.Common.Events;
using ZENDARO.SysServices;
using ZENDARO.VIP.App;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZENDARO.VIP.App
{
    #region VipManager

    /// <summary>
    /// Front end for the fiber inspection probe: live video, capture, analysis, files and PDF
    /// reports.
    /// </summary>
    public interface IVipManager
    {
        /// <summary>
        /// Window handle that receives the live video.
        /// </summary>
        IntPtr VideoHandle { get; set; }
        bool DrawOverlay { get; set; }
        bool AutoAnalyze { get; set; }

        /// <summary>
        /// CapturedImage is read-only; StillImage may be replaced by the caller.
        /// </summary>
        Bitmap CapturedImage { get; }
        Bitmap StillImage { get; set; }
        bool ImageCaptured { get; set; }

        IInspectionResult InspectionResult { get; }

        bool IsAnalyzed { get; set; }
        /// <summary>
        /// ZoomLevelChangedEvent reports each change of this value.
        /// </summary>
        int ZoomLevel { get; set; }

        event EventHandler ImageCapturedEvent;
        event EventHandler StillImageCreatedEvent;
        event EventHandler<OneParamEventArg<bool>> IsAnalyzedChangedEvent;
        event EventHandler<OneParamEventArg<VIPEnum.FileState>> FileStateChangedEvent;
        event EventHandler InspectionResultReadyEvent;
        event EventHandler<OneParamEventArg<bool>> OverlayStatusChangeEvent;
        event EventHandler<OneParamEventArg<int>> ZoomLevelChangedEvent;

        /// <summary>
        /// Switches back to live video.
        /// </summary>
        void Live();

        /// <summary>
        /// Handles the Snap Shot function where an image is captured and set as the still image. The overlay is drawn if it is displayable.
        /// </summary>
        MS_CODE Capture();

        /// <summary>
        /// Analyze the <paramref name="CapturedImage" />. Will auto overlay image if there are results to be displayed
        /// </summary>
        MS_CODE Analyze();

        /// <summary>
        /// Saves and restores inspection results to/from a VIPI file. Returns true if the data was successful.
        /// </summary>
        /// <param name="fileName">File Name</param>
        /// <returns>True if the inspection results successfully saved, otherwise False.</returns>
        bool SaveVipi(string fileName);

        /// <summary>
        /// Loads a VIPI file and returns true upon success
        /// </summary>
        /// <param name="fileName">The VIPI file name.</param>
        /// <returns>True if the VIPI file was sucessfully loaded, false otherwise.</returns>
        int LoadVipi(string fileName);

        /// <summary>
        /// Initializes the VIP
        /// </summary>
        void InitVIP();

        /// <summary>
        /// Connects to the VIP and starts the display
        /// </summary>
        bool Start();


        /// <summary>
        /// Stops the VIP
        /// </summary>
        bool Stop();

        /// <summary>
        /// Resizes the video area to the given pixel size.
        /// </summary>
        void Resize(int width, int height);

        void ResetProbeStatus();
        void UpdateOverlayImage();
        void Disconnect();

        IVipSetup Setup { get; }
        IVipMonitor ConnectionManager { get; }

        bool SaveImage(string fileName);
        int LoadImage(string fileName);
        /// <summary>
        /// Unlike LoadImage, reports success only as a boolean.
        /// </summary>
        bool TryLoadImage(string fileName);
        string ActiveFileName { get; }

        VIPEnum.FileState FileState { get; }
        IVipFile ActiveVipFile { get; }

        /// <summary>
        /// Writes one PDF from the given VIP files; the bool arguments choose which sections
        /// appear, and logoPath is used only with includeLogo.
        /// </summary>
        MS_CODE GeneratePdfReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, bool includeCurrentResult, ICustomerInfo customerInfo, bool includeLogo, string logoPath, string pdfFilPathSpec, List<string> vipFilePaths);

    }

    #endregion
}
