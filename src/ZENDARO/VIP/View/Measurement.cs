/*
 * Measurement holds the measurement view's own display settings: the current and last measurement
 * type, overlay and auto result table status, and two inspection-result display flags. It forwards
 * image, file, zoom and inspection-result members to the IVipManager given at construction. Events
 * carry changes to subscribers, and Analyze raises AnalyzeEvent. The public Fire methods let code
 * holding this object raise the image, capture, live, analysis, file state, zoom and result table
 * events. Only DisplayOverallInspectionResult raises an event by itself, and only when its value
 * changes.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VIP.App;
using static ZENDARO.VIP.App.VIPEnum;
using System.Drawing;

namespace ZENDARO.VIP.View {
    [NotifyPropertyChanged]
    internal class Measurement : IMeasurementPresenter, IMeasurement {
        private MeasurementType _measurementType;
        private bool _displayOverallInspectionResult;
        private IVipManager _vipManager;
        private MeasurementType _lastMeasurementType;
        private CoreGuiEnum.OnOffStatus _overlayStatus;
        private CoreGuiEnum.OnOffStatus _autoResultTable;

        /// <summary>
        /// Every forwarding member reads this manager, so a null manager makes those members throw
        /// NullReferenceException when used.
        /// </summary>
        internal Measurement(IVipManager vipManager) {
            VipManager = vipManager;
        }

        internal IVipManager VipManager {
            get {
                return this._vipManager;
            }
            // The private setter keeps the manager fixed after construction.
            private set { this._vipManager = value; }
        }

        public MeasurementType MeasurementType {
            get {
                return this._measurementType;
            }
            set { this._measurementType = value; }
        }

        /// <summary>
        /// MeasurementType's setter never updates this value, so callers must keep it current
        /// themselves.
        /// </summary>
        public MeasurementType LastMeasurementType {
            get {
                return this._lastMeasurementType;
            }
            set { this._lastMeasurementType = value; }
        }

        /// <summary>
        /// Returns whatever bitmap the manager currently holds; no copy is made here.
        /// </summary>
        public Bitmap CapturedImage {
            get {
                return VipManager.CapturedImage;
            }
        }

        /// <summary>
        /// The setter writes straight into the manager, so other users of the same manager see the
        /// new still image.
        /// </summary>
        public Bitmap StillImage {
            get {
                return VipManager.StillImage;
            }
            set { VipManager.StillImage = value; }
        }

        public bool ImageCaptured {
            get {
                return VipManager.ImageCaptured;
            }
        }

        public CoreGuiEnum.OnOffStatus OverlayStatus {
            get {
                return this._overlayStatus;
            }
            set { this._overlayStatus = value; }
        }

        /// <summary>
        /// Setting this does not raise AutoResultTableChangedEvent; that event fires only through
        /// FireAutoResultTableChangedEvent.
        /// </summary>
        public CoreGuiEnum.OnOffStatus AutoResultTable {
            get {
                return this._autoResultTable;
            }
            set { this._autoResultTable = value; }
        }

        public string ActiveFileName {
            get {
                return VipManager.ActiveFileName;
            }
        }

        public FileState FileState {
            get {
                return VipManager.FileState;
            }
        }

        /// <summary>
        /// There is no range check here, and setting this does not raise ZoomLevelChangedEvent.
        /// </summary>
        public int ZoomLevel {
            get {
                return VipManager.ZoomLevel;
            }
            set { VipManager.ZoomLevel = value; }
        }

        /// <summary>
        /// This class does no analysis itself. It signals subscribers, and completion is reported
        /// only when other code calls FireAnalyzeCompletedEvent or FireInspectionResultReadyEvent.
        /// </summary>
        public void Analyze() {
            AnalyzeEvent.Fire(this);
        }

        public bool DisplayOverallInspectionResult {
            get {
                return this._displayOverallInspectionResult;
            }
            set {
                bool displayOverallInspectionResult = value;

                // Repeated assignments are suppressed: false then true fires once with true, and a
                // second true fires nothing.
                if (displayOverallInspectionResult == this._displayOverallInspectionResult) {
                    return;
                }

                this._displayOverallInspectionResult = displayOverallInspectionResult;
                // The field is updated before the event is raised, so handlers that read the
                // property see the new value.
                DisplayInspectionResultEvent.Fire(this, this._displayOverallInspectionResult);
            }
        }

        private bool _displayTabularInspectionResult;
        /// <summary>
        /// The check here only skips a redundant assignment; unlike the overall flag, this one
        /// raises no event.
        /// </summary>
        public bool DisplayTabularInspectionResult {
            get {
                return _displayTabularInspectionResult;
            }
            set {
                bool displayTabularInspectionResult = value;

                if (displayTabularInspectionResult == this._displayTabularInspectionResult) {
                    return;
                }

                this._displayTabularInspectionResult = displayTabularInspectionResult;
            }
        }

        public IInspectionResult InspectionResult {
            get {
                return VipManager.InspectionResult;
            }
        }

        /// <summary>
        /// The width and height go to the manager unchanged, with no validation here.
        /// </summary>
        public void Resize(int width, int height) {
            VipManager.Resize(width, height);
        }

        public event EventHandler<OneParamEventArg<bool>> ImageReadyEvent;

        public event EventHandler<OneParamEventArg<bool>> DisplayInspectionResultEvent;

        public event EventHandler<OneParamEventArg<CoreGuiEnum.OnOffStatus>> AutoResultTableChangedEvent;

        public event EventHandler AnalyzeEvent;

        public event EventHandler InspectionResultReadyEvent;

        public event EventHandler<OneParamEventArg<bool>> AnalyzeCompletedEvent;

        public event EventHandler<OneParamEventArg<FileState>> FileStateChangedEvent;

        public event EventHandler<OneParamEventArg<bool>> CaptureCompletedEvent;

        public event EventHandler LiveCompletedEvent;

        public event EventHandler<OneParamEventArg<int>> ZoomLevelChangedEvent;

        /// <summary>
        /// Each Fire method raises its event through the Fire extension, with this object as sender
        /// and the given value as the argument.
        /// </summary>
        public void FireImageReadyEvent(bool isStillImage) {
            ImageReadyEvent.Fire(this, isStillImage);
        }

        public void FireInspectionResultReadyEvent() {
            InspectionResultReadyEvent.Fire(this);
        }

        public void FireAnalyzeCompletedEvent(bool passed) {
            AnalyzeCompletedEvent.Fire(this, passed);
        }

        public void FireFileStateChangedEvent(FileState fileState) {
            FileStateChangedEvent.Fire(this, fileState);
        }

        public void FireCaptureCompletedEvent(bool isCaptured) {
            CaptureCompletedEvent.Fire(this, isCaptured);
        }

        public void FireLiveCompletedEvent() {
            LiveCompletedEvent.Fire(this);
        }

        public void FireAutoResultTableChangedEvent(CoreGuiEnum.OnOffStatus onOffStatus) {
            AutoResultTableChangedEvent.Fire(this, onOffStatus);
        }

        public void FireZoomLevelChangedEvent(int zoomLevel) {
            ZoomLevelChangedEvent.Fire(this, zoomLevel);
        }
    }
}
