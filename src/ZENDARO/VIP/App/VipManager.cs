/*
 * Runs a camera inspection probe as a single shared manager: it drives a native capture library
 * through registered callbacks, turns its frames into bitmaps, and builds, analyses, saves and
 * renders inspection image files through VipImageWrapper objects. The public Live, Capture and
 * Analyze calls go to the current VipState object, and the states call back into LiveImp,
 * CaptureImp and AnalyzeImp and switch the current state through SwitchStateTo. A capture triggers
 * a still image, waits for the frame callback to signal an event, writes StillImage to a temporary
 * PNG and turns it into the active vipi file, which later analysis rewrites in place. Results go
 * into InspectionResult and the rendered still into StillImage, and changes are announced through
 * events. A device monitor reports camera attach and detach, which update ConnectionStatus and the
 * current state.
 */
namespace ZENDARO.VIP.App
{
    #region using

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Common;
    using Common.Events;
    using Common.Extensions;
    using Common.Utilities;
    using OpenNETCF.WindowsCE;
    using SysServices;
    using Wrappers;

    #endregion

    /// <summary>
    /// The same object serves as manager, setup and connection monitor, since Setup and
    /// ConnectionManager both return this.
    /// </summary>
    public class VipManager : IVipManager, IVipSetup, IVipMonitor
    {
        #region Fields

        /// <summary>
        /// Snapshot size used by SaveImage and as the first StillImageSize, so overlays render at
        /// 640x480 until Resize changes it.
        /// </summary>
        private const int PNGHeight = 480;
        private const int PNGWidth = 640;
        /// <summary>
        /// Milliseconds CaptureImp waits for the frame callback before it carries on without it.
        /// </summary>
        private const int WaitTime = 8000;
        /// <summary>
        /// Device class that OnDeviceNotification compares each notification against; notifications
        /// with any other class are ignored.
        /// </summary>
        private const DeviceClass IVPDClass = (DeviceClass)(-1);
        /// <summary>
        /// Frame geometry written by both OnMediaTypeSet and OnFrameProcessed; CreateBitmap reads
        /// width and height from here, not from its arguments.
        /// </summary>
        private int _height;

        private int _width;
        private int _stride;
        private int _mSize;

        /// <summary>
        /// Test profile image, disposed and reloaded by every LoadBaseProfile call;
        /// SetProfileAndAnalyze copies its profile and zone settings onto the image being built.
        /// </summary>
        private VipImageWrapper _profileImage;
        /// <summary>
        /// Image that results are read from and overlays are rendered from; it is replaced on each
        /// capture, PNG import or vipi load, and the old native image is released first.
        /// </summary>
        private VipImageWrapper _activeVipImage;
        /// <summary>
        /// Name and path of the active vipi; ExecAnalyze loads and overwrites this path, and it
        /// stays null until the first capture, import or load.
        /// </summary>
        private VipFile _activeVipFile;
        /// <summary>
        /// Both delegates are held in fields so they stay reachable for the garbage collector while
        /// the native library holds them as callbacks.
        /// </summary>
        private CameraCaptureNative.FrameProcessedDelegate _frameGrabbercallback;
        private CameraCaptureNative.MediaTypeSetDelegate _mediaTypecallback;

        /// <summary>
        /// Set by OnFrameProcessed and waited on by CaptureImp; as an auto-reset event, one Set
        /// releases one wait and the signal stays pending until a wait consumes it.
        /// </summary>
        private readonly AutoResetEvent _imageCaptured = new AutoResetEvent(false);
        private int _zoomLevel = 1;
        /// <summary>
        /// Shared instance, created on the first GetInstance call.
        /// </summary>
        private static IVipManager _instance;
        private bool _isRunning;
        /// <summary>
        /// Fixed location where each captured or imported image is saved as a vipi file, so every
        /// new capture overwrites the previous one.
        /// </summary>
        private readonly string _activeVipiPath;

        public event EventHandler ImageCapturedEvent;
        public event EventHandler StillImageCreatedEvent;
        public event EventHandler<OneParamEventArg<bool>> IsAnalyzedChangedEvent;
        public event EventHandler<OneParamEventArg<VIPEnum.FileState>> FileStateChangedEvent;
        public event EventHandler InspectionResultReadyEvent;
        public event EventHandler<OneParamEventArg<bool>> OverlayStatusChangeEvent;
        public event EventHandler<OneParamEventArg<int>> ZoomLevelChangedEvent;
        #endregion

        #region Constructor(s) and Destructor

        /// <summary>
        /// Private so the manager is only created through GetInstance; the defaults go through the
        /// Setup property setters, which also reset analysis and file state.
        /// </summary>
        private VipManager()
        {
            this._activeVipiPath = Constants.FactoryDirectory + "ActiveImage.vipi";
            this.Setup.ProbeModel = VIPEnum.ProbeModel.G0306A;
            this.Setup.TipType = VIPEnum.TipType.SC_APC_F;
            this.Setup.TestProfile = VIPEnum.TestProfile.SM_PC_GreaterThan45;
            this.StillImageSize = new Size(PNGWidth, PNGHeight);

            #region initial all states

            // Stays Disconnected until the device monitor reports the camera attached.
            this.ConnectionStatus = SSEnum.ConnectionStatus.Disconnected;

            // Each state receives this manager and SwitchStateTo, so a state can call the Imp
            // methods and move the manager to another state.
            this._states = new System.Collections.Generic.Dictionary<VipStateEnums, VipState>
                {
                    { VipStateEnums.NotReady, new VipNotReadyState(this, SwitchStateTo) },
                    { VipStateEnums.Live, new LiveState(this, SwitchStateTo) },
                    { VipStateEnums.CaptureAnalyze, new VipCaptureAnalyze(this, SwitchStateTo) },
                    { VipStateEnums.WaitForCaptureCompleted, new WaitForCaptureCompleted(this, SwitchStateTo) },
                    { VipStateEnums.WaitForAnalyzingCompleted,  new WaitForAnalyzeCompleted(this, SwitchStateTo)},
                    { VipStateEnums.WaitForSwithingToLiveCompleted,  new WaitForSwitchToLiveCompleted(this, SwitchStateTo)}
                };

            // The manager starts in Live rather than NotReady.
            this.SwitchStateTo(VipStateEnums.Live);

            #endregion

            #region Monitor VATO

            // Watches PDD class devices; OnDeviceNotification narrows the notifications down to
            // the camera.
            this._dsm = new DeviceStatusMonitor(DeviceClass.PDD, true);
            this._dsm.DeviceNotification += this.OnDeviceNotification;
            this._dsm.StartStatusMonitoring();
            #endregion
        }

        /// <summary>
        /// Runs only when the object is collected, and GetInstance keeps it referenced from a
        /// static field; it releases both native images, stops device monitoring and disposes both
        /// bitmaps.
        /// </summary>
        ~VipManager()
        {
            if (this._profileImage != null)
            {
                this._profileImage.DisposeImage();
            }

            if (this._activeVipImage != null)
            {
                this._activeVipImage.DisposeImage();
            }
            #region  Monitor VATO
            if (this._dsm != null)
            {
                this._dsm.StopStatusMonitoring();
            }
            #endregion
            if (this.CapturedImage != null)
            {
                this.CapturedImage.Dispose();
            }

            if (this.StillImage != null)
            {
                this.StillImage.Dispose();
            }
        }

        /// <summary>
        /// Every enum value used must be one of the six keys added in the constructor, otherwise
        /// the dictionary lookup throws KeyNotFoundException.
        /// </summary>
        private void SwitchStateTo(VipStateEnums keyState)
        {
            CurrentState = this._states[keyState];
            System.Diagnostics.Trace.WriteLine("--State-> " + keyState);
        }
        #endregion

        #region Implementation of IVipManager (and it's base interfaces)

        public static IVipManager GetInstance()
        {
            return _instance ?? (_instance = new VipManager());
        }

        /// <summary>
        /// Window handle handed to the native library; InitVIP does nothing while it is still zero,
        /// so set it first.
        /// </summary>
        public nint VideoHandle { get; set; }

        #region  VipSetup

        public IVipSetup Setup
        {
            get { return this; }
        }

        public IVipMonitor ConnectionManager
        {
            get { return this; }
        }

        public IVipFile ActiveVipFile
        {
            get { return _activeVipFile; }
        }

        /// <summary>
        /// A change re-renders the still only when an image is present, and the event fires only
        /// when the value actually changes.
        /// </summary>
        public bool DrawOverlay
        {
            get
            {
                return this._drawOverlay;
            }

            set
            {
                if (this._drawOverlay == value)
                {
                    return;
                }

                this._drawOverlay = value;

                if (this.ImageCaptured)
                {
                    this.UpdateOverlayImage();
                }

                this.OverlayStatusChangeEvent.Fire(this, this._drawOverlay);
            }
        }

        public bool AutoAnalyze { get; set; }

        /// <summary>
        /// The setter stores a new Bitmap copied from value and disposes the previous one, so the
        /// caller keeps ownership of value and may dispose it; CreateBitmap depends on this.
        /// </summary>
        public Bitmap CapturedImage
        {
            get
            {
                return this._capturedImage;
            }

            set
            {
                if (this._capturedImage != null)
                {
                    this._capturedImage.Dispose();
                    this._capturedImage = null;
                }

                this._capturedImage = new Bitmap(value);
            }
        }

        /// <summary>
        /// Same copy-and-dispose rule as CapturedImage; CreateOverlaysImage disposes its own bitmap
        /// right after assigning it here.
        /// </summary>
        public Bitmap StillImage
        {
            get
            {
                return this._stillImage;
            }

            set
            {
                if (this._stillImage != null)
                {
                    this._stillImage.Dispose();
                    this._stillImage = null;
                }

                this._stillImage = new Bitmap(value);
            }
        }

        public bool ImageCaptured { get; set; }

        public IInspectionResult InspectionResult { get; set; }

        /// <summary>
        /// Only a change to true re-renders the overlay image; a change to false raises the event
        /// without re-rendering.
        /// </summary>
        public bool IsAnalyzed
        {
            get
            {
                return this._isAnalyzed;
            }

            set
            {
                if (this._isAnalyzed == value)
                {
                    return;
                }

                this._isAnalyzed = value;

                if (this._isAnalyzed)
                {
                    this.UpdateOverlayImage();
                }

                this.IsAnalyzedChangedEvent.Fire(this, this._isAnalyzed);
            }
        }

        public string ActiveFileName { get; set; }

        /// <summary>
        /// Moving to NewImage clears ActiveFileName, and the event fires only on a real change.
        /// </summary>
        public VIPEnum.FileState FileState
        {
            get
            {
                return this._fileState;
            }

            set
            {
                if (value == this._fileState)
                {
                    return;
                }

                this._fileState = value;
                if (this._fileState == VIPEnum.FileState.NewImage)
                {
                    this.ActiveFileName = string.Empty;
                }

                this.FileStateChangedEvent.Fire(this, this._fileState);
            }
        }

        /// <summary>
        /// No range check; the event fires only on a change, and ResetZoomLevel puts it back to 1.
        /// </summary>
        public int ZoomLevel
        {
            get
            {
                return this._zoomLevel;
            }

            set
            {
                if (value == this._zoomLevel)
                {
                    return;
                }

                this._zoomLevel = value;

                this.ZoomLevelChangedEvent.Fire(this, this._zoomLevel);
            }
        }
        #endregion
        /// <summary>
        /// Returns quietly when the handle is zero or native Init fails, and callbacks are
        /// registered only after a successful Init.
        /// </summary>
        public void InitVIP()
        {
            if (this.VideoHandle == IntPtr.Zero)
            {
                return;
            }

            if (!CameraCaptureNative.Init(this.VideoHandle))
            {
                return;
            }
            System.Diagnostics.Trace.WriteLine("--InitVIP--");

            this.RegisterCallback();
        }

        /// <summary>
        /// IsAnalyzed is set to false here, so no overlay re-render happens, only the change event.
        /// </summary>
        public void ResetProbeStatus()
        {
            this.ImageCaptured = false;
            this.IsAnalyzed = false;
            this.FileState = VIPEnum.FileState.NewImage;
            this.ResetZoomLevel();
            System.Diagnostics.Trace.WriteLine("--ResetVIP--");
        }

        /// <summary>
        /// Native ShutDown is called even when Stop returns false because capture was not running.
        /// </summary>
        public void Disconnect()
        {
            this.Stop();
            CameraCaptureNative.ShutDown();
            System.Diagnostics.Trace.WriteLine("--OnDisconnect--");
        }

        /// <summary>
        /// The _isRunning flag makes repeated Start calls return false without touching the native
        /// library; callbacks are registered again before each start.
        /// </summary>
        public bool Start()
        {
            if (this._isRunning)
            {
                return false;
            }

            this._isRunning = true;
            System.Diagnostics.Trace.WriteLine("--StartVIP--");
            this.RegisterCallback();
            return CameraCaptureNative.Start();
        }

        /// <summary>
        /// Returns false without calling native Stop when capture is not running.
        /// </summary>
        public bool Stop()
        {
            if (!this._isRunning)
            {
                return false;
            }

            this._isRunning = false;
            System.Diagnostics.Trace.WriteLine("--StopVIP--");
            return CameraCaptureNative.Stop();
        }
        /// <summary>
        /// go back to live view mode
        /// </summary>
        public void Live()
        {
            // The current state decides whether and when LiveImp runs.
            CurrentState.Live();
        }

        /// <summary>
        /// Resumes native capture, clears the captured, analysed and file state, then always
        /// reports a successful switch back to the state machine.
        /// </summary>
        public void LiveImp()
        {
            this.Start();
            this.ImageCaptured = false;
            this.IsAnalyzed = false;
            this.FileState = VIPEnum.FileState.NewImage;
            this.ResetZoomLevel();

            CurrentState.LiveCompleted(true);
        }

        /// <summary>
        /// Each call builds new delegate instances and replaces the fields, so the last registered
        /// delegates are the ones kept alive.
        /// </summary>
        internal void RegisterCallback()
        {
            this._frameGrabbercallback = new CameraCaptureNative.FrameProcessedDelegate(this.OnFrameProcessed);
            CameraCaptureNative.RegisterCallback(this._frameGrabbercallback);

            this._mediaTypecallback = new CameraCaptureNative.MediaTypeSetDelegate(this.OnMediaTypeSet);
            CameraCaptureNative.RegisterMediaTypeCallback(this._mediaTypecallback);
        }
        /// <summary>
        /// Take a still image
        /// </summary>
        /// <returns></returns>
        public MS_CODE Capture()
        {
            // The current state decides whether CaptureImp runs and what code comes back.
            return CurrentState.Capture();
        }

        public MS_CODE CaptureImp()
        {
            System.Diagnostics.Trace.WriteLine("--CaptureVIP--");
            this.FileState = VIPEnum.FileState.NewImage;
            // The frame callback is registered again before the still is triggered, so
            // OnFrameProcessed handles the frame that answers it.
            this._frameGrabbercallback = new CameraCaptureNative.FrameProcessedDelegate(this.OnFrameProcessed);
            CameraCaptureNative.RegisterCallback(this._frameGrabbercallback);
            CameraCaptureNative.TriggerStillImage();
            // Carries on after either the signal or the 8000 ms timeout; the wait result is not
            // checked.
            this._imageCaptured.WaitOne(WaitTime, false);

            this.ImageCapturedEvent.Fire(this);

            // Builds the active vipi from StillImage, not from CapturedImage.
            MS_CODE fileCreationStatus = this.CreateActiveVipFile();

            this.ResetZoomLevel();
            // ImageCaptured is true only when the vipi was built, and that flag is what the state
            // machine receives.
            this.ImageCaptured = (fileCreationStatus == MS_CODE.MSVIP_SUCCESS);
            CurrentState.CaptureCompleted(this.ImageCaptured);
            return fileCreationStatus;
        }

        /// <summary>
        /// Analyze the captured img base on current still image
        /// </summary>
        /// <returns></returns>
        public MS_CODE Analyze()
        {
            // The success flag given to AnalyzeCompleted is derived from the status the state
            // returned.
            MS_CODE status = CurrentState.Analyze();
            CurrentState.AnalyzeCompleted(status == MS_CODE.MSVIP_SUCCESS);
            return status;
        }

        public MS_CODE AnalyzeImp()
        {
            System.Diagnostics.Trace.WriteLine("--AnalyzeVIP--");
            // Setting NewImage here also clears ActiveFileName.
            this.FileState = VIPEnum.FileState.NewImage;

            MS_CODE status = this.ExecAnalyze();

            // Set to true whatever status ExecAnalyze returned; the first change to true
            // re-renders the overlay image.
            this.IsAnalyzed = true;

            return status;
        }

        /// <summary>
        /// Refuses when no image is captured; FileSave returning 0 counts as success, and the file
        /// name and LoadAndSaveImage state are set whatever the save returned.
        /// </summary>
        public bool SaveVipi(string fileName)
        {
            if (!this.ImageCaptured)
            {
                return false;
            }

            bool saveStatus = this._activeVipImage.FileSave(fileName) == 0;

            this.ActiveFileName = Path.GetFileName(fileName);
            this.FileState = VIPEnum.FileState.LoadAndSaveImage;

            return saveStatus;
        }

        public int LoadVipi(string fileName)
        {
            // The state is told about the load before anything changes.
            CurrentState.LoadFiles();
            // The active file record points at fileName before the load is tried, so it is
            // replaced even when loading fails.
            this._activeVipFile = new VipFile(Path.GetFileName(fileName), fileName) { IsLoaded = true };
            // Returns 0 on success, -1 when results can't be read from an analysed file, or the
            // wrapper's own load error.
            int loadFileStatus = this.LoadSelectedFile(fileName);
            if (loadFileStatus == 0)
            {
                this.ActiveFileName = Path.GetFileName(fileName);
                this.FileState = VIPEnum.FileState.LoadImage;
                this.ResetZoomLevel();
                return 0;
            }
            return loadFileStatus;
        }

        /// <summary>
        /// Scales CapturedImage into a 640x480 24-bit PNG whatever the frame size; returns false
        /// only when no frame exists.
        /// </summary>
        public  bool SaveImage(string fileName)
        {
            if (null != this.CapturedImage)
            {
                using (Bitmap snapshotImage = new Bitmap(PNGWidth, PNGHeight, PixelFormat.Format24bppRgb))
                {
                    Graphics gfxImage = Graphics.FromImage(snapshotImage);
                    gfxImage.DrawImage(this.CapturedImage,
                        new Rectangle(0, 0, snapshotImage.Width, snapshotImage.Height),
                        new Rectangle(0, 0, this.CapturedImage.Width, this.CapturedImage.Height),
                        GraphicsUnit.Pixel);
                    using (FileStream file = File.Create(fileName))
                    {
                        snapshotImage.Save(file, ImageFormat.Png);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Imports into a throwaway wrapper, so nothing in the manager changes; only an import
        /// result of 0 counts as loadable.
        /// </summary>
        public bool TryLoadImage(string fileName)
        {
            bool success;
            using (VipImageWrapper testVipImage = new VipImageWrapper())
            {
                success = testVipImage.ImportFromPNG(fileName) == 0;
                testVipImage.Dispose();
            }

            return success;
        }

        /// <summary>
        /// Runs a PNG through the same pipeline as a capture, so the result also lands at the fixed
        /// active vipi path; every failure code collapses to -1.
        /// </summary>
        public int LoadImage(string fileName)
        {
            CurrentState.LoadFiles();
            MS_CODE creationStatus = this.CreateActiveVipImageWraper(fileName, this._activeVipiPath);

            if (creationStatus == MS_CODE.MSVIP_SUCCESS)
            {
                this.ActiveFileName = Path.GetFileName(fileName);
                this.FileState = VIPEnum.FileState.LoadImage;
                this.ResetZoomLevel();
                // Rendered with overlays off, whether or not the import was analysed.
                this.CreateOverlaysImage(false);
                return 0;
            }
            return -1;
        }
        #endregion

        #region private methods

        /// <summary>
        /// Replaces the active image with the file's contents and pulls the probe model and
        /// analysis state from it.
        /// </summary>
        private int LoadSelectedFile(string fileName)
        {
            if (this._activeVipImage != null)
            {
                this._activeVipImage.DisposeImage();
            }

            this._activeVipImage = new VipImageWrapper();
            int loadFileStatus = this._activeVipImage.FileLoad(fileName);
            if (loadFileStatus == 0)
            {
                var probeModel = this._activeVipImage.GetVipModuleID();
                // Goes through the ProbeModel setter, which on a change sets IsAnalyzed false and
                // FileState NewImage; IsAnalyzed below and LoadVipi afterwards then set the loaded
                // values again.
                this.Setup.ProbeModel = (VIPEnum.ProbeModel)probeModel;
                this._activeVipFile.IsAnalyzed = this._activeVipImage.IsAnalyzed();
                bool analyzed = this._activeVipImage.IsAnalyzed();
                if (analyzed)
                {
                    // An analysed file whose results can't be read fails the whole load with -1.
                    if (!this.UpdateInspectionResults())
                    {
                        return -1;
                    }
                }

                this.IsAnalyzed = analyzed;
            }

            return loadFileStatus;
        }

        /// <summary>
        /// Called by the native library for each processed frame; the geometry is stored before
        /// CreateBitmap reads it, and the event is set even when no bitmap was built.
        /// </summary>
        private void OnFrameProcessed(IntPtr pBuffer, int len, int height, int width, int stride)
        {
            this._height = height;
            this._width = width;
            this._stride = stride;

            this.CreateBitmap(pBuffer, len);

            this._imageCaptured.Set();
        }

        /// <summary>
        /// A zero pointer or length leaves CapturedImage unchanged.
        /// </summary>
        private void CreateBitmap(IntPtr pBuffer, int size)
        {
            if (pBuffer == IntPtr.Zero || size == 0)
            {
                return;
            }

            using (Bitmap bmp = new Bitmap(this._width, this._height, PixelFormat.Format24bppRgb))
            {
                var bitmapData = bmp.LockBits(new Rectangle(0, 0, this._width, this._height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

                int dstStride = bitmapData.Stride;
                int srcStride = bitmapData.Stride; // guess what, the buffer is lined up with the DIB now!

                {
                    long bmpData;
                    long pBuff;
                    IntPtr fromPtr, toPtr;

                    // We need to flip the image around to comply with DIB shennenigans.
                    bmpData = bitmapData.Scan0.ToInt64() + (dstStride * (this._height - 2));
                    // From here on fromPtr points into the bitmap and toPtr at the start of the
                    // camera buffer.
                    pBuff = pBuffer.ToInt64();

                    // The first pointer sits at bitmap row height-2 and the copy covers height-1
                    // rows; with height 480 and a stride of 1920 that is Scan0 + 917760, copying
                    // 479 rows.
                    fromPtr = new IntPtr(bmpData);
                    toPtr = new IntPtr(pBuff);

                    // Copy all but the very first line we are reading
                    // will grab the last line separateLy
                    CameraCaptureNative.CopyBitmap(fromPtr, toPtr, srcStride, dstStride, this._height - 1);
                    // The second call points at the last bitmap row, Scan0 + 1920 * 479 = 919680
                    // in the same example, and copies one row from the start of the buffer again.
                    bmpData = bitmapData.Scan0.ToInt64() + (dstStride * (this._height - 1));
                    pBuff = pBuffer.ToInt64();
                    fromPtr = new IntPtr(bmpData);
                    toPtr = new IntPtr(pBuff);

                    CameraCaptureNative.CopyBitmap(fromPtr, toPtr, srcStride, dstStride, 1);
                }

                // Unlocked before the assignment, because the CapturedImage setter copies the
                // bitmap.
                bmp.UnlockBits(bitmapData);

                this.CapturedImage = bmp;
                bmp.Dispose();
            }
        }

        /// <summary>
        /// Records the negotiated frame format; width and height here are overwritten again by each
        /// OnFrameProcessed call.
        /// </summary>
        private void OnMediaTypeSet(int height, int width, int size, int stride)
        {
            this._height = height;
            this._width = width;
            this._mSize = size;
            this._stride = stride;

        }

        /// <summary>
        /// Returns NODATA when there is no still to save; otherwise the still goes through a
        /// temporary PNG into the import pipeline.
        /// </summary>
        private MS_CODE CreateActiveVipFile()
        {
            // Fixed temporary path, overwritten on every capture.
            string capturedImageTmpPath = Constants.FactoryDirectory + "TempImage.png";
            if (this.StillImage == null)
            {
                return MS_CODE.MSVIP_NODATA;
            }

            // Saved through a file stream: GDI+ would take the Windows path as a file name.
            using (FileStream file = File.Create(capturedImageTmpPath))
            {
                this.StillImage.Save(file, ImageFormat.Png);
            }
            return this.CreateActiveVipImageWraper(capturedImageTmpPath, this._activeVipiPath);
        }
        /// <summary>
        /// The pipeline: load the base profile, stamp probe and tip onto it, import the PNG, apply
        /// profile and zones, optionally analyse, timestamp, save to the active path, then reload
        /// that file as the active image.
        /// </summary>
        private MS_CODE CreateActiveVipImageWraper(string imagePath, string activeVipiPath)
        {
            // The profile has to be loaded first, because SetParameter writes to it and
            // SetProfileAndAnalyze reads from it.
            if (!this.LoadBaseProfile())
            {
                return MS_CODE.MSVIP_FILE_OPEN;
            }

            this.SetParameter();

            using (VipImageWrapper tmpImage = new VipImageWrapper())
            {
                if (tmpImage.ImportFromPNG(imagePath) != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }

                // Analysis runs here only when AutoAnalyze is on; a failed analysis returns
                // COUNT_ZONES_FAIL before anything is saved.
                if (!this.SetProfileAndAnalyze(tmpImage, this.AutoAnalyze))
                {
                    return MS_CODE.MSVIP_COUNT_ZONES_FAIL;
                }

                // Without AutoAnalyze, the analysis and the zones just copied from the profile are
                // cleared again before saving.
                if (!this.AutoAnalyze)
                {
                    tmpImage.ClearAnalysis();
                    tmpImage.ClearZones();
                    tmpImage.InitProfile();
                }

                // The timestamp is local time with each field cast to uint.
                DateTime now = DateTime.Now;
                tmpImage.SetTimeYMDHMS(
                    (uint)now.Year, 
                    (uint)now.Month,
                    (uint)now.Day,
                    (uint)now.Hour,
                    (uint)now.Minute,
                    (uint)now.Second);

                if (tmpImage.FileSave(activeVipiPath) != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }

                tmpImage.Dispose();
            }

            // The active file record changes only after the save succeeded.
            this._activeVipFile = new VipFile(Path.GetFileName(activeVipiPath), activeVipiPath);
            
            if (this._activeVipImage != null)
            {
                this._activeVipImage.DisposeImage();
            }

            this._activeVipImage = new VipImageWrapper();
            if (0 != this._activeVipImage.FileLoad(this._activeVipFile.Path))
            {
                return MS_CODE.MSVIP_FILE_OPEN;
            }

            // The IsAnalyzed flag comes from the saved file; the result of UpdateInspectionResults
            // is not checked on this path.
            if (this._activeVipImage.IsAnalyzed())
            {
                this.UpdateInspectionResults();
                this.IsAnalyzed = true;
            }
            else
            {
                this.IsAnalyzed = false;
            }

            return MS_CODE.MSVIP_SUCCESS;
        }

        /// <summary>
        /// Stamps the current probe model and tip type onto the profile image as their enum values
        /// cast to uint; SetProfileAndAnalyze then copies the module ids from the profile onto the
        /// target image.
        /// </summary>
        private void SetParameter()
        {
            this._profileImage.SetVipModuleID((uint)this.Setup.ProbeModel);
            this._profileImage.SetVipModuleTipID((uint)this.Setup.TipType);
        }

        private MS_CODE ExecAnalyze()
        {
            if (this._activeVipFile == null)
            {
                // Without an active file there is nothing to analyse, which is reported as
                // NOT_IMPLEMENTED.
                return MS_CODE.MSVIP_ERROR_NOT_IMPLEMENTED;
            }

            if (!this.LoadBaseProfile())
            {
                return MS_CODE.MSVIP_FILE_OPEN;
            }

            this.SetParameter();

            // Load the VIP image with the correct profile
            using (VipImageWrapper tmpImage = new VipImageWrapper())
            {
                if (tmpImage.FileLoad(this._activeVipFile.Path) != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }

                uint checkVipModuleId = tmpImage.GetVipModuleID();
                // Only module ids 4 and 5 pass; any other id returns before the file is changed.
                if (checkVipModuleId != 4u && checkVipModuleId != 5u)
                {
                    // Analysis not supported in this module.
                    return MS_CODE.MSVIP_UNKNTOWN_MODULE;
                }

                // Analysis is forced here, independent of AutoAnalyze.
                if (!this.SetProfileAndAnalyze(tmpImage, true))
                {
                    return MS_CODE.MSVIP_COUNT_ZONES_FAIL;
                }

                // The analysed image overwrites the active vipi, so later loads of that path carry
                // results.
                if (tmpImage.FileSave(this._activeVipFile.Path) != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }

                // Analysis can only be run once on a vipi, so deliver a version with results to screen
                if (tmpImage.FileSave(".\\vip_dummy.vipi") != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }

                // Loaded into the existing active image object rather than a new one.
                if (this._activeVipImage.FileLoad(".\\vip_dummy.vipi") != 0)
                {
                    return MS_CODE.MSVIP_FILE_OPEN;
                }
            }

            // Update inspection results
            if (!this.UpdateInspectionResults())
            {
                return MS_CODE.MSVIP_FILE_OPEN;
            }

            return MS_CODE.MSVIP_SUCCESS;
        }

        /// <summary>
        /// Disposes any previous profile and loads the one mapped to the current TestProfile from a
        /// path under the executable directory; the wrapper's result 0 means loaded.
        /// </summary>
        private bool LoadBaseProfile()
        {
            bool baseProfileLoaded = false;
            if (this._profileImage != null)
            {
                this._profileImage.DisposeImage();
            }

            this._profileImage = new VipImageWrapper();
            string path = VIPConstants.TestProfilePath[this.Setup.TestProfile];
            if (this._profileImage.FileLoadProfile(Constants.ExecutableDirectory + path) == 0)
            {
                baseProfileLoaded = true;
            }

            return baseProfileLoaded;
        }

        /// <summary>
        /// Resets the target image, then gives it the profile's name, diameters, module ids and
        /// every zone with its rules; returns false only when a requested analysis fails.
        /// </summary>
        private bool SetProfileAndAnalyze(VipImageWrapper tmpImage, bool execAnalyze)
        {
            bool analysisRun = true;
            tmpImage.ClearAnalysis();
            tmpImage.ClearZones();
            tmpImage.InitProfile();

            // Set the tip type
            double tipDensity = VIPConstants.TipDensity[this.Setup.TipType];

            // Check the width of the captured image and adjust the corelation of pixels of diameter accordingly.
            // Special case since snapshot images are 640x480
            // Multiply the tip type by 640.0 / image.GetImageWidth();
            tmpImage.SetPixelDensity(tipDensity * (640d / tmpImage.GetImageWidth()));

            // Set Profile Information
            string profileName = this._profileImage.GetProfileName();
            tmpImage.SetProfileName(profileName);

            double coreUM = this._profileImage.GetCoreDiameterUM();
            tmpImage.SetCoreDiameterUM(coreUM);

            double cladUM = this._profileImage.GetCladDiameterUM();
            tmpImage.SetCladDiameterUM(cladUM);

            // This id is the probe model SetParameter just wrote onto the profile.
            uint vipModuleID = this._profileImage.GetVipModuleID();
            tmpImage.SetVipModuleID(vipModuleID);

            tmpImage.SetVipModuleTipID(this._profileImage.GetVipModuleTipID());

            // Set Profile Zone data
            int numZones = this._profileImage.GetZoneCount();
            // Each AddZone adds the slot that zoneIndex then addresses, so zones keep the
            // profile's order and count.
            for (ushort zoneIndex = 0; zoneIndex < numZones; zoneIndex++)
            {
                tmpImage.AddZone();

                tmpImage.SetZoneName(zoneIndex, this._profileImage.GetZoneName(zoneIndex));
                tmpImage.SetZoneInnerDiameter(zoneIndex, this._profileImage.GetZoneInnerDiameter(zoneIndex));
                tmpImage.SetZoneOuterDiameter(zoneIndex, this._profileImage.GetZoneOuterDiameter(zoneIndex));

                // Check for particles and pits rules
                tmpImage.SetZoneFailAnyParticleAreaGreaterThanEnabled(
                    zoneIndex, this._profileImage.GetZoneFailAnyParticleAreaGreaterThanEnabled(zoneIndex));
                tmpImage.SetZoneFailAnyParticleAreaGreaterThanValue(
                    zoneIndex, this._profileImage.GetZoneFailAnyParticleAreaGreaterThanValue(zoneIndex));
                tmpImage.SetZoneIgnoreAnyParticleAreaLessThanEnabled(
                    zoneIndex, this._profileImage.GetZoneIgnoreAnyParticleAreaLessThanEnabled(zoneIndex));
                tmpImage.SetZoneIgnoreAnyParticleAreaLessThanValue(
                    zoneIndex, this._profileImage.GetZoneIgnoreAnyParticleAreaLessThanValue(zoneIndex));
                tmpImage.SetZoneFailParticleCountGreaterThanEnabled(
                    zoneIndex, this._profileImage.GetZoneFailParticleCountGreaterThanEnabled(zoneIndex));
                tmpImage.SetZoneFailParticleCountGreaterThanValue(
                    zoneIndex, this._profileImage.GetZoneFailParticleCountGreaterThanValue(zoneIndex));

                // Check for scratch rules
                tmpImage.SetZoneFailAnyScratchWidthGreaterThanEnabled(
                    zoneIndex, this._profileImage.GetZoneFailAnyScratchWidthGreaterThanEnabled(zoneIndex));
                tmpImage.SetZoneFailAnyScratchWidthGreaterThanValue(
                    zoneIndex, this._profileImage.GetZoneFailAnyScratchWidthGreaterThanValue(zoneIndex));
                tmpImage.SetZoneIgnoreAnyScratchWidthLessThanEnabled(
                    zoneIndex, this._profileImage.GetZoneIgnoreAnyScratchWidthLessThanEnabled(zoneIndex));
                tmpImage.SetZoneIgnoreAnyScratchWidthLessThanValue(
                    zoneIndex, this._profileImage.GetZoneIgnoreAnyScratchWidthLessThanValue(zoneIndex));
                tmpImage.SetZoneFailScratchCountGreaterThanEnabled(
                    zoneIndex, this._profileImage.GetZoneFailScratchCountGreaterThanEnabled(zoneIndex));
                tmpImage.SetZoneFailScratchCountGreaterThanValue(
                    zoneIndex, this._profileImage.GetZoneFailScratchCountGreaterThanValue(zoneIndex));
            }

            // Only run an analysis for the Analyze pathway, no need for it on a capture since
            // analysis is run when the file is loaded on the viewer.
            if (execAnalyze && tmpImage.RunAnalysis() != 0)
            {
                analysisRun = false;
            }

            // Also true when no analysis was requested.
            return analysisRun;
        }

        /// <summary>
        /// Rebuilds InspectionResult from the active image and raises the ready event; returns
        /// false only when there is no active image.
        /// </summary>
        private bool UpdateInspectionResults()
        {
            if (this._activeVipImage == null)
            {
                return false;
            }

            ushort zoneCount = this._activeVipImage.GetZoneCount();
            this.InspectionResult = new InspectionResult
                {
                    OverallResult = this._activeVipImage.GetGlobalPassFail() == 0u ? VIPEnum.PassFail.Pass : VIPEnum.PassFail.Fail,
                    ZoneResults = new System.Collections.Generic.List<IZoneResult>(zoneCount)
                };
            
            for (uint i = 0u; i < zoneCount; i++)
            {
                var zoneResult = this.CreateZoneResult(this._activeVipImage, (ushort)i);
                this.InspectionResult.ZoneResults.Add(zoneResult);
            }

            this.InspectionResultReadyEvent.Fire(this);

            return true;
        }

        /// <summary>
        /// Decodes the zone pass/fail bits: any set bit fails the zone, bit 1 drives Defects and
        /// bit 2 Scraches. For example 2 gives Result Fail, Defects Pass and Scraches Fail, while 3
        /// fails all three.
        /// </summary>
        private IZoneResult CreateZoneResult(VipImageWrapper vipImage, ushort index)
        {
            return new ZoneResult
                {
                    ZoneName = vipImage.GetZoneName(index),
                    DiameterInUM = vipImage.GetZoneOuterDiameter(index),
                    Result = vipImage.GetZonePassFail(index) > 0u ? VIPEnum.PassFail.Fail : VIPEnum.PassFail.Pass,
                    Defects = (vipImage.GetZonePassFail(index) & 1u) > 0u ? VIPEnum.PassFail.Fail : VIPEnum.PassFail.Pass,
                    DefectCount = (int)vipImage.GetZoneDefectCount(index),
                    DefectAreaInSQUM = vipImage.GetZoneDefectArea(index),
                    Scraches = (vipImage.GetZonePassFail(index) & 2u) > 0u ? VIPEnum.PassFail.Fail : VIPEnum.PassFail.Pass,
                    ScrachesCount = (int)vipImage.GetZoneScratchCount(index)
                };
        }

        /// <summary>
        /// Overlays show only when the image is analysed and DrawOverlay is on.
        /// </summary>
        public void UpdateOverlayImage()
        {
            this.CreateOverlaysImage(this.IsAnalyzed && this._drawOverlay);
        }

        /// <summary>
        /// Sets every overlay on or off, renders the active image scaled into an RGB buffer of
        /// StillImageSize, and copies that into a new StillImage; it returns false without
        /// rendering when there is no active image.
        /// </summary>
        private bool CreateOverlaysImage(bool overlayOn)
        {
            if (this._activeVipImage == null)
            {
                return false;
            }

            // Rendering always resets zoom to 1, so a resize or overlay toggle drops any zoom.
            this.ResetZoomLevel();
            var activeVipImage = this._activeVipImage;
            activeVipImage.ShowCoreOverlay(overlayOn);
            activeVipImage.ShowCladOverlay(overlayOn);
            activeVipImage.ShowDefectOverlay(overlayOn);
            activeVipImage.ShowScratchOverlay(overlayOn);
            int numZones = activeVipImage.GetZoneCount();
            for (int i = 0; i < numZones; i++)
            {
                activeVipImage.ShowZoneOverlay(i, overlayOn);
            }

            activeVipImage.RefreshOverlay();
            int imageWidth = (int)activeVipImage.GetImageWidth();
            int imageHeight = (int)activeVipImage.GetImageHeight();
            activeVipImage.GetPixelDensity();

            // Three bytes per pixel, so 640x480 needs 921600 bytes.
            byte[] imageRGB = new byte[this.StillImageSize.Width * this.StillImageSize.Height * 3];
            activeVipImage.RenderToSurface(imageRGB, this.StillImageSize.Width, this.StillImageSize.Height, 0, 0, imageWidth, imageHeight);

            using (Bitmap outputImage = new Bitmap(this.StillImageSize.Width, this.StillImageSize.Height, PixelFormat.Format24bppRgb))
            {
                var bitmapData = outputImage.LockBits(
                    new Rectangle(0, 0, this.StillImageSize.Width, this.StillImageSize.Height),
                    ImageLockMode.ReadWrite,
                    PixelFormat.Format24bppRgb);
                IntPtr scan0 = bitmapData.Scan0;
                // Copied as one block; at a width of 640 a 24-bit row is 1920 bytes, a multiple of
                // four, so the buffer rows line up with the bitmap rows.
                Marshal.Copy(
                    imageRGB,
                    0,
                    scan0,
                    this.StillImageSize.Height * this.StillImageSize.Width * 3);
                outputImage.UnlockBits(bitmapData);

                this.StillImage = outputImage;
                outputImage.Dispose();

                // Marks the still as present, so a later Resize re-renders the still instead of
                // moving the live window.
                this.ImageCaptured = true;
                this.StillImageCreatedEvent.Fire(this);

            }

            return true;
        }

        private void ResetZoomLevel()
        {
            this.ZoomLevel = 1;
        }

        /// <summary>
        /// Nothing happens when the size is unchanged; otherwise the new size is stored first,
        /// because the still re-render reads StillImageSize.
        /// </summary>
        public void Resize(int width, int height)
        {
            if (this.StillImageSize.Width == width && this.StillImageSize.Height == height)
            {
                return;
            }

            this.StillImageSize = new Size(width, height);

            if (this.ImageCaptured)
            {
                this.StillImageResize(width, height);
            }
            else
            {
                this.LiveResize(width, height);
            }
        }

        /// <summary>
        /// Places the native video window at the origin with the new size.
        /// </summary>
        private void LiveResize(int width, int height)
        {
            System.Diagnostics.Trace.WriteLine("--ResizeLive-- w=" + width + "; h=" + height);
            CameraCaptureNative.SetWindowPosition(0, 0, width, height);
        }
        internal Size StillImageSize { get; set; }

        /// <summary>
        /// Changed only through SwitchStateTo.
        /// </summary>
        public VipState CurrentState { get; private set; }

        /// <summary>
        /// Re-renders at the size Resize has just stored.
        /// </summary>
        private void StillImageResize(int width, int height)
        {
            System.Diagnostics.Trace.WriteLine("--ResizeStillImage-- w=" + width + "; h=" + height);
            this.UpdateOverlayImage();
        }

        /// <summary>
        /// Checks the logo, the list and the output path in turn, puts the active file first when
        /// includeCurrentResult is set, and passes paths and file names to the PDF wrapper; it
        /// returns SUCCESS once the wrapper call returns.
        /// </summary>
        public MS_CODE GeneratePdfReport(bool propIncludeAnalysisResults, bool propIncludeAnalysisDetails, bool includeCurrentResult, ICustomerInfo customerInfo, bool includeLogo, string logoPath, string pdfFilPathSpec, System.Collections.Generic.List<string> vipFilePaths)
        {
            if (includeLogo)
            {
                if (logoPath == null)
                {
                    return MS_CODE.MSPDF_LOGO_NO_PATH;
                }

                if (!File.Exists(logoPath))
                {
                    return MS_CODE.MSPDF_LOGO_DOES_NOT_EXIST;
                }
            }

            if (vipFilePaths == null)
            {
                return MS_CODE.MSPDF_PATH_ERROR;
            }

            if (pdfFilPathSpec == null)
            {
                return MS_CODE.MSPDF_PATH_ERROR;
            }

            if (pdfFilPathSpec == string.Empty)
            {
                return MS_CODE.MSPDF_PATH_ERROR;
            }

            System.Collections.Generic.List<string> fullVipFilePaths = new System.Collections.Generic.List<string>();
            // Needs an active file; _activeVipFile is dereferenced here without a check.
            if (includeCurrentResult)
            {
                fullVipFilePaths.Add(this._activeVipFile.Path);
            }

            if (vipFilePaths.Count > 0)
            {
                // The 100-file limit applies to the caller's list alone, so with the current
                // result the total can reach 101.
                if (vipFilePaths.Count > 100)
                {
                    return MS_CODE.MSPDF_TOO_MANY_FILES;
                }

                fullVipFilePaths.AddRange(vipFilePaths);
            }
            else if (!includeCurrentResult)
            {
                // An empty list without the current result is reported with the same
                // TOO_MANY_FILES code.
                return MS_CODE.MSPDF_TOO_MANY_FILES;
            }

            // The paths stay in vipFiles and the file names go into vipFileNames, in the same
            // order and with the same length.
            string[] vipFiles = fullVipFilePaths.ToArray();
            fullVipFilePaths.Clear();
            fullVipFilePaths.AddRange(vipFiles.Select(s => Path.GetFileName(s)));

            string[] vipFileNames = fullVipFilePaths.ToArray();

            PDFWrapper pdfWrapper = new PDFWrapper();
            // customerInfo must be non-null, since its fields are read here.
            pdfWrapper.GenerateWholeReport(
                propIncludeAnalysisResults,
                propIncludeAnalysisDetails,
                customerInfo.Customer,
                customerInfo.Location,
                customerInfo.Operator,
                customerInfo.Notes,
                includeLogo,
                logoPath,
                pdfFilPathSpec,
                vipFiles,
                vipFileNames);

            return MS_CODE.MSVIP_SUCCESS;
        }

        /// <summary>
        /// A real change invalidates the analysis and returns to NewImage, which also clears
        /// ActiveFileName, before the event fires.
        /// </summary>
        public VIPEnum.ProbeModel ProbeModel
        {
            get
            {
                return this._probeModel;
            }

            set
            {
                if (value == this._probeModel)
                {
                    return;
                }

                this._probeModel = value;
                this.IsAnalyzed = false;
                this.FileState = VIPEnum.FileState.NewImage;

                this.ProbeModelChangedEvent.Fire(this);
            }
        }
        /// <summary>
        /// Same invalidation as ProbeModel when the tip type changes.
        /// </summary>
        public VIPEnum.TipType TipType
        {
            get
            {
                return this._tipType;
            }

            set
            {
                if (value == this._tipType)
                {
                    return;
                }

                this._tipType = value;
                this.IsAnalyzed = false;
                this.FileState = VIPEnum.FileState.NewImage;

                this.TipTypeChangedEvent.Fire(this);
            }
        }

        /// <summary>
        /// Same invalidation when the test profile changes; the next LoadBaseProfile picks up the
        /// new profile path.
        /// </summary>
        public VIPEnum.TestProfile TestProfile
        {
            get
            {
                return this._testProfile;
            }

            set
            {
                if (value == this._testProfile)
                {
                    return;
                }

                this._testProfile = value;
                this.IsAnalyzed = false;
                this.FileState = VIPEnum.FileState.NewImage;

                this.TestProfileChangedEvent.Fire(this);
            }
        }

        public event EventHandler TipTypeChangedEvent;
        public event EventHandler TestProfileChangedEvent;
        public event EventHandler ProbeModelChangedEvent;

        private Bitmap _capturedImage;
        private Bitmap _stillImage;

        private bool _drawOverlay;
        private bool _isAnalyzed;

        private VIPEnum.FileState _fileState;
        /// <summary>
        /// Filled once in the constructor and keyed by state enum; SwitchStateTo picks from it.
        /// </summary>
        private System.Collections.Generic.Dictionary<VipStateEnums, VipState> _states;
        private VIPEnum.ProbeModel _probeModel;
        private VIPEnum.TipType _tipType;
        private VIPEnum.TestProfile _testProfile;

        private readonly DeviceStatusMonitor _dsm;

        #region monitoring VATO
        /// <summary>
        /// Acts only on camera interface notifications of the expected class. Attach sets
        /// Connected, tells the state and raises the event; detach first stops and shuts down
        /// native capture, then updates status, state and event in the same order.
        /// </summary>
        private void OnDeviceNotification(object sender, DeviceNotificationArgs e)
        {
            if (e.DeviceClass != IVPDClass || e.DeviceInterfaceGUID != CLSID_.Camera)
            {
                return;
            }

            if (e.DeviceAttached)
            {
                this.ConnectionStatus = SSEnum.ConnectionStatus.Connected;

                this.CurrentState.Connected();

                this.VIPConnectedEvent.Fire(this);
            }
            else
            {
                this.Disconnect();

                this.ConnectionStatus = SSEnum.ConnectionStatus.Disconnected;

                this.CurrentState.Disconnected();

                this.VIPDisconnectedEvent.Fire(this);   
            }
        }

        /// <summary>
        /// Set only by the constructor and OnDeviceNotification.
        /// </summary>
        public SSEnum.ConnectionStatus ConnectionStatus { get; private set; }

        public event EventHandler VIPConnectedEvent;
        public event EventHandler VIPDisconnectedEvent;
        #endregion

        #endregion
    }
}
