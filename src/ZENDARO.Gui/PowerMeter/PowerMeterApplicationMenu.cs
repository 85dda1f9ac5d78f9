/*
 * Provides the power meter's application menu, which serves two modes, PM and HiPM, chosen by
 * reading Main_Gui.AppMode each time a mode-dependent member is used. The constructor builds the
 * menu controller, the status bar, the auto-save settings and a fixed set of SaveRecallInfo
 * entries. It also subscribes to culture changes, so soft-key labels and file-type descriptions
 * are refreshed when the language changes. SaveRecallInfoList rebuilds one shared list on every
 * read, picking the PM or HiPM entries and rewriting the suggested file names of the shared ones.
 * Most dialog, save and snapshot hooks accept every request and do nothing else.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.PowerMeter.ApplicationDebug;
using ZENDARO.Gui.PowerMeter.Menus;
using ZENDARO.PowerMeter.View;
using ZENDARO.SysServices;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ApplicationMenus = ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus;
using DialogType = ZENDARO.Gui.Common.Menus.Enumerations.DialogType;
using FileType = ZENDARO.SysServices.SSEnum.FileType;

namespace ZENDARO.Gui.PowerMeter
{
    public class PowerMeterApplicationMenu : IApplicationMenu
    {
        private readonly PowerMeterMenuController _menuCtrl;
        private readonly PowerMeterStatusBar _statusInfo;

        private readonly string _applicationName;
        private readonly ApplicationMenus _applicationCode;
        private bool _isActivated;

        /// <summary>
        /// Created on the first GetApplicationDebugControl call and reused afterwards.
        /// </summary>
        private DialogBaseControl _appDebug ;
        /// <summary>
        /// A single list instance is reused. A caller keeping an earlier result sees it cleared and
        /// refilled on the next read of SaveRecallInfoList.
        /// </summary>
        private List<SaveRecallInfo> _listSaveRecallInfo;
        private SaveRecallInfo _measurementFileInfo;
        private SaveRecallInfo _measurementFileInfoHipm;
        private SaveRecallInfo _setupFileInfo;
        private SaveRecallInfo _screenshotFileInfo;
        private SaveRecallInfo _fullImagePngFileInfo;
        private SaveRecallInfo _fullImageBmpFileInfo;
        private SaveRecallInfo _jpegFileInfo;
        private SaveRecallInfo _allFileInfo;
        private SaveRecallInfo _allFileInfoHipm;

        /// <summary>
        /// Holds the six soft-key labels filled by UpdateMenuKeyName. MenuKeysName returns this
        /// same array, not a copy.
        /// </summary>
        private readonly string[] _keysName = new string[6];
        private readonly PowerMeterAutoSave _appAutoSaveSetup;
        /// <summary>
        /// One value is returned by IsSavedAllowed for every file type; because
        /// SaveAllowedInformation is a struct, each caller gets its own copy.
        /// </summary>
        private SaveAllowedInformation _saveAllowedInformation = new SaveAllowedInformation
                                                                     {
                                                                         IsAllowed = true,
                                                                         ReasonMessage = "",
                                                                         Title = "",
                                                                     };

    

        public PowerMeterApplicationMenu(MenuKeyControl menukey)
        {
            _applicationCode = ApplicationMenus.MenuPm;
            // The enum value is cast to an int and used as the index into ApplicationNameString.
            _applicationName = Enumerations.ApplicationNameString[(int)(_applicationCode)];
            _menuCtrl = new PowerMeterMenuController { Dock = DockStyle.Fill };
            // The status bar is given the menu controller and the key control; both fill their
            // parent.
            _statusInfo = new PowerMeterStatusBar(_menuCtrl,menukey) { Dock = DockStyle.Fill };
            UpdateMenuKeyName();

            // Culture changes call InstanceCultureChanged, which refreshes labels and
            // descriptions; the finalizer removes this handler.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            // _isActivated already defaults to false, so this setter sees no change and leaves the
            // controls' Visible state untouched.
            ActivateMenus = false;

            // Auto-save starts switched off and uses the same extension entry, index 6, as the PM
            // measurement entry.
            _appAutoSaveSetup = new PowerMeterAutoSave
                                    {
                                        FileType = FileType.Measurement,
                                        IsAutoSave = false,
                                        FilenameExtension = ZENDARO.SysServices.SSConstants.FileExtensionStrings[6],
                                        DialogMngr = GuiManagerFactory.Instance.GetDialogManager()
                                    };       

            string strExtXlsx = ZENDARO.SysServices.SSConstants.FileExtensionStrings[6];
            // SuggestedFilename is read once here, from the model number at construction. The
            // measurement and all-files entries are never rewritten later, unlike setup,
            // screenshot and full-image.
            _measurementFileInfo = new SaveRecallInfo
            {
                FileExtension = strExtXlsx,
                FileType = FileType.Measurement,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                SuggestedFilename = PMSuggestedFilename,
                ExtensionList = new[] { strExtXlsx },
            };

            strExtXlsx = ZENDARO.SysServices.SSConstants.FileExtensionStrings[7];
            _measurementFileInfoHipm = new SaveRecallInfo
            {
                FileExtension = strExtXlsx,
                FileType = FileType.Measurement,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                SuggestedFilename = HiPMSuggestedFilename,
                ExtensionList = new[] { strExtXlsx }
            };


            string strExtSet = ZENDARO.SysServices.SSConstants.FileExtensionStrings[1];
            // Takes the mode-dependent SuggestedFilename at construction; SaveRecallInfoList
            // overwrites it on every read with the PM or HiPM name.
            _setupFileInfo = new SaveRecallInfo
            {
                FileExtension = strExtSet,
                FileType = FileType.Setup,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { strExtSet }
            };

            var strExtBmp = ZENDARO.SysServices.SSConstants.FileExtensionStrings[3];
            _screenshotFileInfo = new SaveRecallInfo
            {
                FileExtension = strExtBmp,
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = true,
                FullScreen = false,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { strExtBmp }
            };

            // Used for recall only: the "*" extension allows no save or file management, and its
            // ExtensionList covers entries 3, 4, 6 and 1.
            _allFileInfo = new SaveRecallInfo
            {
                FileExtension = "*",
                FileType = FileType.Measurement,
                RecallPermitted = true,
                SavePermitted = false,
                FileManagementPermitted = false,
                SuggestedFilename = PMSuggestedFilename,
                ExtensionList = new[] { ZENDARO.SysServices.SSConstants.FileExtensionStrings[3],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[4],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[6],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[1]}
            };

            // The HiPM counterpart of the all-files entry differs only in entry 7 instead of 6 and
            // in its HiPM suggested name.
            _allFileInfoHipm = new SaveRecallInfo
            {
                FileExtension = "*",
                FileType = FileType.Measurement,
                RecallPermitted = true,
                SavePermitted = false,
                FileManagementPermitted = false,
                SuggestedFilename = HiPMSuggestedFilename,
                ExtensionList = new[] { ZENDARO.SysServices.SSConstants.FileExtensionStrings[3],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[4],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[7],
                                        ZENDARO.SysServices.SSConstants.FileExtensionStrings[1]}
            };

            //Screenshot
            string strExtPng = ZENDARO.SysServices.SSConstants.FileExtensionStrings[2];
            _jpegFileInfo = new SaveRecallInfo()
            {
                FileExtension = strExtPng,
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = true,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { strExtPng }
            };

            // strExtBmp is reused and now holds entry 4. The full-image entries are full screen
            // and have file management off.
            strExtBmp = ZENDARO.SysServices.SSConstants.FileExtensionStrings[4];
            _fullImageBmpFileInfo = new SaveRecallInfo
            {
                FileExtension = strExtBmp,
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = true,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { strExtBmp }
            };

            strExtPng = ZENDARO.SysServices.SSConstants.FileExtensionStrings[3];
            _fullImagePngFileInfo = new SaveRecallInfo
            {
                FileExtension = strExtPng,
                FileType = FileType.Screenshot,
                RecallPermitted = true,
                SavePermitted = true,
                FileManagementPermitted = false,
                FullScreen = true,
                SuggestedFilename = SuggestedFilename,
                ExtensionList = new[] { strExtPng }
            };

            // Descriptions are filled only after every entry exists, because
            // UpdateSaveRecallDescription writes to all nine.
            UpdateSaveRecallDescription();

        }

    

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateMenuKeyName();
            UpdateSaveRecallDescription();
        }

        private void UpdateSaveRecallDescription()
        {
            // The five resource-based descriptions follow the current culture; the four image
            // descriptions below are fixed text and do not change with culture.
            _allFileInfo.Description = ResourceManager.Instance.GetString("FileTypeAll");
            _allFileInfoHipm.Description = ResourceManager.Instance.GetString("FileTypeAll");
            _setupFileInfo.Description = ResourceManager.Instance.GetString("FileTypeSetup");
            _measurementFileInfo.Description = ResourceManager.Instance.GetString("FileTypeMeasurement");
            _measurementFileInfoHipm.Description = ResourceManager.Instance.GetString("FileTypeMeasurement");

            _screenshotFileInfo.Description = "ScreenShot";
            _jpegFileInfo.Description = "JPEG";
            _fullImageBmpFileInfo.Description = "Full bmp";
            _fullImagePngFileInfo.Description = "Full png";
        }

        ~PowerMeterApplicationMenu()
        {
            // Removes the culture handler subscribed in the constructor.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
        }

        /// <summary>
        /// The first soft key gets the fixed label "Display" only when the app is in HiPM mode and
        /// the active sensor is an in-line sensor. The other five labels always come from
        /// MenuKeysString.
        /// </summary>
        private void UpdateMenuKeyName()
        {
            // PowerMeterView is resolved at each call, so the first label follows the active
            // channel's sensor at the time of the read.
            if ((Main_Gui.AppMode == ApplicationMenus.MenuHiPm) && (PowerMeterView.CurrentSensorType == ZENDARO.PowerMeter.View.SensorType.InLineSensor))
            {
                _keysName[0] = "Display";
            }
            else
            {
                _keysName[0] = PowerMeterMenuEnum.MenuKeysString[0];
            }
            _keysName[1] = PowerMeterMenuEnum.MenuKeysString[1];
            _keysName[2] = PowerMeterMenuEnum.MenuKeysString[2];
            _keysName[3] = PowerMeterMenuEnum.MenuKeysString[3];
            _keysName[4] = PowerMeterMenuEnum.MenuKeysString[4];
            _keysName[5] = PowerMeterMenuEnum.MenuKeysString[5];
        }

        private ISystemLog SystemView
        {
            get
            {
                return ServiceFactory.GetInstance().GetView().SystemLog;
            }
        }

        private IPowerMeterView PowerMeterView
        {
            get
            {
                // Any active application type other than PowerMeter selects the high-accuracy
                // view; only PowerMeter uses the plain power meter view.
                if (SystemFactory.GetInstance().ViewController.CurrentView.ChannelCollection.ActiveChannel.ApplicationCollection.ActiveApplicationType 
                    != ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum.PowerMeter)
                {
                    return HiAccuracyPMFactory.GetInstance().GetActiveChannelView();
                }
                return PowerMeterFactory.GetInstance().GetActiveChannelView();

            }
        }

        #region IApplicationMenu Members

        public void UpdateColorScheme(ColorScheme colorScheme)
        {
            _statusInfo.UpdateColorScheme(colorScheme);
        }

        public BaseMenuController MenuController
        {
            get { return _menuCtrl; }
        }

        public string[] MenuKeysName
        {
            get
            {
                // Labels are refreshed on every read, so a mode or sensor change shows up without
                // a culture event. Writes into the returned array change the stored labels.
                UpdateMenuKeyName();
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

        public IAutoSaveSettings AutoSaveSettings
        {
            get { return _appAutoSaveSetup; }
        }

        public bool ActivateMenus
        {
            get { return _isActivated; }
            set
            {
                // Both controls change together and only on a real change, so repeating the same
                // value does nothing.
                if (_isActivated != value)
                {
                    _menuCtrl.Visible = value;
                    _statusInfo.Visible = value;
                    _isActivated = value;
                }
            }
        }

        public System.Windows.Forms.Control ChannelStatusInfo
        {
            // Provides no channel status control.
            get { return null; }
        }

        public System.Windows.Forms.Control StatusInfo
        {
            get    {            return _statusInfo;            }
        }

        public void HandleAutoSave()
        {
            _appAutoSaveSetup.HandleAutoSave();
        }

        public DialogBaseControl GetApplicationDebugControl()
        {
            // Created on the first call; later calls return the same window.
            return _appDebug ?? (_appDebug = new PowerMeterApplicationDebugWindow());
        }

        public DialogBaseControl GetApplicationServiceControl()
        {
            // Provides no service control.
            return null;
        }

        public List<SaveRecallInfo> SaveRecallInfoList
        {
            get
            {
                // The order is all-files, measurement, setup and screenshot, then the two
                // full-image entries. For example, Bar menu mode yields four entries and any other
                // mode yields six.
                if (_listSaveRecallInfo == null)
                {
                    _listSaveRecallInfo = new List<SaveRecallInfo>();
                }
                else
                {
                    _listSaveRecallInfo.Clear();
                }

                _listSaveRecallInfo.Add(AllFileInfo);
                _listSaveRecallInfo.Add(MeasurementFileInfo);
                // The suggested names of four shared entries are overwritten on each read, so the
                // last read sets what those objects hold.
                if (Main_Gui.AppMode == ApplicationMenus.MenuHiPm)
                {
                    _setupFileInfo.SuggestedFilename = HiPMSuggestedFilename;
                    _screenshotFileInfo.SuggestedFilename = HiPMSuggestedFilename;
                    _fullImageBmpFileInfo.SuggestedFilename = HiPMSuggestedFilename;
                    _fullImagePngFileInfo.SuggestedFilename = HiPMSuggestedFilename;
                }
                else
                {
                    _setupFileInfo.SuggestedFilename = PMSuggestedFilename;
                    _screenshotFileInfo.SuggestedFilename = PMSuggestedFilename;
                    _fullImageBmpFileInfo.SuggestedFilename = PMSuggestedFilename;
                    _fullImagePngFileInfo.SuggestedFilename = PMSuggestedFilename;
                }
                _listSaveRecallInfo.Add(_setupFileInfo);
                _listSaveRecallInfo.Add(_screenshotFileInfo);
                // Full-image entries are offered only outside the bar menu mode.
                if (Main_Gui.MenuMode != Enumerations.MenuMode.Bar)
                {
                    _listSaveRecallInfo.Add(_fullImagePngFileInfo);
                    _listSaveRecallInfo.Add(_fullImageBmpFileInfo);
                }
                return _listSaveRecallInfo;
            }
        }

        private string HiPMSuggestedFilename
        {
            // Slashes are removed from the model number; for example, "AB/12" gives "AB12 HiPM".
            get { return SystemView.ModelNumberProperty.Replace("/", "") + " HiPM"; }
        }

        private string PMSuggestedFilename
        {
            // The same rule gives "AB12 PM" for the model "AB/12".
            get { return SystemView.ModelNumberProperty.Replace("/", "") + " PM"; }
        }

        public string SuggestedFilename
        {
            get{
                // Only MenuHiPm selects the HiPM name here, whereas MeasurementFileInfo and
                // AllFileInfo pick HiPM for any mode other than MenuPm; a third mode value gets PM
                // names here but HiPM entries there.
                if (Main_Gui.AppMode == ApplicationMenus.MenuHiPm)
                {
                    return HiPMSuggestedFilename;
                }
                return PMSuggestedFilename;
            }
        }

        public SaveRecallInfo MeasurementFileInfo
        {
            get
            {
                if (Main_Gui.AppMode != ApplicationMenus.MenuPm)
                {
                    return _measurementFileInfoHipm;
                }
                return _measurementFileInfo;
            }
        }

        public SaveRecallInfo AllFileInfo
        {
            get
            {
                if (Main_Gui.AppMode != ApplicationMenus.MenuPm)
                {
                    return _allFileInfoHipm;
                }
                return _allFileInfo;
            }
        }

        /// <summary>
        /// Every dialog activation is accepted, and nothing else happens.
        /// </summary>
        public bool AppHandleOnDialogActivate(DialogType type)
        {
            return true;
        }

        /// <summary>
        /// Recall of any file type needs no extra handling here.
        /// </summary>
        public void AppHandleRecall(FileType fileType)
        {
        }

        /// <summary>
        /// Saving any file type needs no extra handling here.
        /// </summary>
        public void AppHandleSave(FileType fileType)
        {
        }

        /// <summary>
        /// Every dialog deactivation is accepted.
        /// </summary>
        public bool AppHandleOnDialogDeactivate(DialogType type)
        {
            return true;
        }

        /// <summary>
        /// Quick snapshots are accepted without using the capture setup.
        /// </summary>
        public bool AppHandleQuickSnapshot(IScreenCapture setup)
        {
            return true;
        }

        public bool IsSuperTestAllowed
        {
            get
            {
                // Super test is permitted in every state of this menu.
                return true;
            }
        }

        /// <summary>
        /// The file type is ignored: the answer is always allowed, with an empty reason and title.
        /// </summary>
        public SaveAllowedInformation IsSavedAllowed(FileType fileType)
        {
            return _saveAllowedInformation;
        }

        #endregion

    }
}

namespace ZENDARO.Gui
{
    /// <summary>
    /// A value type, so each copy of the information is changed independently of the others.
    /// </summary>
    public struct SaveAllowedInformation
    {
        public bool IsAllowed { get; set; }
        public string ReasonMessage { get; set; }
        public string Title { get; set; }

    }
}
