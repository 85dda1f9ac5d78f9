/*
 * Connects the VIP application to the host's menu system through IApplicationMenu. The constructor
 * builds the menu controller and status panel, fills the key-name array, and prepares one
 * SaveRecallInfo per kind of file the save/recall dialogs offer. SaveRecallInfoList rebuilds the
 * offered list on every read, so the choices follow the current video status and menu mode. When
 * the save dialog opens on a live view, AppHandleOnDialogActivate switches the measurement to a
 * captured frame and sets a flag. AppHandleOnDialogDeactivate reads that flag, so it relies on the
 * activate call coming first. A culture change refreshes key names and the file descriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;

using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;

using ZENDARO.VIP.App;
using ZENDARO.VIP.View;


using Common = ZENDARO.Gui.Common;

using ZENDARO.Gui.VIP.Menus;

using ZENDARO.Common.MessageCenters;

using ZENDARO.Builder;

using FileType = ZENDARO.SysServices.SSEnum.FileType;
using FileExtensionEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum;
using VideoStatus = ZENDARO.VIP.App.VIPEnum.VideoStatus;
using VIPMeasurementType = ZENDARO.VIP.App.VIPEnum.MeasurementType;
using ColorMode = ZENDARO.VnaGui.View.GuiEnum.ColorMode;
using ColorScheme = ZENDARO.VnaGui.View.GuiEnum.ColorScheme;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;

namespace ZENDARO.Gui.VIP
{
    public class VIPApplicationMenu : IApplicationMenu
    {
        private readonly VIPMenuController _menuCtrl;
        private readonly VIPStatusInfo _statusInfoCtrl;

        private readonly string _applicationName;
        private readonly ApplicationMenus _applicationCode;
        private bool _isActivated;

        /// <summary>
        /// Holds six slots, but UpdateMenuKeyName writes only indexes 0 to 4, so the last slot
        /// keeps its default null.
        /// </summary>
        private readonly string[] _keysName = new string[6];

        /// <summary>
        /// Set only when opening the save dialog moved a live measurement to captured; the dialog's
        /// deactivate handler reads it to go back to live.
        /// </summary>
        private bool _restoredToLiveAfterSave;
        private SaveRecallInfo _screenshotFileInfo;
        private SaveRecallInfo _allFileInfo;

        private SaveRecallInfo _measurementFileInfo;

        private SaveRecallInfo _fullImagePngFileInfo;
        private SaveRecallInfo _fullImageBmpFileInfo;

        private SaveRecallInfo _vipImageFile;

        private SaveAllowedInformation _saveAllowedInformation;

        private VIPApplicationAutoSave _applicationAutoSaveSetup;

        private List<SaveRecallInfo> _listSaveRecallInfo;

        /// <summary>
        /// The ResourceManager handler is attached here and never detached in this class, so the
        /// instance stays reachable through that event.
        /// </summary>
        public VIPApplicationMenu(MenuKeyControl menukey)
        {
            _applicationCode = ApplicationMenus.MenuVIP;
            _applicationName = Enumerations.ApplicationNameString[(int) _applicationCode];
            _menuCtrl = new VIPMenuController {Dock = DockStyle.Fill};
            /********************************************/
            /** Update Key names in one array. **/
            UpdateMenuKeyName();
            /********************************************/
            _statusInfoCtrl = new VIPStatusInfo(_menuCtrl, menukey) {Dock = DockStyle.Fill};
            /*******************************************/
            /* attach Handle to ResourceManager Event **/
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            /*******************************************/
            ActivateMenus = false;

            // One shared instance that always allows saving with empty texts; IsSavedAllowed hands
            // it back for every file type.
            _saveAllowedInformation = new SaveAllowedInformation
                                          {IsAllowed = true, ReasonMessage = "", Title = ""};

            // "Vip" is only the initial prefix; UpdateAutoSaveSettings overwrites FilenamePrefix
            // from the channel setup each time the settings are read.
            _applicationAutoSaveSetup = new VIPApplicationAutoSave
                                            {
                                                FilenamePrefix = "Vip",
                                                FileType = FileType.ActiveAppSetup,
                                                FilenameExtension =
                                                    SSConstants.FileExtensionStrings[
                                                        (int) FileExtensionEnum.VIPI],
                                                DialogMngr = GuiManagerFactory.Instance.GetDialogManager()
                                            };
            var extension = SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Png];
            

            _screenshotFileInfo = new SaveRecallInfo
                                      {
                                          FileExtension = extension,
                                          FileType = FileType.Screenshot,
                                          RecallPermitted = true,
                                          SavePermitted = true,
                                          FileManagementPermitted = true,
                                          FullScreen = false,
                                          SuggestedFilename = "ScreenShot",
                                          ExtensionList = new[] {extension}
                                      };

            extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Png];

            // VIP images share the Image extension and file type with screenshots.
            _vipImageFile = new SaveRecallInfo
            {
                FileExtension = extension,
                FileType = FileType.Image,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = "Image",
                ExtensionList = new[] { extension }
            };
            
            extension = SSConstants.FileExtensionStrings[(int) FileExtensionEnum.VIPI];

            _measurementFileInfo = new SaveRecallInfo
                                       {
                                           FileExtension = extension,
                                           FileType = FileType.ActiveAppSetup,
                                           RecallPermitted = true,
                                           SavePermitted = true,
                                           FileManagementPermitted = true,
                                           SuggestedFilename = "Measurement",
                                           ViewExtEnum = FileExtensionEnum.VIPI,
                                           ExtensionList = new[] {extension}
                                       };

            extension = SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Bmp];

            // The full-screen entries (this BMP one and the PNG one below) disallow file
            // management and are added to the dialog list only outside Normal menu mode.
            _fullImageBmpFileInfo = new SaveRecallInfo
                                        {
                                            FileExtension = extension,
                                            FileType = FileType.Screenshot,
                                            RecallPermitted = true,
                                            SavePermitted = true,
                                            FileManagementPermitted = false,
                                            FullScreen = true,
                                            SuggestedFilename = "ScreenShot",
                                            ExtensionList = new[] {extension}
                                        };

            extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Png];

            _fullImagePngFileInfo = new SaveRecallInfo
            {
                FileExtension = extension,
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = true,
                SuggestedFilename = "ScreenShot",
                ExtensionList = new[] {extension}
            };

            // The "all" entry is recall-only and groups the PNG, BMP and VIPI extensions. Building
            // it reads SuggestedFilename, which queries the system log view, so that service must
            // be available when this constructor runs.
            _allFileInfo = new SaveRecallInfo
            {
                FileExtension = "*",
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = false,
                FileManagementPermitted = false,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Png],//VIP image
                                        SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Bmp],//bmp image
                                        SSConstants.FileExtensionStrings[(int)FileExtensionEnum.VIPI]//measurement
                },
            };

            // Runs after every SaveRecallInfo exists, because it writes a Description into each of
            // them.
            UpdateSaveRecallDescription();
        }

        private void UpdateSaveRecallDescription()
        {
            // Only the "all" and measurement descriptions come from localized resources; the rest
            // are fixed strings that stay the same after a culture change.
            _allFileInfo.Description = ResourceManager.Instance.GetString("FileTypeAll");
            _measurementFileInfo.Description = ResourceManager.Instance.GetString("FileTypeMeasurement");
            _screenshotFileInfo.Description = "ScreenShot";

            _vipImageFile.Description = "VIP Image";
            _fullImageBmpFileInfo.Description = "Full bmp";
            _fullImagePngFileInfo.Description = "Full png";
        }

        #region IApplicationMenu Members

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateMenuKeyName();
            UpdateSaveRecallDescription();
        }

        public bool ActivateMenus
        {
            get { return _isActivated; }
            set
            {
                // Visibility is pushed to the controller only on a real change, so repeating the
                // same value does nothing.
                if (_isActivated != value)
                {
                    _menuCtrl.Visible = value;
                    _isActivated = value;
                }
            }
        }

        public BaseMenuController MenuController
        {
            get { return _menuCtrl; }
        }

        public Control StatusInfo
        {
            get { return _statusInfoCtrl; }
        }

        public Control ChannelStatusInfo
        {
            // VIP has no per-channel status panel, so callers must accept null here.
            get { return null; }
        }


        public string[] MenuKeysName
        {
            get
            {
                /********************************************/
                /** Update Key names in one array. **/
                UpdateMenuKeyName();
                /********************************************/
                return _keysName;
            }
        }


        public string ApplicationName
        {
            get { return _applicationName; }
        }

        public ApplicationMenus ApplicationMenu
        {
            get { return _applicationCode; }
        }

        /// <summary>
        /// Gets application debug control; null if no debug dialog supported.
        /// </summary>
        /// <returns>DialogBaseControl.</returns>
        public DialogBaseControl GetApplicationDebugControl()
        {
            return null;
        }

        public DialogBaseControl GetApplicationServiceControl()
        {
            return null;
        }

        public List<SaveRecallInfo> SaveRecallInfoList
        {
            get
            {
                // The list is created once and then cleared and refilled, so every read returns
                // the same instance and replaces what earlier callers received.
                if (_listSaveRecallInfo == null)
                {
                    _listSaveRecallInfo = new List<SaveRecallInfo>();
                }
                else
                {
                    _listSaveRecallInfo.Clear();
                }

                // Computed once per rebuild and given to the screenshot and measurement entries.
                // The VIP image entry keeps its constructor name "Image".
                var suggestFilename = SuggestedFilename;

                _screenshotFileInfo.SuggestedFilename = suggestFilename;
                _measurementFileInfo.SuggestedFilename = suggestFilename;

                _listSaveRecallInfo.Add(_allFileInfo);

                _listSaveRecallInfo.Add(_measurementFileInfo);
                _listSaveRecallInfo.Add(_vipImageFile);

                // A measurement or VIP image can be saved only while the view shows a still image.
                // In live video both entries stay listed but are recall-only.
                if (VIPView.VideoStatus.IsStillImage())
                {
                    _measurementFileInfo.SavePermitted = true;
                    _vipImageFile.SavePermitted = true;
                }
                else
                {
                    _measurementFileInfo.SavePermitted = false;
                    _vipImageFile.SavePermitted = false;
                }

                _listSaveRecallInfo.Add(_screenshotFileInfo);
                // The order set here is the order the dialog receives: all, measurement, VIP
                // image, screenshot, then the full-screen PNG and BMP only when the menu mode is
                // not Normal.
                if (Main_Gui.MenuMode != MenuMode.Normal)
                {
                    _listSaveRecallInfo.Add(_fullImagePngFileInfo);
                    _listSaveRecallInfo.Add(_fullImageBmpFileInfo);
                }

                return _listSaveRecallInfo;
            }
        }

        #endregion

        private ISystemLog SystemView
        {
            get { return ServiceFactory.GetInstance().GetView().SystemLog; }
        }

        internal IVIPView VIPView
        {
            // Looked up on each access, so every use acts on whichever channel view is active at
            // that moment.
            get { return VIPFactory.GetInstance().GetActiveChannelView(); }
        }

        #region Save As

        public string SuggestedFilename
        {
            get
            {
                string appExtension = GetAppExtension();
                // Slashes are removed so the model number is usable in a file name. For example, a
                // model number "AB/12" gives "AB12 VIP".
                return SystemView.ModelNumberProperty.Replace("/", "") + " " + appExtension;
            }
        }

        private string GetAppExtension()
        {
            return "VIP";
        }



        #endregion

        public bool AppHandleOnDialogActivate(DialogType type)
        {
            bool isCaptureResultExisted = true;

            // Cleared on every activation so a flag from an earlier dialog cannot cause a return
            // to live later.
            _restoredToLiveAfterSave = false;

            if (type == DialogType.SaveFile)
            {
                // A capture is only considered when no image has been captured yet. Captured,
                // Analyzed and Loaded already show a still frame, so they need nothing. Live
                // requests a capture-only measurement and goes back to live when the dialog closes.
                // Any other status reports that no capture is available and makes this method
                // return false.
                if (!VIPView.Measurement.ImageCaptured)
                {
                    switch (VIPView.VideoStatus)
                    {
                        case VideoStatus.Captured:
                        case VideoStatus.Analyzed:
                        case VideoStatus.Loaded:
                            break;
                        case VideoStatus.Live:
                            // Setting the measurement type to Captured is what requests the still
                            // frame. The flag makes the matching deactivate call restore Live once
                            // the dialog closes.
                            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Processing);
                            VIPView.Measurement.MeasurementType = VIPMeasurementType.Captured;
                            _restoredToLiveAfterSave = true;
                            break;
                        default:
                            MessageCenter.Instance.LogMessage(SourceEnum.Gui,
                                                              MessageEnum.SaveFailedProbeNotConnected);
                            // Only this branch returns false, and only for the save dialog. Other
                            // dialog types always return true.
                            isCaptureResultExisted = false;
                            break;
                    }
                }
            }

            return isCaptureResultExisted;
        }

        public bool AppHandleQuickSnapshot(IScreenCapture setup)
        {

            // Quick snapshots are always taken in the normal color mode, whatever the setup held
            // before.
            setup.ColorMode = ColorMode.Normal;


            if (!VIPView.Measurement.ImageCaptured)
            {
                switch (VIPView.VideoStatus)
                {
                    case VideoStatus.Live:
                        MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Processing);
                        // Removing the handler before adding it keeps exactly one subscription
                        // when several snapshots are requested before a capture completes.
                        VIPView.Measurement.CaptureCompletedEvent -= MeasurementCaptureCompletedEvent;
                        VIPView.Measurement.CaptureCompletedEvent += MeasurementCaptureCompletedEvent;
                        // Unlike the save dialog path, nothing here restores Live afterwards, so
                        // the view stays in captured mode after the snapshot.
                        VIPView.Measurement.MeasurementType = VIPMeasurementType.Captured;
                        break;
                    default:
                        break;
                }
            }

            // Always reports success, even when no capture was started.
            return true;
        }

        private void MeasurementCaptureCompletedEvent(object sender, ZENDARO.Common.Events.OneParamEventArg<bool> e)
        {
            // The handler removes itself, so it runs once per capture it was registered for.
            VIPView.Measurement.CaptureCompletedEvent -= MeasurementCaptureCompletedEvent;
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.ProcessingCompleted);
        }

        public void AppHandleRecall(FileType fileType)
        {
        }

        public bool AppHandleOnDialogDeactivate(DialogType type)
        {
            if (_restoredToLiveAfterSave)
            {
                // Undoes the switch to Captured made in AppHandleOnDialogActivate, for any dialog
                // type, as long as the flag is set.
                VIPView.Measurement.MeasurementType = VIPMeasurementType.Live;
            }

            _restoredToLiveAfterSave = false;

            return true;
        }

        public void AppHandleSave(FileType fileType)
        {
        }

        public void UpdateColorScheme(ColorScheme colorScheme)
        {
        }

        private void UpdateMenuKeyName()
        {
            // Copies the first five entries of VIPMenuEnum.VIPMenuKeysString by index, so that
            // source must hold at least five strings.
            _keysName[0] = VIPMenuEnum.VIPMenuKeysString[0];
            _keysName[1] = VIPMenuEnum.VIPMenuKeysString[1];
            _keysName[2] = VIPMenuEnum.VIPMenuKeysString[2];
            _keysName[3] = VIPMenuEnum.VIPMenuKeysString[3];
            _keysName[4] = VIPMenuEnum.VIPMenuKeysString[4];
        }

        public IAutoSaveSettings AutoSaveSettings
        {
            get
            {
                // Re-read from the channel setup on every access, so callers always get the
                // current values rather than a snapshot from construction.
                UpdateAutoSaveSettings();
                return _applicationAutoSaveSetup;
            }
        }

        private void UpdateAutoSaveSettings()
        {
            ISetup setupView = VIPView.Setup;

            // Auto-save counts as enabled only when the setup's AutoFileName status is exactly On.
            _applicationAutoSaveSetup.IsAutoSave = setupView.AutoFileName == OnOffStatus.On;

            IAutoFileNameSetup lastFileSetup = setupView.AutoFileNameSetup;

            _applicationAutoSaveSetup.DirectoryPath = lastFileSetup.DirectoryPath;
            _applicationAutoSaveSetup.FilenamePrefix = lastFileSetup.FileNamePrefix;
            _applicationAutoSaveSetup.StartNumber = lastFileSetup.StartNumber;

            _applicationAutoSaveSetup.IncludeDate = lastFileSetup.IncludeDate;
        }

        public void HandleAutoSave()
        {
            // Synchronizes settings right before saving so the file name uses the setup's current
            // directory, prefix, start number and date option.
            UpdateAutoSaveSettings();
            _applicationAutoSaveSetup.HandleAutoSave();
        }

        public Boolean IsSuperTestAllowed
        {
            get { return true; }
        }

        public SaveAllowedInformation IsSavedAllowed(FileType fileType)
        {
            // The fileType argument is ignored, and the same always-allowed object is returned.
            return _saveAllowedInformation;
        }
    }
}
