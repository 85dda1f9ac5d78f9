/*
 * Builds a row of six status boxes on the VIP status bar and keeps their text, colours and fonts
 * in step with the VIP view's measurement, setup and file models. The constructor creates every
 * box with placeholder text and localised headers. OnActivation caches the view references,
 * refreshes every box once through UpdateCultureChanged and then subscribes handlers to culture
 * changes, view events and setup property changes. OnDeactivation removes those subscriptions.
 * Each handler calls only the Update methods for the boxes it affects, and each of those writes
 * one slot of a box by index and invalidates it so it repaints. Apart from UpdateItemHeader, the
 * Update methods read view fields that are null until OnActivation has set them.
 */
using System;
using System.Drawing;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.VIP.Menus;
using ZENDARO.SysServices.Config;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VIP
{
    /// <summary>
    /// Status bar control for the VIP screen, holding one StatusItem per piece of measurement or
    /// setup state shown to the user.
    /// </summary>
    public class VIPStatusInfo : StatusInfoControl
    {
        #region Field(s)

        /// <summary>
        /// Typed copy of the menu controller passed to the constructor, used in OnActivation to
        /// reach VIPView and ServiceView.
        /// </summary>
        private VIPMenuController _menuController;
       
        /// <summary>
        /// Default text, backdrop and border colours, assigned in the constructor before
        /// InitializedItem reads them for every item.
        /// </summary>
        private Color _fontColor;
        private Color _backColor;
        private Color _borderColor;
        /// <summary>
        /// Measurement box: slot 0 is the header, slot 1 the video status, slot 2 the zoom text.
        /// </summary>
        private StatusItem _measurementStatusItem;
        private StatusItem _tipTypeStatusItem;
        private StatusItem _testProfileStatusItem;
        private StatusItem _autoAnalyzeStatusItem;
        private StatusItem _autoFilenameStatusItem;
        /// <summary>
        /// Pass/fail box; unlike the others it has no MenuKeyName, and UpdateInspectionResult hides
        /// it whenever no result is to be shown.
        /// </summary>
        private StatusItem _inspectionResult;

        /// <summary>
        /// View references cached in OnActivation; they stay null until then and are reused by
        /// OnDeactivation to unsubscribe.
        /// </summary>
        private IVIPView _vipView;
        private IMeasurement _measurementView;
        private ISetup _setupView;
        private IFile _fileView;

        #endregion

        #region Constructor(s) & Destructor(s)

        /// <summary>
        /// The constructor of VIPStatusInfo.
        /// </summary>
        public VIPStatusInfo(BaseMenuController menuController, MenuKeyControl menuKeyController)
            : base(menuController, menuKeyController)
        {
            // Default color
            _fontColor = Color.White;
            _borderColor = Color.FromArgb(90, 90, 90);
            _backColor = Color.Black;

            // The colours must already be set at this point, because InitializedItem copies
            // _fontColor and _borderColor into each item it builds.
            InitializeComponent();
            // This cast throws InvalidCastException if the controller passed in is not a
            // VIPMenuController, so the control only works under the VIP menu.
            _menuController = (VIPMenuController)menuController;

            // Runs after InitializeComponent so that the items are added to a control whose layout
            // has already been configured.
            InitializedItem();

        }

        #endregion  
        /***********************************************/

        #region Private Method(s)

        /// <summary>
        /// To initialize component.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VIPStatusInfo
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VIPStatusInfo";
            this.Size = new System.Drawing.Size(1359, 708);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// To initialize item.
        /// </summary>
        private void InitializedItem()
        {
            // Initializes measurement status item
            this._measurementStatusItem = new StatusItem(0)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),               
                ItemName = "MeasurementStatus",
                BorderType = BorderTypeStyle.Line,
                MenuKeyName = VIPMenuEnum.VIPMenuPanels.Measurement.ToString(),
                HasBorder = true,
                BorderColor = _borderColor
            };
            // The Update methods in this class address the header as slot 0, the value as slot 1
            // and the zoom text as slot 2, matching the order of these AddItem calls, so
            // reordering them would put text in the wrong slot.
            _measurementStatusItem.AddItem(new StatusItemProperties("MeasurementStatusHeader"){Content = "Measurement", ColorType = _fontColor});
            _measurementStatusItem.AddItem(new StatusItemProperties("MeasurementStatusValue"){Content = "-- --", ColorType = _fontColor});
            // Left empty here; UpdateZoomLevel fills it only while a still image is shown.
            _measurementStatusItem.AddItem(new StatusItemProperties("ZoomLevel") { Content = "", ColorType = _fontColor });
            
            // Initializes tip type status item
            this._tipTypeStatusItem = new StatusItem(1)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),
                ItemName = "TipType",
                BorderType = BorderTypeStyle.Line,
                MenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString(),
                HasBorder = true,
                BorderColor = _borderColor
            };
            _tipTypeStatusItem.AddItem(new StatusItemProperties("TipTypeHeader"){Content = "Tip Type", ColorType = _fontColor});
            _tipTypeStatusItem.AddItem(new StatusItemProperties("TipTypeValue"){Content = "-- --", ColorType = _fontColor});

            // Initializes test profile status item
            this._testProfileStatusItem = new StatusItem(2)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),
                ItemName = "TestProfile",
                BorderType = BorderTypeStyle.Line,
                MenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString(),
                HasBorder = true,
                BorderColor = _borderColor
            };
            _testProfileStatusItem.AddItem(new StatusItemProperties("TestProfileHeader") { Content = "Test Profile", ColorType = _fontColor });
            _testProfileStatusItem.AddItem(new StatusItemProperties("TestProfileValue") { Content = "-- --", ColorType = _fontColor });
            
            // Initializes auto analyze status item.
            this._autoAnalyzeStatusItem = new StatusItem(3)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),
                ItemName = "AutoAnalyze",
                BorderType = BorderTypeStyle.Line,
                MenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString(),
                HasBorder = true,
                BorderColor = _borderColor
            };
            _autoAnalyzeStatusItem.AddItem(new StatusItemProperties("AutoAnalyzeHeader"){Content = "Analyze", ColorType = _fontColor});
            _autoAnalyzeStatusItem.AddItem(new StatusItemProperties("AutoAnalyzeValue"){Content = "-- --", ColorType = _fontColor});

            // Initializes auto filename status item
            this._autoFilenameStatusItem = new StatusItem(4)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),
                ItemName = "AutoFilename",
                BorderType = BorderTypeStyle.Line,
                MenuKeyName = VIPMenuEnum.VIPMenuPanels.Setup.ToString(),
                HasBorder = true,
                BorderColor = _borderColor
            };
            _autoFilenameStatusItem.AddItem(new StatusItemProperties("AutoFilenameHeader"){Content = "Filename", ColorType = _fontColor});
            _autoFilenameStatusItem.AddItem(new StatusItemProperties("AutoFilenameValue"){Content = "-- --", ColorType = _fontColor});

            //Initializes measurement inspection result status item
            this._inspectionResult = new StatusItem(5)
            {
                Dock = System.Windows.Forms.DockStyle.Left,
                Size = new System.Drawing.Size(82, 60),
                ItemName = "InspectionResult",
                BorderType = BorderTypeStyle.Line,
                HasBorder = true,
                BorderColor = _borderColor
                
            };
            // The header is a single space and UpdateItemHeader never touches this box, so it
            // shows only the PASS or FAIL value.
            _inspectionResult.AddItem(new StatusItemProperties("InspectionResultHeader") { Content = " ", ColorType = _fontColor });
            _inspectionResult.AddItem(new StatusItemProperties("InspectionResultValue") { Content = "-- --", ColorType = _fontColor });

            // Items are added in the opposite order to the index given to each StatusItem; all of
            // them dock left, so keep this order in mind when adding or moving a box.
            ControlAdd(_inspectionResult);
            ControlAdd(_autoFilenameStatusItem);
            ControlAdd(_autoAnalyzeStatusItem);
            ControlAdd(_testProfileStatusItem);
            ControlAdd(_tipTypeStatusItem);
            ControlAdd(_measurementStatusItem);

            // Replaces the literal English headers set above with strings from ResourceManager;
            // the same call runs again on every culture change.
            UpdateItemHeader();
        }

        /// <summary>
        /// To update inspection result.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateInspectionResult()
        {
            // Both conditions must hold: if display is switched off or no result exists yet, the
            // box is hidden rather than showing stale text.
            if (_measurementView.DisplayOverallInspectionResult && _measurementView.InspectionResult != null)
            {
                string result;
                Color resultColor;
                
                // The verdict uses Bold12 instead of the Regular9 font that UpdateCultureChanged
                // gives every slot, so it stands out.
                Font currentFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
                _inspectionResult.Visible = true;
                
                // Only Fail is treated as failing; any other OverallResult value is displayed as
                // PASS.
                if (_measurementView.InspectionResult.OverallResult == VIPEnum.PassFail.Fail)
                {
                    // The leading spaces are part of the key passed to ResourceManager.GetString
                    // below, so the resource entries must carry them too.
                    result = "  FAIL";
                    resultColor = Color.Red;
                }
                else
                {
                    result = "  PASS";
                    resultColor = Color.Green;
                }
                
                // Slot 1 is the value slot; the red or green colour fills the whole box behind it.
                _inspectionResult.UpdateContent(1, ResourceManager.Instance.GetString(result));
                _inspectionResult.BackColor = resultColor;
                _inspectionResult.UpdateFont(1, currentFont);
                _inspectionResult.Invalidate();
            }
            else
                _inspectionResult.Visible = false;
            

        }
        
        /// <summary>
        /// To update item header.
        /// </summary>
        private void UpdateItemHeader()
        {
            // Update Measurement status header.
            _measurementStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("Measurement"));
            // Invalidate is called after each content change so the item repaints with the new
            // text.
            _measurementStatusItem.Invalidate();

            // Update Tip type status header.
            _tipTypeStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("TipType"));
            _tipTypeStatusItem.Invalidate();
            
            // Update Test profile status header.
            _testProfileStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("TestProfile"));
            _testProfileStatusItem.Invalidate();
            
            // Update Auto analyze status header.
            _autoAnalyzeStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("Analyze"));
            _autoAnalyzeStatusItem.Invalidate();

            // Update Auto filename status header.
            _autoFilenameStatusItem.UpdateContent(0, ResourceManager.Instance.GetString("Filename"));
            _autoFilenameStatusItem.Invalidate();

        }

        /// <summary>
        /// Maps the measurement ZoomLevel to a percentage in steps of 20: for example 4 gives 160%
        /// and 6 gives 200%, while 1 or any value outside 2 to 6 falls back to 100%.
        /// </summary>
        private string GetZoomLevel()
        {
            switch (_vipView.Measurement.ZoomLevel)
            {
                case 2:
                    return "120%";
                case 3:
                    return "140%";
                case 4:
                    return "160%";
                case 5:
                    return "180%";
                case 6:
                    return "200%";
                default:
                    return "100%";
            }
        }
        #endregion

        #region Internal Method(s)

        /// <summary>
        /// To deal with logic while control activation.
        /// </summary>
        internal override void OnActivation()
        {
            // The base activation runs first, before this control caches views and subscribes.
            base.OnActivation();

            // References are fetched again on every activation, so a change of view between
            // activations is picked up here.
            _vipView = _menuController.VIPView;
            _measurementView = _vipView.Measurement;
            _setupView = _vipView.Setup;
            _fileView = _menuController.ServiceView.File;
            
            // Every box is refreshed before the handlers are attached, so the bar shows the
            // current state even if no event follows.
            UpdateCultureChanged();

            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            _vipView.VideoStatusChangedEvent += VIPViewVideoStatusChangedEvent;
            _measurementView.ZoomLevelChangedEvent += MeasurementViewZoomLevelChangedEvent;
            _measurementView.DisplayInspectionResultEvent += MeasurementViewDisplayInspectionResultEvent;
            _measurementView.AnalyzeCompletedEvent += MeasurementViewAnalyzeCompletedEvent;
            // The file view may be null, in which case recalls do not refresh the pass/fail box;
            // the setup view below must implement INotifyPropertyChanged or the cast throws.
            if (_fileView != null)
            {
                _fileView.RecallCompletedEvent += FileViewRecallEndEvent;
            }
            ((System.ComponentModel.INotifyPropertyChanged)_setupView).PropertyChanged += SetupPropertyChanged;
        }


        /// <summary>
        /// A completed recall can bring in a different inspection result, so the pass/fail box is
        /// re-evaluated; the event arguments are ignored.
        /// </summary>
        private void FileViewRecallEndEvent(object sender, EventArgs e)
        {
            UpdateInspectionResult();
        }

        /// <summary>
        /// The bool carried by the event is not used; the box reads the current result from the
        /// measurement view instead.
        /// </summary>
        private void MeasurementViewAnalyzeCompletedEvent(object sender, OneParamEventArg<bool> e)
        {
            UpdateInspectionResult();
        }

        /// <summary>
        /// Dispatches on the property name string, so these literals must match the setup view's
        /// property names exactly; any other property change is ignored.
        /// </summary>
        private void SetupPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "AutoAnalyze":
                    UpdateAutoAnalyzeStatus();
                    break;
                case "AutoFileName":
                    UpdateAutoFilenameStatus();
                    break;
                case "TipType":
                    UpdateTipType();
                    break;
                case "TestProfile":
                    UpdateTestProfile();
                    break;
            }
        }

        /// <summary>
        /// Raised when result display is toggled; UpdateInspectionResult reads the flag itself
        /// rather than the event argument.
        /// </summary>
        private void MeasurementViewDisplayInspectionResultEvent(object sender, OneParamEventArg<bool> e)
        {
            UpdateInspectionResult();
        }

        /// <summary>
        /// A change of video status affects both the status text and whether zoom applies, since
        /// zoom is only shown for still images.
        /// </summary>
        private void VIPViewVideoStatusChangedEvent(object sender, EventArgs e)
        {
            UpdateMeasurementTypeStatus();
            UpdateZoomLevel();
        }

        /// <summary>
        /// The new level in the event argument is ignored; GetZoomLevel reads ZoomLevel from the
        /// view.
        /// </summary>
        private void MeasurementViewZoomLevelChangedEvent(object sender, OneParamEventArg<int> e)
        {
            UpdateZoomLevel();
        }

        /// <summary>
        /// To deal with logic while control deactivation.
        /// </summary>
        internal override void OnDeactivation()
        {
            // Removes every subscription made in OnActivation through the same cached references;
            // it requires a prior OnActivation because those fields start null.
            base.OnDeactivation();
            
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            _vipView.VideoStatusChangedEvent -= VIPViewVideoStatusChangedEvent;
            _measurementView.DisplayInspectionResultEvent -= MeasurementViewDisplayInspectionResultEvent;
            ((System.ComponentModel.INotifyPropertyChanged)_setupView).PropertyChanged -= SetupPropertyChanged;
            _measurementView.ZoomLevelChangedEvent -= MeasurementViewZoomLevelChangedEvent;
            _measurementView.AnalyzeCompletedEvent -= MeasurementViewAnalyzeCompletedEvent;
            if (_fileView != null)
            {
                _fileView.RecallCompletedEvent -= FileViewRecallEndEvent;
            }
        }
        
        /// <summary>
        /// To update measurement type status.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateMeasurementTypeStatus()
        {
                // Live and captured states keep the normal black backdrop and Regular9 font; only
                // the no-video case overrides them.
                Color backColor = _backColor;
                Font currentFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9);
                string measurementTypeDescription;

                VIPEnum.VideoStatus displayType = _vipView.VideoStatus;
                
                // Captured, Analyzed and Loaded all share the "Captured" label; any other status
                // is treated as no video and shown in Bold12 on red.
                switch (displayType)
                {
                    case VIPEnum.VideoStatus.Live:
                        measurementTypeDescription = "Live";
                        break;
                    case VIPEnum.VideoStatus.Captured:
                    case VIPEnum.VideoStatus.Analyzed:
                    case VIPEnum.VideoStatus.Loaded:
                        measurementTypeDescription = "Captured";
                        break;
                    default:
                        measurementTypeDescription = "NoVideo";
                        backColor = Color.Red;
                        currentFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Bold12);
                        break;
                }

                // The backdrop is assigned on every call, so the red no-video colour is cleared
                // again as soon as video returns.
                _measurementStatusItem.BackColor = backColor;
                _measurementStatusItem.UpdateFont(1, currentFont);
                _measurementStatusItem.UpdateContent(1, ResourceManager.Instance.GetString(measurementTypeDescription));
                _measurementStatusItem.Invalidate();
           
        }

        /// <summary>
        /// To update zoom level.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateZoomLevel()
        {
            // For a still image at ZoomLevel 3 this writes "Zoom (140%)"; otherwise slot 2 is
            // emptied. This text is not passed through ResourceManager.
            if (_vipView.VideoStatus.IsStillImage())
            {
                string runString = "Zoom (" + GetZoomLevel() + ")";

                _measurementStatusItem.UpdateContent(2, runString);
            }
            else
                _measurementStatusItem.UpdateContent(2, "");
            _measurementStatusItem.Invalidate();

        }

        /// <summary>
        /// To update auto analyze status.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateAutoAnalyzeStatus()
        {
                // On shows "Auto (ON)" and every other value shows "Auto (OFF)"; both strings are
                // fixed and not localised.
                string statusText = _setupView.AutoAnalyze == CoreGuiEnum.OnOffStatus.On ? "Auto (ON)" : "Auto (OFF)";
                _autoAnalyzeStatusItem.UpdateContent(1, statusText);
                _autoAnalyzeStatusItem.Invalidate();
            
        }

        /// <summary>
        /// To update auto filename status.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateAutoFilenameStatus()
        {
                // Same on/off rule as the auto analyze box, applied to the setup view's
                // AutoFileName setting.
                string statusText = _setupView.AutoFileName == CoreGuiEnum.OnOffStatus.On ? "Auto (ON)" : "Auto (OFF)";
                _autoFilenameStatusItem.UpdateContent(1, statusText);
                _autoFilenameStatusItem.Invalidate();

        }

        /// <summary>
        /// To update tip type.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateTipType()
        {
            // The setup view's TipType selects the display name from VIPConstants.TipTypeName.
            _tipTypeStatusItem.UpdateContent(1, VIPConstants.TipTypeName[_setupView.TipType]);
            _tipTypeStatusItem.Invalidate();
        }

        /// <summary>
        /// To update test profile.
        /// </summary>
        [CrossThreadMethod]
        private void UpdateTestProfile()
        {
            // The setup view's TestProfile selects the display name from
            // VIPConstants.TestProfileName.
            _testProfileStatusItem.UpdateContent(1, VIPConstants.TestProfileName[_setupView.TestProfile]);
            _testProfileStatusItem.Invalidate();
        }
        
        #endregion

        #region Event Handler(s)

        /// <summary>
        /// Applies one font to every item in the base ItemList; per-slot fonts set later, such as
        /// the Bold12 values, override it.
        /// </summary>
        private void UpdateFont(Font font)
        {
            foreach (var item in ItemList)
            {
                item.UpdateFont(font);
                item.Invalidate();
            }
        }

        /// <summary>
        /// Event handler when current culture is changed.
        /// </summary>
        /// <param name="sender">The object which raises this event.</param>
        /// <param name="e">EventArgs.</param>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            // Runs the same full refresh as activation so that every header and value is fetched
            // again in the new language.
            UpdateCultureChanged();
        }
        
        /// <summary>
        /// The font reset must come first, otherwise it would undo the Bold12 fonts set by
        /// UpdateMeasurementTypeStatus and UpdateInspectionResult; the headers and values then
        /// follow.
        /// </summary>
        private void UpdateCultureChanged()
        {
            UpdateFont(FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular9));
            UpdateItemHeader();
            UpdateMeasurementTypeStatus();
            UpdateZoomLevel();
            UpdateInspectionResult();
            UpdateAutoAnalyzeStatus();
            UpdateAutoFilenameStatus();
            UpdateTestProfile();
            UpdateTipType();
        }
        #endregion
    }
}
