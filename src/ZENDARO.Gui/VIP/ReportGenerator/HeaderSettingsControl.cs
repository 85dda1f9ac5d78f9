/*
 * Shows four report header text fields and a logo option. The user edits each field in the owning
 * window's shared editor and picks a logo file in its browser. A value-label click opens the
 * editor with a numeric key, and the editor's text-changed event returns that key so the switch
 * writes the text into the matching label. The public properties read and write those labels
 * directly. A logo path goes through the LogoPath setter into GetBitmap, which loads the file into
 * a private bitmap shown on the panel and falls back to the default file that CreateDefaultLogo
 * writes out. OnActivation wires the clicks, and OnDeactivation disposes the bitmap and unhooks
 * them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EvreRex.TransparentControls;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.FileExplorer;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Events;
using ZENDARO.SysServices;
using Alignment = EvreRex.Common.Layout.Alignment;

namespace ZENDARO.Gui.VIP.ReportGenerator
{
    /// <summary>
    /// Panel holding the report header fields and the logo choice. Text edits and file picking go
    /// through the shared dialog manager. Click handlers are wired only between OnActivation and
    /// OnDeactivation.
    /// </summary>
    public class HeaderSettingsControl : UserControl, IInitControl
    {
        #region Private Fields

        /// <summary>
        /// The owning window. Its DialogMngr supplies the editor and the file browser used by every
        /// click handler, and its message methods show status text while the browser is open.
        /// </summary>
        private readonly HeaderSettingsWindow _appCtrl;

        /// <summary>
        /// The current logo's path. GetBitmap replaces it with the default path when the file is
        /// missing, and the browse handler uses its folder as the starting directory.
        /// </summary>
        private string _logoPath;
        /// <summary>
        /// Owned by this control and shown as LogoPanel's background. Only DisposeBitmap releases
        /// it, and it is null whenever no image is loaded.
        /// </summary>
        private Bitmap _logoBitmap;
        /// <summary>
        /// Same path as the literals used in CreateDefaultLogo, RestoreDefaultLogo and
        /// RestoreDefaults. Keep them identical.
        /// </summary>
        private readonly string _logoDefaultPath = Constants.InternalDirectory + "rendalor_logo.png";

        private IContainer components;
        private TImageButton BrowseLogoButton;
        private TCheckBox IncludeLogoCheckBox;
        private TPanel LogoPanel;
        private TLabel CustomerLabel;
        private TLabel CustomerValueLabel;
        private TLabel ProjectLabel;
        private TLabel ProjectValueLabel;
        private TLabel OperatorLabel;
        private TLabel OperatorValueLabel;
        private TLabel NotesLabel;
        private TLabel NotesValueLabel;
        #endregion

        #region Public Properties
        /// <summary>
        /// Each of these four properties reads and writes its label's text directly, so a caller
        /// gets exactly what is displayed, including text that arrived from the editor through the
        /// key switch.
        /// </summary>
        public string CustomerName
        {
            get
            {
                return CustomerValueLabel.Text;
            }
            set
            {
                CustomerValueLabel.Text = value;
            }
        }
        public string ProjectName
        {
            get
            {
                return ProjectValueLabel.Text;
            }
            set
            {
                ProjectValueLabel.Text = value;
            }
        }
        public string OperatorName
        {
            get
            {
                return OperatorValueLabel.Text;
            }
            set
            {
                OperatorValueLabel.Text = value;
            }
        }
        public string Notes
        {
            get
            {
                return NotesValueLabel.Text;
            }
            set
            {
                NotesValueLabel.Text = value;
            }
        }
        #endregion

        public HeaderSettingsControl(HeaderSettingsWindow ctrl)
        {
            // Must come first, because RestoreDefaults below writes to the labels, checkbox and
            // panel this creates, and those fields are null until then.
            InitializeComponent();
            _appCtrl = ctrl;

            // This runs before OnActivation, so the checkbox change made here raises no handler
            // yet.
            RestoreDefaults();
        }
        #region UI Event Handlers
        /// <summary>
        /// Opens the shared editor with the current customer text and key 1. The edited text comes
        /// back through DialogMngrEditorTextChangedEvent, which routes key 1 to CustomerName.
        /// </summary>
        private void CustomerValueLabelClick(object sender, EventArgs e)
        {
            EditorItem item = new EditorItem()
            {
                Title = "Customer Editor",
                Label = "Customer :",
                Text = CustomerName,
                Key = 1,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor"),
            };
            _appCtrl.DialogMngr.ActivateEditorBox(item);

            // Removing before adding keeps one subscription per event, even when the user clicks
            // several value labels in a row. Without it, each click would add another copy of the
            // handler.
            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }
        /// <summary>
        /// Both editor handlers detach as soon as the editor closes, so later editor sessions
        /// opened by other screens do not update these fields.
        /// </summary>
        private void DialogMngrEditorDeactivateEvent(object sender, EventArgs e)
        {
            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;
        }
        /// <summary>
        /// Arg1 is the Key set by the click handlers: 1 customer, 2 project, 3 operator, 4 notes.
        /// Any other key is ignored, so these numbers and the click handlers must stay in step.
        /// </summary>
        private void DialogMngrEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
        {
            switch (e.Arg1)
            {
                case 1:
                    CustomerName = e.Arg2;
                    break;
                case 2:
                    ProjectName = e.Arg2;
                    break;
                case 3:
                    OperatorName = e.Arg2;
                    break;
                case 4:
                    Notes = e.Arg2;
                    break;
            }
        }
        /// <summary>
        /// Same pattern as the customer handler, with key 2, so edited text lands in ProjectName.
        /// </summary>
        private void ProjectValueLabelClick(object sender, EventArgs e)
        {
            EditorItem item = new EditorItem()
            {
                Title = "Project Editor",
                Label = "Project :",
                Text = ProjectName,
                Key = 2,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor"),
            };
            _appCtrl.DialogMngr.ActivateEditorBox(item);

            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }
        /// <summary>
        /// Same pattern with key 3, so edited text lands in OperatorName.
        /// </summary>
        private void OperatorValueLabelClick(object sender, EventArgs e)
        {
            EditorItem item = new EditorItem()
            {
                Title = "Operator Editor",
                Label = "Operator :",
                Text = OperatorName,
                Key = 3,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor"),
            };
            _appCtrl.DialogMngr.ActivateEditorBox(item);

            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }
        /// <summary>
        /// Same pattern with key 4, so edited text lands in Notes.
        /// </summary>
        private void NotesValueLabelClick(object sender, EventArgs e)
        {
            EditorItem item = new EditorItem()
            {
                Title = "Notes Editor",
                Label = "Notes :",
                Text = Notes,
                Key = 4,
                ButtonName = "Enter",
                Description = ResourceManager.Instance.GetString("DialogMsgEditor"),
            };
            _appCtrl.DialogMngr.ActivateEditorBox(item);

            _appCtrl.DialogMngr.EditorTextChangedEvent -= DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent -= DialogMngrEditorDeactivateEvent;

            _appCtrl.DialogMngr.EditorTextChangedEvent += DialogMngrEditorTextChangedEvent;
            _appCtrl.DialogMngr.EditorDeactivateEvent += DialogMngrEditorDeactivateEvent;
        }
        /// <summary>
        /// Passes a user's check change into IncludeLogo, so the browse button and the preview
        /// panel follow the checkbox. It is only wired while the control is active.
        /// </summary>
        private void IncludeLogCheckBoxStateChanged(object sender, EventArgs e)
        {
            IncludeLogo = IncludeLogoCheckBox.Checked;
        }
        /// <summary>
        /// Opens the file browser, and the chosen file arrives in DialogMngrBrowserSetEvent. The
        /// status message shown here stays until the browser closes and
        /// DialogMngrBrowserDeactivateEvent restores the default message.
        /// </summary>
        private void ImageButton1Click(object sender, EventArgs e)
        {
            _appCtrl.ShowMessage("Loading File Browser.  Please wait...");

            // When _logoPath is null, GetDirectoryName gives null and Directory.Exists reports
            // false, so that case also starts in the internal directory. Key 1 is not checked by
            // the set handler.
            BrowserSetupItem item = new BrowserSetupItem()
            {
                Title = "Logo Explorer",
                Key = 1,
                ButtonName = "Enter",
                FilterExtensionList = new string[] { SSConstants.FileExtensionStrings[3] },
                DirectoryPath = Path.GetDirectoryName(_logoPath),
                Type = BrowserType.File,
                Description = ResourceManager.Instance.GetString("DialogMsgChooseFile"),
            };
            // When the current logo's folder no longer exists, the browser opens in the internal
            // directory instead.
            if (!Directory.Exists(item.DirectoryPath))
            {
                item.DirectoryPath = Constants.InternalDirectory;
            }
            // These two handlers are removed again in DialogMngrBrowserDeactivateEvent.
            _appCtrl.DialogMngr.BrowserDeactivateEvent += DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent += DialogMngrBrowserSetEvent;
            _appCtrl.DialogMngr.ActivateBrowser(item);
        }
        /// <summary>
        /// Assigning LogoPath loads and shows the file at once. If it can't be loaded, the setter
        /// falls back to the default logo. The browser key in Arg1 is not read.
        /// </summary>
        private void DialogMngrBrowserSetEvent(object sender, TwoParamEventArgs<int, BrowserResultItem> e)
        {
            // A null result or no selected file leaves the current logo unchanged.
            if (e.Arg2 != null && e.Arg2.SelectedFileItem != null)
            {
                LogoPath = e.Arg2.SelectedFileItem.FullName;
            }
        }

        /// <summary>
        /// Detaches both browser handlers, so a later browser session opened from another screen
        /// cannot change this logo.
        /// </summary>
        private void DialogMngrBrowserDeactivateEvent(object sender, EventArgs e)
        {
            _appCtrl.DialogMngr.BrowserDeactivateEvent -= DialogMngrBrowserDeactivateEvent;
            _appCtrl.DialogMngr.BrowserSetEvent -= DialogMngrBrowserSetEvent;
            _appCtrl.ShowDefaultMessage();
        }
        #endregion
        #region IInitControl Implementation

        /// <summary>
        /// Writes the default logo again in case the file was deleted since construction. Calls
        /// must alternate with OnDeactivation, because a second call adds a second copy of each
        /// handler and one click would then open the editor twice.
        /// </summary>
        public void OnActivation()
        {
            CreateDefaultLogo();


            CustomerValueLabel.Click += new EventHandler(CustomerValueLabelClick);
            ProjectValueLabel.Click += new EventHandler(ProjectValueLabelClick);
            OperatorValueLabel.Click += new EventHandler(OperatorValueLabelClick);
            NotesValueLabel.Click += new EventHandler(NotesValueLabelClick);
            BrowseLogoButton.Click += new EventHandler(ImageButton1Click);
            IncludeLogoCheckBox.CheckStateChanged += new EventHandler(IncludeLogCheckBoxStateChanged);
        }
        /// <summary>
        /// The embedded logo is written out only when no file exists at the default path. A file
        /// already there is kept as it is.
        /// </summary>
        private void CreateDefaultLogo()
        {
            string defaultPath = Constants.InternalDirectory + "rendalor_logo.png";

            if (!File.Exists(defaultPath))
            {
                // Saved through a file stream: GDI+ would take the Windows path as a file name.
                using (Bitmap bmp = new Bitmap(GetType().Assembly.GetManifestResourceStream("ZENDARO.Gui.Resources.rendalor_logo.png")))
                using (FileStream file = File.Create(defaultPath))
                {
                    bmp.Save(file, ImageFormat.Png);
                }
            }
        }
        /// <summary>
        /// The bitmap and the panel image are released, but the path stays in _logoPath. The panel
        /// shows an image again only after LogoPath is assigned.
        /// </summary>
        public void OnDeactivation()
        {
            DisposeBitmap();
            

            // A new delegate for the same target and method compares equal, so these lines remove
            // the handlers added in OnActivation.
            CustomerValueLabel.Click -= new EventHandler(CustomerValueLabelClick);
            ProjectValueLabel.Click -= new EventHandler(ProjectValueLabelClick);
            OperatorValueLabel.Click -= new EventHandler(OperatorValueLabelClick);
            NotesValueLabel.Click -= new EventHandler(NotesValueLabelClick);
            BrowseLogoButton.Click -= new EventHandler(ImageButton1Click);
            IncludeLogoCheckBox.CheckStateChanged -= new EventHandler(IncludeLogCheckBoxStateChanged);
        }
        #endregion
        #region Logo Methods
        /// <summary>
        /// Whether the header includes the logo. The getter reads the checkbox itself, so it also
        /// reflects user clicks. False hides both the browse button and the preview panel.
        /// </summary>
        public bool IncludeLogo
        {
            get
            {
                return IncludeLogoCheckBox.Checked;
            }
            set
            {
                // Checked is only assigned when it differs. A user click raises CheckStateChanged,
                // which calls back into this setter with the value already applied, so no second
                // change is made. Visibility is still updated either way.
                if (IncludeLogoCheckBox.Checked != value)
                {
                    IncludeLogoCheckBox.Checked = value;
                }
                if (value)
                {
                    BrowseLogoButton.Visible = true;
                    LogoPanel.Visible = true;
                }
                else
                {
                    BrowseLogoButton.Visible = false;
                    LogoPanel.Visible = false;
                }
            }
        }
        /// <summary>
        /// A missing file falls back to the default logo and also resets _logoPath to it. Any load
        /// error is swallowed and leaves _logoBitmap null, because DisposeBitmap has already
        /// cleared it. The LogoPath setter checks for that null.
        /// </summary>
        private void GetBitmap(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    DisposeBitmap();
                    // Read through a stream: GDI+ would take the Windows path as a file name.
                    _logoBitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(path)));
                }
                else
                {
                    DisposeBitmap();
                    // Example: assigning LogoPath a deleted file first stores that path, then it
                    // is replaced here. The LogoPath getter then returns the default path rather
                    // than the value that was assigned.
                    _logoPath = _logoDefaultPath;
                    // If the default file is missing too, ReadAllBytes throws, the catch below
                    // swallows it, and _logoBitmap stays null.
                    _logoBitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(_logoPath)));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The panel image is cleared along with the bitmap so the panel never keeps a disposed
        /// image.
        /// </summary>
        private void DisposeBitmap()
        {
            // The null check makes repeated calls harmless, for example OnDeactivation followed by
            // a load in GetBitmap that disposes first.
            if (_logoBitmap != null)
            {
                _logoBitmap.Dispose();
                _logoBitmap = null;
                LogoPanel.BackgroundImage = null;
            }
        }
        public string LogoPath
        {
            get
            {
                return _logoPath;
            }
            set
            {
                // The path is stored before loading because GetBitmap may replace it with the
                // default path.
                _logoPath = value;
                GetBitmap(value);
                // Trace for an unreadable custom file: the bitmap is null and the value differs
                // from the default, so RestoreDefaultLogo re-enters this setter with the default
                // path. If that load also fails, the value now equals the default, so recursion
                // stops after one level and the panel keeps no image.
                if (_logoBitmap != null)
                {
                    LogoPanel.BackgroundImage = _logoBitmap;
                }
                else if (value != _logoDefaultPath)
                {
                    RestoreDefaultLogo();
                }
            }
        }
        /// <summary>
        /// Re-enters the LogoPath setter with the default path. That call stores the path, loads
        /// the file and shows it.
        /// </summary>
        private void RestoreDefaultLogo()
        {
            LogoPath = Constants.InternalDirectory + "rendalor_logo.png";
        }
        #endregion

        /// <summary>
        /// The default logo file is created first so the LogoPath assignment below finds it on
        /// disk.
        /// </summary>
        internal void RestoreDefaults()
        {
            CreateDefaultLogo();
            // Empty strings clear the labels, so each editor then opens with empty text.
            CustomerName = "";
            ProjectName = "";
            OperatorName = "";
            Notes = "";
            // Checks the box and makes the browse button and panel visible. During construction no
            // CheckStateChanged handler is wired yet.
            IncludeLogo = true;
            LogoPath = Constants.InternalDirectory + "rendalor_logo.png";
        }

        #region Component Designer generated code
        /// <summary>
        /// Releases the container components. The base call then disposes the child controls added
        /// in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each caption sits at x 15 and its white 476-pixel value label at x 111, on rows at y 24,
        /// 68, 112 and 155. The value labels serve as the click targets for the editors. The
        /// checkbox, browse button and logo panel share row y 203. AutoScaleMode.Dpi with a 96
        /// baseline scales this layout on higher-DPI screens. LogoPanel starts with the designer
        /// resource image, which stays until LogoPath assigns a loaded bitmap.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HeaderSettingsControl));
            CustomerLabel = new TLabel();
            CustomerValueLabel = new TLabel();
            ProjectLabel = new TLabel();
            ProjectValueLabel = new TLabel();
            OperatorLabel = new TLabel();
            OperatorValueLabel = new TLabel();
            NotesLabel = new TLabel();
            NotesValueLabel = new TLabel();
            BrowseLogoButton = new TImageButton();
            IncludeLogoCheckBox = new TCheckBox();
            LogoPanel = new TPanel();
            SuspendLayout();

            CustomerLabel.TextAlignVertical = StringAlignment.Center;
            CustomerValueLabel.TextAlignVertical = StringAlignment.Center;
            ProjectLabel.TextAlignVertical = StringAlignment.Center;
            ProjectValueLabel.TextAlignVertical = StringAlignment.Center;
            OperatorLabel.TextAlignVertical = StringAlignment.Center;
            OperatorValueLabel.TextAlignVertical = StringAlignment.Center;
            NotesLabel.TextAlignVertical = StringAlignment.Center;
            NotesValueLabel.TextAlignVertical = StringAlignment.Center;
            IncludeLogoCheckBox.ImageAlignment = Alignment.MiddleLeft;
            IncludeLogoCheckBox.TextAlignHorizontal = StringAlignment.Near;
            BrowseLogoButton.ImageDesignerOnlyNormal = (Bitmap)resources.GetObject("BrowseLogoButton.ImageDesignerOnlyNormal");
            IncludeLogoCheckBox.ImageCheckedDesignerOnly = (Bitmap)resources.GetObject("IncludeLogoCheckBox.ImageCheckedDesignerOnly");
            IncludeLogoCheckBox.ImageUncheckedDesignerOnly = (Bitmap)resources.GetObject("IncludeLogoCheckBox.ImageUncheckedDesignerOnly");

            // CustomerLabel
            CustomerLabel.BackColor = Color.Transparent;
            CustomerLabel.Font = new Font("Arial", 11F, FontStyle.Regular);
            CustomerLabel.Location = new Point(15, 24);
            CustomerLabel.Name = "CustomerLabel";
            CustomerLabel.Size = new Size(90, 28);
            CustomerLabel.Text = "Customer : ";

            // CustomerValueLabel
            CustomerValueLabel.BackColor = Color.White;
            CustomerValueLabel.Location = new Point(111, 24);
            CustomerValueLabel.Name = "CustomerValueLabel";
            CustomerValueLabel.Size = new Size(476, 28);
            CustomerValueLabel.Text = "";

            // ProjectLabel
            ProjectLabel.BackColor = Color.Transparent;
            ProjectLabel.Font = new Font("Arial", 11F, FontStyle.Regular);
            ProjectLabel.Location = new Point(15, 68);
            ProjectLabel.Name = "ProjectLabel";
            ProjectLabel.Size = new Size(90, 28);
            ProjectLabel.Text = "Project : ";

            // ProjectValueLabel
            ProjectValueLabel.BackColor = Color.White;
            ProjectValueLabel.Location = new Point(111, 68);
            ProjectValueLabel.Name = "ProjectValueLabel";
            ProjectValueLabel.Size = new Size(476, 28);
            ProjectValueLabel.Text = "";

            // OperatorLabel
            OperatorLabel.BackColor = Color.Transparent;
            OperatorLabel.Font = new Font("Arial", 11F, FontStyle.Regular);
            OperatorLabel.Location = new Point(15, 112);
            OperatorLabel.Name = "OperatorLabel";
            OperatorLabel.Size = new Size(90, 28);
            OperatorLabel.Text = "Operator : ";

            // OperatorValueLabel
            OperatorValueLabel.BackColor = Color.White;
            OperatorValueLabel.Location = new Point(111, 112);
            OperatorValueLabel.Name = "OperatorValueLabel";
            OperatorValueLabel.Size = new Size(476, 28);
            OperatorValueLabel.Text = "";

            // NotesLabel
            NotesLabel.BackColor = Color.Transparent;
            NotesLabel.Font = new Font("Arial", 11F, FontStyle.Regular);
            NotesLabel.Location = new Point(15, 155);
            NotesLabel.Name = "NotesLabel";
            NotesLabel.Size = new Size(90, 28);
            NotesLabel.Text = "Notes : ";

            // NotesValueLabel
            NotesValueLabel.BackColor = Color.White;
            NotesValueLabel.Location = new Point(111, 155);
            NotesValueLabel.Name = "NotesValueLabel";
            NotesValueLabel.Size = new Size(476, 28);
            NotesValueLabel.Text = "";

            // BrowseLogoButton
            BrowseLogoButton.ImageResxNormal = "button-grey-108-50.png";
            BrowseLogoButton.ImageResxPressed = "recessed-button-green-108-50.png";
            BrowseLogoButton.Location = new Point(178, 203);
            BrowseLogoButton.Name = "BrowseLogoButton";
            BrowseLogoButton.Size = new Size(110, 55);
            BrowseLogoButton.TabIndex = 23;
            BrowseLogoButton.Text = "Browse ...";

            // IncludeLogoCheckBox
            IncludeLogoCheckBox.Font = new Font("Arial", 11F, FontStyle.Regular);
            IncludeLogoCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            IncludeLogoCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            IncludeLogoCheckBox.Location = new Point(15, 203);
            IncludeLogoCheckBox.Name = "IncludeLogoCheckBox";
            IncludeLogoCheckBox.Size = new Size(140, 38);
            IncludeLogoCheckBox.TabIndex = 33;
            IncludeLogoCheckBox.Text = "Include Logo";
            IncludeLogoCheckBox.TextMarginLeft = 36;

            // LogoPanel
            LogoPanel.BackColor = Color.White;
            LogoPanel.BackgroundImage = (Bitmap)resources.GetObject("LogoPanel.BackgroundImage");
            LogoPanel.Location = new Point(365, 203);
            LogoPanel.Name = "LogoPanel";
            LogoPanel.Size = new Size(200, 80);

            // HeaderSettingsControl
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(LogoPanel);
            Controls.Add(IncludeLogoCheckBox);
            Controls.Add(BrowseLogoButton);
            Controls.Add(NotesValueLabel);
            Controls.Add(NotesLabel);
            Controls.Add(OperatorValueLabel);
            Controls.Add(OperatorLabel);
            Controls.Add(ProjectValueLabel);
            Controls.Add(ProjectLabel);
            Controls.Add(CustomerValueLabel);
            Controls.Add(CustomerLabel);
            Name = "HeaderSettingsControl";
            Size = new Size(600, 314);
            ResumeLayout(false);
        }
        #endregion
    }
}
