/*
 * Supplies the host GUI with this application's menu controller, six soft-key labels, status
 * panels and the save/recall file descriptors. The constructor builds one fixed set of
 * SaveRecallInfo descriptors and the two "all files" extension lists. SaveRecallInfoList,
 * SuggestedFilename and MeasurementFileInfo then rewrite the suggested filenames on those same
 * shared objects from the live trace view each time they are read. Main_Gui.AppMode is read on
 * most calls and selects the key labels, the status panel, the measurement format and the
 * extension list. AppHandleOnDialogActivate must run before IsSavedAllowed, because it records the
 * USB connection state that IsSavedAllowed later checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui
{
    public class VnaApplicationMenu : IApplicationMenu
    {
        /// <summary>
        /// Created once in the constructor and docked to fill. ActivateMenus shows or hides it, and
        /// it is handed to every status panel this class creates.
        /// </summary>
        private readonly ZENDARO.Gui.VnaGui.Components.MenuController _menuCtrl;
        /// <summary>
        /// The three status panels are created lazily by StatusInfo and ChannelStatusInfo and then
        /// kept, so returning to an earlier mode reuses the same control instance.
        /// </summary>
        private VnaStatusInfo _statusInfo;
        private VnaChannelStatusInfo _channelStatusInfo;
        private VnaTraceStatusInfo _traceStatusInfo;
        private DialogBaseControl _appDebug;
        /// <summary>
        /// Six soft-key labels, indices 0 to 5, filled in place by UpdateMenuKeyName. MenuKeysName
        /// returns this same array, so a caller holding it sees later rebuilds.
        /// </summary>
        private readonly string[] _keysName = new string[6];
        private readonly string _applicationName;
        /// <summary>
        /// AppMode value the labels were last rebuilt for by MenuKeysName. It starts as
        /// MenuCAAdvance, so the first read under any other mode triggers a rebuild.
        /// </summary>
        private ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus _appMode = ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuCAAdvance;
        private readonly ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus _applicationCode;
        private bool _isActivated;
        /// <summary>
        /// One list instance, cleared and refilled on every SaveRecallInfoList read rather than
        /// reallocated.
        /// </summary>
        private List<SaveRecallInfo> _listSaveRecallInfo;
        /// <summary>
        /// The descriptors are shared mutable objects: their Description is reset on culture change
        /// and several SuggestedFilename values are overwritten on each list read.
        /// </summary>
        private SaveRecallInfo _datFileInfo;
        private SaveRecallInfo _sVnaFileInfo;
        private SaveRecallInfo _setupFileInfo;
        private SaveRecallInfo _screenshotFileInfo;
        private SaveRecallInfo _fullImagePngFileInfo;
        private SaveRecallInfo _fullImageBmpFileInfo;
        private SaveRecallInfo _s2P;
        private SaveRecallInfo _s2pRI;
        private SaveRecallInfo _s2pMA;
        private SaveRecallInfo _s2pDB;
        private SaveRecallInfo _textFileInfo;
        private SaveRecallInfo _csvFileInfo;
        private SaveRecallInfo _jpegFileInfo;
        private SaveRecallInfo _allFileInfo;

        /// <summary>
        /// Extension filters for the "all files" entry, one per mode. They differ only in the third
        /// entry, the measurement extension (VnaMeasurement here, SVnaMeasurement in the VNA list).
        /// </summary>
        private readonly string[] _siteMasterAllExtList;
        private readonly string[] _vnaAllExtList;

        /// <summary>
        /// Auto-save settings exposed through AutoSaveSettings; HandleAutoSave delegates to it.
        /// </summary>
        private readonly VnaAutoSave _appAutoSaveSetup;

        public VnaApplicationMenu(ZENDARO.Gui.Common.Menus.MenuKeyControl menukey)
        {
            MenuKey = menukey;

            _applicationCode = ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuCAAdvance;
            // The display name is found by indexing ApplicationNameString with the enum's integer
            // value, so the array order must match the enum.
            _applicationName = ZENDARO.Gui.Common.Menus.Enumerations.ApplicationNameString[(int)_applicationCode];

            _menuCtrl = new ZENDARO.Gui.VnaGui.Components.MenuController {Dock = System.Windows.Forms.DockStyle.Fill};
            UpdateMenuKeyName();
            // Keeps key labels and file-type descriptions in step with the UI language;
            // InstanceCultureChanged rebuilds both.
            ZENDARO.Gui.Common.ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            ActivateMenus = false;

            // Auto-save starts disabled, targeting measurement files with the VnaMeasurement
            // extension.
            _appAutoSaveSetup = new VnaAutoSave
                                {
                                    FileType = ZENDARO.SysServices.SSEnum.FileType.Measurement,
                                    IsAutoSave = false,
                                    FilenameExtension = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.VnaMeasurement],
                                    DialogMngr = ZENDARO.Gui.GuiManagerFactory.Instance.GetDialogManager()
                                };

            var ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.VnaMeasurement];
            // Measurement descriptor used when AppMode is not MenuVna, as chosen by
            // GetMeasurementSaveRecallInfo.
            _datFileInfo = new SaveRecallInfo
                                {
                                    FileExtension = ext,
                                    FileType = ZENDARO.SysServices.SSEnum.FileType.Measurement,
                                    RecallPermitted = true,
                                    SavePermitted = true,
                                    FileManagementPermitted = true,
                                    SuggestedFilename = "Measurement",
                                    ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.VnaMeasurement,
                                    ExtensionList = new[] { ext }
                                };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.SVnaMeasurement];
            // Measurement descriptor used in MenuVna mode; apart from its extension and
            // ViewExtEnum it matches _datFileInfo.
            _sVnaFileInfo = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.Measurement,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                SuggestedFilename = "Measurement",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.SVnaMeasurement,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.Setup];
            _setupFileInfo = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.Setup,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                SuggestedFilename = "Setup",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.Setup,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[3];
            // Screenshot entry, added to every save/recall list. Its single-entry ExtensionList
            // limits the dialog filter to that one extension, and FullScreen is false.
            _screenshotFileInfo = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.Image,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = "ScreenShot",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.Bmp,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PRI];
            // Plain S2P entry: saving and recalling are both off, but file management is on. It
            // reuses the S2PRI extension and is listed only in MenuVna mode.
            _s2P = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.S2P,
                RecallPermitted = false,
                SavePermitted = false,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = "S2P",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PRI,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PRI];
            // The three S2P variants below are save-only, with no recall or file management. They
            // share FileType S2P and differ only in extension and ViewExtEnum.
            _s2pRI = new SaveRecallInfo
                          {
                              FileExtension = ext,
                              FileType = ZENDARO.SysServices.SSEnum.FileType.S2P,
                              RecallPermitted = false,
                              SavePermitted = true,
                              FileManagementPermitted = false,
                              FullScreen = false,
                              SuggestedFilename = "S2P",
                              ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PRI,
                              ExtensionList = new[] { ext }
                          };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PMA];
            _s2pMA = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.S2P,
                RecallPermitted = false,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = false,
                SuggestedFilename = "S2P",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PMA,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PDB];
            _s2pDB = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.S2P,
                RecallPermitted = false,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = false,
                SuggestedFilename = "S2P",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.S2PDB,
                ExtensionList = new[] { ext }
            };

            // Text and CSV entries are save-only with file management, and they are listed in
            // every mode.
            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.Text];
            _textFileInfo = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.Text,
                RecallPermitted = false,
                SavePermitted = true,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = "Text",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.Text,
                ExtensionList = new[] { ext }
            };

            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.CSV];
            _csvFileInfo = new SaveRecallInfo
            {
                FileExtension = ext,
                FileType = ZENDARO.SysServices.SSEnum.FileType.Text,
                RecallPermitted = false,
                SavePermitted = true,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = "CSV",
                ViewExtEnum = ZENDARO.SysServices.SSEnum.FileExtensionEnum.CSV,
                ExtensionList = new[] { ext }
            };

            // "All files" entry: wildcard extension, recall only. Its ExtensionList is left unset
            // here and assigned per mode on each SaveRecallInfoList read.
            _allFileInfo = new SaveRecallInfo
                           {
                               FileExtension = "*",
                               FileType = ZENDARO.SysServices.SSEnum.FileType.Measurement,
                               RecallPermitted = true,
                               SavePermitted = false,
                               FileManagementPermitted = false,
                               SuggestedFilename = "Filename"
                           };

            // Shares three of its four entries with _vnaAllExtList, so both lists change together
            // if those entries change.
            _siteMasterAllExtList = new[]
                                    {
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[3],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[4],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.VnaMeasurement],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.Setup]
                                    };
            _vnaAllExtList = new[]
                             {
                                 ZENDARO.SysServices.SSConstants.FileExtensionStrings[3],
                                 ZENDARO.SysServices.SSConstants.FileExtensionStrings[4],
                                 ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.SVnaMeasurement],
                                 ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.Setup]
                             };
            // JPEG descriptor with FullScreen true and no ViewExtEnum. Its SuggestedFilename is
            // refreshed with the others, but SaveRecallInfoList never adds it to the list.
            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[(int)ZENDARO.SysServices.SSEnum.FileExtensionEnum.JPEG];
            _jpegFileInfo = new SaveRecallInfo
                                {
                                    FileExtension = ext,
                                    FileType = ZENDARO.SysServices.SSEnum.FileType.Image,
                                    RecallPermitted = true,
                                    SavePermitted = true,
                                    FileManagementPermitted = false,
                                    FullScreen = true,
                                    SuggestedFilename = "JPEG",
                                    ExtensionList = new[] { ext }
                                };

            // The full-image descriptors reuse the same two extension entries as the "all files"
            // lists, but with FullScreen true and no file management.
            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[4];
            _fullImageBmpFileInfo = new SaveRecallInfo
                                        {
                                            FileExtension = ext,
                                            FileType = ZENDARO.SysServices.SSEnum.FileType.Image,
                                            RecallPermitted = true,
                                            SavePermitted = true,
                                            FileManagementPermitted = false,
                                            FullScreen = true,
                                            SuggestedFilename = "ScreenShot",
                                            ExtensionList = new[] { ext }
                                        };
            ext = ZENDARO.SysServices.SSConstants.FileExtensionStrings[3];
            _fullImagePngFileInfo = new SaveRecallInfo
                                        {
                                            FileExtension = ext,
                                            FileType = ZENDARO.SysServices.SSEnum.FileType.Image,
                                            RecallPermitted = true,
                                            SavePermitted = true,
                                            FileManagementPermitted = false,
                                            FullScreen = true,
                                            SuggestedFilename = "ScreenShot",
                                            ExtensionList = new[] { ext }
                                        };

            // Must come after every descriptor is assigned, since it writes a Description on each
            // one and would throw on a null field.
            UpdateSaveRecallDescription();
        }

        /// <summary>
        /// Passed to each status panel constructor.
        /// </summary>
        private MenuKeyControl MenuKey { get; set; }

        /// <summary>
        /// Resolved through the service factory on each access, with no caching.
        /// </summary>
        private ZENDARO.VnaGui.View.ISystemLog SystemView
        {
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView().SystemLog; }
        }

        /// <summary>
        /// Looked up on each access, so it always follows the currently active channel;
        /// ActiveTraceView and TraceView go through it and inherit that.
        /// </summary>
        private ZENDARO.VnaGui.View.IVnaView VnaView
        {
            get { return ZENDARO.Builder.VnaFactory.GetInstance().GetActiveChannelActiveAppView(); }
        }

        private ZENDARO.VnaGui.View.ITrace ActiveTraceView
        {
            get { return VnaView.LiveTraces.ActiveTrace; }
        }

        private ZENDARO.VnaGui.View.ITraceCollection TraceView
        {
            get { return VnaView.LiveTraces; }
        }

        /// <summary>
        /// Rebuilds the labels from the current AppMode and reloads the localized descriptions.
        /// </summary>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateMenuKeyName();
            UpdateSaveRecallDescription();
        }

        ~VnaApplicationMenu()
        {
            ZENDARO.Gui.Common.ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        /// <summary>
        /// Rebuilds all six labels from Main_Gui.AppMode directly, not from _appMode. In classic
        /// mode under the InstrumentEnum value tested, the result is MeasMode, the FreqDist label,
        /// Amplitude, Calibration, Marker, MeasDisp. In MenuVna with the TimeDomain_2 option, index
        /// 1 becomes "FreqTimeDist" and index 5 the Limit label.
        /// </summary>
        private void UpdateMenuKeyName()
        {
            if (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuCAClassic)
            {
                if (ZENDARO.Configurable.SystemConfigurable.InstrumentName == ZENDARO.Configurable.InstrumentEnum.SiteMaster)
                {
                    _keysName[0] = "MeasMode";
                }
                else
                {
                    _keysName[0] = "Mode";
                }
                _keysName[5] = "MeasDisp";
                _keysName[1] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int) ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.FreqDist];
            }
            else
            {
                _keysName[0] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.Measurement];
                _keysName[5] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.Limit];
                // TimeDomain_2 affects the label only in MenuVna mode; other non-classic modes
                // keep the FreqDist label even with the option installed.
                if (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna && ZENDARO.Configurable.SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2))
                {
                    _keysName[1] = "FreqTimeDist";
                }
                else
                {
                    _keysName[1] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.FreqDist];
                }
            }
            // Indices 2 to 4 get the same labels in every mode.
            _keysName[2] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.Amplitude];
            _keysName[3] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.Calibration];
            _keysName[4] = ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeysString[(int)ZENDARO.VnaGui.VnaGui.MenuEnum.VnaMenuKeys.Marker];
        }

        /// <summary>
        /// Only the all, measurement and setup descriptions come from the resource manager. The
        /// rest are fixed strings that stay the same when the culture changes.
        /// </summary>
        private void UpdateSaveRecallDescription()
        {
            _allFileInfo.Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("FileTypeAll");
            _datFileInfo.Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("FileTypeMeasurement");
            _sVnaFileInfo.Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("FileTypeMeasurement");
            _setupFileInfo.Description = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("FileTypeSetup");
            _screenshotFileInfo.Description = "ScreenShot";
            _jpegFileInfo.Description = "JPEG";
            _fullImageBmpFileInfo.Description = "Full bmp";
            _fullImagePngFileInfo.Description = "Full png";
            _s2pRI.Description = "S2P - Real/Imag";
            _s2pMA.Description = "S2P - Lin Mag/Phase";
            _s2pDB.Description = "S2P - Log Mag/Phase";
            _textFileInfo.Description = "Text";
            _csvFileInfo.Description = "CSV";
            _s2P.Description = "S2P";
        }

        public ZENDARO.Gui.Common.Menus.BaseMenuController MenuController
        {
            get { return _menuCtrl; }
        }

        /// <summary>
        /// Rebuilds the labels only when AppMode differs from the mode seen on the last read, so a
        /// mode switch is picked up lazily on the next read.
        /// </summary>
        public string[] MenuKeysName
        {
            get
            {
                if (_appMode != Main_Gui.AppMode)
                {
                    _appMode = Main_Gui.AppMode;
                    UpdateMenuKeyName();
                }
                return _keysName;
            }
        }

        public string ApplicationName
        {
            get { return _applicationName; }
        }

        public ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus ApplicationMenu
        {
            get { return _applicationCode; }
        }

        /// <summary>
        /// Acts only on an actual change. It reads StatusInfo, which may create the panel and picks
        /// it by the current AppMode, so only the panel for the current mode is shown or hidden.
        /// </summary>
        public bool ActivateMenus
        {
            get { return _isActivated; }
            set
            {
                if (_isActivated != value)
                {
                    _menuCtrl.Visible = value;
                    this.StatusInfo.Visible = value;
                    _isActivated = value;
                }
            }
        }

        /// <summary>
        /// Returns null outside MenuVna mode. Inside it, returns one channel panel created on first
        /// use and reused afterwards.
        /// </summary>
        public Control ChannelStatusInfo
        {
            get
            {
                if (Gui.Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna)
                {
                    if (_channelStatusInfo == null)
                    {
                        _channelStatusInfo = new VnaChannelStatusInfo(_menuCtrl, MenuKey) {Dock = DockStyle.Fill};
                    }
                    return _channelStatusInfo;
                }
                return null;
            }
        }

        /// <summary>
        /// In MenuVna mode this returns the trace status panel; otherwise the general panel. Each
        /// is cached separately, so switching modes never rebuilds them.
        /// </summary>
        public Control StatusInfo
        {
            get
            {
                if (Gui.Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna)
                {
                    if (_traceStatusInfo == null)
                    {
                        _traceStatusInfo = new VnaTraceStatusInfo(_menuCtrl, MenuKey) {Dock = DockStyle.Fill};
                    }
                    return _traceStatusInfo;
                }
                if (_statusInfo == null)
                {
                    _statusInfo = new VnaStatusInfo(_menuCtrl, MenuKey) {Dock = DockStyle.Fill};
                }
                return _statusInfo;
            }
        }

        /// <summary>
        /// Created on first request and returned as the same instance afterwards.
        /// </summary>
        public DialogBaseControl GetApplicationDebugControl()
        {
            return _appDebug ?? (_appDebug = new ZENDARO.Gui.VnaGui.ApplicationDebug.VnaApplicationDebugWindow());
        }

        public DialogBaseControl GetApplicationServiceControl()
        {
            return _appDebug ?? (_appDebug = new ZENDARO.Gui.VnaGui.ApplicationDebug.VnaApplicationDebugWindow());
        }

        /// <summary>
        /// Snapshot of the USB device's connection state, taken when a dialog opens. It keeps its
        /// old value, initially false, whenever no USB device object exists at that moment.
        /// </summary>
        private bool _isVnaUSBConnectedOnDialogActivates;
        /// <summary>
        /// Records the USB state for IsSavedAllowed and always lets the dialog open.
        /// </summary>
        public bool AppHandleOnDialogActivate(ZENDARO.Gui.Common.Menus.Enumerations.DialogType type)
        {
            if (VnaView.UsbVnaDevice != null)
            {
                _isVnaUSBConnectedOnDialogActivates = VnaView.UsbVnaDevice.IsConnected;
            }
            
            return true;
        }

        public void AppHandleSave(ZENDARO.SysServices.SSEnum.FileType fileType)
        {
        }

        public void AppHandleRecall(ZENDARO.SysServices.SSEnum.FileType fileType)
        {
        }

        public IAutoSaveSettings AutoSaveSettings
        {
            get { return _appAutoSaveSetup; }
        }

        /// <summary>
        /// Delegates to the shared auto-save settings object, so the result depends on whatever was
        /// set through AutoSaveSettings.
        /// </summary>
        public void HandleAutoSave()
        {
            _appAutoSaveSetup.HandleAutoSave();
        }

        public bool AppHandleOnDialogDeactivate(ZENDARO.Gui.Common.Menus.Enumerations.DialogType type)
        {
            return true;
        }

        public void UpdateColorScheme(ZENDARO.VnaGui.View.GuiEnum.ColorScheme colorScheme)
        {

        }
        /* App specific Functions */
        
        private string GetActiveTraceGraphType()
        {

            string graphType = null;
            switch (ActiveTraceView.TraceType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.SWR:
                    graphType = "VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.DTFReturnLoss:
                    graphType = "DTF-RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.DTFSwr:
                    graphType = "DTF-VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.CableLoss:
                    graphType = "CL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.ReturnLoss:
                    graphType = "RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.Transmission:
                    graphType = "TR2P";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.ScalarCableLoss:
                    graphType = "TRES";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.SMITH:
                    graphType = "SC";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.Phase:
                    graphType = "PH";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.GroupDelay:
                    graphType = "GD";
                    break;
            }
            return graphType;
        }

        /// <summary>
        /// Joins the codes of the displayed traces as "[code]+[code]". The loop stops at the first
        /// trace whose number is at least the displayed count, so it relies on Traces being ordered
        /// by TraceNumber.
        /// </summary>
        private string GetDefaultFilename()
        {
            string fileNameString = null;

            int tracesDisplayedCount = TraceView.NumOfDisplayTraces;

            foreach (ZENDARO.VnaGui.View.ITrace trace in TraceView.Traces)
            {
                // With two traces displayed, traces Tr1 and Tr2 are used and the loop stops at the
                // third trace.
                if ((int)trace.TraceNumber >= tracesDisplayedCount)
                    break;

                string traceID = "[" + ConvertTraceTypeToGuiName(trace.TraceType) + "]";
                // Tr1 starts the string; later traces are appended with "+". If Tr1 is not visited
                // first, the string begins with "+" because null concatenates as empty.
                if (trace.TraceNumber == ZENDARO.VnaApp.VnaEnum.TraceEnum.Tr1)
                {
                    fileNameString = traceID;
                }
                else
                {
                    fileNameString = fileNameString + "+" + traceID;
                }
            }

            return fileNameString;
        }

        /// <summary>
        /// Uses the string form of ResponseType for the first one to four traces. Any other
        /// displayed count, including zero, yields an empty string.
        /// </summary>
        private string GetDefaultFilenameVna()
        {
            StringBuilder fileNameString = new StringBuilder();


            int tracesDisplayedCount = TraceView.NumOfDisplayTraces;
            // Two traces whose response types print as X and Y give "[X]+[Y]".
            switch (tracesDisplayedCount)
            {
                case 1:
                    var trace0 = TraceView.Traces.Select(0);
                    fileNameString.Append("[" + trace0.ResponseType + "]");
                    break;
                case 2:
                    var trace1 = TraceView.Traces.Select(0);
                    fileNameString.Append("[" + trace1.ResponseType + "]" + "+");
                    trace1 = TraceView.Traces.Select(1);
                    fileNameString.Append("[" + trace1.ResponseType + "]");
                    break;
                case 3:
                    var trace2 = TraceView.Traces.Select(0);
                    fileNameString.Append("[" + trace2.ResponseType + "]" + "+");
                    trace2 = TraceView.Traces.Select(1);
                    fileNameString.Append("[" + trace2.ResponseType + "]" + "+");
                    trace2 = TraceView.Traces.Select(2);
                    fileNameString.Append("[" + trace2.ResponseType + "]");
                    break;
                case 4:
                    var trace3 = TraceView.Traces.Select(0);
                    fileNameString.Append("[" + trace3.ResponseType + "]" + "+");
                    trace3 = TraceView.Traces.Select(1);
                    fileNameString.Append("[" + trace3.ResponseType + "]" + "+");
                    trace3 = TraceView.Traces.Select(2);
                    fileNameString.Append("[" + trace3.ResponseType + "]" + "+");
                    trace3 = TraceView.Traces.Select(3);
                    fileNameString.Append("[" + trace3.ResponseType + "]");
                    break;
            }
            return fileNameString.ToString();
        }

        /// <summary>
        /// Maps a trace type to a short filename code; any type not listed returns null, which
        /// produces "[]" in GetDefaultFilename.
        /// </summary>
        private string ConvertTraceTypeToGuiName(ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum traceType)
        {
            string graphType = null;
            switch (traceType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.SWR:
                    graphType = "VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.DTFReturnLoss:
                    graphType = "DTF-RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.DTFSwr:
                    graphType = "DTF-VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.CableLoss:
                    graphType = "CL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.ReturnLoss:
                    graphType = "RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.Transmission:
                    graphType = "TR2P";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.ScalarCableLoss:
                    graphType = "TRES";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.SMITH:
                    graphType = "SC";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.Phase:
                    graphType = "PH";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.GroupDelay:
                    graphType = "GD";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.LogMagA1:
                    graphType = "A1";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.LogMagB1:
                    graphType = "B1";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.LogMagA2:
                    graphType = "A2";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.TraceTypeEnum.LogMagB2:
                    graphType = "B2";
                    break;
            }
            return graphType;
        }

        private string GetViewGraphType()
        {
            string fileName = null;
            switch (VnaView.MeasurementType)
            {
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.A1:
                    fileName = "A1";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.A1AndB1:
                    fileName = "A1&B1";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.B1:
                    fileName = "B1";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.CableLoss:
                    fileName = "CL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.CableLossAndDTFReturnLoss:
                    fileName = "CL&DTF-RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.DTFReturnLoss:
                    fileName = "DTF-RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.DTFSWR:
                    fileName = "DTF-VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.ReturnLoss:
                    fileName = "RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.ReturnLossAndDTFReturnLoss:
                    fileName = "RL&DTF-RL";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.SWR:
                    fileName = "VSWR";
                    break;
                case ZENDARO.VnaGui.View.GuiEnum.MeasurementType.SWRAndDTFSWR:
                    fileName = "VSWR&DTF-VSWR";
                    break;
            }
            return fileName;
        }

        /// <summary>
        /// Prefixes the displayed-trace count, so two non-VNA traces of types ReturnLoss and
        /// CableLoss give "2x [RL]+[CL]".
        /// </summary>
        private string GetAppExtension()
        {
            string displayTraceCount = TraceView.NumOfDisplayTraces + "x ";
            string displayTraceString;
            // MenuVna builds names from response types; other modes use the trace-type codes.
            if (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna)
            {
                displayTraceString = displayTraceCount + GetDefaultFilenameVna();
            }
            else
            {
                displayTraceString = displayTraceCount + GetDefaultFilename();
            }

            return displayTraceString;
        }

        /// <summary>
        /// Each read refills the shared list and rewrites suggested filenames on the shared
        /// descriptors, so a list returned earlier changes too. MenuVna gives 4 fixed entries plus
        /// 6; other modes give 4 plus 2. Outside Bar menu mode, 2 full-image entries are added at
        /// the end.
        /// </summary>
        public List<SaveRecallInfo> SaveRecallInfoList
        {
            get
            {
                if (_listSaveRecallInfo == null)
                    _listSaveRecallInfo = new List<SaveRecallInfo>();
                else
                    _listSaveRecallInfo.Clear();

                // Computed once so every descriptor receives the same name from a single read of
                // the model number and traces.
                var suggestedFilename = SuggestedFilename;
                var measurementSaveRecallInfo = GetMeasurementSaveRecallInfo();
                measurementSaveRecallInfo.SuggestedFilename = suggestedFilename;
                _setupFileInfo.SuggestedFilename = suggestedFilename;
                _jpegFileInfo.SuggestedFilename = suggestedFilename;
                _screenshotFileInfo.SuggestedFilename = suggestedFilename;
                _listSaveRecallInfo.Add(_allFileInfo);
                // Always the mode's measurement descriptor, _sVnaFileInfo or _datFileInfo,
                // following GetMeasurementSaveRecallInfo.
                _listSaveRecallInfo.Add(measurementSaveRecallInfo);
                _listSaveRecallInfo.Add(_setupFileInfo);
                _listSaveRecallInfo.Add(_screenshotFileInfo);
                if (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna)
                {
                    _s2pRI.SuggestedFilename = suggestedFilename;
                    _s2pDB.SuggestedFilename = suggestedFilename;
                    _s2pMA.SuggestedFilename = suggestedFilename;
                    _textFileInfo.SuggestedFilename = suggestedFilename;
                    _csvFileInfo.SuggestedFilename = suggestedFilename;
                    _listSaveRecallInfo.Add(_s2pRI);
                    _listSaveRecallInfo.Add(_s2pMA);
                    _listSaveRecallInfo.Add(_s2pDB);
                    _listSaveRecallInfo.Add(_s2P);
                    _listSaveRecallInfo.Add(_textFileInfo);
                    _listSaveRecallInfo.Add(_csvFileInfo);
                    // The "all files" filter is switched with the mode, so it must be set on each
                    // read rather than once.
                    _allFileInfo.ExtensionList = _vnaAllExtList;
                }
                else
                {
                    _textFileInfo.SuggestedFilename = suggestedFilename;
                    _csvFileInfo.SuggestedFilename = suggestedFilename;
                    _listSaveRecallInfo.Add(_textFileInfo);
                    _listSaveRecallInfo.Add(_csvFileInfo);
                    _allFileInfo.ExtensionList = _siteMasterAllExtList;
                }
                // The full-screen image entries are offered only when the menu mode is not Bar.
                if (Main_Gui.MenuMode != ZENDARO.Gui.Common.Menus.Enumerations.MenuMode.Bar)
                {
                    _listSaveRecallInfo.Add(_fullImagePngFileInfo);
                    _listSaveRecallInfo.Add(_fullImageBmpFileInfo);
                }

                return _listSaveRecallInfo;

            }
        }
        /// <summary>
        /// Model number with every "/" removed, a space, then the trace string; model "X/Y" with
        /// one ReturnLoss trace outside MenuVna gives "XY 1x [RL]".
        /// </summary>
        public string SuggestedFilename
        {
            get
            {
                var traceString = GetAppExtension();
                var saveRecallSuggestedFileName = SystemView.ModelNumberProperty.Replace("/", "");
                return saveRecallSuggestedFileName + " " + traceString;
            }
        }
        /// <summary>
        /// Builds the same name as SuggestedFilename and writes it onto the shared measurement
        /// descriptor before returning it, so the change stays on that object.
        /// </summary>
        public SaveRecallInfo MeasurementFileInfo
        {
            get
            {
                string traceString = GetAppExtension();
                string suggestedFilename = SystemView.ModelNumberProperty.Replace("/", "") + " " + traceString;
                var measurementFileInfo = GetMeasurementSaveRecallInfo();
                measurementFileInfo.SuggestedFilename = suggestedFilename;
                return measurementFileInfo;
            }
        }

        /// <summary>
        /// Returns the shared instance, not a copy, so callers' changes persist into later
        /// save/recall lists.
        /// </summary>
        internal SaveRecallInfo GetMeasurementSaveRecallInfo()
        {
            SaveRecallInfo info = (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna)
                ? _sVnaFileInfo
                : _datFileInfo;
            return info;
        }

        /// <summary>
        /// The same mode test as GetMeasurementSaveRecallInfo, keeping the extension filter in step
        /// with the measurement format.
        /// </summary>
        internal string[] GetAllExtensionList()
        {
            return (Main_Gui.AppMode == ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus.MenuVna) ? _vnaAllExtList : _siteMasterAllExtList;
        }

        public bool AppHandleQuickSnapshot(ZENDARO.VnaGui.View.IScreenCapture setup)
        {
            return true;
        }

        /// <summary>
        /// Disallowed while the RF calibration is in its calibration state.
        /// </summary>
        public bool IsSuperTestAllowed
        {
            get { return !VnaView.RFCal.InCalState; }
        }

        /// <summary>
        /// One result object reused by every call; each call resets it, so a result held from an
        /// earlier call is overwritten.
        /// </summary>
        private SaveAllowedInformation _saveAllowedInformation = new SaveAllowedInformation() { IsAllowed = true, ReasonMessage = "", Title = "" };
        public SaveAllowedInformation IsSavedAllowed(ZENDARO.SysServices.SSEnum.FileType fileType)
        {
            _saveAllowedInformation.IsAllowed = true;
            _saveAllowedInformation.ReasonMessage = "";
            _saveAllowedInformation.Title = "";
            // Blocks only measurement saves, and only when a USB device object exists and was not
            // connected at dialog activation. It checks the stored snapshot, not the live
            // connection.
            if (VnaView.UsbVnaDevice != null &&
                fileType == ZENDARO.SysServices.SSEnum.FileType.Measurement &&
                !_isVnaUSBConnectedOnDialogActivates)
            {
                _saveAllowedInformation.IsAllowed = false;
                _saveAllowedInformation.ReasonMessage = "No USB SiteMaster Detected.  Exit the Save Dialog and connect USB SiteMaster to continue.";
                _saveAllowedInformation.Title = "Saving Measurement Not Available!";
                return _saveAllowedInformation; 
            }
            return _saveAllowedInformation;
        }   

    }
}
