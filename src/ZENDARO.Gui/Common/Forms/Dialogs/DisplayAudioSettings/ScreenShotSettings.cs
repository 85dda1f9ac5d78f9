/*
 * Lets the user pick how screen captures are taken: one list each for the captured size, the
 * background colour and where the label goes. BindView turns the system's screen capture setup
 * into list positions, and UnBindView hides the control and maps the positions back onto that
 * setup. Both need SystemCtrlView to be set first, or they leave the setup alone. Keys move the
 * selection in the list that is dropped down, or else in the list last pressed. A culture change
 * relabels everything and refills the lists while keeping each choice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    /// <summary>
    /// The screenshot page: the captured size (graph or full screen), the background colour
    /// (inverted or standard) and where the label goes (header or footer) of the system's screen
    /// capture setup. The lists hold ScreenCaptureSize, ScreenCaptureColor and ScreenCaptureLabel
    /// in their order, and the properties give the selected positions. BindView reads the setup,
    /// UnBindView writes the choices back.
    /// </summary>
    public class ScreenShotSettings : UserControl
    {
        /// <summary>
        /// This serialises key handling, so that concurrent key events cannot move a selection
        /// past its bounds.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Set only through the write-only SystemCtrlView. While it is null, BindView leaves the
        /// lists as they are and UnBindView only hides the control.
        /// </summary>
        private ISystemControl _systemCtrlView;

        /// <summary>
        /// The list the keys act on while none is dropped down: the one last pressed.
        /// </summary>
        private ActiveImageSettingMode _activeSetting = ActiveImageSettingMode.CaptureType;

        /// <summary>
        /// A grey strip 220 pixels wide docked on the left. The labels and lists stand to its right
        /// at x = 245.
        /// </summary>
        private Panel panel1;
        private EvreRex.TransparentControls.TLabel sizeLabel;
        private EvreRex.TransparentControls.TLabel colorLabel;
        private EvreRex.TransparentControls.TLabel infoLabel;
        /// <summary>
        /// SetItems fills these lists in resource-key order. Position 0 and 1 must keep matching
        /// the ScreenCaptureSize, ScreenCaptureColor and ScreenCaptureLabel values that BindView
        /// and UnBindView cast to and from.
        /// </summary>
        private RoundComboBox SizeSelectionComboBox;
        private RoundComboBox ColorSelectionComboBox;
        private RoundComboBox InfoSelectionComboBox;

        public ScreenShotSettings()
        {
            // Must run before the next two lines, because UpdateLanguage writes to the labels and
            // lists that InitializeComponent creates.
            InitializeComponent();
            // The singleton holds this handler until Dispose removes it. Without that removal it
            // would keep a reference to the control and relabel it after disposal.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            // Gives the labels and the list items their text in the current culture.
            UpdateLanguage();
        }

        public ISystemControl SystemCtrlView
        {
            // Write-only; nothing in this class reads the view back except through the field.
            set { _systemCtrlView = value; }
        }

        /// <summary>
        /// Position of the chosen background colour (ScreenCaptureColor)
        /// </summary>
        public int ColorMode
        {
            get { return ColorSelectionComboBox.SelectedItemIndex; }
            set { ColorSelectionComboBox.SelectedItemIndex = value; }
        }

        /// <summary>
        /// Position of the chosen label place (ScreenCaptureLabel)
        /// </summary>
        public int LabelLocation
        {
            get { return InfoSelectionComboBox.SelectedItemIndex; }
            set { InfoSelectionComboBox.SelectedItemIndex = value; }
        }

        /// <summary>
        /// Position of the chosen captured size (ScreenCaptureSize)
        /// </summary>
        public int CaptureSize
        {
            get { return SizeSelectionComboBox.SelectedItemIndex; }
            set { SizeSelectionComboBox.SelectedItemIndex = value; }
        }

        /// <summary>
        /// Gets if one of the lists is dropped down
        /// </summary>
        public bool IsDropDown
        {
            // True while any one of the three lists is dropped down, as found by DroppedDownList.
            get { return DroppedDownList != null; }
        }

        /// <summary>
        /// Sets the visibility of the control; hiding it closes the lists.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            // This hides the base property rather than overriding it. Only assignments made
            // through a ScreenShotSettings reference collapse the lists; setting Visible through a
            // plain Control reference skips this.
            set
            {
                // Collapses the lists before hiding, so that none is left expanded once the
                // control is hidden.
                if (!value)
                {
                    SizeSelectionComboBox.IsExpanded = false;
                    ColorSelectionComboBox.IsExpanded = false;
                    InfoSelectionComboBox.IsExpanded = false;
                }

                base.Visible = value;
            }
        }

        /// <summary>
        /// Checked in a fixed order (size, colour, info), so the first dropped-down list wins.
        /// Returns null when none is dropped down.
        /// </summary>
        private RoundComboBox DroppedDownList
        {
            get
            {
                if (SizeSelectionComboBox.DroppedDown) return SizeSelectionComboBox;
                if (ColorSelectionComboBox.DroppedDown) return ColorSelectionComboBox;
                if (InfoSelectionComboBox.DroppedDown) return InfoSelectionComboBox;
                return null;
            }
        }

        /// <summary>
        /// Any value other than ColorType or InfoType falls to the size list, which is also the
        /// initial choice through _activeSetting.
        /// </summary>
        private RoundComboBox ActiveList
        {
            get
            {
                switch (_activeSetting)
                {
                    case ActiveImageSettingMode.ColorType:
                        return ColorSelectionComboBox;
                    case ActiveImageSettingMode.InfoType:
                        return InfoSelectionComboBox;
                    default:
                        return SizeSelectionComboBox;
                }
            }
        }

        /// <summary>
        /// Down/F4 move forward and Up/F5 move back in the list that is dropped down, or else in
        /// the list last pressed; Return closes a dropped-down list. Movement stops at the first
        /// and last items and does not wrap.
        /// </summary>
        internal void ScreenShotSettingsKeyDown(object sender, KeyEventArgs e)
        {
            // Only the default branch clears this flag. The three listed key groups are therefore
            // marked handled even when the selection is already at an end and nothing moves.
            var handle = true;

            lock (_lockObj)
            {
                // A dropped-down list takes precedence. For example, if the colour list was
                // pressed last but the size list is open, Down moves the size list.
                var list = DroppedDownList ?? ActiveList;
                switch (e.KeyCode)
                {
                    case Keys.Down:
                    case Keys.F4:
                        // With two items, Down moves position 0 to 1. At position 1 the test 1 < 1
                        // fails, so the selection stays on the last item.
                        if (list.SelectedItemIndex < list.Items.Length - 1)
                        {
                            list.SelectedItemIndex++;
                        }
                        break;

                    case Keys.Up:
                    case Keys.F5:
                        // At position 0 nothing happens; Up does not wrap to the last item.
                        if (list.SelectedItemIndex > 0)
                        {
                            list.SelectedItemIndex--;
                        }
                        break;

                    case Keys.Return:
                        // Collapses the list chosen above without changing its selection.
                        list.IsExpanded = false;
                        break;

                    default:
                        handle = false;
                        break;
                }

                if (handle)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows the system's screen capture setup
        /// </summary>
        public void BindView()
        {
            // With no system control attached, the lists keep whatever positions they already
            // show.
            if (_systemCtrlView == null) { return; }
            var setup = _systemCtrlView.File.ScreenCaptureSetup;

            // Any area selection other than FullScreen shows as Graph. Likewise, any colour mode
            // other than Inverted shows as Standard, and any label place other than Footer shows
            // as Header.
            CaptureSize = (int)(setup.AreaSelection == GuiEnum.AreaSelection.FullScreen
                                    ? ScreenCaptureSize.Full
                                    : ScreenCaptureSize.Graph);
            ColorMode = (int)(setup.ColorMode == GuiEnum.ColorMode.Inverted
                                  ? ScreenCaptureColor.Inverted
                                  : ScreenCaptureColor.Standard);
            LabelLocation = (int)(setup.LabelLocation == GuiEnum.LabelLocation.Footer
                                      ? ScreenCaptureLabel.Footer
                                      : ScreenCaptureLabel.Header);
        }

        /// <summary>
        /// Writes the choices back to the system's screen capture setup. A list with nothing
        /// chosen leaves its setting as it was.
        /// </summary>
        public void UnBindView()
        {
            // Hides first, so the lists collapse even when no setup is attached to write to.
            Visible = false;

            if (_systemCtrlView == null) { return; }
            var setup = _systemCtrlView.File.ScreenCaptureSetup;

            switch (CaptureSize)
            {
                case (int)ScreenCaptureSize.Graph:
                    setup.AreaSelection = GuiEnum.AreaSelection.GraphOnly;
                    break;
                case (int)ScreenCaptureSize.Full:
                    setup.AreaSelection = GuiEnum.AreaSelection.FullScreen;
                    break;
            }

            switch (ColorMode)
            {
                case (int)ScreenCaptureColor.Inverted:
                    setup.ColorMode = GuiEnum.ColorMode.Inverted;
                    break;
                // The Standard position is stored as ColorMode.Normal, which BindView reads back
                // as Standard because it is not Inverted.
                case (int)ScreenCaptureColor.Standard:
                    setup.ColorMode = GuiEnum.ColorMode.Normal;
                    break;
            }

            switch (LabelLocation)
            {
                case (int)ScreenCaptureLabel.Header:
                    setup.LabelLocation = GuiEnum.LabelLocation.Header;
                    break;
                case (int)ScreenCaptureLabel.Footer:
                    setup.LabelLocation = GuiEnum.LabelLocation.Footer;
                    break;
            }
        }

        /// <summary>
        /// Unsubscribes for both values of disposing, before the base class tears the control down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            base.Dispose(disposing);
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateLanguage();
        }

        /// <summary>
        /// Each label gets a trailing colon. The lists are refilled through SetItems, so their
        /// positions survive the language change.
        /// </summary>
        private void UpdateLanguage()
        {
            sizeLabel.Text = ResourceManager.Instance.GetString("ImageCapturedSize") + ":";
            colorLabel.Text = ResourceManager.Instance.GetString("ImageBackgroundColor") + ":";
            infoLabel.Text = ResourceManager.Instance.GetString("ImageHeaderFooter") + ":";

            SetItems(SizeSelectionComboBox, "ScreenCaptureGraph", "ScreenCaptureFull");
            SetItems(ColorSelectionComboBox, "ScreenCaptureInverted", "ScreenCaptureStandard");
            SetItems(InfoSelectionComboBox, "ScreenCaptureHeader", "ScreenCaptureFooter");
        }

        /// <summary>
        /// Reads the position before Items is replaced and writes it back after. Each choice is
        /// kept only because every culture lists the same keys in the same order.
        /// </summary>
        private static void SetItems(RoundComboBox list, params string[] names)
        {
            var selected = list.SelectedItemIndex;
            // The position of each resource key in names becomes the position of its item.
            list.Items = Array.ConvertAll(names, name => ResourceManager.Instance.GetString(name));
            list.SelectedItemIndex = selected;
        }

        /// <summary>
        /// Choosing an item collapses the list that raised the event; the selection is left as
        /// chosen.
        /// </summary>
        private void ComboBoxSelectedItemPressed(object sender, EventArgs e)
        {
            ((RoundComboBox)sender).IsExpanded = false;
        }

        /// <summary>
        /// Makes the pressed list the one the keys act on while none is dropped down. Any sender
        /// that is neither the colour nor the info list, the size list included, selects
        /// CaptureType.
        /// </summary>
        private void ComboBoxMouseDown(object sender, MouseEventArgs e)
        {
            if (sender == ColorSelectionComboBox)
            {
                _activeSetting = ActiveImageSettingMode.ColorType;
            }
            else if (sender == InfoSelectionComboBox)
            {
                _activeSetting = ActiveImageSettingMode.InfoType;
            }
            else
            {
                _activeSetting = ActiveImageSettingMode.CaptureType;
            }
        }

        /// <summary>
        /// Shared look for all three lists; only the name, top and tab index differ. Each list is
        /// 187 by 30 at x = 245, with 40-pixel rows when expanded.
        /// </summary>
        private static RoundComboBox CreateList(string name, int top, int tabIndex)
        {
            var list = new RoundComboBox();
            list.ArrowBackgroundBottomColor = Color.FromArgb(88, 88, 88);
            list.ArrowBackgroundTopColor = Color.FromArgb(88, 88, 88);
            list.ArrowRegionWidth = 30;
            list.BackgroundStartColor = Color.FromArgb(207, 207, 207);
            list.BottomColor = Color.FromArgb(88, 88, 88);
            list.CursorGradientBackground.Color1 = Color.FromArgb(202, 226, 176);
            list.CursorGradientBackground.Color2 = Color.FromArgb(202, 226, 176);
            list.CursorGradientBackground.Color3 = Color.FromArgb(202, 226, 176);
            list.CursorGradientBackground.Color4 = Color.FromArgb(202, 226, 176);
            list.Font = new Font("Arial", 10F, FontStyle.Regular);
            list.FontInList = new Font("Arial", 12F, FontStyle.Regular);
            list.ForeColor = Color.Black;
            list.ListForeColor = SystemColors.ControlText;
            list.ListForeColorSelected = SystemColors.ControlText;
            list.Location = new Point(245, top);
            list.Name = name;
            list.RowHeight = 40;
            list.Size = new Size(187, 30);
            list.TabIndex = tabIndex;
            return list;
        }

        /// <summary>
        /// Same x and width as the lists, but 40 pixels high. The text stays empty until
        /// UpdateLanguage fills it.
        /// </summary>
        private static EvreRex.TransparentControls.TLabel CreateLabel(string name, int top)
        {
            var label = new EvreRex.TransparentControls.TLabel();
            label.BackColor = Color.FromArgb(201, 201, 201);
            label.Font = new Font("Arial", 10F, FontStyle.Bold);
            label.Location = new Point(245, top);
            label.Name = name;
            label.Size = new Size(187, 40);
            label.Text = "";
            label.TextAlignVertical = StringAlignment.Center;
            return label;
        }

        /// <summary>
        /// Stacks label and list pairs from top to bottom (18/66, 110/158, 202/250), so each list
        /// sits 48 pixels below its label and the pairs are 92 pixels apart. Tab order runs 0 to 2
        /// in the same order. All three lists share the same two handlers, and the control's own
        /// KeyDown goes to ScreenShotSettingsKeyDown.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.sizeLabel = CreateLabel("sizeLabel", 18);
            this.SizeSelectionComboBox = CreateList("SizeSelectionComboBox", 66, 0);
            this.colorLabel = CreateLabel("colorLabel", 110);
            this.ColorSelectionComboBox = CreateList("ColorSelectionComboBox", 158, 1);
            this.infoLabel = CreateLabel("infoLabel", 202);
            this.InfoSelectionComboBox = CreateList("InfoSelectionComboBox", 250, 2);
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(201, 201, 201);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(220, 354);
            // 
            // lists
            // 
            foreach (var list in new[] { SizeSelectionComboBox, ColorSelectionComboBox, InfoSelectionComboBox })
            {
                list.SelectedItemPressed += new System.EventHandler(this.ComboBoxSelectedItemPressed);
                list.MouseDown += new MouseEventHandler(this.ComboBoxMouseDown);
            }
            // 
            // ScreenShotSettings
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.colorLabel);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.SizeSelectionComboBox);
            this.Controls.Add(this.ColorSelectionComboBox);
            this.Controls.Add(this.InfoSelectionComboBox);
            this.Name = "ScreenShotSettings";
            this.Size = new Size(500, 354);
            this.KeyDown += new KeyEventHandler(this.ScreenShotSettingsKeyDown);
            this.ResumeLayout(false);
        }
    }
}
