namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    using Common;
    using Common.Menus;
    using Common.Menus.MenuItems;
    using static ZENDARO.Gui.Common.Menus.Enumerations;
    using Configurable;
    using static VnaApp.VnaEnum;
    using Component.Menus;
    using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.GuiEnum;
    using DisplayFormat = ZENDARO.VnaGui.View.GuiEnum.DisplayFormat;
    using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

    /// <summary>
    ///     Display menu class is inherited from CollapsibleMenu.
    ///     This is initially a header menu in the menu controller;
    ///     then sub-menus in all other menus.
    /// </summary>
    public class DisplayMenu : CollapsibleMenu
    {
        #region Constructor

        /// <summary>
        ///     Construct a display Menu for a VNA
        /// </summary>
        /// <param name="instrumentName">InstrumentName enum, this menu to be initialized with</param>
        public DisplayMenu(InstrumentEnum instrumentName)
        {
            // The format toggle is created for every instrument, so UpdateLanguages and
            // BindingTraceFormat use it without a null check.
            _displayFormat = new ToggleButton {ImageResx = ToggleButtonImageResx, MenuKeyName = "DisplayFormat"};
            AddControl(_displayFormat);

            // The active-trace toggle exists only for VNA. For other instruments _activeDisplay
            // stays null, so every later use checks for null first.
            if (instrumentName == InstrumentEnum.VNA)
            {
                _activeDisplay = new ToggleButton {ImageResx = ToggleButtonImageResx, MenuKeyName = "ActiveDisplay"};
                AddControl(_activeDisplay);
            }

            //must to be before InstrumentName because of updatelanguange method 
            //is asking for this flag, and at phase that we put instruementname we
            //dont have any menu initialized. so updatelanguage will crash
            _menuCreation = true;
            InstrumentName = instrumentName;
        }

        #endregion

        #region Public Member Functions and Properties

        /// <summary>
        ///     set the display menu InstrumentName
        /// </summary>
        public InstrumentEnum InstrumentName
        {
            get { return _instrumentName; }
            set
            {
                _instrumentName = value;
                UpdateLanguages();
            }
        }

        /// <summary>
        ///     Initialize the menus
        /// </summary>
        protected override void InitializeMenus()
        {
            base.InitializeMenus();
            KeyName = "DisplayMenu";
        }

        public ITraceCollection TraceView { get; set; }

        /// <summary>
        ///     Update language
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // _menuCreation becomes true only at the end of the constructor. Any earlier call,
            // including one from base construction, runs only the base update and leaves the
            // buttons alone.
            if (_menuCreation == false)
            {
                return;
            }

            Header = ResourceManager.Instance.GetString("Display");

            _displayFormat.Header = ResourceManager.Instance.GetString(_displayFormat.MenuKeyName);
            _displayFormat.Name1 = ResourceManager.Instance.GetString("DisplayFormatSingle");
            _displayFormat.Name2 = ResourceManager.Instance.GetString("DisplayFormatDual");

            // Null for non-VNA instruments, where only the format toggle exists.
            if (_activeDisplay != null)
            {
                _activeDisplay.Header = ResourceManager.Instance.GetString(_activeDisplay.MenuKeyName);
                _activeDisplay.Name1 = ResourceManager.Instance.GetString("ActiveDisplayTop");
                _activeDisplay.Name2 = ResourceManager.Instance.GetString("ActiveDisplayBottom");
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Binding trace format 
        /// </summary>
        private void BindingTraceFormat()
        {
            // Without a TraceView nothing is bound, and the toggle keeps whatever state it had.
            if (TraceView != null)
            {
                // A new Binding is made on every BindingButtons call. The existing handler is
                // reused and only receives it.
                _displayFormat.BindingData = new System.Windows.Forms.Binding("SelectedValue",
                    TraceView, "DisplayFormat");

                // The handler is built once and kept until UnBindingTraceFormat disposes it. The
                // next bind then creates a fresh one.
                if (_displayFormatHandler == null)
                {
                    _displayFormatHandler =
                        new ToggleButtonBindingHandler<int, DisplayFormat>(SyncContext, _displayFormat)
                        {
                            // View Image <Binding Source>, Button <Binding Target>
                            ButtonToViewLookup = new System.Collections.Generic.Dictionary<int, int>()
                            {
                                {0, 0},
                                {1, 1},
                            },
                        };
                }

                _displayFormatHandler.DataBinding = _displayFormat.BindingData;
            }
        }

        /// <summary>
        ///     Remove binding Format
        /// </summary>
        private void UnBindingTraceFormat()
        {
            if (_displayFormatHandler != null)
            {
                _displayFormatHandler.Dispose();
                _displayFormatHandler = null;
            }
        }

        /// <summary>
        ///     Binding active display on the current trace
        /// </summary>
        private void BindingActiveDisplay()
        {
            // Needs both a TraceView and the VNA-only toggle.
            if (TraceView != null && _activeDisplay != null)
            {
                _activeDisplay.BindingData = new System.Windows.Forms.Binding("SelectedValue",
                    TraceView, "ActiveTraceNumber");

                if (_activeDisplayHandler == null)
                {
                    _activeDisplayHandler = new ToggleButtonBindingHandler<int, TraceEnum>(SyncContext, _activeDisplay)
                    {
                        //View Image <Binding Source>, Button <Binding Target>
                        ButtonToViewLookup = new System.Collections.Generic.Dictionary<int, int>()
                        {
                            {0, 0},
                            {1, 1},
                        },
                    };
                }
                _activeDisplayHandler.DataBinding = _activeDisplay.BindingData;
            }
        }

        /// <summary>
        ///     Remove binding of active display
        /// </summary>
        private void UnBindingActiveDisplay()
        {
            if (_activeDisplayHandler != null)
            {
                _activeDisplayHandler.Dispose();
                _activeDisplayHandler = null;
            }
        }

        /// <summary>
        ///     Binding buttons
        /// </summary>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingTraceFormat();
            BindingActiveDisplay();

        }

        /// <summary>
        ///     Remove binding of buttons
        /// </summary>
        internal override void UnbindingButtons()
        {
            // Only the handlers are disposed; the buttons keep their BindingData until the next
            // BindingButtons replaces it.
            base.UnbindingButtons();
            UnBindingTraceFormat();
            UnBindingActiveDisplay();
        }
        #endregion

        #region Private Member Variables

        private ToggleButton _displayFormat;
        private ToggleButton _activeDisplay; //Vna

        private InstrumentEnum _instrumentName;
        private readonly bool _menuCreation;

        private ToggleButtonBindingHandler<int, DisplayFormat> _displayFormatHandler;
        private ToggleButtonBindingHandler<int, TraceEnum> _activeDisplayHandler;

        #endregion
    }
}
