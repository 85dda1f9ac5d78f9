/*
 * Shows and sets the screen brightness and the auto-dimming time on one settings page. BindView
 * loads the track bar's range and step from the "LCDBrightness" parameter, the current brightness
 * from the system view, and the dimming level from the ACUserIdle registry value. While the page
 * is bound, each track-bar change is written to the view straight away. UnBindView writes the
 * final brightness, drops the view so later changes go nowhere, and stores the chosen dimming time
 * through IdleTimeOut for both power sources. The key handler lets hardware keys drive either the
 * brightness or the open dimming list, and the culture event rebuilds the list texts.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using ZENDARO.Builder;
using ZENDARO.Common.Parameters;
using ZENDARO.VnaGui.View;
using TrackBar = EvreRex.TrackBar.TrackBar;

namespace ZENDARO.Gui.Common.Components.Systems
{
    /// <summary>
    /// The brightness page: a track bar over the "LCDBrightness" parameter's range, in its steps,
    /// and the auto-dimming time. The brightness goes to the system view at once, so the screen
    /// follows; the auto-dimming time is the power manager's user idle timeout (on battery and on
    /// external power), after which the backlight dims. It is read when the page is bound and
    /// written when it is unbound.
    /// </summary>
    public class LCDBrightnessControl : UserControl
    {
        /// <summary>
        /// The power manager's idle timeouts (seconds), as IdleTimeOut writes them.
        /// </summary>
        private const string TimeoutsKey = @"System\CurrentControlSet\Control\Power\Timeouts";

        /// <summary>
        /// Seconds of each AutoDimmingLevel, in the order of its members; Never is no timeout (0).
        /// </summary>
        private static readonly int[] DimmingSeconds = { 60, 120, 180, 300, 600, 900, 0 };

        /// <summary>
        /// Serialises the key handler; no other member takes this lock.
        /// </summary>
        private readonly object _lockObj = new object();
        private Panel panel1;
        private EvreRex.TransparentControls.TLabel label1;
        private EvreRex.TransparentControls.TLabel valueLabel;
        private EvreRex.TransparentControls.TLabel label2;
        private TrackBar brightnessTrackBar;
        private RoundComboBox DimmingSelectionComboBox;
        /// <summary>
        /// The system view while bound, null otherwise; the change handler and UnBindView write to
        /// it only when it is set.
        /// </summary>
        private ISystemControl _systemCtrlView;
        /// <summary>
        /// How far one Up/Down key press moves the brightness; it stays 1 until BindView reads the
        /// parameter's MinStep.
        /// </summary>
        private int _brightnessStep = 1;

        public LCDBrightnessControl()
        {
            InitializeComponent();
            // Dispose removes this subscription, so the resource manager does not keep calling
            // into a disposed page.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            // Run once here so the labels and the dimming list have texts before any culture
            // change.
            UpdateLanguage();
        }

        /// <summary>
        /// The brightness shown, clamped to the parameter's range.
        /// </summary>
        public int BrightnessLevel
        {
            get { return brightnessTrackBar.Value; }
            set { brightnessTrackBar.Value = value; }
        }

        /// <summary>
        /// The auto-dimming time chosen in the list.
        /// </summary>
        public AutoDimmingLevel AutoDimming
        {
            // The list index is cast straight to the enum, so the list items must stay in the
            // order of DimmingSeconds and of AutoDimmingLevel's members.
            get { return (AutoDimmingLevel)DimmingSelectionComboBox.SelectedItemIndex; }
            set { DimmingSelectionComboBox.SelectedItemIndex = (int)value; }
        }

        /// <summary>
        /// Gets if the auto-dimming list is dropped down
        /// </summary>
        public bool IsDropDown
        {
            get { return DimmingSelectionComboBox.DroppedDown; }
        }

        /// <summary>
        /// Sets the visibility of the control; hiding it closes the auto-dimming list.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set
            {
                // Closes the dimming list before hiding, so it is not left open over a hidden
                // page. Because the property is declared new, this runs only when Visible is set
                // through an LCDBrightnessControl reference, not through Control.
                if (!value)
                {
                    DimmingSelectionComboBox.IsExpanded = false;
                }

                base.Visible = value;
            }
        }

        /// <summary>
        /// Takes the range and step from the "LCDBrightness" parameter, the brightness from the
        /// system view and the auto-dimming time from the power manager's idle timeout.
        /// </summary>
        public void BindView()
        {
            var brightnessParameter = ParameterFactory.GetParameters().GetInt("LCDBrightness");
            // The range is set before BrightnessLevel, so the view's value is taken against the
            // parameter's limits rather than the designer defaults.
            brightnessTrackBar.Maximum = brightnessParameter.Max;
            brightnessTrackBar.Minimum = brightnessParameter.Min;
            // A MinStep of 0 or less would make the keys leave the brightness unchanged or move it
            // the wrong way, so the step is at least 1.
            _brightnessStep = Math.Max(1, brightnessParameter.MinStep);

            // The view is stored before the value is set; the change handler then sees the view
            // but skips writing back the same brightness.
            _systemCtrlView = ServiceFactory.GetInstance().GetView();
            BrightnessLevel = _systemCtrlView.LCDBrightness;
            // Called directly so the label is right even when setting an unchanged value raises no
            // ValueChanged.
            UpdateValueLabel();

            // Read from the registry, not from the view; ReadAutoDimming maps the stored timeout
            // to a level.
            AutoDimming = ReadAutoDimming();
        }

        /// <summary>
        /// Leaves the brightness shown in the system view and sets the chosen auto-dimming time as
        /// the idle timeout on battery and on external power.
        /// </summary>
        public void UnBindView()
        {
            // Without a bound view the call does nothing, dimming time included, so a second
            // UnBindView, or one before BindView, writes nothing.
            if (_systemCtrlView == null)
            {
                return;
            }

            if (_systemCtrlView.LCDBrightness != BrightnessLevel)
            {
                _systemCtrlView.LCDBrightness = BrightnessLevel;
            }
            // Cleared so track-bar changes after unbinding no longer reach the view.
            _systemCtrlView = null;

            var index = DimmingSelectionComboBox.SelectedItemIndex;
            // An index of -1 (nothing selected) or one past the table writes no timeout. Example:
            // index 3 writes 300 seconds to both power sources; the last index writes 0, which
            // means Never.
            if (index >= 0 && index < DimmingSeconds.Length)
            {
                ZENDARO.Core.IdleTimeOut.SetPowerACUserIdle(DimmingSeconds[index]);
                ZENDARO.Core.IdleTimeOut.SetPowerBatUserIdle(DimmingSeconds[index]);
            }
        }

        /// <summary>
        /// With the auto-dimming list open, Down/F4 and Up/F5 move in it and Return closes it;
        /// otherwise Up/F4 brighten and Down/F5 darken the screen by one step.
        /// </summary>
        internal void LCDBrightnessControlKeyDown(object sender, KeyEventArgs e)
        {
            var handle = true;

            lock (_lockObj)
            {
                // The arrow and F4/F5 keys mean different things depending on whether the list is
                // open.
                if (IsDropDown)
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Down:
                        case Keys.F4:
                            // Stops at the last item. With the list open, Down and F4 move down
                            // the list; with it closed, Up and F4 brighten the screen.
                            if (DimmingSelectionComboBox.SelectedItemIndex < DimmingSelectionComboBox.Items.Length - 1)
                            {
                                DimmingSelectionComboBox.SelectedItemIndex++;
                            }
                            break;

                        case Keys.Up:
                        case Keys.F5:
                            if (DimmingSelectionComboBox.SelectedItemIndex > 0)
                            {
                                DimmingSelectionComboBox.SelectedItemIndex--;
                            }
                            break;

                        case Keys.Return:
                            DimmingSelectionComboBox.IsExpanded = false;
                            break;

                        default:
                            handle = false;
                            break;
                    }
                }
                else
                {
                    switch (e.KeyCode)
                    {
                        case Keys.Up:
                        case Keys.F4:
                            // Each press moves the value by _brightnessStep; the ValueChanged
                            // handler then passes the new value to the view.
                            BrightnessLevel += _brightnessStep;
                            break;

                        case Keys.Down:
                        case Keys.F5:
                            BrightnessLevel -= _brightnessStep;
                            break;

                        default:
                            handle = false;
                            break;
                    }
                }

                // Only keys that were acted on are marked handled; other keys stay free for other
                // handlers.
                if (handle)
                {
                    e.Handled = true;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// The level whose time is the user idle timeout on external power; a time no level has
        /// gives the nearest longer one (Never when longer than all).
        /// </summary>
        private static AutoDimmingLevel ReadAutoDimming()
        {
            // Stays 0, which means Never, when the key or the ACUserIdle value is missing.
            var seconds = 0;
            using (var key = Registry.LocalMachine.OpenSubKey(TimeoutsKey))
            {
                if (key != null)
                {
                    // Only the external-power value is read; the battery value is not, since
                    // UnBindView writes the same time to both.
                    seconds = Convert.ToInt32(key.GetValue("ACUserIdle", 0), CultureInfo.InvariantCulture);
                }
            }

            if (seconds <= 0)
            {
                return AutoDimmingLevel.Never;
            }

            // Finds the first level at least as long as the stored time and skips Never's 0.
            // Example: 240 seconds passes 60, 120 and 180 and stops at 300, level 3; 1000 seconds
            // passes all six and falls through to Never.
            for (var level = 0; level < DimmingSeconds.Length - 1; level++)
            {
                if (seconds <= DimmingSeconds[level])
                {
                    return (AutoDimmingLevel)level;
                }
            }
            return AutoDimmingLevel.Never;
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateLanguage();
        }

        private void UpdateLanguage()
        {
            label1.Text = ResourceManager.Instance.GetString("BrightnessLevel") + ":";
            label2.Text = ResourceManager.Instance.GetString("AutoDimmingLabel") + ":";

            var minute = ResourceManager.Instance.GetString("Minute");
            var items = new string[DimmingSeconds.Length];
            for (var level = 0; level < DimmingSeconds.Length - 1; level++)
            {
                // Each level but the last is labelled in whole minutes, followed by the localised
                // minute word: 60 gives "1" and 900 gives "15".
                items[level] = (DimmingSeconds[level] / 60).ToString(CultureInfo.InvariantCulture) + " " + minute;
            }
            items[DimmingSeconds.Length - 1] = ResourceManager.Instance.GetString("Never");

            // Replacing Items may drop the selection, so the index held before is set again and
            // the chosen time survives a language change.
            var selected = DimmingSelectionComboBox.SelectedItemIndex;
            DimmingSelectionComboBox.Items = items;
            DimmingSelectionComboBox.SelectedItemIndex = selected;
        }

        private void UpdateValueLabel()
        {
            valueLabel.Text = BrightnessLevel.ToString(CultureInfo.InvariantCulture);
        }

        private void BrightnessTrackBarValueChanged(object sender, EventArgs e)
        {
            UpdateValueLabel();
            // Runs on every move, from dragging or from keys. The comparison avoids writing the
            // value the view already has, as happens when BindView sets it.
            if (_systemCtrlView != null && _systemCtrlView.LCDBrightness != BrightnessLevel)
            {
                _systemCtrlView.LCDBrightness = BrightnessLevel;
            }
        }

        private void DimmingSelectionComboBoxSelectedItemPressed(object sender, EventArgs e)
        {
            // Closes the list once an item is pressed; the new index is stored as a timeout only
            // in UnBindView.
            DimmingSelectionComboBox.IsExpanded = false;
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new EvreRex.TransparentControls.TLabel();
            this.brightnessTrackBar = new EvreRex.TrackBar.TrackBar();
            this.valueLabel = new EvreRex.TransparentControls.TLabel();
            this.label2 = new EvreRex.TransparentControls.TLabel();
            this.DimmingSelectionComboBox = new ZENDARO.Gui.Common.Components.RoundComboBox();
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
            // label1
            // 
            this.label1.BackColor = Color.FromArgb(201, 201, 201);
            this.label1.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.label1.Location = new Point(245, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(187, 40);
            this.label1.Text = "";
            this.label1.TextAlignVertical = StringAlignment.Center;
            // 
            // brightnessTrackBar
            // 
            this.brightnessTrackBar.Location = new Point(245, 66);
            this.brightnessTrackBar.Name = "brightnessTrackBar";
            this.brightnessTrackBar.Size = new Size(187, 30);
            this.brightnessTrackBar.TabIndex = 0;
            this.brightnessTrackBar.ValueChanged += new System.EventHandler(this.BrightnessTrackBarValueChanged);
            // 
            // valueLabel
            // 
            this.valueLabel.BackColor = Color.FromArgb(201, 201, 201);
            this.valueLabel.Font = new Font("Arial", 10F, FontStyle.Regular);
            this.valueLabel.Location = new Point(440, 66);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new Size(50, 30);
            this.valueLabel.Text = "";
            this.valueLabel.TextAlignVertical = StringAlignment.Center;
            // 
            // label2
            // 
            this.label2.BackColor = Color.FromArgb(201, 201, 201);
            this.label2.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.label2.Location = new Point(245, 110);
            this.label2.Name = "label2";
            this.label2.Size = new Size(187, 40);
            this.label2.Text = "";
            this.label2.TextAlignVertical = StringAlignment.Center;
            // 
            // DimmingSelectionComboBox
            // 
            this.DimmingSelectionComboBox.ArrowBackgroundBottomColor = Color.FromArgb(88, 88, 88);
            this.DimmingSelectionComboBox.ArrowBackgroundTopColor = Color.FromArgb(88, 88, 88);
            this.DimmingSelectionComboBox.ArrowRegionWidth = 30;
            this.DimmingSelectionComboBox.BackgroundStartColor = Color.FromArgb(207, 207, 207);
            this.DimmingSelectionComboBox.BottomColor = Color.FromArgb(88, 88, 88);
            this.DimmingSelectionComboBox.CursorGradientBackground.Color1 = Color.FromArgb(202, 226, 176);
            this.DimmingSelectionComboBox.CursorGradientBackground.Color2 = Color.FromArgb(202, 226, 176);
            this.DimmingSelectionComboBox.CursorGradientBackground.Color3 = Color.FromArgb(202, 226, 176);
            this.DimmingSelectionComboBox.CursorGradientBackground.Color4 = Color.FromArgb(202, 226, 176);
            this.DimmingSelectionComboBox.Font = new Font("Arial", 10F, FontStyle.Regular);
            this.DimmingSelectionComboBox.FontInList = new Font("Arial", 12F, FontStyle.Regular);
            this.DimmingSelectionComboBox.ForeColor = Color.Black;
            this.DimmingSelectionComboBox.ListForeColor = SystemColors.ControlText;
            this.DimmingSelectionComboBox.ListForeColorSelected = SystemColors.ControlText;
            this.DimmingSelectionComboBox.Location = new Point(245, 158);
            this.DimmingSelectionComboBox.Name = "DimmingSelectionComboBox";
            this.DimmingSelectionComboBox.RowHeight = 40;
            this.DimmingSelectionComboBox.Size = new Size(187, 30);
            this.DimmingSelectionComboBox.TabIndex = 1;
            this.DimmingSelectionComboBox.SelectedItemPressed += new System.EventHandler(this.DimmingSelectionComboBoxSelectedItemPressed);
            // 
            // LCDBrightnessControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.brightnessTrackBar);
            this.Controls.Add(this.valueLabel);
            this.Controls.Add(this.DimmingSelectionComboBox);
            this.Name = "LCDBrightnessControl";
            this.Size = new Size(500, 354);
            this.KeyDown += new KeyEventHandler(this.LCDBrightnessControlKeyDown);
            this.ResumeLayout(false);
        }
    }
}
