/*
 * Presents the auto-save filename settings: location, prefix, start number, date flag and a sample
 * name. The user changes them through the owning window's DialogMngr editor and folder browser. A
 * label click opens an editor tagged with a key, and the text-changed callback uses that key to
 * pick which property to update before raising SettingChangedEvent. The location button opens a
 * folder browser, and its result goes through the FileDirectory setter. Click handlers are
 * attached only between OnActivation and OnDeactivation, while the editor and browser handlers
 * last for one dialog session and are detached when that dialog deactivates.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.VIP.AutoFilenameSettings
{
    public partial class AutoSaveSettingsControl : UserControl, IInitControl
    {
        /// <summary>
        /// Holds the raw sample name; the label shows it with a prefix added.
        /// </summary>
        private string _sampleFilename;
        /// <summary>
        /// Full directory as set, kept apart from the button text, which may be shortened for
        /// display.
        /// </summary>
        private string _fileDirectory;

        /// <summary>
        /// InternalDirectory minus its final character, so FileDirectory also recognizes a path
        /// that holds the internal directory without that last character.
        /// </summary>
        private readonly string _internalDir = Constants.InternalDirectory.Remove(Constants.InternalDirectory.Length-1,1);
        readonly AutoSaveSettingsWindow _appCtrl;


        public event EventHandler SettingChangedEvent;

        /// <summary>
        /// The delegate is copied first so a handler removed between the null check and the call
        /// cannot cause a null invocation; callers in this class pass null arguments.
        /// </summary>
        public void OnSettingChangedEvent(EventArgs e)
        {
            var handler = SettingChangedEvent;
            if (handler != null) handler(this, e);
        }


        /// <summary>
        /// Keeps the owning window to reach its DialogMngr and message line; no handlers are
        /// attached until OnActivation.
        /// </summary>
        public AutoSaveSettingsControl(AutoSaveSettingsWindow appCtrl)
        {
            InitializeComponent();
            _appCtrl = appCtrl;
        }

        #region --- text events --- 

        void CheckBox1CheckStateChanged(object sender, EventArgs e)
        {
            OnSettingChangedEvent(null);
        }

        /// <summary>
        /// Key 1 ties this editor to the FilePrefix case in DialogMngrEditorTextChangedEvent.
        /// Removing the handlers before adding them keeps a second click from attaching them twice,
        /// which would apply each edit twice.
        /// </summary>
        void FilePrefixLabel2Click(object sender, EventArgs e)
        {
            var editorItem = new EditorItem
            {
                Title = "File Prefix Editor",
                Label = "File Prefix:",
                Text = FilePrefix,
                Key = 1,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor")
            };

            _appCtrl.DialogMngr.ActivateEditorBox(editorItem);

            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }

        /// <summary>
        /// Key 2 selects the FileStartNumber case; the numeric keyboard and MaxLength 5 limit input
        /// to at most five digits, matching the 99999 in the title.
        /// </summary>
        void StartNumberLabel2Click(object sender, EventArgs e)
        {
            var editorItem = new EditorItem
            {
                Title = "Start Number Editor (Min = 0, Max=99999)",
                Label = "Start Number:",
                Text = FileStartNumber,
                Key = 2,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor"),
                KeyBoardFunction = KeyBoardFunction.Numeric,
                MaxLength = 5
            };

            _appCtrl.DialogMngr.ActivateEditorBox(editorItem);

            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }

        #endregion

        #region ---- DialogMngr events ----



        /// <summary>
        /// Ends the editor session by detaching both handlers, so text from an editor opened later
        /// by other code doesn't reach this control.
        /// </summary>
        void DialogMngrEditorDeactivateEvent(object sender, EventArgs e)
        {
            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;
        }

        /// <summary>
        /// Arg1 is the editor key and Arg2 the new text; keys other than 1 and 2 are ignored and
        /// raise no change event.
        /// </summary>
        private  void DialogMngrEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            switch (e.Arg1)
            {
                case 1:
                    FilePrefix = e.Arg2;
                    OnSettingChangedEvent(null);
                    break;

                case 2:
                    FileStartNumber = e.Arg2;
                    OnSettingChangedEvent(null);
                    break;
            }
        }

        #endregion


        public string FilePrefix
        {
            get
            {
                return FilePrefixLabel2.Text;
            }
            set
            {
                FilePrefixLabel2.Text = value;
            }
        }

        /// <summary>
        /// The getter returns the full path as set; only the button text drops a \User\ segment
        /// when the path involves the internal directory. The value must not be null, since
        /// Contains is called on it.
        /// </summary>
        public string FileDirectory
        {
            get
            {
                return _fileDirectory;
            }
            set
            {
                _fileDirectory = value;

                string fileDir = value;
                if (_fileDirectory.Contains(Constants.InternalDirectory) || _fileDirectory.Contains(_internalDir))
                {
                    fileDir = _fileDirectory.Replace("\\User\\", "\\");
                }

                LocationButton.Text = fileDir;

            }
        }

        public string FileStartNumber
        {
            get
            {
                return StartNumberLabel2.Text;
            }
            set
            {
                StartNumberLabel2.Text = value;
            }
        }
        
        /// <summary>
        /// The label shows "File name: " followed by the value, while the getter returns the value
        /// alone.
        /// </summary>
        public string SampleFilename
        {
            get
            {
                return _sampleFilename;
            }
            set
            {
                _sampleFilename = value;
                SamleFilenameLabel.Text = "File name: " + _sampleFilename;
            }
        }

        public bool IncludeDate
        {
            get
            {
                return IncludeDateCheckBox.Checked;
            }
            set
            {
                IncludeDateCheckBox.Checked = value;
            }
        }


        #region ---- IInitControl ----

        /// <summary>
        /// Must be paired with OnDeactivation; calling it twice without deactivating attaches each
        /// click handler twice.
        /// </summary>
        public void OnActivation()
        {
            IncludeDateCheckBox.CheckStateChanged += CheckBox1CheckStateChanged;
            StartNumberLabel2.Click += StartNumberLabel2Click;
            FilePrefixLabel2.Click += FilePrefixLabel2Click;

            LocationButton.Click +=LocationButtonClick;
        }

        public void OnDeactivation()
        {
            IncludeDateCheckBox.CheckStateChanged -= CheckBox1CheckStateChanged;
            StartNumberLabel2.Click -= StartNumberLabel2Click;
            FilePrefixLabel2.Click -= FilePrefixLabel2Click;

            LocationButton.Click -= LocationButtonClick;
        }

      
        #endregion

        private void LocationButtonClick(object sender, EventArgs e)
        {
            _appCtrl.ShowMessage("Loading File Browser.  Please wait...");

            var browserItem = new BrowserSetupItem
                                  {
                                      Title = "Auto Filename Save Location",
                                      Key = 1,
                                      ButtonName = "Set Location",
                                      FilterExtensionList = null,
                                      DirectoryPath = _fileDirectory,
                                      Type = BrowserType.Folder,
                                      Description = ResourceManager.Instance.GetString("DialogMsgSaveLocation")
                                  };


            // Falls back to InternalDirectory when the parent of _fileDirectory doesn't exist; a
            // null directory also falls back, since GetDirectoryName returns null and
            // Directory.Exists(null) is false.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(_fileDirectory)))
            {
                browserItem.DirectoryPath = Constants.InternalDirectory;
            }
            // Handlers are attached before ActivateBrowser so no browser event raised during
            // activation is missed.
            _appCtrl.DialogMngr.BrowserDeactivateEvent += DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent += DialogMngrBrowserSetEvent;

            _appCtrl.DialogMngr.ActivateBrowser(browserItem);
        }

        /// <summary>
        /// Updates only the stored directory and button text; a null result leaves both unchanged.
        /// </summary>
        void DialogMngrBrowserSetEvent(object sender, TwoParamEventArgs<int, BrowserResultItem> e)
        {
            if(e.Arg2 != null)
                FileDirectory = e.Arg2.DirectoryPath;
        }

        /// <summary>
        /// Undoes what LocationButtonClick set up: detaches both browser handlers and replaces the
        /// wait message with the window's default message.
        /// </summary>
        void DialogMngrBrowserDeactivateEvent(object sender, EventArgs e)
        {
            _appCtrl.DialogMngr.BrowserDeactivateEvent -= DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent -= DialogMngrBrowserSetEvent;
            _appCtrl.ShowDefaultMessage();
        }
    }
}
