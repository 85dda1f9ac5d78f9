/*
 * Builds the setup submenu of the calibration window and binds its buttons to the RF calibration
 * view. InitializeMenus creates three buttons: a cal-method toggle, a cal-mode submenu button and
 * a cal-type toggle. BindingButtons binds the cal-type toggle to FlexCal. It then picks, by
 * Main_Gui.AppMode, how the cal method is shown. In MenuCAClassic mode the two-state toggle shows
 * it. In other modes the submenu button shows it; its selection list is bound by
 * MultipleNSelectionBindingHandler, and its label follows the current method. UnbindingButtons
 * disposes the handlers so the next BindingButtons builds new ones.
 */
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.VnaGui.VnaGui;
using System.Collections.Generic;
using ZENDARO.VnaGui.VnaGui.BindingItems;
using ZENDARO.Gui.VnaGui.BindingItems;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ApplicationMenus = ZENDARO.Gui.Common.Menus.Enumerations.ApplicationMenus;
using ButtonType = ZENDARO.Gui.Common.Menus.Enumerations.ButtonType;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using WindowsFormsSynchronizationContext = ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
	public class VnaCalibrationWindowSettingMenu : CollapsibleMenu
	{

		#region Properties

        /// <summary>
        /// Set by VnaCalibrationWindowMenuController after it creates the selection list. It is
        /// used for the mode binding and for its KeyNames.
        /// </summary>
        public SelectionMenuWithNotification CalModeSelectionButton { get; internal set; }
        /// <summary>
        /// Opens the cal-mode selection panel when pressed, and shows the current method as its
        /// StringValue.
        /// </summary>
        public MenuButton CalModeMenuButton { get; private set; }

        public IRFCal RFCalView
        {
            set { _rfCalView = value; }
        }

	    #endregion Properties

		
		#region Fields 
			
		/// <summary>
		/// Two-state cal-method toggle, shown only in MenuCAClassic mode.
		/// </summary>
		ToggleButton _menuCalMode;
		ToggleButton _menuCalType;

		/// <summary>
		/// Created on first bind and reused until UnbindingButtons disposes it and sets it to null.
		/// </summary>
		CalTypeBindingHandler _handlerCalType;
	    VnaCalModeBindingHandler _handlerCalMode;

        ZENDARO.VnaGui.View.IRFCal _rfCalView;

        /// <summary>
        /// Binds the selection list to SonicCalMethod outside classic mode, and is built once per
        /// bind cycle.
        /// </summary>
        MultipleNSelectionBindingHandler<int,SonicCalMethod> _calModeSelectionBindingHandler;

        /// <summary>
        /// Scratch list reused by UpdateMenuBasedOnAppMode and emptied after each use.
        /// </summary>
        List<MenuButtonItem> _menuButtonItemList;

		#endregion Fields 


		#region Functions

		#region Initialization

		protected override void InitializeMenus()
		{
			base.KeyName = "VnaCalibrationWindowSettingMenu";

			    _menuCalMode = new ToggleButton
			    {
			        ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ToggleButtonImageResx,
                    MenuKeyName = "CalMethod",
			        ShortcutAllowed = false
			    };
			    AddControl(_menuCalMode);

			// Its Pressed state is handled in menuButton_StateChangedEvent, which opens the
			// selection panel.
			CalModeMenuButton = new MenuButton(ButtonType.NSubmenu)
			{
			    ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.NSubmenuButtonImageResx,
				MenuKeyName = "CalMode"
			};
			AddControl(CalModeMenuButton);

			    _menuCalType = new ToggleButton
			    {
			        ImageResx = ZENDARO.Gui.Common.Menus.Enumerations.ToggleButtonImageResx,
                    MenuKeyName = "CalType",
			        ShortcutAllowed = false
			    };
			    AddControl(_menuCalType);

			_menuButtonItemList = new List<MenuButtonItem>();

		}

        private void BindingCalType()
	    {
		    // The Binding keeps the _rfCalView reference held at this moment. RFCalView must
		    // therefore be set before BindingButtons runs, and setting it later does not rebind.
		    _menuCalType.BindingData = new Binding("SelectedValue", _rfCalView, "FlexCal");
			// The handler is reused across calls; only its DataBinding is replaced with the new
			// Binding.
			if (_handlerCalType == null)
                _handlerCalType = new CalTypeBindingHandler(SyncContext, _menuCalType);

            _handlerCalType.DataBinding = _menuCalType.BindingData;

	    }

		private void UpdateMenuBasedOnAppMode(ApplicationMenus appMode)
		{
			// Starts from cleared buttons and an empty list, so nothing from a previous mode
			// remains.
			ClearButtons();
			_menuButtonItemList.Clear();
			// In classic mode the toggle shows the method, the submenu button is hidden, and the
			// selection list gets the classic key names. Any other mode reverses the first two.
			// The cal-type toggle shows in both modes.
			if (appMode == ApplicationMenus.MenuCAClassic)
			{
				_menuButtonItemList.Add(new MenuButtonItem()
				{
					IsVisible = true,
					Item = _menuCalMode
				});

				_menuButtonItemList.Add(new MenuButtonItem()
				{
					IsVisible = false,
					Item = CalModeMenuButton
				});

				_menuButtonItemList.Add(new MenuButtonItem()
                {
                    IsVisible = true,
                    Item = _menuCalType
                });

				// CalModeSelectionButton must already be set by the menu controller for this
				// assignment to work.
				CalModeSelectionButton.KeyNames = MenuEnum.CalModeClassicStrings;
			}
			else
			{
				_menuButtonItemList.Add(new MenuButtonItem()
				{
					IsVisible = false,
					Item = _menuCalMode
				});

				_menuButtonItemList.Add(new MenuButtonItem()
				{
					IsVisible = true,
					Item = CalModeMenuButton
				});

				_menuButtonItemList.Add(new MenuButtonItem()
				{
					IsVisible = true,
					Item = _menuCalType
				});

				CalModeSelectionButton.KeyNames = MenuEnum.CalModeStrings;
			}

			MenuButtonVisibility(_menuButtonItemList);

			// Asks the setting panel to lay out its menus again after the visibility change.
			MenuCtrl["VnaCalibration_Setting"].UpdateMenusPosition();
			// Emptied so the list holds no button references between calls.
			_menuButtonItemList.Clear();
		}

	    private void BindingClassicCalMode()
	    {
	        if (_menuCalMode == null) return;

			// Uses the same source property as the selection-list binding in BindingCalMode, so
			// either path reads and writes SonicCalMethod.
			_menuCalMode.BindingData = new Binding("SelectedValue", _rfCalView, "SonicCalMethod");
            if (_handlerCalMode == null) _handlerCalMode = new VnaCalModeBindingHandler(SyncContext, _menuCalMode);
	        _handlerCalMode.DataBinding = _menuCalMode.BindingData;
	    }

		private void BindingCalMode()
		{
			// Update menus 
			UpdateMenuBasedOnAppMode(Main_Gui.AppMode);
			
			// Classic mode binds only the toggle and returns; the selection-list handler is never
			// created in that mode.
			if (Main_Gui.AppMode == ApplicationMenus.MenuCAClassic)
			{
				BindingClassicCalMode();
				return;
			}


			// Built once. A repeated BindingCalMode without UnbindingButtons keeps the existing
			// handler and binding.
			if (_calModeSelectionBindingHandler == null)
			{
				Binding binding = new Binding("SelectedValue", _rfCalView, "SonicCalMethod");

                // Maps each method's enum value to its button index, e.g. OnePathTwoPortForwardSensor -> 3. A
                // method not listed here has no button position.
                Dictionary<int, int> buttonValueMapping = new Dictionary<int, int>
                {
                    {(int) SonicCalMethod.OSL, 0},
                    {(int) SonicCalMethod.Instacal, 1},
                    {(int) SonicCalMethod.TransExternalSensor, 2},
                    {(int) SonicCalMethod.OnePathTwoPortForwardSensor, 3},
                };


			    // Only the selection list's Button is mapped, so this handler drives that single
			    // button.
			    Dictionary<IButton, Dictionary<int, int>> buttonMaps = new Dictionary
				    <IButton, Dictionary<int, int>>
			    {
				    {CalModeSelectionButton.Button, buttonValueMapping}
			    };

                // With this map, a SonicCalMethod of Instacal corresponds to button index 1 and
                // TransExternalSensor to index 2.
                _calModeSelectionBindingHandler = new MultipleNSelectionBindingHandler<int,SonicCalMethod>(SyncContext, buttonMaps) { DataBinding = binding };
				// Sets the label right away, so it matches the bound value before any change event
				// arrives.
				UpdateCalModeHeader();
				// Removing the handler before adding it keeps a single subscription to the change
				// event.
				_calModeSelectionBindingHandler.ValueChangedEvent -= CalModeSelectionBindingHandler_ValueChangedEvent;
				_calModeSelectionBindingHandler.ValueChangedEvent += CalModeSelectionBindingHandler_ValueChangedEvent;
			}

		}

		private void CalModeSelectionBindingHandler_ValueChangedEvent(object sender, TwoParamEventArgs<int, int> e)
		{
			// Each change of the selection refreshes the submenu button's label from _rfCalView.
			UpdateCalModeHeader();
		}

		private void UpdateCalModeHeader()
		{
			// Skipped while no view is set, which leaves the label unchanged.
			if (_rfCalView != null)
			{
				// Any method not listed, including OSL, shows the standard
				// mechanical text. OnePathTwoPortForwardSensor uses its own resource key instead of a
				// CalModeStrings entry.
				switch (_rfCalView.SonicCalMethod)
				{
					case SonicCalMethod.Instacal:
						// CalModeStrings is indexed by the enum's integer value, so its entries
						// must sit in the same order as SonicCalMethod's values.
						CalModeMenuButton.StringValue = ResourceManager.Instance.GetString(MenuEnum.CalModeStrings[(int)SonicCalMethod.Instacal]);
						break;
					case SonicCalMethod.TransExternalSensor:
						CalModeMenuButton.StringValue = ResourceManager.Instance.GetString(MenuEnum.CalModeStrings[(int)SonicCalMethod.TransExternalSensor]);
						break;
					case SonicCalMethod.OnePathTwoPortForwardSensor:
						CalModeMenuButton.StringValue = ResourceManager.Instance.GetString("OSLTransmission");
						break;
					default:
						CalModeMenuButton.StringValue = ResourceManager.Instance.GetString(MenuEnum.CalModeStrings[(int)SonicCalMethod.OSL]);
						break;
				}

			}
		}

	    /// <summary>
	    /// Reloads every header and toggle label from ResourceManager for the current language.
	    /// </summary>
	    protected override void UpdateLanguages()
		{
			base.UpdateLanguages();

			Header = ResourceManager.Instance.GetString("Setup");

			CalModeMenuButton.Header = ResourceManager.Instance.GetString("CalMethod");
			// Re-reads the current method's label so that it follows the language change too.
			UpdateCalModeHeader();

		    if (_menuCalMode != null)
		    {
		        _menuCalMode.Header = ResourceManager.Instance.GetString("CalMethod");
		        // Name1 is OSL and Name2 is InstaCal, the same order as VnaCalModeBindingHandler's
		        // states 0 and 1.
		        _menuCalMode.Name1 = ResourceManager.Instance.GetString("OSL");
		        _menuCalMode.Name2 = ResourceManager.Instance.GetString("InstaCal");
		    }

		    _menuCalType.Header = ResourceManager.Instance.GetString("CalType");
            _menuCalType.Name1 = ResourceManager.Instance.GetString("Standard");
            _menuCalType.Name2 = ResourceManager.Instance.GetString("Flex");
		}

		protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
		{
			base.menuButton_StateChangedEvent(sender, e);
			// Only a Pressed state of CalModeMenuButton opens the selection panel; other buttons
			// and states stop after the base handling.
			if (e.Arg2 == ButtonState.Pressed)
			{
				if (sender == CalModeMenuButton)
				{
					// This key names the CalMode panel that VnaCalibrationWindowMenuController
					// registers in CreateMenus.
					MenuCtrl.ActiveMenuKeyName = "VnaCalibration_CalMode";
				}
			}
		}

		internal override void BindingButtons(WindowsFormsSynchronizationContext syncContext)
		{
			base.BindingButtons(syncContext);

		    // Both bindings read _rfCalView, so RFCalView must be set before this call.
		    BindingCalType();
            BindingCalMode();
		}

		internal override void UnbindingButtons()
		{
		    // Each handler is disposed and set to null, so the next BindingButtons creates a new
		    // one against the current view.
		    if (_handlerCalType != null)
		    {
                _handlerCalType.Dispose();
			    _handlerCalType = null;
		    }

			if (_handlerCalMode != null)
			{
				_handlerCalMode.Dispose();
				_handlerCalMode = null;
			}


			if (_calModeSelectionBindingHandler != null)
			{
				// The listener is removed before Dispose, so the label stops following a handler
				// that is being thrown away.
				_calModeSelectionBindingHandler.ValueChangedEvent -= CalModeSelectionBindingHandler_ValueChangedEvent;
				_calModeSelectionBindingHandler.Dispose();
				_calModeSelectionBindingHandler = null;
			}
		}

		#endregion Initialization

	    #endregion Functions

        
	}
}
