/*
 * Provides a borderless, maximized base form whose client area is split into named docked panels,
 * which derived forms fill through the panel properties. HandleScreenMode hides or shows the four
 * outer panels so that the center panels can take the whole area. The bitmap properties capture
 * either the full primary screen or only the graph region through CaptureScreen.Snapshot. A
 * WindowsFormsSynchronizationContext is created with the form and exposed to callers.
 */
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common.ImageHelper;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Utilities;
using EvreRex.TransparentControls;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.Common.Forms
{
    public class BaseForm : TForm
    {

        /// <summary>
        /// Created once in the constructor after InitializeComponent and never replaced.
        /// </summary>
        private readonly WindowsFormsSynchronizationContext _syncContext;
        private System.ComponentModel.IContainer components;
        private Panel Main;
        private Panel East;
        private Panel North;
        private Panel South;
        private Panel West;
        private Panel CenterWest;
        private Panel CenterSouth;
        private Panel Center;
        /// <summary>
        /// True while the outer panels are shown; HandleScreenMode flips it and then passes its
        /// inverse to ActivateFullScreen.
        /// </summary>
        protected bool BoolVisible = true;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        public BaseForm()
        {
            InitializeComponent();
            _syncContext = new WindowsFormsSynchronizationContext();
        }

        public WindowsFormsSynchronizationContext SyncContext
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1103:ReviewVisibleEventHandlers")]
            get
            {
                return _syncContext;
            }
        }

        public Panel SouthPanel
        {
            get
            {
                return South;
            }
        }

        public Panel NorthPanel
        {
            get
            {
                return North;
            }
        }

        public Panel EastPanel
        {
            get
            {
                return East;
            }
        }

        public Panel WestPanel
        {
            get
            {
                return West;
            }
        }

        public Panel CenterPanel
        {
            get
            {
                return Center;
            }
        }

        public Panel CenterWestPanel
        {
            get
            {
                return CenterWest;
            }
        }

        public Panel CenterSouthPanel
        {
            get
            { 
                return CenterSouth;
            }
        }

        public Panel MainPanel
        {
            get
            {
                return Main;
            }
        }

        public Rectangle MainWindow
        {
            get
            {
                // Main fills the form, so its client rectangle mapped to screen coordinates is the
                // form's usable area on screen.
                return RectangleToScreen(Main.ClientRectangle);
            }
        }

        public bool HasHeader { get; set; }

        public Bitmap CurrentImage
        {
            get
            {
                // Captures the whole primary screen, not just this form.
                return CaptureScreen.Snapshot(new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height));
            }
        }
        
        
        [CrossThreadMethod]
        public Bitmap GraphOnlyBitmap
        {
            get
            {
                // By default the region starts at CenterWest and spans CenterWest plus Center
                // across and CenterWest plus CenterSouth down. With the designer sizes that gives
                // an origin of (86, 39), a width of 82 + 342 = 424 and a height of 359 + 26 = 385.
                int xLoc = CenterWest.Location.X;
                int yLoc = CenterWest.Location.Y;
                int width = CenterWest.Width + Center.Width;
                int heigth = CenterWest.Height + CenterSouth.Height;

                // In MenuVna mode the region starts at West and spans the primary-screen width
                // minus the East panel, for example 1920 - 130 = 1790 pixels, at West's height.
                if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
                {
                    xLoc = West.Location.X;
                    yLoc = West.Location.Y;
                    Rectangle gratInfoWindow = Screen.PrimaryScreen.Bounds;
                    width = gratInfoWindow.Width - EastPanel.Width;
                    heigth = West.Height;
                }
                return CaptureScreen.Snapshot(new Rectangle(xLoc, yLoc, width, heigth));
            }
        }

        protected void HandleScreenMode()
        {
            // Starting from true, the first call hides the outer panels and the second shows them
            // again.
            BoolVisible = !BoolVisible;
            ActivateFullScreen(!BoolVisible);
        }

        private void ActivateFullScreen(bool isFullScreen)
        {
            if (isFullScreen)
            {
                // With the outer docked panels hidden, the remaining CenterWest, CenterSouth and
                // Center panels re-dock over the whole of Main.
                NorthPanel.Visible = false;
                SouthPanel.Visible = false;
                WestPanel.Visible = false; //Important to associeted with panel
                EastPanel.Visible = false; //Important to associeted with panel
            }
            else
            {
                NorthPanel.Visible = true;
                SouthPanel.Visible = true;
                WestPanel.Visible = true; //Important to associeted with panel
                EastPanel.Visible = true; //Important to associeted with panel
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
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
        /// Docking is laid out from Main's last-added child back to its first. East therefore takes
        /// the full right edge, South and North take the bottom and top across the remaining 510
        /// pixels, West takes the left between them, CenterSouth and CenterWest take the inner
        /// bottom and left, and Center fills the 342 by 359 that is left. Changing the Add order
        /// changes this layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.East = new System.Windows.Forms.Panel();
            this.North = new System.Windows.Forms.Panel();
            this.South = new System.Windows.Forms.Panel();
            this.West = new System.Windows.Forms.Panel();
            this.CenterSouth = new System.Windows.Forms.Panel();
            this.CenterWest = new System.Windows.Forms.Panel();
            this.Center = new System.Windows.Forms.Panel();
            this.Main = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // East
            // 
            this.East.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.East.Dock = System.Windows.Forms.DockStyle.Right;
            this.East.Name = "East";
            this.East.Location = new System.Drawing.Point(510, 0);
            this.East.Size = new System.Drawing.Size(130, 480);
            // 
            // North
            // 
            this.North.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.North.Dock = System.Windows.Forms.DockStyle.Top;
            this.North.Name = "North";
            this.North.Location = new System.Drawing.Point(0, 0);
            this.North.Size = new System.Drawing.Size(510, 39);
            // 
            // South
            // 
            this.South.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.South.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.South.Name = "South";
            this.South.Location = new System.Drawing.Point(0, 424);
            this.South.Size = new System.Drawing.Size(510, 56);
            // 
            // West
            // 
            this.West.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.West.Dock = System.Windows.Forms.DockStyle.Left;
            this.West.Name = "West";
            this.West.Location = new System.Drawing.Point(0, 39);
            this.West.Size = new System.Drawing.Size(86, 385);
            // 
            // CenterWest
            // 
            this.CenterWest.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.CenterWest.Dock = System.Windows.Forms.DockStyle.Left;
            this.CenterWest.Name = "CenterWest";
            this.CenterWest.Location = new System.Drawing.Point(86, 39);
            this.CenterWest.Size = new System.Drawing.Size(82, 359);
            // 
            // CenterSouth
            // 
            this.CenterSouth.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.CenterSouth.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CenterSouth.Name = "CenterSouth";
            this.CenterSouth.Location = new System.Drawing.Point(86, 398);
            this.CenterSouth.Size = new System.Drawing.Size(424, 26);
            // 
            // Center
            // 
            this.Center.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.Center.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Center.Name = "Center";
            this.Center.Size = new System.Drawing.Size(342, 359);
            this.Center.Location = new System.Drawing.Point(168, 39);
            // 
            // Main
            // 
            this.Main.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this.Main.Controls.Add(this.Center);
            this.Main.Controls.Add(this.CenterWest);
            this.Main.Controls.Add(this.CenterSouth);
            this.Main.Controls.Add(this.West);
            this.Main.Controls.Add(this.North);
            this.Main.Controls.Add(this.South);
            this.Main.Controls.Add(this.East);
            this.Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Main.Location = new System.Drawing.Point(644, 0);
            this.Main.Name = "Main";
            this.Main.Size = new System.Drawing.Size(10, 504);
            this.Main.TabIndex = 7;
            // 
            // BaseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.Main);
            this.AutoScroll = true;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Name = "BaseForm";
            this.Text = "BaseForm";
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
