/*
 * Builds a collapsible menu of four action buttons: clearing the system event log's fail counter
 * after a Yes/No confirmation, copying logs to USB, and opening the system log or crash dump file
 * in a Browser dialog. InitializeMenus creates the buttons and UpdateLanguages then gives them
 * localized headers. Button presses reach menuButton_StateChangedEvent, which acts only on the
 * Active state and looks up the event log operator from the service factory on every press. After
 * handling any active button it raises RefreshApplicationInfoEvent.
 */
using System;
using EvreRex.MessageBox;
using ZENDARO.Gui.Common.Forms.Help;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ZENDARO.Common.Extensions;
using ZENDARO.Builder;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SystemDebug
{
    public class ErrorLogCounterMenu : CollapsibleMenu
    {
        #region private_members

        /// <summary>
        /// Absolute device paths handed unchanged to Browser.URIPath when a log is viewed.
        /// </summary>
        private string _sysLogLoc = @"\User\EventLog\System.xml";
        private string _crashDumpLoc = @"\User\EventLog\CrashDump.txt";
        private MenuButton _menuCopyLogs;
        private MenuButton _menuClearFailCounters;
        private MenuButton _menuViewSystemLog;
        private MenuButton _menuViewCrashDump;
        /// <summary>
        /// Built once and reused for each clear confirmation; only Title and Text change per use,
        /// and button index 0 is "Yes".
        /// </summary>
        private readonly MessageBox _messageBox;
        private Browser _sysLogBrowser;
        private Browser _crashDumpBrowser;

        #endregion //private_members

        #region public_event_declarations
       
        /// <summary>
        /// A public delegate field rather than an event, fired after every active press, including
        /// a declined clear confirmation.
        /// </summary>
        public EventHandler RefreshApplicationInfoEvent;
        
        #endregion //public_event_declarations

        #region constructors
        
        public ErrorLogCounterMenu()
        {
            KeyName = "ErrorLogCounterMenu";

            // Centered, auto-sized, with AutoCloseDelay 0, so the confirmation stays open until a
            // button is pressed.
            _messageBox = new MessageBox
                         {
                             Theme = Theme.Blue,
                             FontButtons = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Bold),
                             Font = new System.Drawing.Font("Arial", 11, System.Drawing.FontStyle.Regular),
                             Opacity = 100,
                             AutoSize = true,
                             TextAlignment = System.Drawing.StringAlignment.Center,
                             TitleFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold),
                             Buttons = new[] { "Yes", "No" },
                             AutoCloseDelay = 0
                         };
               
        }
        
        #endregion //constructors

        #region protected_methods
        
        /// <summary>
        /// Adds the buttons in display order: clear, copy, view system log, view crash dump. The
        /// fields stay null until this runs, and UpdateLanguages and the state handler compare
        /// against them.
        /// </summary>
        protected override void InitializeMenus()
        {
            // clear failure counters 
            _menuClearFailCounters = new MenuButton(ButtonType.Action) { ImageResx = DialogButtonImageResx };
            AddControl(_menuClearFailCounters);

            // copy logs
            _menuCopyLogs = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            AddControl(_menuCopyLogs);

            // view system log
            _menuViewSystemLog = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            AddControl(_menuViewSystemLog);

            // view crash log
            _menuViewCrashDump = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx };
            AddControl(_menuViewCrashDump);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // Sets the menu header first, then one localized string per button.
            Header = ResourceManager.Instance.GetString("LoggingFeature");
            _menuClearFailCounters.Header = ResourceManager.Instance.GetString("ClearFailCounter");
            _menuCopyLogs.Header = ResourceManager.Instance.GetString("CopyLogsToUSB");
            _menuViewSystemLog.Header = ResourceManager.Instance.GetString("ViewSystemLog");
            _menuViewCrashDump.Header = ResourceManager.Instance.GetString("ViewCrashDump");
        }

        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            
            if (e.Arg2 == ButtonState.Active)
            {
                // Looked up on each press and may be null; clear and copy then do nothing, but the
                // browser views and the refresh event still run.
                IEventLogOperator eventLogOperator = ServiceFactory.GetInstance().GetView().EventLogOperator;
                
                if (sender == _menuClearFailCounters)
                {
                    bool result = false;
                    _messageBox.Title = "Confirm Fail Counter Erase";
                    _messageBox.Text = "Are you sure you want to clear the fail counter?";
                    _messageBox.ShowDialog(this);

                    // Index 0 is the first entry in Buttons, "Yes"; "No" or any other close leaves
                    // result false and the log untouched.
                    if (_messageBox.ClickedButtonIndex == 0) 
                    {
                        result = true;
                    }

                    if (result && (eventLogOperator != null))
                    {
                        // Clears only the System event log, which DisplayAppInfo in the debug
                        // window reads as the failure counter.
                        eventLogOperator.ClearLog(ZENDARO.VnaGui.View.GuiEnum.EventLogName.System);
                    }
                }
                else if (sender == _menuCopyLogs)
                {
                    if (eventLogOperator != null) { eventLogOperator.CopyLogsToUSB(); }
                }
                else if (sender == _menuViewSystemLog)
                {
                    // A new Browser is created on every press, replacing the previous reference
                    // held in the field.
                    _sysLogBrowser = new Browser
                    {
                        URIPath = _sysLogLoc,
                        MenuTitle = "System Log"
                    };

                    _sysLogBrowser.ShowDialog();
                    // The handler subscribed here removes itself in SysLogBrowserClosed, so each
                    // browser instance holds at most this one handler.
                    _sysLogBrowser.Closed += SysLogBrowserClosed;
                }
                else if (sender == _menuViewCrashDump)
                {
                    _crashDumpBrowser = new Browser
                    {
                        URIPath = _crashDumpLoc, 
                        MenuTitle = "Crash Details"
                    };

                    _crashDumpBrowser.ShowDialog();
                    _crashDumpBrowser.Closed += CrashDumpBrowserClosed;
                }

                // Reached for every active button, after the chosen action has finished.
                RefreshApplicationInfoEvent.Fire(null);
            }
        }

        /// <summary>
        /// Detaches using the current field value, which is the most recently created system log
        /// browser.
        /// </summary>
        private void SysLogBrowserClosed(object sender, EventArgs e)
        {
            _sysLogBrowser.Closed -= SysLogBrowserClosed;
        }

        private void CrashDumpBrowserClosed(object sender, EventArgs e)
        {
            _crashDumpBrowser.Closed -= CrashDumpBrowserClosed;
        }
        
        #endregion //protected_methods
    }
}
