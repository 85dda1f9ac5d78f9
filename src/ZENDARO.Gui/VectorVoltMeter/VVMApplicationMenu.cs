/*
 * Connects the vector voltmeter application to the shared menu framework. The constructor builds
 * the menu controller and status control, the auto-save setup, and one SaveRecallInfo entry per
 * offered file kind, then fills in the entries' descriptions. A culture-change subscription
 * refreshes the key names and descriptions afterwards. Each read of SaveRecallInfoList refills one
 * shared list and stamps a suggested filename on five of the entries; that name is built from the
 * model number and the active channel's measurement type. Several interface hooks return fixed
 * values or do nothing.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.VectorVoltMeter.Menus;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Gui.VectorVoltMeter
{
   public class VVMApplicationMenu : IApplicationMenu
   {
      private VVMMenuController _menuCtrl;
      private VVMStatusInfo _statusInfoCtrl;
      private readonly string _applicationName;
      /// <summary>
      /// Six slots are allocated, but UpdateMenuKeyName writes only indexes 0 through 4, and
      /// nothing in this class writes index 5.
      /// </summary>
      private readonly string[] _keysName = new string[6];
      private readonly ApplicationMenus _applicationCode;
      private bool _isActivated;

      private SaveRecallInfo _screenshotFileInfo;
      private SaveRecallInfo _allFileInfo;
      private SaveRecallInfo _textFileInfo;
      private SaveRecallInfo _csvFileInfo;
      private SaveRecallInfo _measurementFileInfo;
      private SaveRecallInfo _setupFileInfo;
      private SaveRecallInfo _fullImagePngFileInfo;
      private SaveRecallInfo _fullImageBmpFileInfo;
      private List<SaveRecallInfo> _listSaveRecallInfo;
      private readonly VVMAutoSave _appAutoSaveSetup;

      /// <summary>
      /// One shared instance, allowed and with empty message and title, is handed back by
      /// IsSavedAllowed for every file type.
      /// </summary>
      private SaveAllowedInformation _saveAllowedInformation = new SaveAllowedInformation { IsAllowed = true, ReasonMessage = string.Empty, Title = string.Empty };

      public VVMApplicationMenu(MenuKeyControl menukey)
      {
         _applicationCode = ApplicationMenus.MenuVVM;
         // The enum value is cast to int and used as an index into ApplicationNameString, so it
         // must fall inside that array.
         _applicationName = ApplicationNameString[(int)_applicationCode];

         _menuCtrl = new VVMMenuController() {Dock = DockStyle.Fill};
         UpdateMenuKeyName();

         _statusInfoCtrl = new VVMStatusInfo(_menuCtrl, menukey)
                              {
                                 Dock = DockStyle.Fill
                              };

         // Keeps the menu key names and the save/recall descriptions in step with the UI language
         // through InstanceCultureChanged.
         ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
         // _isActivated already defaults to false, so this assignment takes the setter's no-change
         // path and leaves _menuCtrl.Visible untouched.
         ActivateMenus = false;

         // Auto-save targets measurement files with the VVM measurement extension and starts
         // disabled, so HandleAutoSave is driven by this object's settings.
         _appAutoSaveSetup = new VVMAutoSave()
           {
              FileType = FileType.Measurement,
              IsAutoSave = false,
              FilenameExtension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.VVMMeasurement],
              DialogMngr = GuiManagerFactory.Instance.GetDialogManager()
           };

         // The extension variable is reused for each entry below, and each entry's ExtensionList
         // holds just its own extension.
         var extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Png];
         _screenshotFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Image,
            RecallPermitted = true,
            SavePermitted = true,
            FileManagementPermitted = true,
            FullScreen = false,
            SuggestedFilename = "ScreenShot",
            ExtensionList = new string[] { extension }
         };

         extension = SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Text ];
         _textFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Text,
            RecallPermitted = false,
            SavePermitted = true,
            FileManagementPermitted = true,
            FullScreen = false,
            SuggestedFilename = "Text",
            ViewExtEnum = FileExtensionEnum.Text,
            ExtensionList = new string[] { extension }
         };

         extension = SSConstants.FileExtensionStrings[(int) FileExtensionEnum.CSV ];
         _csvFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Text,
            RecallPermitted = false,
            SavePermitted = true,
            FileManagementPermitted = true,
            FullScreen = false,
            SuggestedFilename = "CSV",
            ViewExtEnum = FileExtensionEnum.CSV,
            ExtensionList = new string[] { extension }
         };

         extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.VVMMeasurement];
         _measurementFileInfo = new SaveRecallInfo
                                {
                                   FileExtension = extension,
                                   FileType = FileType.Measurement,
                                   RecallPermitted = true,
                                   SavePermitted = true,
                                   FileManagementPermitted = true,
                                   SuggestedFilename = "Measurement",
                                   ViewExtEnum = FileExtensionEnum.VVMMeasurement,
                                   ExtensionList = new string[] { extension }
                                };

         extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Setup];
         _setupFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Setup,
            RecallPermitted = true,
            SavePermitted = true,
            FileManagementPermitted = true,
            SuggestedFilename = "Setup",
            ViewExtEnum = FileExtensionEnum.Setup,
            ExtensionList = new string[] { extension }
         };

         // The two full-screen entries differ from the screenshot entry in setting FullScreen and
         // denying file management. SaveRecallInfoList lists them only outside bar menu mode.
         extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Bmp];
         _fullImageBmpFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Image,
            RecallPermitted = true,
            SavePermitted = true,
            FileManagementPermitted = false,
            FullScreen = true,
            SuggestedFilename = "ScreenShot",
            ExtensionList = new string[] { extension }
         };

         extension = SSConstants.FileExtensionStrings[(int)FileExtensionEnum.Png];
         _fullImagePngFileInfo = new SaveRecallInfo
         {
            FileExtension = extension,
            FileType = FileType.Image,
            RecallPermitted = true,
            SavePermitted = true,
            FileManagementPermitted = false,
            FullScreen = true,
            SuggestedFilename = "ScreenShot",
            ExtensionList = new string[] { extension }
         };

         // This catch-all entry uses "*" with four extensions and allows recall only. Reading
         // SuggestedFilename here queries the system log and the active VVM channel view, so both
         // must already be available when the constructor runs.
         _allFileInfo = new SaveRecallInfo
         {
            FileExtension = "*",
            FileType = FileType.Image,
            RecallPermitted = true,
            SavePermitted = false,
            FileManagementPermitted = false,
            SuggestedFilename = SuggestedFilename,
            ExtensionList = new string[]
                                         {
                                            SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Png],
                                            SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Bmp],
                                            SSConstants.FileExtensionStrings[(int) FileExtensionEnum.Setup],
                                            SSConstants.FileExtensionStrings[(int) FileExtensionEnum.VVMMeasurement],
                                         }
         };

         // This has to run after every entry exists, because the method writes to all eight of
         // them.
         UpdateSaveRecallDescription();
      }

      #region Update
      /// <summary>
      /// Only the all, measurement and setup descriptions come from resources and follow the
      /// culture. The other five are fixed strings and do not change when the language changes.
      /// </summary>
      private void UpdateSaveRecallDescription()
      {
         _allFileInfo.Description = ResourceManager.Instance.GetString("FileTypeAll");
         _measurementFileInfo.Description = ResourceManager.Instance.GetString("FileTypeMeasurement");
         _setupFileInfo.Description = ResourceManager.Instance.GetString("FileTypeSetup");
         _screenshotFileInfo.Description = "ScreenShot";
         _textFileInfo.Description = "Text";
         _csvFileInfo.Description = "CSV";
         _fullImageBmpFileInfo.Description = "Full bmp";
         _fullImagePngFileInfo.Description = "Full png";
      }

      /// <summary>
      /// Reruns both update steps so the key names and resource-based descriptions match the newly
      /// selected culture.
      /// </summary>
      private void InstanceCultureChanged(object sender, System.EventArgs e)
      {
         UpdateMenuKeyName();
         UpdateSaveRecallDescription();
      }
      #endregion

      #region IApplicationMenu Members

      public bool ActivateMenus
      {
         get
         {
            return _isActivated;
         }
         set
         {
            // The guard touches Visible only on a real change, so setting the current value again
            // has no side effect.
            if (_isActivated != value)
            {
               _menuCtrl.Visible = value;
               _isActivated = value;
            }
         }
      }

      public BaseMenuController MenuController
      {
         get
         {
            return _menuCtrl;
         }
      }

      public Control StatusInfo
      {
         get
         {
            return _statusInfoCtrl;
         }
      }

      // not used
      public Control ChannelStatusInfo
      {
         get
         {
            return null;
         }
      }

      /// <summary>
      /// Each read refreshes the array and then returns the same instance, so a caller that
      /// modifies it changes the field itself.
      /// </summary>
      public string[] MenuKeysName
      {
         get
         {
            UpdateMenuKeyName();
            return _keysName;
         }
      }

      public string ApplicationName
      {
         get
         {
            return _applicationName;
         }
      }

      public ApplicationMenus ApplicationMenu
      {
         get 
         { 
            return _applicationCode; 
         }
      }

      public IAutoSaveSettings AutoSaveSettings
      {
         get 
         { 
            return _appAutoSaveSetup; 
         }
      }

      public void HandleAutoSave()
      {
         _appAutoSaveSetup.HandleAutoSave();
      }

      public DialogBaseControl GetApplicationDebugControl()
      {
         return null;
      }

      public DialogBaseControl GetApplicationServiceControl()
      {
         return null;
      }

      /// <summary>
      /// The same list object is cleared and refilled on every read, so a list obtained earlier
      /// changes with each later read. The order is all, measurement, setup, screenshot, text, CSV,
      /// then full png and full bmp. For example, bar mode yields 6 entries and any other mode
      /// yields 8.
      /// </summary>
      public List<SaveRecallInfo> SaveRecallInfoList
      {
         get
         {
            //local store will be cleared and old suggested file name will be set
            if (_listSaveRecallInfo == null)
            {
               _listSaveRecallInfo = new List<SaveRecallInfo>();
            }
            else
            {
               _listSaveRecallInfo.Clear();
            }

            // new suggest file and update all save recall info
            var suggestedFilename = SuggestedFilename;
            _screenshotFileInfo.SuggestedFilename = suggestedFilename;
            _csvFileInfo.SuggestedFilename = suggestedFilename;
            _textFileInfo.SuggestedFilename = suggestedFilename;
            _setupFileInfo.SuggestedFilename = suggestedFilename;
            _measurementFileInfo.SuggestedFilename = suggestedFilename;

            //add save recall file extion list
            _listSaveRecallInfo.Add(_allFileInfo);
            _listSaveRecallInfo.Add(_measurementFileInfo);
            _listSaveRecallInfo.Add(_setupFileInfo);
            _listSaveRecallInfo.Add(_screenshotFileInfo);
            _listSaveRecallInfo.Add(_textFileInfo);
            _listSaveRecallInfo.Add(_csvFileInfo);

            // The two full-screen image entries are offered in every menu mode except
            // the bar menu mode.
            if (Main_Gui.MenuMode != MenuMode.Bar)
            {
               _listSaveRecallInfo.Add(_fullImagePngFileInfo);
               _listSaveRecallInfo.Add(_fullImageBmpFileInfo);
            }
          
            return _listSaveRecallInfo;
         }
      }

      private ISystemLog SystemView
      {
         get { return ServiceFactory.GetInstance().GetView().SystemLog; }
      }

      /// <summary>
      /// The view is resolved again on each access, so results follow whichever channel is active
      /// at that moment.
      /// </summary>
      private IVVMView VVMView
      {
         get { return VVMFactory.GetInstance().GetActiveChannelView(); }
      }

      /// <summary>
      /// Every slash in the model number is stripped before the measurement tag is appended. For
      /// example, a model "AB/12" measuring transmission gives "AB12 Tran".
      /// </summary>
      public string SuggestedFilename
      {
         get
         {
            var stringBuilder = GetAppExtension();
            return SystemView.ModelNumberProperty.Replace("/", "") + " " + stringBuilder;
         }
      }

      /// <summary>
      /// This maps the active channel's measurement type to a short tag for filenames. Any type not
      /// listed falls to "Unknown" rather than failing.
      /// </summary>
      private string GetAppExtension()
      {
         string ext;

         switch (VVMView.Measurement.MeasurementType)
         {
            case VVMMeasurementType.Reflection:
               ext = "Refl";
               break;

            case VVMMeasurementType.AOverB:
               ext = "AB";
               break;

            case VVMMeasurementType.AOverOne:
               ext = "A";
               break;

            case VVMMeasurementType.BOverA:
               ext = "BA";
               break;

            case VVMMeasurementType.BOverOne:
               ext = "B";
               break;

            case VVMMeasurementType.Transmission:
               ext = "Tran";
               break;

            default:
               ext = "Unknown";
               break;
         }

         return ext;
      }

      /// <summary>
      /// The dialog, save, recall and snapshot hooks below add no application behaviour. The bool
      /// hooks return true and the void hooks return immediately.
      /// </summary>
      public bool AppHandleOnDialogActivate(DialogType type)
      {
         return true;
      }

      public void AppHandleSave(FileType fileType)
      {
         return;
      }

      public void AppHandleRecall(FileType fileType)
      {
         return;
      }


      public bool AppHandleQuickSnapshot(IScreenCapture setup)
      {
         return true;
      }

      public bool AppHandleOnDialogDeactivate(DialogType type)
      {
         return true;
      }

      #endregion

      /// <summary>
      /// The scheme is passed to the VVM display control obtained from the GUI manager factory, not
      /// to the menu controller held here.
      /// </summary>
      public void UpdateColorScheme(ColorScheme colorScheme)
      {
         var dispCtrl = GuiManagerFactory.Instance.GetVVMDisplayControl();
         dispCtrl.UpdateColorScheme(colorScheme);
      }

      /// <summary>
      /// Five strings are copied from VVMMenuEnum.VVMMenuKeysString, so that array needs at least
      /// five elements.
      /// </summary>
      private void UpdateMenuKeyName()
      {
         _keysName[0] = VVMMenuEnum.VVMMenuKeysString[0];
         _keysName[1] = VVMMenuEnum.VVMMenuKeysString[1];
         _keysName[2] = VVMMenuEnum.VVMMenuKeysString[2];
         _keysName[3] = VVMMenuEnum.VVMMenuKeysString[3];
         _keysName[4] = VVMMenuEnum.VVMMenuKeysString[4];
      }

      #region IApplicationMenu Members
      /// <summary>
      /// The condition is checked on each read: a super test is allowed only while the active
      /// channel's RF calibration is not in its calibration state.
      /// </summary>
      public bool IsSuperTestAllowed
      {
         get { return !VVMView.RFCal.InCalState; }
      }

      /// <summary>
      /// fileType is ignored and the shared instance is returned, so any change made to that object
      /// would affect the answer for every file type.
      /// </summary>
      public SaveAllowedInformation IsSavedAllowed(FileType fileType)
      {
         return _saveAllowedInformation;
      }

      #endregion
   }
}
