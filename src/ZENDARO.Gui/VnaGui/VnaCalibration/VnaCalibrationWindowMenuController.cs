/*
 * Builds and owns the menu panels of the calibration window. CreateMenus makes a
 * "VnaCalibration_Setting" panel that holds the action menu and the setting menu, and a
 * "VnaCalibration_CalMode" panel that holds the cal-method selection list. It registers both
 * panels in menuCollection by key and hands the selection list to the setting menu. The window
 * then drives these menus through RFCalView, CurrentCalStep and UpdateCalButtons. All three need
 * CreateMenus to have run first, because they use objects that CreateMenus creates.
 */
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Components.Menus;
using ZENDARO.VnaGui.VnaGui;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
	/// <summary>
	/// This is the MobileFrame version of the Calibration Window
	/// 
	/// Implements both the old and new Gui menus.
	/// 
	/// </summary>
	public class VnaCalibrationWindowMenuController : BaseMenuController
	{

		#region Properties/Fields

		CollapsiblePanel _menu;

		/// <summary>
		/// Created in CreateMenus. RFCalView and CurrentCalStep dereference it, so they need
		/// CreateMenus to have run before they are set.
		/// </summary>
		VnaCalibrationWindowSettingMenu _settingItem = null;

		readonly VnaCalibrationWindow _appCtrl;

	    ZENDARO.VnaGui.View.IRFCal _rfCalView;

		SelectionMenuWithNotification CalModeSelectionMenu { get; set; }


        #endregion Properties

		#region Initialization

		public VnaCalibrationWindowMenuController(VnaCalibrationWindow ctrl)
		{
			_appCtrl = ctrl;

            // Initialize to Setting
            this.ActiveMenuKeyName = "VnaCalibration_Setting";
		}

		#endregion Initialization

	    #region AccessFunctions

        /// <summary>
        /// Used to pass this object to the menus.
        /// </summary>
	    public IRFCal RFCalView
	    {
	        set
	        {
	            // Stored here and forwarded to the setting menu, which uses it as the data source
	            // of its bindings.
	            _rfCalView = value;
	            _settingItem.RFCalView = _rfCalView;
	        }
	    }

        public int CurrentCalStep
        {
            set
            {
                // The setting menu shows only on step 0; for example, step 2 hides it.
                _settingItem.Visible = (value == 0);
            }
        }


	    /// <summary>
	    /// Assigned only in CreateMenus, and null until then.
	    /// </summary>
	    internal VnaCalibrationWindowMenu ActionMenu
		{
            get;
		    private set;
		}

		internal void UpdateCalButtons(string action, string back)
		{
			ActionMenu.ActionButtonName = action;
			ActionMenu.BackButtonName = back;
			// Runs after both names are assigned, so it works from the new pair rather than a
			// half-updated one.
			ActionMenu.UpdateMenuButtonVisibility();
		}


        #endregion Access

		#region MCF3 Menus


		#region Menus

		protected override void CreateMenus()
		{
			// The guard makes CreateMenus build the panels once; a second call keeps the existing
			// panels.
			if (_menu != null) return;

			_menu = new CollapsiblePanel("VnaCalibration_Setting");
			ActionMenu = new VnaCalibrationWindowMenu
			{
				MenuCtrl = this,
				NonCollapsibleMenu = true,
                MenuActiveKeyName = "VnaCalibration_Setting"
			};
			_menu.AddCollapsibleMenu(ActionMenu);

			_settingItem = new VnaCalibrationWindowSettingMenu
			{
				MenuCtrl = this,
				NonCollapsibleMenu = true
			};
			_menu.AddCollapsibleMenu(_settingItem);

			// The panels start hidden and are looked up in menuCollection by KeyName, the same
			// strings that are assigned to ActiveMenuKeyName.
			_menu.Visible = false;
			menuCollection.Add(_menu.KeyName, _menu);
			Controls.Add(_menu);
			_menu.Dock = DockStyle.Fill;

			// Add CalMode menu selection panel
			var calMode = new CollapsiblePanel("VnaCalibration_CalMode");

            // InvokeMenuKeyName points back at the setting panel, and HasPrevMenu is set on the
            // panel that holds this list.
            CalModeSelectionMenu = new SelectionMenuWithNotification
            {
                MenuName = "CalMethod",
                KeyNames = MenuEnum.CalModeStrings,
                InvokeMenuKeyName = "VnaCalibration_Setting",
                MenuCtrl = this
            };
		    calMode.HasPrevMenu = true;
            calMode.AddCollapsibleMenu(CalModeSelectionMenu);
			calMode.Visible = false;
			menuCollection.Add(calMode.KeyName, calMode);
			Controls.Add(calMode);
			calMode.Dock = DockStyle.Fill;


			// The setting menu binds this list and swaps its KeyNames by application mode, so it
			// must receive the list here, before its BindingButtons runs.
			_settingItem.CalModeSelectionButton = CalModeSelectionMenu;
        }

        #endregion Menus

		#endregion Menus


	}




}
