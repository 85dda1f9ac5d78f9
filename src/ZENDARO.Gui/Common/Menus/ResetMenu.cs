/*
 * Runs a system menu with a Reset button and an Update Firmware button, and drives the firmware
 * update from a USB drive. A released Update Firmware button finds a USB drive, reads the first
 * .bin name under the update folder and asks the user to confirm. On Continue it holds the
 * instrument and runs ExecuteFirmwareUpdate. That method validates the package, copies image,
 * boot, system and help files, programs the FPGA on SPA instruments and ends in
 * HandleFirmwareUpdateCompleted. _fwUpdateFileName, ShowFirmwareUpdateMessagebox,
 * IsHardShutdownRequired and _shutDownRestart carry state between these steps, so
 * HandleFirmwareUpdate must run before ExecuteFirmwareUpdate.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Configurable;
using ZENDARO.SysServices;
using ZENDARO.Common.Threading;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Builds on CollapsibleMenu: InitializeMenus adds the buttons, UpdateLanguages sets their
    /// captions and menuButton_StateChangedEvent handles their releases; every dialog goes through
    /// MenuCtrl.DialogHandler.
    /// </summary>
    class ResetMenu : CollapsibleMenu
    {
        #region Members

        /// <summary>
        /// Opens the reset setup dialog when released; its MenuKeyName doubles as the resource key
        /// for its caption.
        /// </summary>
        ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuReset;
        /// <summary>
        /// Starts the USB firmware update flow when released.
        /// </summary>
        ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuUpdateFirmware;

        /// <summary>
        /// The first .bin file name on the USB drive, without its extension, as set by
        /// GetBinFileName. It is shown in the confirmation box and the progress log, and
        /// ValidateVersionChange parses it, so it must be set before ExecuteFirmwareUpdate runs.
        /// </summary>
        private String _fwUpdateFileName;

        #endregion

        #region Properties

        /// <summary>
        /// Passed to View.SetSaveSettingComplete once a successful update finishes. It stays
        /// RestartOS unless ShowHardShutdownMessage switches it to PowerButton after the FPGA has
        /// been programmed and a hard shutdown is required.
        /// </summary>
        private ZENDARO.SysServices.SSEnum.ShutDownSrc _shutDownRestart = ZENDARO.SysServices.SSEnum.ShutDownSrc.RestartOS;
        public ZENDARO.VnaGui.View.ISystemControl View
        {
            // Looked up from the service factory on every access rather than cached, so each View
            // call gets whatever instance the factory currently returns.
            get { return ZENDARO.Builder.ServiceFactory.GetInstance().GetView(); }
        }

        private bool ShowFirmwareUpdateMessagebox
        {
            // Set true at the start of ExecuteFirmwareUpdate. The specific failure helpers clear
            // it before calling HandleFirmwareUpdateCompleted, so the generic success or failure
            // box is not shown on top of their own message.
            get;
            set;
        }

        /// <summary>
        /// Hard shutdown is required in cases where there is a version mismatch between fabric 
        /// and firmware
        /// </summary>
        private bool IsHardShutdownRequired
        {
            // Written only by CheckForFpgaDowngradeScheme, so it is only updated on SPA
            // instruments, and read by ShowHardShutdownMessage; otherwise it keeps its default of
            // false.
            get;
            set;
        }

        #endregion

        #region Helper methods

        protected override void InitializeMenus()
        {

            // Marks this menu as a system menu and gives it the key "ResetMenu" before the buttons
            // are added.
            SystemMenu = true;

            KeyName = "ResetMenu";

            // The reset button is a Dialog type button and the firmware button is an Action type
            // button; each gets the image set that matches its type.
            _menuReset = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.Dialog);
            _menuReset.ImageResx = Enumerations.DialogButtonImageResx;
            _menuReset.MenuKeyName = "Reset";
            AddControl(_menuReset);

            _menuUpdateFirmware = new ZENDARO.Gui.Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.Action);
            _menuUpdateFirmware.ImageResx = Enumerations.ActionButtonImageResx;
            _menuUpdateFirmware.MenuKeyName = "UpdateFirmware";
            AddControl(_menuUpdateFirmware);
        }

        protected override void UpdateLanguages()
        {
            // UpdateLanguages reads both button fields, so it relies on InitializeMenus having
            // created them first.
            base.UpdateLanguages();
            Header = ResourceManager.Instance.GetString("Reset");
            _menuReset.Header = ResourceManager.Instance.GetString(_menuReset.MenuKeyName);
            _menuUpdateFirmware.Header = ResourceManager.Instance.GetString(_menuUpdateFirmware.MenuKeyName);
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            // The base handler runs first; this override only reacts on release (ButtonState.Up),
            // and any other state is ignored here.
            base.menuButton_StateChangedEvent(sender, e);

            if (e.Arg2 == Enumerations.ButtonState.Up)
            {
                //fw update
                if (sender == _menuUpdateFirmware)
                {
                    List<String> usbDriveList;
                    // The first USB check shows no dialog. Only a Retry result enters the loop,
                    // which calls the overload that takes this menu and the dialog handler and
                    // repeats while that call keeps returning Retry.
                    ZENDARO.Gui.Util.FirmwareUpdateState firmwareUpdateState = ZENDARO.Gui.Util.Util.CheckUsbAvailable(out usbDriveList);
                    if (firmwareUpdateState == ZENDARO.Gui.Util.FirmwareUpdateState.Retry)
                    {
                        do
                        {
                            firmwareUpdateState = ZENDARO.Gui.Util.Util.CheckUsbAvailable(this, MenuCtrl.DialogHandler, out usbDriveList);
                        } while (firmwareUpdateState == ZENDARO.Gui.Util.FirmwareUpdateState.Retry);
                    }

                    // Any result other than Ok ends the flow here with no further message from
                    // this method.
                    if (firmwareUpdateState == ZENDARO.Gui.Util.FirmwareUpdateState.Ok)
                    {
                        bool executeFwUpdate = false;
                        // Drives are tried in list order, and the first existing drive for which
                        // HandleFirmwareUpdate returns true stops the search. HandleFirmwareUpdate
                        // returns false only when no .bin file is found, so a user Cancel or a
                        // caught exception still counts as handled here.
                        foreach (String usbDrive in usbDriveList)
                        {
                            if (Directory.Exists(usbDrive))
                            {
                                if (HandleFirmwareUpdate(usbDrive))
                                {
                                    executeFwUpdate = true;
                                    break;
                                }
                            }
                        }

                        // Reached when no drive in the list exists or none holds a .bin file in
                        // the update folder, including when the list is empty.
                        if (!executeFwUpdate)
                        {
                            //display error message
                            DisplayFirmwareUpdateFailMessage();
                        }
                    }
                }

                // Reset Menus
                else if (sender == _menuReset)
                {
                    // Reset does not act directly; it switches the active dialog to the reset
                    // setup dialog.
                    MenuCtrl.DialogHandler.ActiveType = Enumerations.DialogType.ResetSetup;
                }
            }
        }

        /// <summary>
        /// Finds the firmware package name on the drive, for example "V1.16a.bin" becomes "V1.16a".
        /// It returns false when the update folder is missing or holds no .bin file, and
        /// binFileName is then the empty string.
        /// </summary>
        private bool GetBinFileName(string usbDrive, out string binFileName)
        {
            binFileName = "";
            string[] files;

            try
            {
                // Only DirectoryNotFoundException is caught; any other I/O or access error
                // propagates to the caller.
                files = Directory.GetFiles(usbDrive + Constants.UsbUpdateDir, "*.bin");
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }

            if (files.GetLength(0) <= 0)
            {
                return false;
            }

            // When several .bin files exist, this takes whichever one Directory.GetFiles lists
            // first; that method does not guarantee any particular order.
            string fileName = files[0];
            
            String fileNamePart = Path.GetFileName(fileName);
            // The "*.bin" filter means the name always contains a '.', so LastIndexOf never
            // returns -1 here and only the last extension is removed.
            binFileName = fileNamePart.Substring(0, fileNamePart.LastIndexOf('.'));

            return true;
        }

        /// <summary>
        /// Locates an FPGA binary under the update folder on the drive: App\Factory or App\User,
        /// with an extra r2 subfolder on revision 2 hardware. For example, a User image on rev 2 is
        /// read from usbDrive + UsbUpdateDir + "\App\User\r2".
        /// </summary>
        private bool GetFPGAFileName(string usbDrive, SSEnum.FpgaConfiguration configuration, out string binFileName)
        {
            binFileName = "";
            string[] files;
            string dirPath = "";
            
            if (configuration == SSEnum.FpgaConfiguration.Factory)
            {
                dirPath = @"\App\Factory";
            }
            else
            {
                dirPath = @"\App\User";
            }

            // Hardware revision comes from View.Debug, so the same USB drive can supply different
            // images to rev 2 and other boards.
            if (View.Debug.IsRev2Hw)
            {
                dirPath = dirPath + @"\r2";
            }

            try
            {
                files = Directory.GetFiles(usbDrive + Constants.UsbUpdateDir + dirPath , "*.bin");
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }

            if (files.GetLength(0) <= 0)
            {
                return false;
            }

            string fileName = files[0];

            String fileNamePart = Path.GetFileName(fileName);
            binFileName = fileNamePart.Substring(0, fileNamePart.LastIndexOf('.'));


            return true;
        }

        /// <summary>
        /// Reads major and minor versions from the factory and user FPGA file names. A name is
        /// split on '_', its third part is split on 'v' and the fourth part is the minor. For
        /// example, "a_b_v3_7" gives ["a","b","v3","7"], then "v3" becomes ["","3"], so major is 3
        /// and minor is 7. A name with fewer parts throws IndexOutOfRangeException, and non-numeric
        /// text throws FormatException.
        /// </summary>
        private bool ExtractVersionInfoFromFile(String usbDrive, out int factoryMajor, out int factoryMinor, out int userMajor, out int userMinor)
        {
            String factoryFpgaBinaryName = "", userFpgaBinaryName = "";
            String[] factoryVersionPart, userVersionPart;
            bool success = true;

            char[] separator = { 'v', '.', '_' };
            success = GetFPGAFileName(usbDrive, SSEnum.FpgaConfiguration.Factory, out factoryFpgaBinaryName);
            if (success)
            {
                factoryVersionPart = factoryFpgaBinaryName.Split(separator[2]);
                userVersionPart = factoryVersionPart[2].Split(separator[0]);
                
                factoryMajor = Convert.ToInt32(userVersionPart[1]);
                factoryMinor = Convert.ToInt32(factoryVersionPart[3]);

            }
            else
            {
                // A missing factory image is not an error: both factory values become 0, and
                // CheckForFpgaDowngradeScheme treats a factory major of 0 as nothing to check.
                factoryMajor = 0;
                factoryMinor = 0;
            }

            success = GetFPGAFileName(usbDrive, SSEnum.FpgaConfiguration.User, out userFpgaBinaryName);
            if (success)
            {
                userVersionPart = userFpgaBinaryName.Split(separator[2]);
                factoryVersionPart = userVersionPart[2].Split(separator[0]);
                userMajor = Convert.ToInt32(factoryVersionPart[1]);
                userMinor = Convert.ToInt32(userVersionPart[3]);

            }
            else
            {
                userMajor = 0;
                userMinor = 0;
            }

            // The result reflects only the user image lookup, because success is overwritten by
            // the second GetFPGAFileName call.
            return success;
        }

        /// <summary>
        /// Holds one Board entry from the compatibility XML: the board ID plus the upper and lower
        /// limits for the Fabric and Nios versions. Only the Low values are compared in
        /// CheckForFpgaDowngradeScheme.
        /// </summary>
        public struct FPGABoardInfo
        {

            public string BoardID;
            public UInt32 FabricHigh;
            public UInt32 FabricLow;
            public UInt32 NiosHigh;
            public UInt32 NiosLow;
        }

        private List<FPGABoardInfo> GetFpgaCompatibilityRange()
        {

            // A fixed path on the instrument, not on the USB drive; CheckForFpgaDowngradeScheme
            // checks that this same path exists before calling this method.
            string FpgaCompatibiltyXmlFile = "\\cpl\\FpgaCompatibility.xml";
            List<FPGABoardInfo> Info = new List<FPGABoardInfo>();

            //Load the XML file in which the valild fpga version information is present.
            System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(FpgaCompatibiltyXmlFile);

            //Getting the Max no. of boards available for the valid FPGA
            int boardCount = 0;
            var boardDetails = from item in doc.Descendants("Board")
                           select item;

            // Count and ElementAt run the LINQ query again each time, so every board lookup walks
            // the document from the start.
            boardCount = boardDetails.Count();

            //Extracting information from the XML file for eace Board 
            int cnt = 0;
            for (cnt = 0; cnt < boardCount; cnt++)
            {
                FPGABoardInfo extractedInfo = new FPGABoardInfo();
                // First() throws InvalidOperationException when a Board lacks an ID, Fabric/High,
                // Fabric/Low, Nios/High or Nios/Low element. Convert.ToUInt32 throws on empty,
                // negative or non-numeric text. Either exception reaches the catch in
                // ExecuteFirmwareUpdate.
                string strBoardId = boardDetails.ElementAt(cnt).Descendants("ID").First().Value;
                string strFabricHigh = boardDetails.ElementAt(cnt).Descendants("Fabric").Descendants("High").First().Value;
                string strFabricLow = boardDetails.ElementAt(cnt).Descendants("Fabric").Descendants("Low").First().Value;
                string strNiosHigh = boardDetails.ElementAt(cnt).Descendants("Nios").Descendants("High").First().Value;
                string strNiosLow = boardDetails.ElementAt(cnt).Descendants("Nios").Descendants("Low").First().Value;

                extractedInfo.BoardID = strBoardId;
                extractedInfo.FabricLow = Convert.ToUInt32(strFabricLow);
                extractedInfo.NiosLow = Convert.ToUInt32(strNiosLow);
                extractedInfo.FabricHigh = Convert.ToUInt32(strFabricHigh);
                extractedInfo.NiosHigh = Convert.ToUInt32(strNiosHigh);
                Info.Add(extractedInfo);
            }
            return Info;
        }

        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        private bool DisplayFirmwareDowngradeMessage()
        {
            // Reuses the shared dialog message box, so the button, title and text settings here
            // replace whatever the previous dialog set.
            MessageBoxHandler downgradeFpgaMsgBox = MenuCtrl.DialogHandler.MsgBox;
            downgradeFpgaMsgBox.Buttons = new string[] { "Continue", "Abort" };
            downgradeFpgaMsgBox.AutoCloseDelay = 0;
            downgradeFpgaMsgBox.Title = "Package Downgrade";
            downgradeFpgaMsgBox.Text = "A Downgrade of the Firmware has been detected. Some fixes and existing features may not be available if this package version is applied.";
            downgradeFpgaMsgBox.ShowDialog(this);

            // Button index 1 is "Abort"; any other index, including the first, lets the update
            // continue.
            if (downgradeFpgaMsgBox.ClickedButtonIndex == 1)
            {
                //abort the firmware update
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tells ExecuteFirmwareUpdate why the downgrade check stopped. None means the check itself
        /// completed, and the verdict then comes from goodToUpdate.
        /// </summary>
        private enum FpgaDowngradeError
        {
            None, FpgaFileNotFound, XmlFileNotFound, Abort
        }
        private FpgaDowngradeError CheckForFpgaDowngradeScheme(String usbDrive, out bool goodToUpdate)
        {
            bool success;
            bool boardIdFound = false;
            int cnt1 = 0, factoryMajor, factoryMinor, userMajor, userMinor;
            int runningMajorVer = 0, runningMinorVer = 0;
            String[] FpgaVersion;
            char[] separator = { '.' };
            List<FPGABoardInfo> extractedInfo = new List<FPGABoardInfo>();


            //extract the factory and user fpga binaries' names from the USB drive.
            success = ExtractVersionInfoFromFile(usbDrive, out factoryMajor, out factoryMinor, out userMajor, out userMinor);
            if (!success)
            {
                ZENDARO.Common.MessageCenters.MessageCenter.Instance.ShowMessageBox("Update Firmware", "Problems were encountered while updating.  Check that the USB drive is inserted correctly and that it contains the correct files.", 0, new List<String>() { "Dismiss" });
                goodToUpdate = false;
                return FpgaDowngradeError.FpgaFileNotFound;
            }

            // The running version is expected as "major.minor", for example "3.7" gives 3 and 7. A
            // value without a '.' throws IndexOutOfRangeException, which ExecuteFirmwareUpdate
            // catches.
            FpgaVersion = View.SystemLog.RunningFPGAVersionProperty.Split(separator[0]);
            runningMajorVer = Convert.ToInt32(FpgaVersion[0]);
            runningMinorVer = Convert.ToInt32(FpgaVersion[1]);

            //compare the present running version with the version read from XML, if the currently running version is higher, do the following
            //check for valid boards and do accordingly
            if ((runningMinorVer >= userMajor) && (runningMajorVer > userMinor))
            {

                // When this condition holds, the update continues only if the user confirms the
                // downgrade and the board passes the table check below; otherwise goodToUpdate is
                // set to true at once.
                if (!DisplayFirmwareDowngradeMessage())
                {
                    goodToUpdate = false;
                    return FpgaDowngradeError.Abort;
                }

                // Checked before GetFpgaCompatibilityRange so that a missing table gets its own
                // message instead of an exception from XDocument.Load.
                if (File.Exists("\\cpl\\FpgaCompatibility.xml") == false)
                {
                    ZENDARO.Common.MessageCenters.MessageCenter.Instance.ShowMessageBox("Update Firmware", "Problems were encountered while updating.  XML Look up table not found for the FPGA. Please reload firmware package with the correct files.", 0, new List<String>() { "Dismiss" });
                    goodToUpdate = false;
                    return FpgaDowngradeError.XmlFileNotFound;
                }

                //Get the FPGA compatibilty range for the different boards present
                extractedInfo = GetFpgaCompatibilityRange();

                //Check if the board ID of the running instrument is present in the XML lookup table
                foreach (FPGABoardInfo boardinfo in extractedInfo)
                {
                    if (View.SystemLog.BoardID == boardinfo.BoardID)
                    {
                        boardIdFound = true;
                        break;
                    }
                    cnt1++;
                }

                //If teh baord ID was found in the XML, proceed, else give out error message and abort
                if (boardIdFound)
                {
                    //If the actually available user Fpga version (from binary) is greater than or equal to that of the minimum fpga 
                    //version suppored for the specific board (present or upgraded), then proceed else stop here and give correct
                    //error message
                    if ((userMajor >= extractedInfo[cnt1].FabricLow) &&
                        (userMinor >= extractedInfo[cnt1].NiosLow))
                    {
                        // A factory major of 0, which is what ExtractVersionInfoFromFile returns
                        // when no factory image exists, skips the factory range check.
                        if((factoryMajor == 0) && (factoryMinor >= 0))
                        {
                            goodToUpdate = true;
                        }
                        else if ((factoryMajor >= extractedInfo[cnt1].FabricLow) &&
                        (factoryMinor >= extractedInfo[cnt1].NiosLow))
                        {
                            goodToUpdate = true;
                        }
                        else
                        {
                            goodToUpdate = false;    //Something wrong with factory Fpga, no point attempting since the instrument will brick
                        }
                    }
                    else
                    {
                        goodToUpdate = false;
                    }
                }
                else
                {
                    goodToUpdate = false;
                }
            }
            else
            {
                goodToUpdate = true;
            }

            // Apart from the equality case, the hard shutdown flag follows the verdict, so a
            // rejected update never asks for a power cycle.
            if (runningMinorVer == userMajor)
                IsHardShutdownRequired = false;
            else
                IsHardShutdownRequired = goodToUpdate;
            // None is returned even when goodToUpdate is false; the caller reads the out value to
            // decide whether to copy files.
            return FpgaDowngradeError.None;
        }

        /// <summary>
        /// This function is necessary to avoid appending "\\sys" to the fw file path.
        /// </summary>
        /// <param name="usbDrive"></param>
        [ZENDARO.Core.CrossCutting.Async]
        private void ExecuteFirmwareUpdate(string usbDrive)
        {
            // Forwards with an empty destination folder and a null match to the three-argument
            // overload.
            ExecuteFirmwareUpdate(usbDrive, "", null);
        }

        /// <summary>
        /// Blocks versions below 1.16 only on Sonic instruments with option ChineseOnly_101
        /// installed. The first character is dropped and the minor is cut to two digits, for
        /// example "V1.15a" becomes "1.15a", then ["1","15a"], so major is 1 and minor is 15, and
        /// the method returns false. An empty name is rejected, while a minor part shorter than two
        /// characters throws, and ExecuteFirmwareUpdate catches that.
        /// </summary>
        private bool ValidateVersionChange()
        {
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.ChineseOnly_101))
                {
                    if (this._fwUpdateFileName == "") return false;
                    string stringVersion = this._fwUpdateFileName.Remove(0, 1);
                    string[] temp = stringVersion.Split('.');
                    temp[1] = temp[1].Remove(2, temp[1].Length - 2);
                    int major = Convert.ToInt32(temp[0]);
                    int minor = Convert.ToInt32(temp[1]);

                    string[] earliestVersion = "1.16".Split('.');
                    int earliestMajor = Convert.ToInt32(earliestVersion[0]);
                    if (major < earliestMajor || (major == earliestMajor && minor < Convert.ToInt32(earliestVersion[1])))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The same Sonic and option 101 gate as ValidateVersionChange applies, so every other
        /// instrument passes. Otherwise the update folder must hold InstallID.iid and at least one
        /// .bin file, and the stored checksum must equal the one computed for the first listed
        /// .bin.
        /// </summary>
        private bool ValidateInstallIdChecksum(string usbDrive)
        {
            if (SystemConfigurable.InstrumentName != InstrumentEnum.Sonic ||
                SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.ChineseOnly_101) == false)
            {
                return true;
            }

            string spl_bin_dir = usbDrive + Constants.UsbUpdateDir;
            string storedChecksumFile = Path.Combine(spl_bin_dir, "InstallID.iid");
            if (File.Exists(storedChecksumFile) == false)
            {
                return false;
            }

            UInt64 storedChecksum = FileManager.ReadStoredChecksum(storedChecksumFile);

            string[] files = System.IO.Directory.GetFiles(spl_bin_dir, "*.bin");
            if (files.GetLength(0) == 0)
            {
                return false;
            }

            string fileName = files[0];

            UInt64 calculatedChecksum = FileManager.GetInstallIdCheckSum(fileName);

            return storedChecksum == calculatedChecksum ? true : false;
        }

        /// <summary>
        /// This function is necessary to permit calling it from an async thread to perform the update.
        /// </summary>
        /// <param name="usbDrive"></param>
        [ZENDARO.Core.CrossCutting.Async]
        private void ExecuteFirmwareUpdate(string usbDrive, string destFolder, string match)
        {
            // Reset to true on every run so that a previous failure helper that cleared it cannot
            // hide the completion box for this run.
            ShowFirmwareUpdateMessagebox = true;

            try
            {
                // Version and checksum checks run before anything is copied; their failure helpers
                // show their own message and finish the update.
                if (!ValidateVersionChange())
                {
                    ShowFailureMessageForOptionChineseLanguageOnlyOption();
                    return;
                }

                CursorMessage("Validating binaries...");
                if (ValidateInstallIdChecksum(usbDrive) == false)
                {
                    ShowFailureMessageForInvalidBinary();
                    return;
                }

                bool status = true;
                FpgaDowngradeError retVal = FpgaDowngradeError.None;

                if (SystemConfigurable.InstrumentName == InstrumentEnum.SPA)
                {
                    // Only SPA instruments run the FPGA downgrade check; for other instruments
                    // status stays true and the copy starts directly.
                    retVal = CheckForFpgaDowngradeScheme(usbDrive, out status);

                    if (retVal != FpgaDowngradeError.None)
                    {
                        // The downgrade check may already have shown its own box.
                        // ShowFirmwareUpdateMessagebox is still true here, so
                        // HandleFirmwareUpdateCompleted shows the generic failure box as well and
                        // resumes the channels.
                        HandleFirmwareUpdateCompleted(false);
                    
                        DebugOutput.WriteLine("Firmware update completed.", CategoryEnum.System);
                        return;
                    }
                }
                if (status == true)
                {
                    MessageCenter.Instance.LogDebugMessage(this, "Firmware Update in progress (" + _fwUpdateFileName + ")...", MessageTypeEnum.Info);

                    bool retFlag = false;

                    DebugOutput.WriteLine("About to copy NK bin", CategoryEnum.System);
                    CursorMessageShow("Copying Image file...");
                    retFlag = FileManager.CopyNKBIN(usbDrive, destFolder, match);
                    if (retFlag)
                        CursorMessage("Image file copied...");

                    DebugOutput.WriteLine("About to copy folder content", CategoryEnum.System);
                    CursorMessage("Copying bootloader files...");
                    // The &= operator on bools evaluates its right side every time, so every copy
                    // step runs even after an earlier one fails. Any single failure leaves retFlag
                    // false. For example, if the NK copy fails, the ipl, spl, system and HTML
                    // copies still run and the result stays false.
                    retFlag &= FileManager.CopyFolderContent(usbDrive, "\\ipl", "\\lolo\\");
                    if (retFlag)
                        CursorMessage("IPL files copied...");

                    DebugOutput.WriteLine("About to copy boot files", CategoryEnum.System);
                    CursorMessage("Copying boot files...");
                    retFlag &= FileManager.CopyFolderContent(usbDrive, "\\spl", "\\cpl\\");

                    DebugOutput.WriteLine("About to copy system files files", CategoryEnum.System);
                    CursorMessage("Copying system files...");
                    retFlag &= FileManager.CopyFolderFileContent(usbDrive, Constants.FWUpdateSysDir, "\\YAFFS_PART1\\");

                    DebugOutput.WriteLine("About to copy user guide and FAQ files", CategoryEnum.System);
                    CursorMessage("Copying User Guide and FAQ files...");
                    retFlag &= FileManager.CopyHTMLContent(usbDrive, Constants.FWUpdateHtmlDir, Constants.HelpFaqDirectory);
                    if (retFlag)
                        CursorMessage("User Guide and FAQ files copied...");

                    if (SystemConfigurable.InstrumentName == InstrumentEnum.SPA)
                    {
                        
                        // Keeps the copy result, because retFlag is reused for the FPGA
                        // programming result and then set back to it in both branches below. FPGA
                        // programming therefore decides only the log entries and the hard shutdown
                        // prompt, not the reported outcome.
                        bool isPreFpgaSuccess = retFlag;

                        CursorMessage("Programming Factory FPGA...");
                        // The factory configuration is programmed before the user configuration,
                        // and the two calls pass false and true respectively.
                        retFlag = View.Debug.ProgramFpgaFactoryConfiguration(false);

                        CursorMessage("Programming User FPGA...");
                        retFlag &= View.Debug.ProgramFpgaUserConfiguration(true);

                        CursorMessage(retFlag ? "Programming FPGA completed." : "Programming FPGA failed.");

                        // The FPGA versions are saved to the log whether programming succeeded or
                        // failed.
                        View.Debug.SaveFpgaVersionsToLogFile();

                        if (!retFlag)
                        {
                            DebugOutput.WriteLine("Programming FPGA Failed.", CategoryEnum.System);
                            retFlag = isPreFpgaSuccess;
                            MessageCenter.Instance.LogDebugMessage("ExecuteFirmwareUpdate", "Programming FPGA failed.", MessageTypeEnum.Error);
                        }

                        else
                        {
                            // Only after successful programming can the hard shutdown prompt
                            // switch _shutDownRestart to PowerButton, before
                            // HandleFirmwareUpdateCompleted uses it.
                            ShowHardShutdownMessage();
                            retFlag = isPreFpgaSuccess;
                        }
                    }

                    // Runs whether the copies succeeded or not, as long as the downgrade check
                    // allowed the update.
                    RemoveLicenseFile();

                    HandleFirmwareUpdateCompleted(retFlag);

                    DebugOutput.WriteLine("Firmware update completed.", CategoryEnum.System);
                }
                else
                {
                    // Reached only on SPA instruments when the downgrade check returned None but
                    // judged the board incompatible.
                    ZENDARO.Common.MessageCenters.MessageCenter.Instance.ShowMessageBox("Update Firmware", "Problems were encountered while downgrading FPGA.  The board is not compatible with the version of the FPGA  on the USB Stick. Aborting Fimrware Update.", 0, new List<String>() { "Dismiss" });
                    HandleFirmwareUpdateCompleted(false);
                    DebugOutput.WriteLine("Firmware update completed.", CategoryEnum.System);
                }
            }
            catch (Exception exception)
            {
                // Any exception in the steps above, such as a parse failure or a malformed
                // compatibility table, ends in the failure path, which resumes the held channels.
                MessageCenter.Instance.LogDebugMessage("ResetMenu", exception.ToString(), MessageTypeEnum.Error);
                HandleFirmwareUpdateCompleted(false);
            }
        }

        private void RemoveLicenseFile()
        {
            // The license file is removed from the root directory only if it exists, so a repeated
            // update does not throw here.
            if (File.Exists(Constants.S33LRootDirectory + "LicenseFile.lcs"))
            {
                File.Delete(Constants.S33LRootDirectory + "LicenseFile.lcs");
            }
        }


        private void ShowFailureMessageForOptionChineseLanguageOnlyOption()
        {
            ZENDARO.Common.MessageCenters.MessageCenter.Instance.ShowMessageBox("Update Firmware", "Firmware version downgrade is not allowed  when Option 101 is installed.", 0,
                new List<String>() { "Dismiss" });
            // Cleared before HandleFirmwareUpdateCompleted so that only this specific message is
            // shown and not the generic failure box.
            ShowFirmwareUpdateMessagebox = false;
            HandleFirmwareUpdateCompleted(false);

            MessageCenter.Instance.LogDebugMessage(this, "Firmware Update not allowed due to Option 401", MessageTypeEnum.Info);
            DebugOutput.WriteLine("Firmware update failed.", CategoryEnum.System);
        }

        private void ShowFailureMessageForInvalidBinary()
        {
            ZENDARO.Common.MessageCenters.MessageCenter.Instance.ShowMessageBox("Update Firmware Failed", "The firmware update files appear to be corrupt.  " +
                "Please re-create the USB installer using the USB Loader.", 0, new List<String>() { "Dismiss" });
            // The same ordering as the version failure: the flag is cleared first, so the
            // completion handler only ends the waiting bar and resumes the channels.
            ShowFirmwareUpdateMessagebox = false;
            HandleFirmwareUpdateCompleted(false);

            MessageCenter.Instance.LogDebugMessage(this, "Firmware Update failed due to corrupted binary", MessageTypeEnum.Info);
            DebugOutput.WriteLine("Firmware update failed.", CategoryEnum.System);
        }

        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        private void ShowHardShutdownMessage()
        {
            // IsHardShutdownRequired is only set by the SPA downgrade check, so on other
            // instruments this does nothing and _shutDownRestart stays RestartOS.
            if (IsHardShutdownRequired)
            {
                _shutDownRestart = SSEnum.ShutDownSrc.PowerButton;
                MessageBoxHandler hardShutdownMsgBox = MenuCtrl.DialogHandler.MsgBox;
                hardShutdownMsgBox.Buttons = new string[] {"Dismiss"};
                hardShutdownMsgBox.Title = "Please disconnect the external DC supply before continuing";
                hardShutdownMsgBox.Text = "Firmware Update Requires Cycling Power.";
                hardShutdownMsgBox.AutoCloseDelay = 0;

                hardShutdownMsgBox.ShowDialog(this);
            }
        }

        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        private void CursorMessage(String message)
        {
            // Updates the text of the waiting bar started in HandleFirmwareUpdate;
            // CursorMessageShow below shows the bar again with its message.
            MenuCtrl.DialogHandler.WaitingBarMessageUpdate(message);
        }

        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        private void CursorMessageShow(String message)
        {
            MenuCtrl.DialogHandler.WaitingBarShow(message);
        }

        /// <summary>
        /// Ends every update path that got past the user's confirmation. On success it shows an
        /// optional box with an AutoCloseDelay of 5, where the other boxes here use 0, then creates
        /// the registry file, resets the system and saves settings with _shutDownRestart. On
        /// failure it reports the problem and resumes the channels held in HandleFirmwareUpdate.
        /// </summary>
        [ZENDARO.Core.CrossCutting.CrossThreadMethod]
        private void HandleFirmwareUpdateCompleted(bool isSuccess)
        {
            MenuCtrl.DialogHandler.WaitingBarEnd();

            MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;

            if (isSuccess)
            {
                if (ShowFirmwareUpdateMessagebox)
                {
                    msgBox.Buttons = new string[] { "Dismiss" };
                    msgBox.Title = "Update Firmware Completed";
                    msgBox.Text = "New firmware files have been copied. To complete the update, the instrument will automatically restart.";
                    msgBox.AutoCloseDelay = 5;
                    msgBox.ShowDialog(this);
                }

                // The success steps run in this order whether or not the box was shown.
                View.CreateRegistryFile();
                View.SystemReset();
                View.SetSaveSettingComplete(_shutDownRestart);
            }
            else
            {
                if (ShowFirmwareUpdateMessagebox)
                {
                    msgBox.Buttons = new string[] { "Dismiss" };
                    msgBox.Title = "Update Firmware Failed";
                    msgBox.Text = "Problems were encountered while updating firmware.  Check that the USB drive is inserted correctly and that it contains the correct files.";
                    msgBox.AutoCloseDelay = 0;
                    msgBox.ShowDialog(this);
                }

                MenuCtrl.DialogHandler.SendMessage("There were problems updating firmware");

                // Resume after failure
                View.ResumeAllChannels();
            }
        }

        /// <summary>
        /// Returns false only when the drive has no .bin file in the update folder. Cancel,
        /// Continue and a caught exception all return true, so the caller stops trying further
        /// drives.
        /// </summary>
        private bool HandleFirmwareUpdate(String usbDrive)
        {
            bool proceedFlag = false;
            MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;
        
            try
            {
                // Writes straight into _fwUpdateFileName, which ExecuteFirmwareUpdate later
                // validates and logs.
                if(GetBinFileName(usbDrive, out _fwUpdateFileName) == false)
                    return false;

                msgBox.Buttons = new string[] { "Continue", "Cancel" };
                msgBox.AutoCloseDelay = 0;
                msgBox.Title = "Update Firmware";
                msgBox.Text = "Version " + View.SystemLog.PackageInfoProperty + " currently installed\nVersion " + _fwUpdateFileName + " detected on USB drive\n\n\nPress Continue to proceed with the firmware update.  Press Cancel to abort.  Ensure an external DC supply is connected to the instrument so no power interruptions occur during the update process.";

                // Show message
                msgBox.ShowDialog(this);

                // Check to see if an action should be executed
                if (msgBox.ClickedButtonIndex == 0)
                {
                    // Button index 0 is "Continue"; any other index, including Cancel, leaves
                    // proceedFlag false and only refreshes the screen.
                    proceedFlag = true;
                }

                // Refresh screen
                Refresh();

                // Attempt to perform update
                if (proceedFlag == true)
                {
                    // The image destination is \cpl\ and no file name filter is passed to
                    // FileManager.CopyNKBIN.
                    var destFolder = @"\cpl\";

                    string match = null;

                    DebugOutput.WriteLine("Firmware update started", CategoryEnum.System);

                    // Order matters here: the waiting bar appears first, then the heartbeat
                    // monitor is paused, the watchdog is stopped and the channels are held. All of
                    // this happens before the long copy and programming steps start.
                    MenuCtrl.DialogHandler.WaitingBarShow("Firmware update in process. Please wait...");

                    DebugOutput.WriteLine("About to hold channels", CategoryEnum.System);

                    // Pause HeartBeat Monitor
                    LauncherProxy.PauseHeartBeatMonitor();

                    // Stop WatchDog
                    ZENDARO.Builder.SystemFactory.GetInstance().WatchDog.Stop();

                    // Hold channels
                    View.HoldAllChannels();

                    DebugOutput.WriteLine("Hold channels Completed", CategoryEnum.System);

                    // Perform update in asyncrhonous thread
                    ExecuteFirmwareUpdate(usbDrive, destFolder, match);
                }
            }
            catch (Exception)
            {
                //show error message
                DisplayFirmwareUpdateFailMessage();

                // Resume after failure
                View.ResumeAllChannels();

                // This exception path has already shown its failure message and resumed the
                // channels, so it returns true to keep the caller from adding its own failure box.
                return true;
            }

            return true;
        }

        /// <summary>
        /// The generic failure box, used when no drive yields a .bin file or when
        /// HandleFirmwareUpdate catches an exception.
        /// </summary>
        private void DisplayFirmwareUpdateFailMessage()
        {
            //show error message
            MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;
            msgBox.Buttons = new string[] { "Dismiss" };
            msgBox.Title = "Update Firmware Failed";
            msgBox.Text = "Problems were encountered while updating firmware.  Check that the USB drive is inserted correctly and that it contains the correct files.";
            msgBox.AutoCloseDelay = 0;
            msgBox.ShowDialog(this);
        }

        /// <summary>
        /// Acts only on release; "Yes" is button index 0 and starts View.MasterReset, while "No"
        /// does nothing.
        /// </summary>
        private void MenuResetStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (e.Arg2 != Enumerations.ButtonState.Up)
                return;

            // Show message
            MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;
            msgBox.Buttons = new string[] { "Yes", "No" };
            msgBox.AutoCloseDelay = 0;
            msgBox.Title = "Confirm Master Reset";
            msgBox.Text = "Are you sure you want perform master reset?  This operation will default all setups including system level parameters, erase all user files from the internal memory, and restart the system.";
            msgBox.ShowDialog(this);

            if (msgBox.ClickedButtonIndex == 0)
            {
                View.MasterReset();
            }
        }

        /// <summary>
        /// Works like the master reset handler but asks for and runs View.FactoryReset, whose
        /// confirmation text does not mention erasing user files.
        /// </summary>
        private void MenuFactoryDefaultStateChangedEvent(TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (e.Arg2 != Enumerations.ButtonState.Up)
                return;

            // Show message
            MessageBoxHandler msgBox = MenuCtrl.DialogHandler.MsgBox;
            msgBox.Buttons = new string[] { "Yes", "No" };
            msgBox.AutoCloseDelay = 0;
            msgBox.Title = "Confirm Factory Reset";
            msgBox.Text = "Are you sure you want to perform factory reset?  This operation will default all setups including system level parameters.";
            msgBox.ShowDialog(this);

            if (msgBox.ClickedButtonIndex == 0)
            {
                View.FactoryReset();
            }
        }
        #endregion

    }
}
