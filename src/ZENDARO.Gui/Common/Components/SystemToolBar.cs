/*
 * Implements a status strip control with a logo button, a clock, battery, GPS and lock-screen
 * indicators, and a menu area that shows either a seven-tool toolbar, a fixed label or a "Remote"
 * caption. Battery and GPS handlers are attached through write-only properties, and their
 * StateChangedEvent pushes a state enum that is turned into an embedded image name by its position
 * in a string array. A 5000 ms timer refreshes the clock text. Clicks on the indicators raise
 * SystemItemClickedEvent with an id, while toolbar selections raise ToolBarSelectedEvent with the
 * selected tool's image index. ViewMode and ApplicationMode together decide which of the three
 * menu-area controls is visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Utilities;
using static ZENDARO.VnaGui.VnaGui.MenuEnum;
using BatteryStatus = ZENDARO.VnaGui.VnaGui.MenuEnum.BatteryStatus;

namespace ZENDARO.Gui.Common.Components
{
    public partial class SystemToolBar : UserControl
    {
        /// <summary>
        /// Carries the selected tool's ImageSelectedIndex, not its position in the toolbar, so the
        /// value changes after the tool images are swapped.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> ToolBarSelectedEvent;
        /// <summary>
        /// Carries a SystemToolBarId value cast to int, telling subscribers which indicator (time,
        /// battery, logo or GPS) was clicked.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> SystemItemClickedEvent;

        /// <summary>
        /// Refreshed by each clock tick and formatted into TimeButton's text by SetClock.
        /// </summary>
        private DateTime _currTime;
        private int _imageIdx;
        private BatteryHandler _batteryHandler;
        private GPSHandler _gpsHandler;

        /// <summary>
        /// Indexed directly by (int)BatteryStatus, so each entry's position must equal the matching
        /// enum value; the 29 entries cover indices 0 to 28.
        /// </summary>
        private readonly String[] _batteryImageResx = new string[] {
                            "ZENDARO.Gui.Resources.battery-red.png",
                            "ZENDARO.Gui.Resources.battery-yellow.png",
                            "ZENDARO.Gui.Resources.battery-25%.png",
                            "ZENDARO.Gui.Resources.battery-37p5%.png",
                            "ZENDARO.Gui.Resources.battery-50%.png",
                            "ZENDARO.Gui.Resources.battery-62p5%.png",
                            "ZENDARO.Gui.Resources.battery-75%.png",
                            "ZENDARO.Gui.Resources.battery-87p5%.png",
                            "ZENDARO.Gui.Resources.battery-100%.png",
                            "ZENDARO.Gui.Resources.battery-charging-red.png",
                            "ZENDARO.Gui.Resources.battery-charging-yellow.png",
                            "ZENDARO.Gui.Resources.battery-charging-25%.png",
                            "ZENDARO.Gui.Resources.battery-charging-37p5%.png",
                            "ZENDARO.Gui.Resources.battery-charging-50%.png",
                            "ZENDARO.Gui.Resources.battery-charging-62p5%.png",
                            "ZENDARO.Gui.Resources.battery-charging-75%.png",
                            "ZENDARO.Gui.Resources.battery-charging-87p5%.png",
                            "ZENDARO.Gui.Resources.battery-charging-full.png",
                            "ZENDARO.Gui.Resources.battery-Full.png",
                            "ZENDARO.Gui.Resources.battery-Warning-Red.png",
                            "ZENDARO.Gui.Resources.battery-Warning-Yellow.png",
                            "ZENDARO.Gui.Resources.battery-Warning-25%.png",
                            "ZENDARO.Gui.Resources.battery-warning-37p5%.png",
                            "ZENDARO.Gui.Resources.battery-Warning-50%.png",
                            "ZENDARO.Gui.Resources.battery-Warning-62p5%.png",
                            "ZENDARO.Gui.Resources.battery-Warning-75%.png",
                            "ZENDARO.Gui.Resources.battery-warning-87p5%.png",
                            "ZENDARO.Gui.Resources.battery-Warning-100%.png",
                            "ZENDARO.Gui.Resources.battery-AC.png" };

        private BatteryStatus _batteryState;
        private ApplicationMenus _applicationMode;
        /// <summary>
        /// Indexed directly by (int)GPSState, so the five entries must stay in enum order.
        /// </summary>
        private readonly String[] _gpsImageResx =  new string[] {
                                                        "ZENDARO.Gui.Resources.GPS-gray.png",
                                                        "ZENDARO.Gui.Resources.GPS-green-X.png",
                                                        "ZENDARO.Gui.Resources.GPS-green-check.png",
                                                        "ZENDARO.Gui.Resources.GPS-green-X-warning.png",
                                                        "ZENDARO.Gui.Resources.GPS-grey-warning.png"
                                                       };

        private GPSState _gpsState;
        private SystemToolBarViewMode _viewMode;
        /// <summary>
        /// Shared guard for both image updates: while one update is assigning an image, a nested
        /// call to either update method returns without changing anything.
        /// </summary>
        private bool _isProcess;
        private bool _lockScreenVisible;

        /// <summary>
        /// InitializeComponent must run first, because the lines after it use the controls it
        /// creates.
        /// </summary>
        public SystemToolBar() {
            InitializeComponent();

            GPSButton.Visible = true;
            LockScreenButton.Visible = false;
            MenuLabel.Visible = false;
            // Sets the clock text right away; otherwise TimeButton would stay empty until the
            // first tick, 5000 ms later.
            CurrTime = Time.LocalTime();
            SetClock();
        }
       

        /// <summary>
        /// Write-only; the value must be non-null, because its event is subscribed at once.
        /// </summary>
        public BatteryHandler GuiBatteryHandler {
            set {
                // Unsubscribing the previous handler stops a replaced handler from still driving
                // this control and prevents double notifications if the same handler is set twice.
                if (_batteryHandler != null) {
                    _batteryHandler.StateChangedEvent -= batteryHandler_StateChangedEvent;
                }
                _batteryHandler = value;
                _batteryHandler.StateChangedEvent += batteryHandler_StateChangedEvent;
                BatteryState = _batteryHandler.BatteryState;
                // Called explicitly because the BatteryState setter skips equal values. If the
                // handler reports the state equal to the field's default, the setter does nothing
                // and the designer's charging-full image would otherwise stay.
                UpdateBatteryImage((int)_batteryState);
            }
        }

        /// <summary>
        /// Follows the same replace-and-resubscribe pattern as GuiBatteryHandler, and the value
        /// must likewise be non-null.
        /// </summary>
        public GPSHandler GPSHandler {
            set {
                if (_gpsHandler != null) {
                    _gpsHandler.StateChangedEvent -= GpsHandlerStateChangedEvent;
                }
                _gpsHandler = value;
                _gpsHandler.StateChangedEvent += GpsHandlerStateChangedEvent;
                GPSState = _gpsHandler.GPSState;
                // Forced for the same reason as the battery image: the designer starts on
                // GPS-green-check (index 2), and a handler reporting state 0 would match the
                // default _gpsState and never update the image.
                UpdateGPSImage((int)_gpsState);
            }
        }

        /// <summary>
        /// Goes through the GPSState setter, so repeated notifications with an unchanged state do
        /// not reload the image.
        /// </summary>
        private void GpsHandlerStateChangedEvent(object sender, OneParamEventArg<GPSState> e) {
            GPSState = e.Arg1;
        }

        /// <summary>
        /// Width of the fixed indicator area. With the designer sizes, 592 - 264 = 328, which is
        /// MenuToolBar's left edge.
        /// </summary>
        public int WidthNoToolBar {
            get {
                return Width - MenuToolBar.Width;
            }
        }

        public BatteryStatus BatteryState {
            get {
                return _batteryState;
            }

            // Only a change of value triggers an image reload, so repeated events with the same
            // status cost nothing.
            private set {
                if (_batteryState != value) {
                    _batteryState = value;
                    UpdateBatteryImage((int)_batteryState);
                }
            }
        }

        /// <summary>
        /// Only Normal and Remote change visibility; any other value is stored and leaves the
        /// controls as they were.
        /// </summary>
        internal SystemToolBarViewMode ViewMode {
            get {
                return _viewMode;
            }

            set {
                _viewMode = value;
                switch (_viewMode) {
                    case SystemToolBarViewMode.Normal: {
                            // In Normal mode the classic application menu shows the "Classic Mode"
                            // label in place of the toolbar.
                            if (_applicationMode == ApplicationMenus.MenuCAClassic) {
                                MenuLabel.Visible = true;
                                RemoteText.Visible = false;
                                MenuToolBar.Visible = false; 
                            }
                            else {
                                MenuLabel.Visible = false;
                                RemoteText.Visible = false;
                                MenuToolBar.Visible = true;
                            }
                            break;
                        }

                    case SystemToolBarViewMode.Remote: {
                            MenuLabel.Visible = false;
                            RemoteText.Visible = true;
                            MenuToolBar.Visible = false;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Visibility is applied only while ViewMode is Normal. In Remote mode the value is just
        /// stored and takes effect the next time ViewMode is set to Normal.
        /// </summary>
        public ApplicationMenus ApplicationMode {
            set {
                _applicationMode = value;

                if (ViewMode == SystemToolBarViewMode.Normal) {
                    if (_applicationMode == ApplicationMenus.MenuCAClassic) {
                        MenuLabel.Visible = true;
                        RemoteText.Visible = false;
                        MenuToolBar.Visible = false;
                    }
                    else {
                        MenuLabel.Visible = false;
                        RemoteText.Visible = false;
                        MenuToolBar.Visible = true;
                    }
                }
            }
        }

        public GPSState GPSState {
            get {
                return _gpsState;
            }

            private set {
                if (_gpsState != value) {
                    _gpsState = value;
                    UpdateGPSImage((int)_gpsState);
                }
            }
        }

        /// <summary>
        /// Keeps the flag and the button's Visible state in step; the constructor starts the button
        /// hidden.
        /// </summary>
        public bool LockScreenVisibility {
            get {
                return _lockScreenVisible;
            }

            set {
                _lockScreenVisible = value;
                LockScreenButton.Visible = value;
            }
        }

        public void ToggleImages(int imageSet) {
            for (int x = 0; x < MenuToolBar.Tools.Count; x++) {
                // Tool x gets image x + imageSet * Tools.Count. With 7 tools and 17 images, set 0 gives
                // 0..6, set 1 gives 7..13, and set 2 gives 14..16. It then returns at 17, so tools
                // 3..6 keep whatever images they had before.
                int imageIndex = x + (imageSet * MenuToolBar.Tools.Count);
                if (imageIndex >= MenuToolBar.Images.Count) {
                    return;
                }
                MenuToolBar.Tools[x].ImageIndex = imageIndex;
                MenuToolBar.Tools[x].ImageSelectedIndex = imageIndex;
            }
        }

        /// <summary>
        /// Disposing the timer stops all later clock updates. The timer is created without the
        /// components container, so Dispose does not release it.
        /// </summary>
        public void Exit() {
            clockTimer.Dispose();
        }

        /// <summary>
        /// Called at the start of Dispose(bool), so the battery handler no longer calls into this
        /// control after it is released.
        /// </summary>
        private void OnDisposed() {
            if (_batteryHandler != null) {
                _batteryHandler.StateChangedEvent -= batteryHandler_StateChangedEvent;
            }
        }

        private void batteryHandler_StateChangedEvent(object sender, OneParamEventArg<BatteryStatus> e) {
            BatteryState = e.Arg1;
        }

        private void UpdateBatteryImage(int state) {
            if (!_isProcess)
            {
                _isProcess = true;
                BatteryButton.ImageResx = (_batteryImageResx[state]);
                _isProcess = false;
            }
        }

        private void UpdateGPSImage(int state) {
            if (!_isProcess)            {
                _isProcess = true;
                GPSButton.ImageResx = (_gpsImageResx[state]);
                _isProcess = false;
            }
        }

        private DateTime CurrTime {
            get {
                return _currTime;
            }

            set {
                try {
                    _currTime = value;
                }
                catch (Exception e1) {
                    MessageCenter.Instance.LogDebugMessage(this, e1);
                }
            }
        }

        /// <summary>
        /// Reports the image index rather than the tool position. With the designer setup, tool 6
        /// reports 10; after ToggleImages(1), tool 0 reports 7.
        /// </summary>
        private void MenuToolBarSelectedToolIndexChanged(object sender, EventArgs e) {
            int idx = MenuToolBar.Tools[MenuToolBar.SelectedToolIndex].ImageSelectedIndex;
            if (ToolBarSelectedEvent != null) {
                ToolBarSelectedEvent(this, new OneParamEventArg<int>(idx));
            }
        }

        /// <summary>
        /// Runs every 5000 ms, so the minute shown can lag the real clock by up to five seconds.
        /// </summary>
        private void ClockTimerTick(object sender, EventArgs e) {
            CurrTime = Time.LocalTime();
            SetClock();
        }

        private void ToolBarImageToggle(int[] arr) {
            for (int x = 0; x < MenuToolBar.Tools.Count; x++) {
                if (x > arr.Length) {
                    return;
                }
                MenuToolBar.Tools[x].ImageIndex = arr[x];
                MenuToolBar.Tools[x].ImageSelectedIndex = arr[x];
            }
        }

        /// <summary>
        /// "HH:mm" is a 24-hour format; for example 2:05 PM shows as 14:05.
        /// </summary>
        protected void SetClock() {
            TimeButton.Text = (CurrTime.ToString("HH:mm"));
        }

        private void UpdateToolBarImage() {
            if (_imageIdx == 0) {
                _imageIdx = 1;
                GPSButton.Visible = true;
                int[] arr = { 1, 7, 8, 2, 3, 4, 5 };
                ToolBarImageToggle(arr);
            }
            else if (_imageIdx == 1) {
                _imageIdx = 2;
                GPSButton.Visible = false;
                int[] arr = { 6, 9, 11, 13, 15, 4, 10 };
                ToolBarImageToggle(arr);
            }
            else if (_imageIdx == 2) {
                _imageIdx = 3;
                GPSButton.Visible = false;
                int[] arr = { 1, 12, 14, 16, 3, 4, 10 };
                ToolBarImageToggle(arr);
            }
            else {
                _imageIdx = 0;
                int[] arr = { 1, 2, 3, 4, 5, 0, 0 };
                GPSButton.Visible = false;
                ToolBarImageToggle(arr);
            }
        }

        private void TimeButtonClick(object sender, EventArgs e) {
            if (SystemItemClickedEvent != null) {
                SystemItemClickedEvent(this, new OneParamEventArg<int>((int)SystemToolBarId.Time));
            }
        }

        private void BatteryClick(object sender, EventArgs e) {
            if (SystemItemClickedEvent != null) {
                SystemItemClickedEvent(this, new OneParamEventArg<int>((int)SystemToolBarId.Battery));
            }
        }

        private void ImageButton1Click(object sender, EventArgs e) {
            if (SystemItemClickedEvent != null) {
                SystemItemClickedEvent(this, new OneParamEventArg<int>((int)SystemToolBarId.Logo));
            }
        }

        /// <summary>
        /// Tool bar pressed again...update this tool bar.
        /// </summary>
        private void MenuToolBarSelectedToolPressedAgain(object sender, EventArgs e) {
            // Re-raises the selection handler so that pressing the already selected tool still
            // notifies ToolBarSelectedEvent subscribers.
            MenuToolBarSelectedToolIndexChanged(this, e);
        }

        private void GpsClick(object sender, EventArgs e) {
            if (SystemItemClickedEvent != null) {
                SystemItemClickedEvent(this, new OneParamEventArg<int>((int)SystemToolBarId.GPS));
            }
        }

        /// <summary>
        /// Draws a one-pixel dark gray border on the right and bottom edges. Width - 1 and Height -
        /// 1 are used because those are the last pixel column and row inside the button.
        /// </summary>
        private void LogoButtonPainted(object sender, PaintEventArgs e) {
            using (Pen pen = new Pen(Color.Black, 4f)) {
                Graphics g = e.Graphics;
                // The pen is built with width 4 and then narrowed to 1, so every line here is one
                // pixel wide.
                pen.Width = 1;
                pen.Color = Color.FromArgb(90, 90, 90);
                g.DrawLine(pen, LogoButton.Width - 1, 0, LogoButton.Width - 1, LogoButton.Height); // right
                g.DrawLine(pen, 0, LogoButton.Height - 1, LogoButton.Width, LogoButton.Height - 1); // bottom
            }
        }

        private void MenuToolBarPaint(object sender, PaintEventArgs e) {
            using (Pen pen = new Pen(Color.Black , 4f)) {
                Graphics g = e.Graphics;
                pen.Width = 1;
                pen.Color = Color.FromArgb(90, 90, 90);
                // Dark lines on both sides frame the toolbar against the gray strip.
                g.DrawLine(pen, 0, 0, 0, MenuToolBar.Height); // left
                g.DrawLine(pen, MenuToolBar.Width - 1, 0, MenuToolBar.Width - 1, MenuToolBar.Height); // right
                // A light line at x = 1, just inside the dark left border, gives that edge a
                // bevelled look.
                pen.Color = Color.FromArgb(247, 247, 247);
                g.DrawLine(pen, 1, 0, 1, MenuToolBar.Height);
            }
        }

        /// <summary>
        /// Draws a single light line on the clock button's left edge.
        /// </summary>
        private void TimeButtonPainted(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            int h = TimeButton.Height;
            g.DrawLine(new Pen(Color.FromArgb(247, 247, 247)), 0, 0, 0, h); // left
        }
    }
}
