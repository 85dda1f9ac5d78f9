using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common.Parameters;
using ZENDARO.VnaGui.View;
using TrackBar = EvreRex.TrackBar.TrackBar;

namespace ZENDARO.Gui.Common.Components.Systems
{
    /// <summary>
    /// The volume page: a track bar over the volume steps of the "Volume" parameter. BindView
    /// takes the level from the system view; every change goes to the view at once, so the volume
    /// service sets the speaker and plays its sound at the new level. Values outside the steps are
    /// clamped to the nearest end.
    /// </summary>
    public class VolumeControl : UserControl
    {
        private Panel panel1;
        private EvreRex.TransparentControls.TLabel label1;
        private EvreRex.TransparentControls.TLabel valueLabel;
        private TrackBar volumeTrackBar;
        private ISystemControl _systemCtrlView;

        public VolumeControl()
        {
            InitializeComponent();
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
            UpdateLanguage();
        }

        /// <summary>
        /// The volume step shown, clamped to the parameter's range.
        /// </summary>
        public int Volume
        {
            get { return volumeTrackBar.Value; }
            set { volumeTrackBar.Value = value; }
        }

        /// <summary>
        /// Takes the range from the "Volume" parameter and the level from the system view.
        /// </summary>
        public void BindView()
        {
            var volumeParameter = ParameterFactory.GetParameters().GetInt("Volume");
            volumeTrackBar.Maximum = volumeParameter.Max;
            volumeTrackBar.Minimum = volumeParameter.Min;

            _systemCtrlView = ServiceFactory.GetInstance().GetView();
            Volume = _systemCtrlView.Volume;
            UpdateValueLabel();
        }

        /// <summary>
        /// Leaves the level shown in the system view and stops following the track bar.
        /// </summary>
        public void UnBindView()
        {
            if (_systemCtrlView == null)
            {
                return;
            }

            if (_systemCtrlView.Volume != Volume)
            {
                _systemCtrlView.Volume = Volume;
            }
            _systemCtrlView = null;
        }

        protected override void Dispose(bool disposing)
        {
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            base.Dispose(disposing);
        }

        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateLanguage();
        }

        private void UpdateLanguage()
        {
            label1.Text = ResourceManager.Instance.GetString("Volume") + ":";
        }

        private void UpdateValueLabel()
        {
            valueLabel.Text = Volume.ToString(CultureInfo.InvariantCulture);
        }

        private void VolumeTrackBarValueChanged(object sender, EventArgs e)
        {
            UpdateValueLabel();
            if (_systemCtrlView != null && _systemCtrlView.Volume != Volume)
            {
                _systemCtrlView.Volume = Volume;
            }
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new EvreRex.TransparentControls.TLabel();
            this.volumeTrackBar = new EvreRex.TrackBar.TrackBar();
            this.valueLabel = new EvreRex.TransparentControls.TLabel();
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
            // volumeTrackBar
            // 
            this.volumeTrackBar.Location = new Point(245, 66);
            this.volumeTrackBar.Name = "volumeTrackBar";
            this.volumeTrackBar.Size = new Size(187, 30);
            this.volumeTrackBar.TabIndex = 0;
            this.volumeTrackBar.ValueChanged += new System.EventHandler(this.VolumeTrackBarValueChanged);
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
            // VolumeControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.volumeTrackBar);
            this.Controls.Add(this.valueLabel);
            this.Name = "VolumeControl";
            this.Size = new Size(500, 354);
            this.ResumeLayout(false);
        }
    }
}
