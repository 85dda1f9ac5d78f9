/*
 * Turns keyboard keys into cursor control on the device and gates user input for the application's
 * message loop. The nested HidControl wraps the display-driver escapes that switch the cursor and
 * the touch panel, records each switch in the registry, and looks up the HID1: device through the
 * device manager. The HidController singleton holds the cursor position and the enable flags, and
 * pushes them to HidControl whenever a flag is read or written. It also reacts to HID1: attach and
 * detach notifications. As a message filter, PreFilterMessage swallows clicks and key presses
 * while input is blocked, and otherwise hands arrow and Enter keys to HandleKeys, which moves the
 * cursor in a repeating loop until a key-up clears IsKeyDown.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common.Generic;
using ZENDARO.Core.Interfaces.SysServices.HidControl;
using Microsoft.WindowsCE.Forms;
using OpenNETCF.Windows.Forms;
using OpenNETCF.WindowsCE;
using Message = System.Windows.Forms.Message;

namespace ZENDARO.SysServices.HidControl
{
    /// <summary>
    /// Controls HID device
    /// </summary>
    internal class HidController : IDisposable, IMessageFilter, IHidController
    {
        #region HID Control Inner Class
        /// <summary>
        /// Controls HID device
        /// </summary>
        public class HidControl
        {
            #region Consts
            /// <summary>
            /// The three names resolve to the same native library, so the GDI, kernel and other
            /// imports all bind there.
            /// </summary>
            private const string dllImport = "coredll.dll";
            private const string gdiImport = "coredll.dll";
            private const string kernelImport = "coredll.dll";
            #endregion

            #region Public Constants

            public const int CurrentUser = 1;
            public const int LocalMachine = 2;

            #endregion Public Constants

            #region Native API Imports

            /// <summary>
            /// Sends a driver escape through a device context. The setters below pass the escape
            /// code as nEscape and, for the cursor, the on/off choice as cbInput, leaving the data
            /// pointers at zero.
            /// </summary>
            [DllImport(gdiImport)]
            public static extern int ExtEscape(int hdc, int nEscape, int cbInput, int lpszInData, int cbOutput, int lpszOutData);

            [DllImport(kernelImport)]
            public static extern int FindClose(IntPtr hFindFile);

            /// <summary>
            /// Searches the device manager. A return of INVALID_HANDLE_VALUE means no device
            /// matched; any other handle must be closed with FindClose.
            /// </summary>
            [DllImport(kernelImport, SetLastError = true)]
            public static extern IntPtr FindFirstDevice(DeviceSearchType searchType, IntPtr searchParam, ref DEVMGR_DEVICE_INFORMATION pdi);

            /// <summary>
            /// GetDC with IntPtr.Zero yields the whole-screen device context, which is handed back
            /// with ReleaseDC once the escape is sent.
            /// </summary>
            [DllImport("coredll.dll")]
            public static extern int GetDC(IntPtr hWnd);

            [DllImport("coredll.dll")]
            private static extern int ReleaseDC(IntPtr hWnd, int hDC);

            #endregion Native API Imports

            #region Structures

            /// <summary>
            /// Native layout filled by FindFirstDevice. The name fields are fixed inline character
            /// buffers of 6 and 260 characters, so the struct size is constant and dwSize can be
            /// set to it before the call.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct DEVMGR_DEVICE_INFORMATION
            {
                public uint dwSize;
                public IntPtr hDevice;
                public IntPtr hParentDevice;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
                public string szLegacyName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szDeviceKey;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szDeviceName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
                public string szBusName;
            }

            #endregion Structures

            #region Enumerations

            /// <summary>
            /// Selects how FindFirstDevice interprets searchParam; only the legacy-name search is
            /// used here.
            /// </summary>
            public enum DeviceSearchType
            {
                DeviceSearchByLegacyName = 0,
                DeviceSearchByDeviceName = 1,
                DeviceSearchByBusName = 2,
                DeviceSearchByGuid = 3,
                DeviceSearchByParent = 4
            } ; // DeviceSearch

            #endregion Enumerations

            #region Constants
            /// <summary>
            /// Handle value FindFirstDevice returns when no device matches.
            /// </summary>
            public static IntPtr INVALID_HANDLE_VALUE = (IntPtr) (-1);
            /// <summary>
            /// Driver escape codes sent through ExtEscape. The cursor uses one code for both states
            /// and carries the state in cbInput; the touch panel has one code per state.
            /// </summary>
            private const int DrvescCursorEnableDisable = 0x186BD;
            private const int DrvescTouchDisable = 0x186C0;
            private const int DrvescTouchEnable = 0x186BF;
            #endregion Constants

            #region Methods
            /// <summary>
            /// Sets the cursor enable.
            /// </summary>
            /// <value>The cursor enable.</value>
            public bool EnableCursor
            {
                // Sends the cursor escape with cbInput 1 to show the cursor or 0 to hide it, then
                // persists the choice, so the registry mirrors the last value sent. Every getter
                // and setter of the outer cursor properties ends up here, so each read of those
                // properties also touches the driver and the registry.
                set
                {
                    int hd = GetDC(IntPtr.Zero);
                    if (value)
                    {
                        ExtEscape(hd, DrvescCursorEnableDisable, 1, 0, 0, 0);
                        CursorEnableRegistry = true;
                    }
                    else
                    {
                        ExtEscape(hd, DrvescCursorEnableDisable, 0, 0, 0, 0);
                        CursorEnableRegistry = false;
                    }
                    ReleaseDC(IntPtr.Zero, hd);
                }
            }

            /// <summary>
            /// Sets the touch panel enable.
            /// </summary>
            /// <value>The touch panel enable.</value>
            public bool EnableTouchPanel
            {
                // Unlike the cursor, on and off use separate escape codes with no input bytes, and
                // the TouchEnabled registry value is updated after the escape.
                set
                {
                    int hd = GetDC(IntPtr.Zero);
                    if (value)
                    {
                        ExtEscape(hd, DrvescTouchEnable, 0, 0, 0, 0);
                        TouchPanelEnableRegistry = true;
                    }
                    else
                    {
                        ExtEscape(hd, DrvescTouchDisable, 0, 0, 0, 0);
                        TouchPanelEnableRegistry = false;
                    }
                    ReleaseDC(IntPtr.Zero, hd);
                }
            }

            /// <summary>
            /// Writes 1 or 0 under the local-machine key through SetOrCreateRegistry. The property
            /// has only a setter, so the stored value is never read back here.
            /// </summary>
            private bool CursorEnableRegistry
            {
                set
                {
                    RegistryExtension.SetOrCreateRegistry(Microsoft.Win32.Registry.LocalMachine, "Cursor", value ? 1 : 0);
                }
            }

            private bool TouchPanelEnableRegistry
            {
                set
                {
                    RegistryExtension.SetOrCreateRegistry(Microsoft.Win32.Registry.LocalMachine, "TouchEnabled", value ? 1 : 0);
                }
            }

            /// <summary>
            /// Determines whether [is HID device installed].
            /// </summary>
            /// <returns>
            ///   <c>true</c> if [is HID device installed]; otherwise, <c>false</c>.
            /// </returns>
            public bool IsHidDeviceInstalled()
            {
                // Stays false unless the search returns a valid handle; any exception from
                // marshalling or from the native call is swallowed and also reports false.
                var installed = false;
                try
                {
                    var pdi = new DEVMGR_DEVICE_INFORMATION();
                    // The native call reads dwSize to know the structure it was given, so it is
                    // set to the marshalled size before the search.
                    pdi.dwSize = (uint)Marshal.SizeOf(typeof(DEVMGR_DEVICE_INFORMATION));
                    const string hidDeviceName = "HID1:";
                    var nPtr = Marshal.AllocHGlobal(hidDeviceName.Length);
                    // The legacy name is passed as a BSTR pointer, which is freed after the search
                    // whether or not a device was found.
                    var ptr = Marshal.StringToBSTR(hidDeviceName);
                    var findHandle = FindFirstDevice(DeviceSearchType.DeviceSearchByLegacyName, ptr, ref pdi);
                    if (findHandle != INVALID_HANDLE_VALUE)
                    {
                        // Only presence matters, so the search handle is closed at once without
                        // walking further matches.
                        FindClose(findHandle);
                        installed = true;
                    }
                    Marshal.FreeBSTR(ptr);
                    Marshal.FreeHGlobal(nPtr);
                }
                catch
                {
                }
                return installed;
            }

            #endregion Methods
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Creates the HidControl wrapper on the first use of Value; every flag property below goes
        /// through it.
        /// </summary>
        private readonly Core.Interfaces.Common.Generic.Lazy<HidControl> _hidControl;
        #endregion

        #region Singleton Implementation

        /// <summary>
        /// The argument new HidController() is evaluated when this static field is initialized, so
        /// the constructor, with its cursor centering and monitor subscription, runs during static
        /// initialization of the class.
        /// </summary>
        private static readonly Core.Interfaces.Common.Generic.Lazy<HidController> _instance = new Core.Interfaces.Common.Generic.Lazy<HidController>(new HidController());

        protected HidController()
        {
            _hidControl = new Core.Interfaces.Common.Generic.Lazy<HidControl>(() => new HidControl());
            // Starts at the screen center, e.g. (120, 160) on a 240 by 320 screen. The system
            // cursor is placed there so the stored position and the real one agree before any
            // arrow key is handled.
            _x = Screen.PrimaryScreen.Bounds.Width / 2;
            _y = Screen.PrimaryScreen.Bounds.Height / 2;
            SetCursorPos(_x, _y);
            // Device notifications drive OnDeviceNotification, which reacts only to the HID1:
            // device.
            _deviceStatusMonitor = new DeviceStatusMonitor(DeviceClass.NdisWan, true);
            _deviceStatusMonitor.DeviceNotification += OnDeviceNotification;
        }

        #endregion Singleton Implementation

        #region Private Fields
        /// <summary>
        /// The cursor moves 7 pixels per repeat step, and the right and bottom edges stop 5 pixels
        /// short of the screen bounds.
        /// </summary>
        private const int StepSize = 7;
        private const int XMargin = 5;
        private const int YMargin = 5;

        // Variable to hold value of event.
        private EventHandler _escapeClickedEvent;

        // Variable to hold value of event.
        private EventHandler _hidDeviceChangedEvent;

        /// <summary>
        /// Serializes BlockUserInput and AllowUserInput so the counter and the flag change
        /// together.
        /// </summary>
        private readonly object _inputDisableLock = new object();

        // Device monitor.
        private readonly DeviceStatusMonitor _deviceStatusMonitor;

        // Synchronize commit of input device change in Setting Menu
        private bool _commitSettingsChange;

        // Enable/Disable arrow key cursor.
        private bool _enableArrowKeyCursor;

        // Enable/Disable mouse cursor.
        private bool _enableMouseCursor;

        // Action used for enable arrow key control.
        private Action _enableKeyBoardHook = () => { };

        // Enable/Disable HID touch panel, i.e. UI.
        private bool _enableTouchPanel = true;

        // State of user input.
        private bool _isUserInputBlocked;

        // Reference count of user input block.
        private int _countBlockCalls;
        /// <summary>
        /// Cursor position that the arrow keys move and that the click is sent at; the constructor
        /// sets it again.
        /// </summary>
        private int _x = Screen.PrimaryScreen.Bounds.Width / 2;
        private int _y = Screen.PrimaryScreen.Bounds.Height / 2;

        #endregion

        #region Public Events

        /// <summary>
        /// The sender is a boxed bool, not the controller: the attach state from a device
        /// notification, or HID-installed-or-arrow-cursor from CommitSettingsChange. The args are
        /// always EventArgs.Empty.
        /// </summary>
        public event EventHandler OnHidDeviceChanged
        {
            add { _hidDeviceChangedEvent += value; }
            remove { _hidDeviceChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when [escape clicked event].
        /// </summary>
        public event EventHandler EscapeClickedEvent
        {
            // Raised from PreFilterMessage on every Escape key-down, even while input is blocked,
            // with null event args.
            add { _escapeClickedEvent += value; }
            remove { _escapeClickedEvent -= value; }
        }

        #endregion

        #region Import Methods

        /// <summary>
        /// Injects mouse input; SendMouseLeftButtonClickedEvent uses it for a press at an absolute
        /// position and a matching release.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "mouse_event")]
        private static extern void mouse_event(Mouseeventf dwFlags, int dx, int dy, int dwData, int dwExtraInfo);

        /// <summary>
        /// Takes screen pixels, unlike the absolute mode of mouse_event, which uses units from 0 to
        /// 65535.
        /// </summary>
        [DllImport("coredll.dll", EntryPoint = "SetCursorPos", SetLastError = true)]
        private static extern bool SetCursorPos(int x, int y);

        #endregion

        #region Private Enum, Structs

        // Mouse Event interop.
        [Flags]
        private enum Mouseeventf
        {
            /// <summary>
            /// Values follow the native mouse_event flag bits so they can be combined; only
            /// Leftdown, Leftup and Absolute are used in this class.
            /// </summary>
            Absolute = 0x8000,
            Leftdown = 0x0002,
            Leftup = 0x0004,
            Middledown = 0x0020,
            Middleup = 0x0040,
            Move = 0x0001,
            Rightdown = 0x0008,
            Rightup = 0x0010,
            Touch = 0x100000,
            Virtualdesk = 0x4000,
            Wheel = 0x0800
        } ; // Mouseeventf

        #endregion

        #region Static Private Consts

        private const string dllImport = "coredll.dll";
        /// <summary>
        /// Window message ids tested in PreFilterMessage; 513 to 515 are the left-button down, up
        /// and double-click messages.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_KEYUP = 0x101;
        private const int WM_LEFTMOUSEDBL = 515;
        private const int WM_LEFTMOUSEDOWN = 513;
        private const int WM_LEFTMOUSEUP = 514;

        #endregion

        #region Public Methods and Properties
        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static HidController Instance
        {
            // Returns the instance built during static initialization.
            get { return _instance.Value; }
        }

        /// <summary>
        /// Used to synchronize commit of input device change in Setting Menu
        /// </summary>
        /// <value><c>true</c> if [commit settings change]; otherwise, <c>false</c>.</value>
        public bool CommitSettingsChange
        {
            get { return _commitSettingsChange; }
            set
            {
                _commitSettingsChange = value;
                // The arrow-key flag is read before EnableMouseCursor is set, because that setter
                // sends the cursor escape with the HID result. Writing the arrow-key flag back
                // afterwards leaves the driver in the arrow-key state. Example: with no HID device
                // and arrow keys on, the cursor is hidden and then shown again.
                var isHidInstalled = IsHidDeviceInstalled();
                var isArrowKeyCursorEnabled = EnableArrowKeyCursor;
                EnableMouseCursor = isHidInstalled;
                EnableArrowKeyCursor = isArrowKeyCursorEnabled;
                // The sender is true when either a HID device is present or the arrow-key cursor
                // is on.
                if (_hidDeviceChangedEvent != null) _hidDeviceChangedEvent(isHidInstalled || isArrowKeyCursorEnabled, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable arrow key cursor].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable arrow key cursor]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableArrowKeyCursor
        {
            get
            {
                // Each read re-sends the stored flag to the driver and the registry before
                // returning it, so a read also restores the driver cursor to this flag.
                _hidControl.Value.EnableCursor = _enableArrowKeyCursor;
                return _enableArrowKeyCursor;
            }

            set
            {
                // The keyboard hook action starts as an empty action and runs before the flag
                // changes. The mouse and arrow-key flags share one driver cursor switch, so
                // whichever is set last decides whether the cursor is shown.
                _enableKeyBoardHook();
                _enableArrowKeyCursor = value;
                _hidControl.Value.EnableCursor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable mouse cursor].
        /// </summary>
        /// <value><c>true</c> if [enable mouse cursor]; otherwise, <c>false</c>.</value>
        private bool EnableMouseCursor
        {
            get
            {
                _hidControl.Value.EnableCursor = _enableArrowKeyCursor;
                return _enableMouseCursor;
            }

            set
            {
                // Only CommitSettingsChange and OnDeviceNotification set this flag. HandleKeys
                // checks it alongside the arrow-key flag, so either flag enables key control.
                _enableKeyBoardHook();
                _enableMouseCursor = value;
                _hidControl.Value.EnableCursor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable touch panel].
        /// </summary>
        /// <value><c>true</c> if [enable touch panel]; otherwise, <c>false</c>.</value>
        public bool EnableTouchPanel
        {
            get
            {
                // Like the cursor flags, a read re-sends the stored value to the touch-panel
                // escape and the registry. The field starts true, so the first read enables the
                // panel.
                _hidControl.Value.EnableTouchPanel = _enableTouchPanel;
                return _enableTouchPanel;
            }

            set
            {
                _enableTouchPanel = value;
                _hidControl.Value.EnableTouchPanel = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is curosr wrap around].
        /// </summary>
        /// <value><c>true</c> if [is curosr wrap around]; otherwise, <c>false</c>.</value>
        public bool IsCurosrWrapAround { get; set; }

        /// <summary>
        /// Set by HandleKeys when an arrow key starts a move, and cleared by PreFilterMessage on
        /// any key-up. Repeat keeps stepping while it is true, and further arrow key-downs are
        /// ignored meanwhile.
        /// </summary>
        internal bool IsKeyDown { get; set; }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Returns whether the key was consumed. With both cursor modes off nothing is consumed, so
        /// keys reach the application unchanged. Arrow keys still count as consumed while a move is
        /// running, which keeps auto-repeat key-downs from starting a second loop.
        /// </summary>
        private bool HandleKeys(Keys keyCode)
        {
            var handled = true;

            if (!_enableMouseCursor && !_enableArrowKeyCursor) return false;
            switch (keyCode)
            {
                    //Handle keyboard 'Enter' Key as Mouse Left Button Down
                case Keys.Enter:
                    // Presses and releases the left button at the stored _x, _y.
                    SendMouseLeftButtonClickedEvent();
                    break;

                    //Handle keyboard 'Up' Key as Mouse Cursor Up
                case Keys.Up:
                    if (IsKeyDown) break;
                    IsKeyDown = true;
                    // Each repeat moves up 7 pixels and clamps at 0; with wrap-around the cursor
                    // jumps to height minus 5 instead. Example on a 320-pixel-high screen: _y 10
                    // becomes 3, then -4, which clamps to 0 or, with wrap-around, becomes 315.
                    Action action1 = () =>
                    {
                        // The position is applied before and after stepping, so the cursor always
                        // shows the newest step.
                        SetCursorPos(_x, _y);
                        _y = _y - StepSize;
                        {
                            if (_y <= 0)
                            {
                                _y = 0;
                                if (IsCurosrWrapAround)
                                {
                                    _y = Screen.PrimaryScreen.Bounds.Height - YMargin;
                                }
                            }
                        }
                        SetCursorPos(_x, _y);
                    };
                    Repeat(action1);
                    break;

                    //Handle keyboard 'Down' Key as Mouse Cursor Down
                case Keys.Down:
                    if (IsKeyDown) break;
                    IsKeyDown = true;
                    // Down stops at height minus 5. On a 320-pixel screen, _y 312 becomes 319,
                    // which clamps to 315 or, with wrap-around, becomes 0.
                    Action action2 = () =>
                    {
                        SetCursorPos(_x, _y);
                        _y = _y + StepSize;
                        {
                            if (_y >= Screen.PrimaryScreen.Bounds.Height - YMargin)
                            {
                                _y = Screen.PrimaryScreen.Bounds.Height - YMargin;
                                if (IsCurosrWrapAround)
                                {
                                    _y = 0;
                                }
                            }
                        }
                        SetCursorPos(_x, _y);
                    };
                    Repeat(action2);
                    break;

                    //Handle keyboard 'Left' Key as Mouse Cursor Left
                case Keys.Left:
                    if (IsKeyDown) break;
                    IsKeyDown = true;
                    // Left mirrors Up on the x axis, clamping at 0 or wrapping to width minus 5.
                    Action action3 = () =>
                    {
                        SetCursorPos(_x, _y);
                        _x = _x - StepSize;
                        {
                            if (_x <= 0)
                            {
                                _x = 0;
                                if (IsCurosrWrapAround)
                                {
                                    _x = Screen.PrimaryScreen.Bounds.Width - XMargin;
                                }
                            }
                        }
                        SetCursorPos(_x, _y);
                    };
                    Repeat(action3);
                    break;

                    //Handle keyboard 'Right' Key as Mouse Cursor Right
                case Keys.Right:
                    if (IsKeyDown) break;
                    IsKeyDown = true;
                    // Right mirrors Down, clamping at width minus 5 or wrapping to 0. For example,
                    // with width 240, _x 230 becomes 237 and clamps to 235.
                    Action action4 = () =>
                    {
                        SetCursorPos(_x, _y);
                        _x = _x + StepSize;
                        {
                            if (_x >= Screen.PrimaryScreen.Bounds.Width - XMargin)
                            {
                                _x = Screen.PrimaryScreen.Bounds.Width - XMargin;
                                if (IsCurosrWrapAround)
                                {
                                    _x = 0;
                                }
                            }
                        }
                        SetCursorPos(_x, _y);
                    };
                    Repeat(action4);
                    break;
                default:
                    // Any other key is left for the application.
                    handled = false;
                    break;
            }

            return handled;
        }

        /// <summary>
        /// Only HID1: matters. Attach turns on both the mouse and the arrow-key cursor, detach
        /// turns both off, and the event sender carries the attach state.
        /// </summary>
        private void OnDeviceNotification(object sender, DeviceNotificationArgs e)
        {
            if (e.DeviceName == "HID1:")
            {
                EnableMouseCursor = e.DeviceAttached;
                EnableArrowKeyCursor = e.DeviceAttached;
                if (_hidDeviceChangedEvent != null) _hidDeviceChangedEvent(e.DeviceAttached, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs the step at least once, then every 30 ms until IsKeyDown turns false; the key-up
        /// that clears it arrives through PreFilterMessage.
        /// </summary>
        [Async]
        private void Repeat(Action doWork)
        {
            do
            {
                doWork();
                System.Threading.Thread.Sleep(30);
            } while (IsKeyDown);

        }

        private void SendMouseLeftButtonClickedEvent()
        {
            // Absolute mouse_event coordinates span 0 to 65535 across the screen. The division
            // happens first, in integers, so on a 240-pixel-wide screen the factor is 273 and _x
            // 120 maps to 32760.
            mouse_event(Mouseeventf.Leftdown | Mouseeventf.Absolute,
                        ((65535/Screen.PrimaryScreen.Bounds.Width)*_x),
                        ((65535/Screen.PrimaryScreen.Bounds.Height)*_y),
                        0,
                        0);
            // Holds the button down for 300 ms before the release, which carries no position.
            System.Threading.Thread.Sleep(300);
            mouse_event(Mouseeventf.Leftup, 0, 0, 0, 0);
        }

        public bool IsHidDeviceInstalled()
        {
            // Each call runs a fresh device-manager search; the result is not cached.
            return _hidControl.Value.IsHidDeviceInstalled();
        }

        public void AllowUserInput()
        {
            lock (_inputDisableLock)
            {
                // Undoes one BlockUserInput call. Input is unblocked only when the count returns
                // to zero, so two blocks need two allows.
                _countBlockCalls--;
                if (_countBlockCalls == 0)
                {
                    _isUserInputBlocked = false;
                }
            }
        }

        public void BlockUserInput()
        {
            lock (_inputDisableLock)
            {
                // Every call increments the count, so nested blocks stay in force until each one
                // is matched.
                _countBlockCalls++;
                _isUserInputBlocked = true;
            }
        }

        /// <summary>
        /// Returning true swallows the message before it reaches any control. While input is
        /// blocked, left-button down and double-click messages and every key-down are swallowed;
        /// left-button up messages pass.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_LEFTMOUSEDOWN || m.Msg == WM_LEFTMOUSEDBL)
            {
                if (_isUserInputBlocked)
                {
                    return true;
                }
            }
            else if (m.Msg == WM_KEYDOWN)
            {
                // The low 16 bits of WParam hold the virtual-key code.
                var key = (Keys)((int)m.WParam & 0xFFFF);
                // Escape is reported before the block check, so the event fires even while input
                // is blocked. Because HandleKeys does not handle Escape, the key-down itself is
                // consumed only while input is blocked.
                if (key == Keys.Escape && _escapeClickedEvent != null)
                {
                    _escapeClickedEvent(this, null);
                }
                if (_isUserInputBlocked)
                {
                    return true;
                }
                return HandleKeys(key);
            }
            else if (m.Msg == WM_KEYUP)
            {
                // Any key-up ends a running arrow-key move, and the key-up itself is not consumed.
                IsKeyDown = false;
            }

            return false;
        }

        #endregion
    }
}
