/*
 * Lets the user enable device options with a key that is typed in an editor box, read from a file
 * on a USB drive, or tested line by line from a multi-key file. On activation it asks the system
 * log for the model and serial numbers, builds the key and log file names from them, and fills the
 * text viewer with installed and uninstalled options. Typed and file keys are checked by
 * HandleOptionValidation against both serial numbers, and valid results are written to the system
 * configuration. The menu's button handler is detached while a key is being handled and
 * re-attached by DisplayOptionsAvailable, which every finished path reaches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Components.MessageBox;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Components.TextViewer;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.VnaGui.View;
using OptionManager;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings
{
    public class OptionSettingWindow : DialogBaseControl
    {
        private readonly OptionSettingMenuController _menuCtrl;
        /// <summary>
        /// Four-word snapshot of the available options, cleared and refilled each time the option
        /// list is read.
        /// </summary>
        private readonly ulong[] _lastAvailableOptionsByte;
        /// <summary>
        /// Last text reported by the editor, kept until the editor closes and validation starts.
        /// </summary>
        private string _key;
        /// <summary>
        /// Set when the editor reported text, so closing the editor validates instead of only
        /// redisplaying the list.
        /// </summary>
        private bool _editorHasKey;
        /// <summary>
        /// Serialises the message boxes shown by the methods below so only one dialog is built and
        /// shown at a time.
        /// </summary>
        private readonly object _messageLock = new object();

        public OptionSettingWindow()
        {
            InitializeComponent();

            SuspendLayout();

            // AppCtrl links the menu controller back to this window.
            _menuCtrl = new OptionSettingMenuController { Dock = DockStyle.Fill, AppCtrl = this };
            AddMenu(_menuCtrl);

            Title = ResourceManager.Instance.GetString("OptionConfig");

            _lastAvailableOptionsByte = new ulong[4];

            ResumeLayout();
        }

        public ISystemControl SystemControlView { get; set; }
        public ISystemLog SystemView { get; set; }
        internal string ExternalSerialString { get; set; }
        internal string InternalSerialString { get; set; }
        internal string OptionKeyFilename { get; set; }
        internal string OptionLogFilename { get; set; }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "OptionSettingWindow";
            Size = new System.Drawing.Size(Screen.PrimaryScreen.Bounds.Width - 10, Screen.PrimaryScreen.Bounds.Height - 10);
            ResumeLayout(false);
        }

        #region Private Methods

        private void GatheringSystemInfo()
        {
            // The handler is attached before the query so the reply event is not missed.
            if (SystemView != null)
            {
                SystemView.QuerySystemLogEvent += SystemViewQuerySystemLogEvent;
                SystemView.QuerySystemLog();
            }
        }

        private void ActivateOptionEditor()
        {
            string b = "";
            ActivateOptionEditor(b);
        }

        private void ActivateOptionEditor(string key)
        {
            var editorItem = new EditorItem
            {
                Title = "Option Editor",
                Label = "Option Key:",
                Text = key,
                Key = 1,
                ButtonName = "Enter",
                Description = "Type Option Key and press Enter to enable options or ESC to cancel."
            };

            DialogMngr.ActivateEditorBox(editorItem);
            // Detaching before attaching keeps each handler subscribed once even when the editor
            // is reopened after an invalid key.
            DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
            // Menu buttons stay inert while the editor is open; DisplayOptionsAvailable
            // re-attaches the handler.
            _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent -= OptionSettingMenuActionButtonClickedEvent;
        }

        [Async]
        private void StartTimer(Action doWork, int count)
        {
            // Sleeps 5 ms per count before running the work, so a count of 1 delays doWork by
            // about 5 ms.
            while (count-- > 0)
            {
                Thread.Sleep(5);
            }

            doWork();
        }

        private void ActivateKeyFromFile(bool isMultiKey)
        {
            List<string> drives;

            string validFileName = null;

            string logFilename = null;
            // Drives are searched in the order returned, and the first one holding the key file
            // wins; the log file is placed on that same drive.
            if (FileManager.IsUsbDriveConnected(out drives))
            {
                foreach (var drive in drives)
                {
                    string currentPath = drive + @"\" + OptionKeyFilename;
                    if (File.Exists(currentPath))
                    {
                        validFileName = currentPath;

                        logFilename = drive + @"\" + OptionLogFilename;
                        break;
                    }
                }
                if (validFileName != null)
                {
                    ShowMessage("Validating Key... Please wait...", MessageTypeEnum.ProcessingNotice);

                    if (isMultiKey)
                    {
                        ValidateKeyListFromFile(validFileName, logFilename);
                    }
                    else
                    {
                        ValidateKeyFromFile(validFileName);
                    }
                }
                else
                {
                    // Only a message is shown here; the menu handler was never detached on these
                    // paths, so no redisplay is needed.
                    FileEncounterError("Could Not Find File");
                }
            }
            else
            {
                FileEncounterError("No USB Found");
            }
        }

        private void FileEncounterError(string title)
        {
            lock (_messageLock)
            {
                var msg = DialogMngr.MsgBox;
                msg.Buttons = new[] { "Dismiss" };
                msg.Title = title;
                msg.Text = "Problems were encountered while getting key from file.  Check that the USB drive is inserted correctly and that it contains the correct file (" + OptionKeyFilename + ") in the root directory.";
                msg.AutoCloseDelay = 0;
                msg.ShowDialog(this);
            }
        }

        private void ValidateKeyListFromFile(string filename, string logFilename)
        {
            try
            {
                // remove event handler while key validation is taking place
                _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent -= OptionSettingMenuActionButtonClickedEvent;

                // Every line counts as a key, including blank ones.
                var keyList = new List<string>();
                using (var reader = new StreamReader(filename))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        keyList.Add(line);
                    }
                }
                // An empty file reports a key problem and writes no log.
                if (keyList.Count != 0)
                {
                    // FileMode.Create replaces any log left by an earlier test run.
                    using (var stream = new FileStream(logFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var writer = new StreamWriter(stream))
                    {
                        foreach (var key in keyList)
                        {
                            ulong[] enableOptions;
                            var isValid = HandleOptionValidation(key, out enableOptions);
                            var log = "Key:" + key + "; ";
                            if (!isValid)
                            {
                                log += "STATE:INVALID; ";
                            }
                            else
                            {
                                // Each valid key overwrites the configured options, so after the
                                // loop the last valid key in the file decides them.
                                SystemControlView.Debug.SystemConfig.Options = enableOptions;
                                log += "STATE:VALID; ";
                            }

                            // get current list of enabled options
                            var availableOptions = OptionFactory.Instance().AvailableOptions;
                            _lastAvailableOptionsByte.ClearAll();
                            availableOptions.ToUInt64Array(_lastAvailableOptionsByte);
                            var optionsList = "OPTIONS:";
                            foreach (IOption opt in availableOptions)
                            {
                                if (opt.IsInstalled)
                                {
                                    optionsList += opt.OptionNumber + "/";
                                }
                            }
                            // Drops the trailing slash, e.g. "OPTIONS:12/34/" becomes
                            // "OPTIONS:12/34", giving a log line such as "Key:ABC; STATE:VALID;
                            // OPTIONS:12/34".
                            optionsList = optionsList.Remove(optionsList.Length - 1, 1);

                            writer.WriteLine(log + optionsList);
                        }
                    }
                    {
                        var msg = DialogMngr.MsgBox;
                        msg.Buttons = new[] { "Dismiss" };
                        msg.Title = "Testing Completed";
                        msg.Text = "Testing has completed. Please check the log file (" + OptionLogFilename + ") in the root directory for further detail of the result.";
                        msg.AutoCloseDelay = 0;
                        msg.ShowDialog(this);
                    }
                }
                else
                {
                    FileEncounterError("Problem with Key");
                }
            }
            catch (Exception e)
            {
                // Failures are only logged here, with no message box; the finally block still
                // refreshes the list and re-attaches the menu handler.
                MessageCenter.Instance.LogDebugMessage(SourceEnum.Gui, e);
            }
            finally
            {
                DisplayOptionsAvailable(TouchTextViewerCtrl);
            }
        }

        private void ValidateKeyFromFile(string filename)
        {
            try
            {
                // remove event handler while key validation is taking place
                _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent -= OptionSettingMenuActionButtonClickedEvent;
                string key;
                using (var reader = new StreamReader(filename))
                {
                    // Only the first line is used as the key; an empty file yields null.
                    key = reader.ReadLine();
                }
                if (key != null)
                {
                    ulong[] enableOptions;
                    var isValid = HandleOptionValidation(key, out enableOptions);
                    if (!isValid)
                    {
                        // Both the invalid and valid branches end by calling
                        // DisplayOptionsAvailable inside the called method.
                        InvalidKeyFromFile(key, DialogMngr.MsgBox, this);
                    }
                    else
                    {
                        EnableOption(SystemControlView.Debug.SystemConfig, enableOptions, this);
                    }
                }
                else
                {
                    FileEncounterError("Problem with Key");
                    DisplayOptionsAvailable(TouchTextViewerCtrl);
                }
            }
            catch (Exception ex)
            {
                // Covers read errors and conversion errors from HandleOptionValidation, such as a
                // serial string that is not numeric.
                MessageCenter.Instance.LogDebugMessage(SourceEnum.Gui, ex);
                FileEncounterError("Problem with Key");
                DisplayOptionsAvailable(TouchTextViewerCtrl);
            }
        }

        private void DisplayOptionsAvailable(TouchTextViewer viewer)
        {
            var currentItemList = new List<TouchTextViewerItem>();

            var itemHeader1 = new TouchTextViewerItem
            {
                RowType = TouchTextViewerRowTypes.NormalLarge,
                SelectedRowType = TouchTextViewerRowTypes.NormalLarge,
                Text = "Installed Options: "
            };
            currentItemList.Add(itemHeader1);

            IAvailableOptions availOptions = OptionFactory.Instance().AvailableOptions;
            // The snapshot is refreshed from the same options object that the rows below are built
            // from.
            _lastAvailableOptionsByte.ClearAll();
            availOptions.ToUInt64Array(_lastAvailableOptionsByte);

            foreach (IOption opt in availOptions)
            {
                var optionName = opt.OptionNumber + " (" + opt.Description + ")";

                if (opt.IsInstalled)
                {
                    var items1 = new TouchTextViewerItem
                        {
                            RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                            Text = optionName
                        };

                    currentItemList.Add(items1);
                }
            }

            currentItemList.Add(new TouchTextViewerItem(" "));

            var itemHeader2 = new TouchTextViewerItem
                {
                    RowType = TouchTextViewerRowTypes.NormalLarge,
                    SelectedRowType = TouchTextViewerRowTypes.NormalLarge,
                    Text = "Available Software Options Not Installed: "
                };
            currentItemList.Add(itemHeader2);

            // Lists only software options that are not installed, leaving out option ID 137.
            foreach (var opt in from IOption opt in availOptions
                where opt.Type == OptionType.Software
                where (int)opt.OptionID != 137
                where opt.IsInstalled == false
                select opt)
            {
                var optionName = opt.OptionNumber + " (" + opt.Description + ") -- Not Installed";

                var items2 = new TouchTextViewerItem
                    {
                        RowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMedium,
                        Text = optionName
                    };

                currentItemList.Add(items2);
            }

            viewer.ItemList = currentItemList;

            // Ensure  Software Option Installed message displays the information
            ShowDefaultMessage();

            // Remove then add, so the handler ends up attached exactly once whether or not it was
            // already attached.
            _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent -= OptionSettingMenuActionButtonClickedEvent;
            _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent += OptionSettingMenuActionButtonClickedEvent;
        }

        private bool HandleOptionValidation(string optionCode, out ulong[] enableOptions)
        {
            var isValid = false;
            // The key is checked against both serial numbers, which SystemViewQuerySystemLogEvent
            // sets. Convert.ToUInt32 turns a null string into 0 and throws on text that is not
            // numeric.
            var optionGenerator = new OptionDecodeGenerator(optionCode, Convert.ToUInt32(ExternalSerialString), Convert.ToUInt32(InternalSerialString));

            if (optionGenerator.IsOptionCodeValid)
            {
                isValid = true;
            }
            // Filled even for an invalid key; callers apply it only when the result is true.
            enableOptions = optionGenerator.EnabledOptions;

            return isValid;
        }

        [CrossThreadMethod]
        private void EnableOption(ISystemConfig systemConfig, ulong[] enableOption, DialogBaseControl control)
        {
            // The options are applied before the dialog is shown, so they are already set when the
            // user sees the reboot notice.
            systemConfig.Options = enableOption;
            lock (_messageLock)
            {
                var msg = control.DialogMngr.MsgBox;
                msg.Title = "Valid Key";
                msg.Text = "Key is valid.  The unit must reboot for the new options to become available.";
                msg.Buttons = new[] { "OK" };
                msg.AutoCloseDelay = 0;
                msg.ShowDialog(control);
                DisplayOptionsAvailable(control.TouchTextViewerCtrl);
            }
        }

        [CrossThreadMethod]
        private void InvalidKey(string key, MessageBoxHandler msgBox, Control parent)
        {
            lock (_messageLock)
            {
                msgBox.Title = "Invalid Key";
                msgBox.Text = "Key is invalid. Please check and re-enter Key?";
                msgBox.Buttons = new[] { "Cancel", "Re-Enter Key" };
                msgBox.AutoCloseDelay = 0;
                msgBox.ShowDialog(parent);
                // Button index 1 is "Re-Enter Key", which reopens the editor with the rejected key
                // so it can be corrected; the menu handler stays detached until the editor
                // finishes.
                if (msgBox.ClickedButtonIndex == 1)
                {
                    ActivateOptionEditor(key);
                }
                else
                {
                    DisplayOptionsAvailable(TouchTextViewerCtrl);
                    ShowDefaultMessage(); // message succeeds the available options information on the textviewer
                }
            }
        }

        [CrossThreadMethod]
        private void InvalidKeyFromFile(string key, MessageBoxHandler msgBox, Control parent)
        {
            lock (_messageLock)
            {
                msgBox.Title = "Invalid Key";
                msgBox.Text = "Key is invalid. Please re-check Key in the file";
                msgBox.Buttons = new[] { "OK" };
                msgBox.AutoCloseDelay = 0;
                msgBox.ShowDialog(parent);
                // Unlike InvalidKey there is no retry; the list is redisplayed and the menu
                // handler re-attached.
                DisplayOptionsAvailable(TouchTextViewerCtrl);
            }
        }

        #endregion // Private Methods

        #region Private Event Handlers

        [CrossThreadMethod]
        private void SystemViewQuerySystemLogEvent(object sender, EventArgs e)
        {
            // Detached at once so each query fills the fields only once.
            SystemView.QuerySystemLogEvent -= SystemViewQuerySystemLogEvent;

            ExternalSerialString = SystemView.ExternalSerialNumberProperty.ToString();
            InternalSerialString = SystemView.InternalSerialNumberProperty.ToString();

            // Slashes are removed from the model so the name is usable as a file name, e.g. model
            // "AB/12" and serial 1234 give "OptionKey_AB12_1234.txt" and
            // "OptionKeyLog_AB12_1234.txt".
            string modelName = SystemView.ModelNumberProperty.Replace("/", "");
            string inputFileName = modelName + "_" + ExternalSerialString + ".txt";

            OptionKeyFilename = "OptionKey_" + inputFileName;
            OptionLogFilename = "OptionKeyLog_" + inputFileName;
        }

        private void DialogMngrEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            // Validation does not run here; it waits for the editor to close, and this only stores
            // the text and shows a processing notice.
            _editorHasKey = true;
            _key = e.Arg2;
            ShowMessage("Validating Key... Please wait...", MessageTypeEnum.ProcessingNotice);
        }

        private void ValidateKeyFromEditorBox(string key)
        {
            ulong[] enableOptions;
            var isValid = HandleOptionValidation(key, out enableOptions);

            if (!isValid)
            {
                InvalidKey(key, DialogMngr.MsgBox, this);
            }
            else
            {
                EnableOption(SystemControlView.Debug.SystemConfig, enableOptions, this);
            }
        }

        private void DialogMngrEditorDeactivateEvent(object sender, EventArgs e)
        {
            // Both editor handlers are detached, so a later editor opened elsewhere does not reach
            // this window.
            DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            // Control.Update repaints invalidated areas now, before validation starts.
            Update();
            if (_editorHasKey)
            {
                _editorHasKey = false;
                // The validation is deferred through StartTimer with a count of 1, and _key is
                // read when the delegate runs.
                StartTimer(delegate { ValidateKeyFromEditorBox(_key); }, 1);
            }
            else
            {
                _editorHasKey = false;
                // Closing without text, for example with ESC, only restores the list and the menu
                // handler.
                DisplayOptionsAvailable(TouchTextViewerCtrl);
            }
        }

        private void OptionSettingMenuActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
        {           
            // Acts on button release only; other states are ignored.
            if (e.Arg2 != ButtonState.Up)
            {
                return;
            }

            // Button names not listed here are ignored.
            switch (e.Arg1)
            {
                case "EnableOptionUsingKey":                  
                    ActivateOptionEditor();
                    break;
                case "EnableOptionFromFile":                   
                    ActivateKeyFromFile(false);
                    break;
                case "TestMultiOptionKey":
                    ActivateKeyFromFile(true);
                    break;
            }
        }

        #endregion // Private Event Handlers

        #region Base Event Handlers

        internal override void OnActivation()
        {
            base.OnActivation();
            Title = ResourceManager.Instance.GetString("OptionConfig");

            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);
            AddControl(TouchTextViewerCtrl);
            TouchTextViewerCtrl.ClearRows();
            // The serial strings and file names are set only when the system log reply arrives, so
            // they may still be unset right after this call.
            GatheringSystemInfo();
            TouchTextViewerCtrl.OnActivation();
            _menuCtrl.OnActivation();
            // Fills the viewer and attaches the menu handler, which makes the menu buttons active.
            DisplayOptionsAvailable(TouchTextViewerCtrl);
        }

        internal override void OnDeactivation()
        {
            base.OnDeactivation();
            // Detached so clicks cannot reach this window while it is inactive; OnActivation
            // attaches the handler again through DisplayOptionsAvailable.
            _menuCtrl.OptionSettingMenu.ActionButtonClickedEvent -= OptionSettingMenuActionButtonClickedEvent;
            TouchTextViewerCtrl.OnDeactivation();
            TouchTextViewerCtrl.Visible = true;
            RemoveControl(TouchTextViewerCtrl);
        }

        #endregion // Base Event Handlers
    }
}
