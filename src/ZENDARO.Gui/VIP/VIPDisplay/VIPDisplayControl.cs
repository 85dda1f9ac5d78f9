/*
 * Shows either live probe video or a still image under a header line with the title and file
 * state, plus an inspection result table that can be shown at the bottom. OnActivation hooks the
 * resize handler and the VIPView and FileView events, creates the table once and lays out the
 * display; OnDeactivation removes those hooks. Events lead to SetFileStatus, to
 * UpdateDisplayElements (table toggle and which surface is visible), to still image loading and to
 * table rebuilds. CenterGraphControl gives each surface the largest exact 4:3 size that fits,
 * capped at 640x480. Key handlers zoom and pan only a still image, keeping Measurement.ZoomLevel
 * in step with the viewer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using OpenNETCF.Drawing;
using ZENDARO.Common.ImageHelper;
using EvreRex.TransparentControls;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VIP.VIPDisplay
{
    public partial class VIPDisplayControl : UserControl
    {
        /// <summary>
        /// Bounds for Measurement.ZoomLevel; ZoomIn and ZoomOut stop at them, and the pan keys need
        /// a level above MinZoomLevel.
        /// </summary>
        private const int MaxZoomLevel = 6;
        private const int MinZoomLevel = 1;
        /// <summary>
        /// Pixels taken from the bottom of the still image area while the result table is shown.
        /// </summary>
        private const int CropHeight = 130;
        /// <summary>
        /// Neither display surface is ever sized larger than 640x480.
        /// </summary>
        private const int MaxImageWidth = 640;
        private const int MaxImageHeight = 480;
        private const double AspectRatio4X3 = 4.0 / 3.0;
        /// <summary>
        /// Ratios are compared with this tolerance, because integer sizes divided as doubles rarely
        /// equal 4/3 exactly.
        /// </summary>
        private const double AspectRatioTolerance = 1e-05;
        /// <summary>
        /// CropHeight while the table is shown and 0 while it is hidden; only the still image
        /// layout subtracts it, and the video panel is centered over the full height.
        /// </summary>
        private int _imageCropHeight;
        private InspectionResultTable _table;
        /// <summary>
        /// Serializes rebuilds of the table's ItemList in GatherTableInformation.
        /// </summary>
        private readonly  object _tableUpdateLock = new object();

        public VIPDisplayControl()
        {
            // The designer sets placeholder label text, which the next lines replace.
            InitializeComponent();
            
            // remove visual studio hardcoded text
            TitleLabel.Text = "VIP";

            FileLabel.Text = "File: Not Saved";
        }

        [CrossThreadMethod(true)]
        private void SetVIPTitle()
        {
            // The title keeps its current text while VIPView is null.
            if (VIPView != null) TitleLabel.Text = "VIP (" + VIPView.Setup.ProbeModel + ")";
        }

        [CrossThreadMethod(true)]
        private void SetFileStatus()
        {
            if (VIPView == null) return;

            // Any FileState other than these three leaves the label as it is.
            switch (VIPView.Measurement.FileState)
            {
                case VIPEnum.FileState.NotSaved:
                    FileLabel.Text = "File: Not Saved";
                    FileLabel.ForeColor = Color.Red;
                    break;
                case VIPEnum.FileState.Saved:
                    FileLabel.Text = "File Saved to: " + VIPView.Measurement.ActiveFileName;
                    FileLabel.ForeColor = Color.Green;
                    break;
                case VIPEnum.FileState.Loaded:
                    FileLabel.Text = "File Loaded from: " + VIPView.Measurement.ActiveFileName;
                    FileLabel.ForeColor = Color.Green;
                    break;
            }
        }

        public IntPtr VideoHandle
        {
            // Reading Handle makes WinForms create the panel's native window if it doesn't exist
            // yet.
            get { return VideoPanel.Handle; }
        }

        public IDialogsManager DialogsManager { get; set; }

        public void OnActivation()
        {
            // Added on each activation and removed in OnDeactivation, so the two calls must stay
            // paired, or resizes would run the handler more than once.
            DisplayPanel.Resize += DisplayPanelResize;
            SetVIPTitle();
            SetFileStatus();
            // The table is created on the first activation only and reused afterwards. VIPView
            // must already be set here, since this line and InitDisplay read VIPView.Measurement
            // without a null check.
            if (_table == null)
            {
                _table = new InspectionResultTable { Dock = DockStyle.Bottom };
                DisplayPanel.Controls.Add(_table);
                _table.IsActive = VIPView.Measurement.DisplayTabularInspectionResult;
            }
            // Layout runs before the events are hooked, so the first event sees a laid-out display
            // and an existing _table.
            InitDisplay();
            SubscribeEvents();
        }
        public void OnDeactivation()
        {
            DisplayPanel.Resize -= DisplayPanelResize;
            UnSubscribeEvents();
        }
        private void CenterVideoPanel()
        {
            // The video panel passes 0 as table height, so it is centered over the whole panel.
            // Measurement is then told the new size.
            CenterGraphControl(VideoPanel, 0);
            if (VIPView == null) return;
            VIPView.Measurement.Resize(VideoPanel.Width, VideoPanel.Height);
        }
        private void CenterStillImage()
        {
            CenterGraphControl(StillImageBox, _imageCropHeight);
            if (VIPView == null) return;
            VIPView.Measurement.Resize(StillImageBox.Width, StillImageBox.Height);
        }
        private void CenterGraphControl(Control control, int tableHeight)
        {
            // Example, panel 505x334 with the table hidden: height 334 and width 505. The ratio
            // 1.512 is above 4/3, so the width becomes (int)(334*4/3) = 445. The loop then steps
            // to 332x442 and 330x440, which is exact. The control ends at 440x330, placed at (32,
            // 2).
            var desiredHeight = DisplayPanel.Height - tableHeight;
            desiredHeight = desiredHeight > MaxImageHeight ? MaxImageHeight : desiredHeight;
            var desiredWidth = DisplayPanel.Width > MaxImageWidth ? MaxImageWidth : DisplayPanel.Width;

            // The wider-than-4:3 case keeps the height, made even, and takes the width from it.
            if (((double)desiredWidth / desiredHeight - AspectRatio4X3) > AspectRatioTolerance)
            {
                CheckForEvenNumber(ref desiredHeight); 
                desiredWidth = (int)(desiredHeight * AspectRatio4X3);
            }
            else
                if (((double)desiredWidth / desiredHeight - AspectRatio4X3) < -AspectRatioTolerance)
                {
                    CheckForEvenNumber(ref desiredWidth);
                    desiredHeight = (int)(desiredWidth / AspectRatio4X3);
                }

            // Truncation leaves the ratio off unless the height divides by 3. Each step lowers the
            // height by 2, which keeps its parity, and among h, h-2 and h-4 one always divides by
            // 3, so the loop runs at most twice.
            while ((Math.Abs(((double)desiredWidth / desiredHeight) - AspectRatio4X3) > AspectRatioTolerance) && desiredHeight > 0)
            {
                desiredHeight -= 2;
                desiredWidth = (int)(desiredHeight * AspectRatio4X3);
            }

            control.Size = new Size(desiredWidth, desiredHeight);

            // When the control is at least as large as the panel in an axis, its offset in that
            // axis stays 0.
            int x = 0;
            int y = 0;
            var panelWidth = DisplayPanel.Width;
            var graphicsWidth = control.Width;
            // The table height is taken away again, so a still image is centered in the space
            // above the table.
            var panelHeight = DisplayPanel.Height - tableHeight;
            var graphicsHeight = control.Height;

            if (panelWidth > graphicsWidth)
                x = (panelWidth - graphicsWidth) / 2;

            if (panelHeight > graphicsHeight)
                y = (panelHeight - graphicsHeight) / 2;

            control.Location = new Point(x, y);
        }

        private void CheckForEvenNumber(ref int val)
        {
            // Rounds an odd value down by one, for example 335 to 334.
            if (val % 2 != 0)
                val = val - 1;
        }
      

        /// <summary>
        /// These subscriptions must match UnSubscribeEvents line for line, or handlers would stay
        /// attached after deactivation or be added twice.
        /// </summary>
        private void SubscribeEvents()
        {
            if (VIPView != null)
            {
                VIPView.VideoStatusChangedEvent += UpdateDisplayEventAsNeeded;
                VIPView.Measurement.ImageReadyEvent += MeasurementImageReadyEvent;
                VIPView.Measurement.InspectionResultReadyEvent += MeasurementInspectionResultReadyEvent;
                VIPView.Measurement.FileStateChangedEvent += FileStateNameChangedEvent;
                VIPView.Measurement.AutoResultTableChangedEvent += UpdateDisplayEvent;
                VIPView.Measurement.CaptureCompletedEvent += UpdateDisplayEvent;
                VIPView.Measurement.AnalyzeCompletedEvent += UpdateDisplayEvent;
                VIPView.Setup.TipTypeChangedEvent += UpdateDisplayEvent;
                VIPView.Setup.TestProfileChangedEvent += UpdateDisplayEvent;
                VIPView.Setup.ProbeModelChangedEvent += SetupProbeModelChangedEvent;
            }

            if (FileView != null)
            {
                FileView.SaveCompletedEvent += FileStateNameChangedEvent;
                FileView.RecallCompletedEvent += UpdateDisplayEvent;
            }
        }

        private void SetupProbeModelChangedEvent(object sender, OneParamEventArg<VIPEnum.ProbeModel> e)
        {
            SetVIPTitle();
            UpdateDisplayElements();
        }

        private void FileStateNameChangedEvent(object sender, EventArgs e)
        {
            SetFileStatus();
        }

        private void UpdateDisplayEventAsNeeded(object sender, EventArgs e)
        {
            // Captured, Analyzed and Loaded status changes do nothing here.
            if (VIPView.VideoStatus == VIPEnum.VideoStatus.NoVideo || VIPView.VideoStatus == VIPEnum.VideoStatus.Live)
                UpdateDisplayEvent(sender, e);
        }

        [CrossThreadMethod(true)]
        private void UpdateStatusConnection()
        {
            if (VIPView.VideoStatus == VIPEnum.VideoStatus.NoVideo)
                DialogsManager.SendMessage("No USB Probe Detected.");
            else                
                DialogsManager.SendMessage("");
        }

        [CrossThreadMethod(true)]
        private void ClearConnectionStatus()
        {
            if (VIPView.VideoStatus == VIPEnum.VideoStatus.NoVideo)
                DialogsManager.SendMessage("");
        }

        private void UpdateDisplayEvent(object sender, EventArgs e)
        {
            SetFileStatus();
            UpdateDisplayElements();
         }

        [CrossThreadMethod]
        private void UpdateDisplayElements()
        {
            // Layout is redone only when table visibility changes, because only the still image
            // layout depends on _imageCropHeight. _table must exist, so OnActivation must have
            // run.
            var showTable = VIPView.Measurement.DisplayTabularInspectionResult;

            if (_table.IsActive != showTable)
            {
                ShowTable(showTable);
                CenterStillImage();
            }

            SetPanelVisible(VIPView.VideoStatus);
        }
        private void InitDisplay()
        {
            // Unlike UpdateDisplayElements, this applies the table state and recenters both
            // surfaces even when nothing changed.
            var showTable = VIPView.Measurement.DisplayTabularInspectionResult;
            ShowTable(showTable);
            CenterStillImage();
            CenterVideoPanel();
            SetPanelVisible(VIPView.VideoStatus);
        }
        private void MeasurementInspectionResultReadyEvent(object sender, EventArgs e)
        {
            GatherTableInformation();
        }
        private void MeasurementImageReadyEvent(object sender, OneParamEventArg<bool> e)
        {
            // True means Measurement.StillImage is shown as it is. False means the captured frame
            // is first turned into a still image.
            if (e.Arg1)
                OnProcessStillImageData();
            else
                OnProcessCapturedImageData();
                    
        }

        private void UnSubscribeEvents()
        {
            if (VIPView != null)
            {
                VIPView.VideoStatusChangedEvent -= UpdateDisplayEventAsNeeded;
                VIPView.Measurement.ImageReadyEvent -= MeasurementImageReadyEvent;
                VIPView.Measurement.InspectionResultReadyEvent -= MeasurementInspectionResultReadyEvent;
                VIPView.Measurement.FileStateChangedEvent -= FileStateNameChangedEvent;
                VIPView.Measurement.AutoResultTableChangedEvent -= UpdateDisplayEvent;
                VIPView.Measurement.CaptureCompletedEvent -= UpdateDisplayEvent;
                VIPView.Measurement.AnalyzeCompletedEvent -= UpdateDisplayEvent;
                VIPView.Setup.TipTypeChangedEvent -= UpdateDisplayEvent;
                VIPView.Setup.TestProfileChangedEvent -= UpdateDisplayEvent;
                VIPView.Setup.ProbeModelChangedEvent -= SetupProbeModelChangedEvent;
            }

            if (FileView != null)
            {
                FileView.SaveCompletedEvent -= FileStateNameChangedEvent;
                FileView.RecallCompletedEvent -= UpdateDisplayEvent;
            }
        }

        private void ShowTable(bool show)
        {
            // Set before the caller recenters, since CenterStillImage reads it.
            _imageCropHeight = show ? CropHeight : 0;

            // The table is brought to the front when shown so the image surfaces don't cover it,
            // and sent to the back when hidden.
            if (show)
            {
                _table.IsActive = true;
                _table.Visible = true;
                _table.AllignRows();
                _table.BringToFront();
            }
            else
            {
                _table.IsActive = false;
                _table.Visible = false;
                _table.SendToBack();
            }
        }

        public IVIPView VIPView { get; set; }
        public IFile FileView { get; set; }

        private void SetPanelVisible(VIPEnum.VideoStatus videoStatus)
        {
            // Live puts the video panel on top and hides the still image. The still image states
            // show the image box on top. NoVideo hides the image and greys the video panel. Any
            // other status changes nothing.
            switch (videoStatus)
            {
                case VIPEnum.VideoStatus.Live:
                    StillImageBox.Visible = false;
                    VideoPanel.BackColor = Color.Black;
                    VideoPanel.BringToFront();
                    break;
                case VIPEnum.VideoStatus.Captured:
                case VIPEnum.VideoStatus.Analyzed:
                case VIPEnum.VideoStatus.Loaded:
                    VideoPanel.BackColor = Color.Black;
                    StillImageBox.Visible = true;
                    StillImageBox.BringToFront();
                    break;
                case VIPEnum.VideoStatus.NoVideo:
                    StillImageBox.Visible = false;
                    VideoPanel.BackColor = Color.Gainsboro;
                    break;
            }
        }

        /// <summary>
        /// Holds the resized copy shown in the box. The previous copy is disposed before each
        /// replacement, so only one is held at a time.
        /// </summary>
        private Image StillImage { get; set; }
        private void ResizeStillImage()
        {
            try
            {
                if (VIPView.Measurement.StillImage == null) return;

                if (StillImage != null)
                {
                    StillImage.Dispose();
                    StillImage = null;
                }

                // The target is the box's current size, so CenterStillImage must have set it
                // first. Errors are logged and not thrown.
                StillImage = VIPView.Measurement.StillImage.Resize(new Size(StillImageBox.Width, StillImageBox.Height));
                StillImageBox.Image = StillImage;
                StillImageBox.Invalidate();
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this,ex);
            }
        }

        [CrossThreadMethod]
        private void OnProcessCapturedImageData()
        {
            try
            {
                if (VIPView.Measurement.CapturedImage == null) return;
                var captured = VIPView.Measurement.CapturedImage;
                // Any captured size is stretched to exactly 640x480, whatever its aspect ratio.
                using (var bmp = new System.Drawing.Bitmap(640, 480, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    using (var gx = System.Drawing.Graphics.FromImage(bmp))
                    {
                        gx.DrawImage(captured, 
                            new System.Drawing.Rectangle(0, 0, 640, 480),
                            new System.Drawing.Rectangle(0, 0, captured.Width, captured.Height),
                            System.Drawing.GraphicsUnit.Pixel);

                        VIPView.Measurement.StillImage = bmp;
                        gx.Dispose();
                    }
                }
                // The 640x480 frame is then scaled to the box's current size.
                ResizeStillImage(); 
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this,ex);
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Base painting is skipped while the image box is disposed or has no image.
            if (StillImageBox.IsDisposed || StillImageBox.Image == null) return;
            base.OnPaint(e);
        }

        [CrossThreadMethod]
        private void OnProcessStillImageData()
        {
            try
            {
                if (VIPView.Measurement.StillImage == null) return;
                // A ready still image is assigned directly, without the copy made by
                // ResizeStillImage.
                StillImageBox.Image = VIPView.Measurement.StillImage;
                 StillImageBox.Invalidate();
            }
            catch (Exception ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        private void DisplayPanelResize(object sender, EventArgs e)
        {
            // Both surfaces are recentered because each depends on the panel size.
            CenterStillImage();
            CenterVideoPanel();
        }

        [CrossThreadMethod(true)]
        private void GatherTableInformation()
        {
            // Does nothing before OnActivation has created the table.
            if (VIPView == null || _table == null) return;
            lock (_tableUpdateLock)
            {
                // Builds the whole list each time: the header row first, then one row per zone
                // result in the order given, and assigns it in one step.
                var tableView = new System.Collections.Generic.List<InspectionResultRowItem>();
                var headerItem = CreateTouchRowHeaderItem();
                tableView.Add(headerItem);
                tableView.AddRange(VIPView.Measurement.InspectionResult.ZoneResults.Select(result => CreateTouchRowItem(result)));
                _table.ItemList = tableView;
            }
        }

        private InspectionResultRowItem CreateTouchRowHeaderItem()
        {
            var rowItem = new InspectionResultRowItem
            {
                RowType = VIPTableRowTypes.Header,
                SelectedRowType = VIPTableRowTypes.Header,
                IsSelectable = false,
                RowIndex = 0,
                ZoneName = "Zone Name",
                Diameter = "Diameter (" + Symbol.Micro + "m)",
                Defects = "Defects",
                DefectCount = "Defect Count",
                DefectArea = "Area (" + Symbol.Micro + Symbol.SubscriptTwo + "m)",
                Scratches = "Scratch",
                ScratchCount = "Scratch Count",
            };
            return rowItem;
        }


        private InspectionResultRowItem CreateTouchRowItem(IZoneResult data)
        {
            // A zone name outside the four below keeps the Header row type, so its RowIndex
            // matches the header's. For example, "Core" gets the Core type, and its RowIndex is
            // that enum value as an int.
            var rowType = VIPTableRowTypes.Header;

            switch (data.ZoneName)
            {
                case "Core":
                    rowType = VIPTableRowTypes.Core;
                    break;
                case "Cladding":
                    rowType = VIPTableRowTypes.Cladding;
                    break;
                case "Adhesive":
                    rowType = VIPTableRowTypes.Adhesive;
                    break;
                case "Contact":
                    rowType = VIPTableRowTypes.Contact;
                    break;
            }

            var rowItem = new InspectionResultRowItem
            {
                RowType = rowType,
                SelectedRowType = rowType,
                IsSelectable = false,
                RowIndex = (int)rowType,
                ZoneName = data.ZoneName,
                Diameter = data.DiameterInUM.ToString(),
                DefectsValue = data.Defects,
                DefectCount = data.DefectCount.ToString(),
                DefectArea = data.DefectAreaInSQUM.ToString("N2"),
                ScratchesValue = data.Scraches,
                ScratchCount = data.ScrachesCount.ToString()
            };
            return rowItem;
        }

        private void ZoomIn()
        {
            // The viewer and ZoomLevel change together, so they stay in step up to MaxZoomLevel.
            if (MaxZoomLevel == VIPView.Measurement.ZoomLevel) return;
            StillImageBox.ZoomIn();
            VIPView.Measurement.ZoomLevel++;
        }

        private void ZoomOut()
        {
            // At the minimum the viewer is set to level 1 and ZoomLevel is left alone, so pressing
            // again keeps the viewer in step with the stored level.
            if (MinZoomLevel == VIPView.Measurement.ZoomLevel)
            { StillImageBox.Zoom(MinZoomLevel);
            return;
            }
            StillImageBox.ZoomOut();
            VIPView.Measurement.ZoomLevel--;
        }
        public bool HandleKeyTwiddleUp()
        {
            var handled = false;
            // Returns true for any still image, even at a zoom limit, so the key counts as
            // handled. TwiddleUp zooms out and TwiddleDown zooms in.
            if (VIPView.VideoStatus.IsStillImage())
            {
                ZoomOut();
                handled = true;
            }
            return handled;
        }
        public bool HandleKeyUp()
        {
            var handled = false;
            // Panning needs a zoom above the minimum. Otherwise false is returned and the caller
            // can use the key elsewhere.
            if (VIPView.VideoStatus.IsStillImage() && VIPView.Measurement.ZoomLevel > MinZoomLevel)
            {
                StillImageBox.PanUp();
                handled = true;
            }
            return handled;
        }
        public bool HandleKeyDown()
        {
            var handled = false;
            if (VIPView.VideoStatus.IsStillImage() && VIPView.Measurement.ZoomLevel > MinZoomLevel)
            {
                StillImageBox.PanDown();
                handled = true;
            }
            return handled;
        }
        public bool HandleKeyRight()
        {
            var handled = false;
            if (VIPView.VideoStatus.IsStillImage() && VIPView.Measurement.ZoomLevel > MinZoomLevel)
            {
                StillImageBox.PanRight();
                handled = true;
            }    
            return handled;
        }

        public bool HandleKeyLeft()
        {
            var handled = false;
            if (VIPView.VideoStatus.IsStillImage() && VIPView.Measurement.ZoomLevel > MinZoomLevel)
            {
                StillImageBox.PanLeft();
                handled = true;
            }
            return handled;
        }
        public bool HandleKeyTwiddleDown()
        {
            var handled = false;
            // Zooms in, mirroring HandleKeyTwiddleUp; ZoomIn does nothing at MaxZoomLevel, but the
            // key still counts as handled.
            if (VIPView.VideoStatus.IsStillImage())
            {
                ZoomIn();
                handled = true;
            }
            return handled;
        }
    }
}
