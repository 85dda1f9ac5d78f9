/*
 * Builds the collapsible Trace menu: an action button that copies the trace to display memory,
 * plus Trace Display, Trace Math and, for VNA instruments only, Data Math submenu buttons. The
 * ApplicationMode setter decides which math button is visible. BindingButtons then binds each
 * submenu button's SelectedValue to a property of the assigned Trace through a per-button binding
 * handler, which also receives the matching selection button. Trace, the selection buttons and
 * ApplicationMode should therefore be set before BindingButtons runs. UnbindingButtons disposes
 * and clears the handlers so that the next bind creates new ones.
 */
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;
using ITrace = ZENDARO.VnaGui.View.ITrace;

namespace ZENDARO.VnaGui.Components.Menus
{
    internal class TraceMenu : Gui.Common.Menus.CollapsibleMenu
    {
        private readonly ZENDARO.Gui.Common.Menus.MenuItems.MenuButton _menuCopyTraceToDisplayMem;
        private readonly Gui.Common.Menus.MenuItems.MenuButton _menuTraceDisplay;
        private readonly Gui.Common.Menus.MenuItems.MenuButton _menuTraceMath;
        private readonly Gui.Common.Menus.MenuItems.MenuButton _menuDataMath;
        /// <summary>
        /// These three are only read when their binding handler is first created. Assigning a new
        /// button after binding has no effect until UnbindingButtons clears that handler.
        /// </summary>
        private IButton _traceDisplaySelectionButton;
        private IButton _traceMathSelectionButton;
        private IButton _dataMathSelectionButton;
        private TraceDisplayBindingHandler _traceDisplayBindingHandler;
        private TraceMathBindingHandler _traceMathBindingHandler;
        private DataMathBindingHandler _dataMathBindingHandler;
        /// <summary>
        /// Read by BindingTraceMath and BindingDataMath to decide which math submenu gets bound, so
        /// it has to be set before BindingButtons.
        /// </summary>
        private ApplicationMenus _applicationMode;
        /// <summary>
        /// Stays false until every button has been built. UpdateLanguages returns early before that
        /// point, so it never sets headers on buttons that are still null if it is called during
        /// construction.
        /// </summary>
        private readonly bool _menuCreation;
        private InstrumentEnum _instrumentType;

        public TraceMenu(InstrumentEnum instrumentType)
        {
            this._menuCopyTraceToDisplayMem = new Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.Action)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "CopyTRToDispMem"
            };
            AddControl(_menuCopyTraceToDisplayMem);

            this._menuTraceDisplay = new Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "TraceDisplay"
            };
            AddControl(this._menuTraceDisplay);
            this._menuTraceDisplay.StateChangedEvent += MenuTraceDisplayStateChangedEvent;

            this._menuTraceMath = new Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "TraceMath"
            };
            AddControl(this._menuTraceMath);
            this._menuTraceMath.StateChangedEvent += MenuTraceMathStateChangedEvent;
            
            // _menuDataMath stays null for other instrument types, and every later use checks for
            // that.
            if (instrumentType == InstrumentEnum.VNA)
            {
                _menuDataMath = new Gui.Common.Menus.MenuItems.MenuButton(ZENDARO.Gui.Common.Menus.Enumerations.ButtonType.NSubmenu)
                {
                    ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
                    MenuKeyName = "DataMath"
                };
                AddControl(this._menuDataMath);
                this._menuDataMath.StateChangedEvent += MenuDataMathStateChangedEvent;
            }

            _menuCreation = true;

            // Goes through the property so that UpdateLanguages runs again, now past the
            // _menuCreation guard, and fills in all the headers.
            InstrumentType = instrumentType;
        }
        
        public InstrumentEnum InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                _instrumentType = value;
                UpdateLanguages();
            }
        }

        protected override void InitializeMenus()
        {
            KeyName = "TraceMenu";
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            // The base headers are refreshed first. This class's own button headers are only set
            // once construction has finished.
            if (!_menuCreation)
                return;

            Header = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("Trace");
            _menuCopyTraceToDisplayMem.Header = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("CopyTRToDispMem");
            this._menuTraceDisplay.Header = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("TraceDisplay");
            this._menuTraceMath.Header = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("TraceMath");

            // The Data Math button exists only on VNA instruments.
            if (this._menuDataMath != null)
            {
                this._menuDataMath.Header = ZENDARO.Gui.Common.ResourceManager.Instance.GetString("DataMath");
            }
        }

        /// <summary>
        /// Write-only from outside. It is the data source for all three bindings and the target of
        /// CopyTraceToMemory, so it must be assigned before a bind or a copy-button push.
        /// </summary>
        public ITrace Trace { private get; set; }

        public ZENDARO.Gui.Common.Menus.MenuItems.IButton TraceDisplaySelection
        {
            set { _traceDisplaySelectionButton = value; }
        }

        public ZENDARO.Gui.Common.Menus.MenuItems.IButton TraceMathSelection
        {
            set { _traceMathSelectionButton = value; }
        }

        public ZENDARO.Gui.Common.Menus.MenuItems.IButton DataMathSelection
        {
            set { _dataMathSelectionButton = value; }
        }

        public ApplicationMenus ApplicationMode
        {
            set
            {
                _applicationMode = value;
                // Only visibility changes here. The bindings follow the new mode on the next
                // BindingButtons call, because the Binding* methods read _applicationMode at that
                // point.
                switch (value)
                {
                    case ApplicationMenus.MenuVna:

                        // MenuVna shows Data Math and hides Trace Math.
                        if (_menuDataMath != null)
                        {
                            MenuButtonVisibility(_menuDataMath, true);
                        }
                        MenuButtonVisibility(_menuTraceMath, false);
                        break;

                    case ApplicationMenus.MenuCAAdvance:
                    // Any mode other than MenuVna is handled like MenuCAAdvance: Trace Math is shown and
                    // Data Math is hidden.
                    default:

                        // Trace Math is shown, and Data Math is hidden when it exists.
                        if (_menuDataMath != null)
                        {
                            MenuButtonVisibility(_menuDataMath, false);
                        }
                        MenuButtonVisibility(_menuTraceMath, true);
                        break;
                }
            }
        }

        internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            // The base class binds first. BindingTraceMath and BindingDataMath then bind at most
            // one of the two math buttons, depending on _applicationMode.
            BindingTraceDisplay();
            BindingTraceMath();
            BindingDataMath();
        }

        internal override void UnbindingButtons()
        {
            base.UnbindingButtons();

            // Each handler is disposed and nulled, so the next BindingButtons call builds a fresh
            // handler with the selection button that is current at that time.
            if (_traceDisplayBindingHandler != null)
            {
                _traceDisplayBindingHandler.Dispose();
                _traceDisplayBindingHandler = null;
            }

            if (_traceMathBindingHandler != null)
            {
                _traceMathBindingHandler.Dispose();
                _traceMathBindingHandler = null;
            }

            if (_dataMathBindingHandler != null)
            {
                _dataMathBindingHandler.Dispose();
                _dataMathBindingHandler = null;
            }
        }

        protected override void menuButton_StateChangedEvent(object sender, Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only the copy button is handled here, and only its Push state triggers the copy. Any
            // other state is ignored.
            if (ReferenceEquals(sender, _menuCopyTraceToDisplayMem))
            {
                if (e.Arg2 == ButtonState.Push)
                    Trace.CopyTraceToMemory();
            }
        }

        /// <summary>
        /// A push switches the menu controller to the Trace Display panel by setting its active
        /// menu key name.
        /// </summary>
        void MenuTraceDisplayStateChangedEvent(object sender, Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Push)
            {
                // The panel is chosen by the enum value's name, so the key string matches the enum
                // member name.
                MenuCtrl.ActiveMenuKeyName = Gui.Common.Menus.Enumerations.VnaMenusPanel.CM_TraceDisplay.ToString();
            }
        }

        void MenuTraceMathStateChangedEvent(object sender, Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Push)
            {
                MenuCtrl.ActiveMenuKeyName = Gui.Common.Menus.Enumerations.VnaMenusPanel.CM_TraceMath.ToString();
            }
        }

        void MenuDataMathStateChangedEvent(object sender, Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Push)
            {
                MenuCtrl.ActiveMenuKeyName = Gui.Common.Menus.Enumerations.VnaMenusPanel.CM_TraceMath.ToString();
            }
        }

        private void BindingTraceDisplay()
        {
            // A new WinForms Binding is created on every bind. It links the button's SelectedValue
            // property to the ViewTraceMode member of Trace.
            _menuTraceDisplay.BindingData = new Binding("SelectedValue",
                                                        Trace, "ViewTraceMode");
            
            // The handler is created once and reused on later binds, where only its DataBinding is
            // replaced. Its SyncContext and selection button are fixed at creation.
            if (_traceDisplayBindingHandler == null)
            {
                _traceDisplayBindingHandler = new TraceDisplayBindingHandler(SyncContext, _menuTraceDisplay, _traceDisplaySelectionButton);
            }
            _traceDisplayBindingHandler.DataBinding = _menuTraceDisplay.BindingData;
        }

        private void BindingTraceMath()
        {
            // Trace Math is bound only when the mode is not MenuVna. This matches the
            // ApplicationMode setter, which shows this button only in those modes.
            if (_menuTraceMath != null && _applicationMode != ApplicationMenus.MenuVna)
            {
                // The button's SelectedValue is tied to the TraceMathOperation member of Trace.
                _menuTraceMath.BindingData = new Binding("SelectedValue", Trace, "TraceMathOperation");

                if (_traceMathBindingHandler == null)
                {
                    _traceMathBindingHandler = new TraceMathBindingHandler(SyncContext, _menuTraceMath, _traceMathSelectionButton);
                }
                _traceMathBindingHandler.DataBinding = _menuTraceMath.BindingData;
            }
        }

        private void BindingDataMath()
        {
            // Data Math is bound only when the button exists, which means a VNA instrument, and
            // the mode is MenuVna. Otherwise no Binding or handler is created for it.
            if (_menuDataMath != null && _applicationMode == ApplicationMenus.MenuVna)
            {
                // The button's SelectedValue is tied to the DataMathOperation member of Trace.
                _menuDataMath.BindingData = new Binding("SelectedValue", Trace, "DataMathOperation");
                
                // As with the other handlers, this one is created on the first bind and then
                // reused until UnbindingButtons clears it.
                if (_dataMathBindingHandler == null)
                {
                    _dataMathBindingHandler = new DataMathBindingHandler(SyncContext, _menuDataMath, _dataMathSelectionButton);
                }
                _dataMathBindingHandler.DataBinding = _menuDataMath.BindingData;
            }
        }
    }
}
