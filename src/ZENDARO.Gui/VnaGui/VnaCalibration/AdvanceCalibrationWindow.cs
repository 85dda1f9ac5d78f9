/*
 * Drives a full-screen calibration dialog through four modes held by WindowMode: a list of setup
 * rows, a choice list for one row, an editor for user cal kit values, and the step-by-step
 * measurement walk-through. Setup rows, choice lists and editor rows are built from RFCalView and
 * Main_Gui.AppMode. Cal type, thru offset and kit values are written to the view at once, while
 * kit and connector choices wait in pending fields until SaveCalibrationSetup. Steps come from the
 * view's completed-measurement table through _calStepKeyMap, ordered by _calStepOrderList and
 * ended by an Apply step. RFCalView must be set before OnActivation, and each activation must be
 * followed by OnDeactivation, which detaches handlers, clears the view and reports the current
 * step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Core;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Interfaces;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Vna.Extensions;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.RFCalibration;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using CalModeType = ZENDARO.VnaGui.View.GuiEnum.CalModeType;
using CalType = ZENDARO.VnaGui.View.GuiEnum.CalType;
using ConnectorId = ZENDARO.VnaApp.CalKits.CalKitConst.ConnectorId;
using ConnectorType = ZENDARO.VnaGui.View.GuiEnum.ConnectorType;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using PortNumberEnum = ZENDARO.Core.MTEnum.PortNumberEnum;
using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
	/// <summary>
	/// Dialog that guides the user through the calibration setup, the user cal kit
	/// editor and the calibration measurement steps.
	/// </summary>
    public partial class AdvanceCalibrationWindow :	DialogBaseControl, IDataView, IVnaCalibration
	{
		#region Fields

		/// <summary>
		/// Backing field of RFCalView. The setter attaches the property-changed and kits-updated
		/// handlers, and UnBindView detaches them and sets this to null. Between a deactivation and
		/// the next assignment of RFCalView, every method that reads the view without a null check
		/// would fail. Most code goes through RFCalView, and a few places read this field directly;
		/// both refer to the same object.
		/// </summary>
		private IRFCal _rfCalView;
		
        /// <summary>
        /// How the dialog was last closed, sent with the current step by OnDeactivation.
        /// OnActivation resets it to Esc. Only OnActionButtonClicked changes it, to Action, just
        /// before it leaves through the Escape path.
        /// </summary>
        private CalDeactivatedType _calDeactivatedType = CalDeactivatedType.Esc;
        /// <summary>
        /// Rows for TouchListCtrl, shared by the setup screen and the kit editor. Both gather
        /// methods clear and refill this one list and then assign it to TouchListCtrl.ItemList. At
        /// any time it holds the rows of whichever of the two screens was built last.
        /// </summary>
        private List<SelectableTouchItem> _itemList;

        /// <summary>
        /// Docked right. It holds the picture panel and the choice list panel, and WindowMode shows
        /// one of the two at a time.
        /// </summary>
        private readonly Panel _rightPanel;
        /// <summary>
        /// Fills the width the right panel leaves. It always holds the step text panel, and it
        /// holds TouchListCtrl while the dialog is active: OnActivation adds the list and
        /// OnDeactivation removes it again.
        /// </summary>
        private readonly Panel _leftPanel;

        /// <summary>
        /// Menus handed to the menu controller on each activation; at present only the choice list
        /// panel's menu. OnDeactivation removes them from the controller and empties the list, so
        /// the next activation starts from nothing.
        /// </summary>
        private List<CollapsiblePanel> _sharedMenuList;
		/// <summary>
		/// Left-side text panel that shows the step instructions and the step list built by
		/// PopulateOSLCalStepInfo. It is visible only in the step walk-through.
		/// </summary>
		private readonly InfoPanel _calStepPanel;
		/// <summary>
		/// Right-side panel that shows the picture of the current step and a hint line. ImageResx
		/// receives names from _calImageResx. Several methods overwrite HintMessage as the mode or
		/// the selected setup row changes, and a hint stays until one of them replaces it.
		/// </summary>
		private readonly BackgroundImagePanel _calImagePanel;
        
		/// <summary>
		/// Right-side list of choices for one setup row. It shows whichever SelectionInfoListItem
		/// UpdateCalList assigned to its Item. Its double-click and edit events are handled below
		/// and are attached only while the dialog is active.
		/// </summary>
		private readonly SelectionInfoListControl _calListPanel;
		/// <summary>
		/// Owns the menus of every mode. It is created with this window and receives its sync
		/// context, entry box, app manager and dialog handler on each activation, before any menu
		/// is built or bound.
		/// </summary>
		private readonly AdvanceCalibrationMenuController _menuCtrl;

		/// <summary>
		/// Reused lists behind the choice panel. Each is created on first use and cleared on later
		/// uses. Its ItemDict is keyed by position 0.., and that position is the index the
		/// double-click handler receives. The kit and connector lists serve both ports, so their
		/// content belongs to whichever port was opened last.
		/// </summary>
		private SelectionInfoListItem _calTypeItemList;
		/// <summary>
		/// Connector choices; each item's Key holds a ConnectorType.
		/// </summary>
		private SelectionInfoListItem _dutConnectorItemList;
		/// <summary>
		/// Kit choices; each item's Key holds a ConnectorId.
		/// </summary>
		private SelectionInfoListItem _calKitItemList;
		/// <summary>
		/// Thru device choices; each item's Key is 0 to 3, which the double-click handler casts to
		/// CalThruDeviceEnum.
		/// </summary>
		private SelectionInfoListItem _thruDeviceItemList;

		/// <summary>
		/// Starts as CalSetup, but the field is set without going through the WindowMode setter, so
		/// nothing is built until the setter first runs. OnActivation switches to CalStep, which
		/// builds the steps.
		/// </summary>
		private AdvanceCalibrationWindowMode _mode = AdvanceCalibrationWindowMode.CalSetup;
		/// <summary>
		/// Holds the single text block that PopulateOSLCalStepInfo builds and the step panel
		/// displays.
		/// </summary>
		private readonly List<string> _stringList;
		/// <summary>
		/// Texts of the three step buttons, refilled by PopulateOSLCalStepInfo on every view
		/// update. A slot left null is passed as null for that button to UpdateCalButtons.
		/// </summary>
		private readonly string[] _buttonArr;
		/// <summary>
		/// 0-based id of the shown step in _calStepDictionary. It is written through
		/// CurrentCalibrationStepId, which redraws, and read directly by the drawing code. Whenever
		/// the views are updated, its value must be a key of that dictionary.
		/// </summary>
		private int _curentCalStepId;

		/// <summary>
		/// True until the first activation creates the shared menus; after that, activations only
		/// update them.
		/// </summary>
		private bool _requiredSharedMenus = true;

        /// <summary>
        /// Pending choices for both ports. They are shown in the setup rows and filter the kit
        /// lists. Activation and InitializedCalSetup load them from the view, the choice lists
        /// change them, and only SaveCalibrationSetup writes them back. The initial values are
        /// replaced at the first activation.
        /// </summary>
        private ConnectorId _connectorIdP1 = ConnectorId.NConn_M;
        private ConnectorType _connectorTypeP1 = ConnectorType.NConn_M;
        private ConnectorId _connectorIdP2 = ConnectorId.NConn_F;
        private ConnectorType _connectorTypeP2 = ConnectorType.NConn_F;

        /// <summary>
        /// Steps keyed by id 0..n-1 and rebuilt by PopulateCalibrationSteps. The measurement steps
        /// come first in display order, and the final entry is the Apply step.
        /// </summary>
        private Dictionary<int, VnaCalibrationSteps> _calStepDictionary;
        private List<string> _infoList;
        private List<string> _hintList;

		/// <summary>
		/// Setup rows for each application menu, filled once by CreateAvailableSettings.
		/// </summary>
		private Dictionary<ApplicationMenus, List<CalSettingDisplayEnum>> _availableSettingItems;
		/// <summary>
		/// Position of the selected setup row within the row list for Main_Gui.AppMode.
		/// OnActivation sets it to -1, and selection changes in CalSetup copy the touch list's
		/// index here. The choice list, edit and entry box handlers read it to know which setting
		/// they serve, so it must not change while a choice list or editor is open.
		/// </summary>
		private int _calSettingDisplayIndex = 0;

		/// <summary>
		/// Selected row of the kit editor, kept in step with the touch list while in CalKitEditor.
		/// Entering the editor resets it to -1.
		/// </summary>
		private int _calKitSettingDisplayIndex = 0;
		/// <summary>
		/// Kit editor rows in display order, rebuilt by UpdateAvailableCalKitEditableItems. The
		/// editor's selected row index is used directly as an index into this list.
		/// </summary>
		private List<CalKitSettingDisplayEnum> _calKitSettingDisplay;
		
		private readonly List<CalStepKey> _calStepOrderList;
		private Dictionary<CalStepKey, CalStepItem> _calStepItemDictionary;
		private readonly Dictionary<string, CalStepKey> _calStepKeyMap;
		/// <summary>
		/// Converts the user kit's thru distance to a time and back. Before each read or binding it
		/// is loaded with the line type, the kit and the distance.
		/// </summary>
		private ThruOffsetHandler _thruOffsetHandler;
		/// <summary>
		/// Picture key of the current step. PopulateOSLCalStepInfo or UpdateImageByCalLine sets it
		/// from the step item's coax or waveguide key, and it is then used as an index into
		/// _calImageResx.
		/// </summary>
		private CalStepImageEnum _imageTypeEnum;
		/// <summary>
		/// Resource names of the step pictures, handed to the picture panel as ImageResx.
		/// </summary>
		private readonly string[] _calImageResx = new string[] {
            @"ZENDARO.Gui.Resources.CalStepOpen.png", 
            @"ZENDARO.Gui.Resources.CalStepShort.png", 
            @"ZENDARO.Gui.Resources.CalStepLoad.png", 
            @"ZENDARO.Gui.Resources.CalStepThru.png", 
            @"ZENDARO.Gui.Resources.CalStepThruSensor.png",
            @"ZENDARO.Gui.Resources.CalStepIsolation.png", 
            @"ZENDARO.Gui.Resources.CalStepWG18Short.png", 
            @"ZENDARO.Gui.Resources.CalStepWG38Short.png", 
            @"ZENDARO.Gui.Resources.CalStepWGLoad.png", 
            @"ZENDARO.Gui.Resources.CalStepWGThru.png", 
            @"ZENDARO.Gui.Resources.CalStepWGIsolation.png", 
            @"ZENDARO.Gui.Resources.CalStepZero.png",
            @"ZENDARO.Gui.Resources.CalStepOpen2.png", 
            @"ZENDARO.Gui.Resources.CalStepShort2.png", 
            @"ZENDARO.Gui.Resources.CalStepLoad2.png",
            @"ZENDARO.Gui.Resources.CalStepWG18Short2.png", 
            @"ZENDARO.Gui.Resources.CalStepWG38Short2.png", 
            @"ZENDARO.Gui.Resources.CalStepWGLoad2.png"
        };
        
        private readonly Image[] _calImageResourceArray = new Image[] 
			{ ZENDARO.Gui.Properties.Resources.CalStepOpen, 
                ZENDARO.Gui.Properties.Resources.CalStepShort,
                ZENDARO.Gui.Properties.Resources.CalStepLoad,
                ZENDARO.Gui.Properties.Resources.CalStepThru,
                ZENDARO.Gui.Properties.Resources.CalStepThruSensor,
                ZENDARO.Gui.Properties.Resources.CalStepIsolation,
                ZENDARO.Gui.Properties.Resources.CalStepWG18Short,
                ZENDARO.Gui.Properties.Resources.CalStepWG38Short,
                ZENDARO.Gui.Properties.Resources.CalStepWGLoad,
                ZENDARO.Gui.Properties.Resources.CalStepWGThru,
                ZENDARO.Gui.Properties.Resources.CalStepWGIsolation,
                ZENDARO.Gui.Properties.Resources.CalStepZero,
                ZENDARO.Gui.Properties.Resources.CalStepOpen2, 
                ZENDARO.Gui.Properties.Resources.CalStepShort2,
                ZENDARO.Gui.Properties.Resources.CalStepLoad2,
                ZENDARO.Gui.Properties.Resources.CalStepWG18Short2,
                ZENDARO.Gui.Properties.Resources.CalStepWG38Short2,
                ZENDARO.Gui.Properties.Resources.CalStepWGLoad2
			};
		/// <summary>
		/// Resource names of the connector pictures, indexed by the literals in UpdateDUTPort's
		/// switch; for example N female uses index 4. Reordering this array needs the same change
		/// in that switch.
		/// </summary>
		private readonly string[] _dutConnectorImageResx = new string[] 
			{ @"ZENDARO.Gui.Resources.7-16-female-index.png", 
                @"ZENDARO.Gui.Resources.7-16-male-index.png",
                @"ZENDARO.Gui.Resources.K-female-index.png",
                @"ZENDARO.Gui.Resources.K-male-index.png",
                @"ZENDARO.Gui.Resources.N-female-index.png",
                @"ZENDARO.Gui.Resources.N-male-index.png",
                @"ZENDARO.Gui.Resources.SMA-female-index.png",
                @"ZENDARO.Gui.Resources.SMA-male-index.png",
                @"ZENDARO.Gui.Resources.T-female-index.png",
                @"ZENDARO.Gui.Resources.T-male-index.png",
                @"ZENDARO.Gui.Resources.Rectangular-flange-index.png",
                @"ZENDARO.Gui.Resources.Round-flange-index.png",
                @"ZENDARO.Gui.Resources.Square-flange-index.png",
                @"ZENDARO.Gui.Resources.4pt3-10-female-index.png",
                @"ZENDARO.Gui.Resources.4pt3-10-male-index.png"  
			};

		/// <summary>
		/// Taken by the key handler. A key press and a menu action that calls the key handler with
		/// Enter therefore cannot run their mode changes at the same time.
		/// </summary>
		private readonly object _lockObj = new object();

		#endregion

		#region Constructors
	 
		/// <summary>
		/// Lays out the panels, creates the menu controller and fills the fixed lookup tables. No
		/// view is set yet, so nothing here reads RFCalView; everything that depends on the view
		/// happens in OnActivation.
		/// </summary>
		public AdvanceCalibrationWindow()
		{
			InitializeComponent();

			// Layout is suspended while the panels are added and resumed once the settings table
			// exists.
			this.SuspendLayout();
            
			this._rightPanel = new Panel();
            this._leftPanel = new Panel();

			// The right panel takes half the width plus 25 pixels, and the left panel fills the
			// rest. The picture panel and the choice list share the right panel and are switched
			// by visibility.
			this._rightPanel.Size = new Size( this.AppControlPanel.Width / 2 + 25,  this.AppControlPanel.Height);
			this._rightPanel.Dock = DockStyle.Right;
			this._rightPanel.BackColor = Color.White;

			this._leftPanel.Dock = DockStyle.Fill;
			this._leftPanel.BackColor = Color.YellowGreen;

			// The left panel fills whatever width the fixed-width right panel leaves.
			this.AddControl(this._leftPanel);
			this.AddControl(this._rightPanel);
            
			// The step text panel goes into the left panel, and the picture and choice list panels
			// go into the right one.
			this._calStepPanel = new InfoPanel {Dock = DockStyle.Fill};
			this._calImagePanel = new BackgroundImagePanel {Dock = DockStyle.Fill};
			this._calListPanel = new SelectionInfoListControl {Dock = DockStyle.Fill};

			// The controller is given this window and added as the dialog's menu.
			this._menuCtrl = new AdvanceCalibrationMenuController(this){Dock = DockStyle.Fill};
			this.AddMenu(this._menuCtrl);
			
			this._rightPanel.Controls.Add(this._calImagePanel);
			this._rightPanel.Controls.Add(this._calListPanel);

			this._leftPanel.Controls.Add(this._calStepPanel);
			// Initial default message key. The WindowMode setter replaces it for each mode.
			this.DefaultMessage = "DefaultDialogESCAbortSetupMessage";
			this._stringList = new List<string>();
			// One slot per button of the step menu: action, previous, and skip or next.
			this._buttonArr = new string[3];

            // Must run before anything uses Main_Gui.AppMode as a key into the settings table,
            // which the setup rows, the choice lists and the entry box handler all do.
            this.CreateAvailableSettings();

            this.ResumeLayout();

            this._requiredSharedMenus = true;
      
            // Fixed display order of the steps: port 1 standards, port 2 standards, isolation,
            // thru, sensor and thru update. Every key listed here needs an entry in
            // _calStepItemDictionary.
            this._calStepOrderList = new List<CalStepKey> 
            {
                CalStepKey.OpenP1,
                CalStepKey.ShortP1, 
                CalStepKey.Short1P1, 
                CalStepKey.Short2P1,
                CalStepKey.LoadP1,
                CalStepKey.OpenP2,
                CalStepKey.ShortP2,
                CalStepKey.Short1P2,
                CalStepKey.Short2P2,
                CalStepKey.LoadP2,
                CalStepKey.Isolation,
                CalStepKey.IsolationP1,
                CalStepKey.IsolationP2,
                CalStepKey.Thru,
                CalStepKey.ThruP1,
                CalStepKey.ThruP2,
                CalStepKey.ZeroSensor,
                CalStepKey.ThruSensor,
                CalStepKey.ThruUpdate,
                CalStepKey.ThruUpdateP1,
                CalStepKey.ThruUpdateP2,
                CalStepKey.ThruUpdateSensor
            };

            // The keys are built from enum names exactly as PopulateCalibrationSteps builds them
            // at run time, so a change to either side must be matched on the other.
            this._calStepKeyMap = new Dictionary<string, CalStepKey> 
            {
                {CalMeasurementType.Open.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.OpenP1},
                {CalMeasurementType.Open.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.OpenP2},
                {CalMeasurementType.Short.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.ShortP1},
                {CalMeasurementType.Short.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.ShortP2},
                {CalMeasurementType.Short1.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.Short1P1},
                {CalMeasurementType.Short1.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.Short1P2},
                {CalMeasurementType.Short2.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.Short2P1},
                {CalMeasurementType.Short2.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.Short2P2},
                {CalMeasurementType.Load.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.LoadP1},
                {CalMeasurementType.Load.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.LoadP2},
                {CalMeasurementType.Thru.ToString() + PortNumberEnum.Port12.ToString(), CalStepKey.Thru},
                {CalMeasurementType.Thru.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.ThruP1},
                {CalMeasurementType.Thru.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.ThruP2},
                {CalMeasurementType.ZeroSensor.ToString() + PortNumberEnum.Port1.ToString() + "Scalar", CalStepKey.ZeroSensor},
                {CalMeasurementType.Thru.ToString() + PortNumberEnum.Port1.ToString() + "Scalar", CalStepKey.ThruSensor},
                {CalMeasurementType.Isol.ToString() + PortNumberEnum.Port12.ToString(), CalStepKey.Isolation},
                {CalMeasurementType.Isol.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.IsolationP1},
                {CalMeasurementType.Isol.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.IsolationP2},
                {CalMeasurementType.ThruUpdate.ToString() + PortNumberEnum.Port12.ToString(), CalStepKey.ThruUpdate},
                {CalMeasurementType.ThruUpdate.ToString() + PortNumberEnum.Port1.ToString(), CalStepKey.ThruUpdateP1},
                {CalMeasurementType.ThruUpdate.ToString() + PortNumberEnum.Port2.ToString(), CalStepKey.ThruUpdateP2},
                {CalMeasurementType.ThruUpdate.ToString() + PortNumberEnum.Port1.ToString()+ "Scalar", CalStepKey.ThruUpdateSensor}
            };

            // Built last. It also creates the thru offset handler that the kit editor uses.
            this.CreateCalStepItemDictionary();
        }

        /// <summary>
        /// Create dictionary for all kinds of calibration step item.
        /// </summary>
        private void CreateCalStepItemDictionary()
        {
        	// One entry per key in _calStepOrderList, each with Key equal to its dictionary key.
        	// StepName is the text in the step list, and the view's line type chooses between the
        	// coax and waveguide image and description keys. Several entries share text: every
        	// thru, isolation and thru-update variant shows the same name, and Short1 and Short2
        	// reuse the Short description of their port.
        	this._calStepItemDictionary = new Dictionary<CalStepKey, CalStepItem>
            {
                {
                    CalStepKey.OpenP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.OpenP1, 
                            Measurement = CalMeasurementType.Open,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "OPEN, Port 1", 
                            CoaxImageKey = CalStepImageEnum.Open, 
                            CoaxKeyDescription = "CalStepOpenP1",
                            WGImageKey = CalStepImageEnum.Open, 
                            WGKeyDescription = "CalStepOpenP1"
                        }
                },
                
                {
                    CalStepKey.OpenP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.OpenP2, 
                            Measurement = CalMeasurementType.Open,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "OPEN, Port 2", 
                            CoaxImageKey = CalStepImageEnum.OpenP2, 
                            CoaxKeyDescription = "CalStepOpenP2",
                            WGImageKey = CalStepImageEnum.OpenP2, 
                            WGKeyDescription = "CalStepOpenP2"
                        }
                },
                
                {
                    CalStepKey.ShortP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ShortP1, 
                            Measurement = CalMeasurementType.Short,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "SHORT, Port 1", 
                            CoaxImageKey = CalStepImageEnum.Short, 
                            CoaxKeyDescription = "CalStepShortP1",
                            WGImageKey = CalStepImageEnum.Short, 
                            WGKeyDescription = "CalStepShortP1"
                        }
                },

                {
                    CalStepKey.ShortP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ShortP2, 
                            Measurement = CalMeasurementType.Short,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "SHORT, Port 2", 
                            CoaxImageKey = CalStepImageEnum.ShortP2, 
                            CoaxKeyDescription = "CalStepShortP2",
                            WGImageKey = CalStepImageEnum.ShortP2, 
                            WGKeyDescription = "CalStepShortP2"
                        }
                },

                {
                    CalStepKey.Short1P1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Short1P1, 
                            Measurement = CalMeasurementType.Short1,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "SHORT1, Port 1", 
                            CoaxImageKey = CalStepImageEnum.Short1, 
                            CoaxKeyDescription = "CalStepShortP1",
                            WGImageKey = CalStepImageEnum.Short1, 
                            WGKeyDescription = "CalStepShortP1"
                        }
                },

                {
                    CalStepKey.Short1P2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Short1P2, 
                            Measurement = CalMeasurementType.Short1,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "SHORT1, Port 2", 
                            CoaxImageKey = CalStepImageEnum.Short1P2, 
                            CoaxKeyDescription = "CalStepShortP2",
                            WGImageKey = CalStepImageEnum.Short1P2, 
                            WGKeyDescription = "CalStepShortP2"
                        }
                },
                
                {
                    CalStepKey.Short2P1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Short2P1, 
                            Measurement = CalMeasurementType.Short2,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "SHORT2, Port 1", 
                            CoaxImageKey = CalStepImageEnum.Short2, 
                            CoaxKeyDescription = "CalStepShortP1",
                            WGImageKey = CalStepImageEnum.Short2, 
                            WGKeyDescription = "CalStepShortP1"
                        }
                },

                {
                    CalStepKey.Short2P2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Short2P2, 
                            Measurement = CalMeasurementType.Short2,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "SHORT2, Port 2", 
                            CoaxImageKey = CalStepImageEnum.Short2P2, 
                            CoaxKeyDescription = "CalStepShortP2",
                            WGImageKey = CalStepImageEnum.Short2P2, 
                            WGKeyDescription = "CalStepShortP2"
                        }
                },
                
                {
                    CalStepKey.LoadP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.LoadP1, 
                            Measurement = CalMeasurementType.Load,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "LOAD, Port 1", 
                            CoaxImageKey = CalStepImageEnum.Load, 
                            CoaxKeyDescription = "CalStepLoadP1",
                            WGImageKey = CalStepImageEnum.WGLoad, 
                            WGKeyDescription = "CalStepLoadP1"
                        }
                },
                
                {
                    CalStepKey.LoadP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.LoadP2, 
                            Measurement = CalMeasurementType.Load,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "LOAD, Port 2", 
                            CoaxImageKey = CalStepImageEnum.LoadP2, 
                            CoaxKeyDescription = "CalStepLoadP2",
                            WGImageKey = CalStepImageEnum.WGLoadP2, 
                            WGKeyDescription = "CalStepLoadP2"
                        }
                },
                
                {
                    CalStepKey.Thru, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Thru,
                            Measurement = CalMeasurementType.Thru,
                            Port = PortNumberEnum.Port12,                 
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },

                {
                    CalStepKey.ThruP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruP1, 
                            Measurement = CalMeasurementType.Thru,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },

                {
                    CalStepKey.ThruP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruP2, 
                            Measurement = CalMeasurementType.Thru,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },
                
                {
                    CalStepKey.ZeroSensor, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ZeroSensor, 
                            Measurement = CalMeasurementType.ZeroSensor,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "Zero Sensor", 
                            CoaxImageKey = CalStepImageEnum.Zero, 
                            CoaxKeyDescription = "CalStepZeroSensor",
                            WGImageKey = CalStepImageEnum.Zero, 
                            WGKeyDescription = "CalStepZeroSensor"
                        }
                },

                {
                    CalStepKey.ThruSensor, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruSensor, 
                            Measurement = CalMeasurementType.Thru,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "THRU with Sensor", 
                            CoaxImageKey = CalStepImageEnum.ThruSensor, 
                            CoaxKeyDescription = "CalStepThruSensor",
                            WGImageKey = CalStepImageEnum.ThruSensor, 
                            WGKeyDescription = "CalStepThruSensor"
                        }
                },
                
                {
                    CalStepKey.Isolation, 
                    new CalStepItem
                        {
                            Key = CalStepKey.Isolation, 
                            Measurement = CalMeasurementType.Isol,
                            Port = PortNumberEnum.Port12,                 
                            StepName = "ISOLATION", 
                            CoaxImageKey = CalStepImageEnum.Isolation, 
                            CoaxKeyDescription = "CalStepIsolation",
                            WGImageKey = CalStepImageEnum.WGIsolation, 
                            WGKeyDescription = "CalStepIsolation"
                        }
                },

                {
                    CalStepKey.IsolationP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.IsolationP1, 
                            Measurement = CalMeasurementType.Isol,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "ISOLATION", 
                            CoaxImageKey = CalStepImageEnum.Isolation, 
                            CoaxKeyDescription = "CalStepIsolation",
                            WGImageKey = CalStepImageEnum.WGIsolation, 
                            WGKeyDescription = "CalStepIsolation"
                        }
                },

                {
                    CalStepKey.IsolationP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.IsolationP2, 
                            Measurement = CalMeasurementType.Isol,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "ISOLATION", 
                            CoaxImageKey = CalStepImageEnum.Isolation, 
                            CoaxKeyDescription = "CalStepIsolation",
                            WGImageKey = CalStepImageEnum.WGIsolation, 
                            WGKeyDescription = "CalStepIsolation"
                        }
                },
                
                {
                    CalStepKey.ThruUpdate, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruUpdate,
                            Measurement = CalMeasurementType.ThruUpdate,
                            Port = PortNumberEnum.Port12,
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },

                {
                    CalStepKey.ThruUpdateP1, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruUpdateP1, 
                            Measurement = CalMeasurementType.ThruUpdate,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },

                {
                    CalStepKey.ThruUpdateP2, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruUpdateP2, 
                            Measurement = CalMeasurementType.ThruUpdate,
                            Port = PortNumberEnum.Port2,                 
                            StepName = "THRU, Port 1 & 2", 
                            CoaxImageKey = CalStepImageEnum.Thru, 
                            CoaxKeyDescription = "CalStepThru",
                            WGImageKey = CalStepImageEnum.WGThru, 
                            WGKeyDescription = "CalStepThru"
                        }
                },
                
                {
                    CalStepKey.ThruUpdateSensor, 
                    new CalStepItem
                        {
                            Key = CalStepKey.ThruUpdateSensor, 
                            Measurement = CalMeasurementType.ThruUpdate,
                            Port = PortNumberEnum.Port1,                 
                            StepName = "THRU with Sensor", 
                            CoaxImageKey = CalStepImageEnum.ThruSensor, 
                            CoaxKeyDescription = "CalStepThruSensor",
                            WGImageKey = CalStepImageEnum.ThruSensor, 
                            WGKeyDescription = "CalStepThruSensor"
                        }
                }
            };

            // Created together with the step table, so the kit editor and its row display can both
            // load it later.
            this._thruOffsetHandler = new ThruOffsetHandler();
        }

        /// <summary>
        /// Each list is the row order of the setup screen, and _calSettingDisplayIndex indexes it.
        /// Main_Gui.AppMode must be one of these four keys, since every lookup uses the indexer.
        /// Only MenuCAAdvance shows port 2 and thru device rows, and the presence of
        /// DUTConnectorPort2 gates all port 2 handling.
        /// </summary>
        private void CreateAvailableSettings()
        {
            // Each mode's list decides which setup rows exist and in what order.
            // GatherCalSetupItemListInfo builds one row per entry, in that order.
            this._availableSettingItems = new Dictionary<ApplicationMenus, List<CalSettingDisplayEnum>>
            {
                {
                    ApplicationMenus.MenuCAAdvance, new List<CalSettingDisplayEnum>()
                    {
                            CalSettingDisplayEnum.CalType,
                            CalSettingDisplayEnum.CalLine,
                            CalSettingDisplayEnum.CalMethod,
                            CalSettingDisplayEnum.DUTConnectorPort1,
                            CalSettingDisplayEnum.CalKitPort1,
                            CalSettingDisplayEnum.DUTConnectorPort2,
                            CalSettingDisplayEnum.CalKitPort2,
                            CalSettingDisplayEnum.ThruDevice,
                    }
                },
                
                {
                    ApplicationMenus.MenuVVM, new List<CalSettingDisplayEnum>()
                    {
                            CalSettingDisplayEnum.CalType,
                            CalSettingDisplayEnum.CalLine,
                            CalSettingDisplayEnum.DUTConnectorPort1,
                            CalSettingDisplayEnum.CalKitPort1
                    }
                },
                
                {
                    ApplicationMenus.MenuVna, new List<CalSettingDisplayEnum>()
                    {
                            CalSettingDisplayEnum.CalType,
                            CalSettingDisplayEnum.CalLine,
                            CalSettingDisplayEnum.DUTConnectorPort1,
                            CalSettingDisplayEnum.CalKitPort1,
                    }
                },
                
                {
                    ApplicationMenus.MenuCAClassic, new List<CalSettingDisplayEnum>()
                    {
                            CalSettingDisplayEnum.CalType,
                            CalSettingDisplayEnum.CalLine,
                            CalSettingDisplayEnum.DUTConnectorPort1,
                            CalSettingDisplayEnum.CalKitPort1,
                    }
                }
            };
        }

	    #endregion

		#region Initializations

		/// <summary>
		/// Sizes the dialog to the primary screen minus 10 pixels each way, for example 1270 by 790
		/// on a 1280 by 800 screen.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// AdvanceCalibrationWindow
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Name = "AdvanceCalibrationWindow";
			this.Size = new Size(Screen.PrimaryScreen.Bounds.Width - 10,
						   Screen.PrimaryScreen.Bounds.Height - 10);
			this.ResumeLayout(false);
		}

		#endregion

		#region UI Automation

		/// <summary>
		/// Connector id of the user kit open in the kit editor. CalListPanelEditClickEvent sets it
		/// before switching to CalKitEditor, and the editor's row list, row texts and bindings all
		/// read it.
		/// </summary>
		private ConnectorId CalKitConnectIdToEdit { get; set; }

		/// <summary>
		/// Every assignment reruns the setup of the mode, even when the mode is unchanged, so
		/// assigning the current mode rebuilds that screen. Each branch sets which panels are
		/// visible, activates the menu for the mode and sets the default message. The title and the
		/// message are refreshed after the switch.
		/// </summary>
		private AdvanceCalibrationWindowMode WindowMode
		{
			get { return this._mode; }
			set
			{
				// Kept so that an empty choice list can fall back to the mode the user came from.
				var lastMode = this._mode;
				this._mode = value;

				switch (this._mode)
				{
					case AdvanceCalibrationWindowMode.CalSetup:
						{
							// The rows are rebuilt from the view and the pending port fields
							// before the list is shown.
							this.UpdateCalSetupDisplay();

							this.TouchListCtrl.Visible = true;
							this._calListPanel.Visible = false;
							this._calImagePanel.Visible = true;
							this._calStepPanel.Visible = false;

							// Re-enables the touch list, which HandleCalSetupSelectionSelected
							// disables when it opens a choice list.
							this.EnabledCalSetupSelection(true);
							this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalSettings);
							this.DefaultMessage = "DialogMsgDTFAid";
						}
						break;

					case AdvanceCalibrationWindowMode.CalSelectionList:
						{
							// UpdateCalList returns the number of choices, not an index. An empty
							// list keeps the previous mode.
							var selectedIndex = this.UpdateCalList();

							// For example, the ThruDevice row with a cal type that has no Thru
							// entry gives a count of 0. The message box then appears and the
							// previous screen stays.
							if (selectedIndex > 0)
							{
								this.TouchListCtrl.Visible = true;
								this._calListPanel.Visible = true;
								this._calImagePanel.Visible = false;
								this._calStepPanel.Visible = false;

								this.EnabledCalSetupSelection(false);
								this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalList);
								this.DefaultMessage = "DialogMsgEnterToSelectParameter";
							}
							else
							{
								var messageBox = this.DialogMngr.MsgBox;
								messageBox.Title = "Setting Unavailable";
								messageBox.Text = "No setting is available for the selected parameter.";
								messageBox.Buttons = new[] {"Dismiss"};
								messageBox.AutoCloseDelay = 5;
								messageBox.DefaultButton = 0;

								messageBox.ShowDialog(this);
								// The field is written directly instead of through this setter, so
								// the screen of the previous mode is left as it was and not
								// rebuilt. Only the title and default message below are refreshed.
								this._mode = lastMode;
							}
						}
						break;

					case AdvanceCalibrationWindowMode.CalKitEditor:
						{
							// The editor's row list is rebuilt from the kit first, since the
							// display walks that list to make the rows.
							this.UpdateAvailableCalKitEditableItems();
							this.UpdateCalKitSetupDisplay();

							this.TouchListCtrl.Visible = true;
							this._calListPanel.Visible = false;
							this._calImagePanel.Visible = true;
							this._calStepPanel.Visible = false;

							this.EnabledCalSetupSelection(true);
							this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalKitEditor);
							this.DefaultMessage = "DialogMsgDTFAid";
						}
						break;

					// Any other mode is the step walk-through. The steps are rebuilt from the
					// view's measurement table and the current step jumps to the first one still
					// to be done. Step 0 here means nothing has been measured yet, so the hint
					// points back to the setup.
					default:
						{
							// The step screen uses the left panel for the step text, so the touch
							// list is hidden.
							this.TouchListCtrl.Visible = false;
							this._calListPanel.Visible = false;
							this._calImagePanel.Visible = true;
							this._calStepPanel.Visible = true;

							this.EnabledCalSetupSelection(true);

							this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalMain);

							// The steps are rebuilt and their statuses read from the view before
							// the first incomplete step is picked.
							this.PopulateCalibrationSteps();
							this.UpdateCalStepStatus();

							// Setting the id redraws the step text, picture and buttons through
							// UpdateWindowViews.
							this.CurrentCalibrationStepId = this.GetFirstInCompleteCalStep();


							if (this.CurrentCalibrationStepId == 0)
							{
								this._calImagePanel.HintMessage =
									"Before starting the cal steps,  use the Cal Setup to configure the type of cal and kits to be used.";
							}
							else
							{
								this._calImagePanel.HintMessage = string.Empty;
							}

							this.DefaultMessage = "DefaultDialogESCAbortMessage";
						}
						break;
				}

				// Runs for every mode, including the fallback after an empty list, so the title
				// always follows the view.
				this.UpdateTitle();
				this.ShowDefaultMessage();
			}
		}

		/// <summary>
		/// A port with no connector in the view falls back to ConnectorId.None.
		/// </summary>
		private ConnectorId GetPortId(PortNumberEnum portNum)
		{
			// Reads the view's current connector for the port. Pending choices are not consulted.
			if (this.RFCalView.PortConnectors.ContainsKey(portNum))
			{
				return this.RFCalView.PortConnectors[portNum];
			}
			return ConnectorId.None;
		}

		private string GetCalLineType()
		{
			// Any line type other than Coaxial is shown as Waveguide.
			var lineTypeStr = ResourceManager.Instance.GetString(this.RFCalView.LineType == LineType.Coaxial
															  ? "Coax"
															  : "Waveguide");
			return lineTypeStr;
		}

		private string GetCalMethod()
		{
			// The enum name is upper-cased, so SOLT and SSLT show exactly as they are named.
			return this.RFCalView.CalMethod.ToString().ToUpper();
		}

		private string GetCalType()
		{
			// Reads the cal type from the view, which a pick in the list updates at once, unlike
			// the kit rows, which show pending fields.
			var type = this.RFCalView.CalType;

			// Shows "--" when the cal type has no name in the table for the current mode.
			var calTypeStr = "--";
			// MenuVna has its own name table; every other mode uses the general one.
			if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
			{
				if (GuiEnum.CalTypeNamesVna.ContainsKey(type))
				{
					calTypeStr = GuiEnum.CalTypeNamesVna[type];
				}
			}
			else
			{
				if (GuiEnum.CalTypeNames.ContainsKey(type))
				{
					calTypeStr = GuiEnum.CalTypeNames[type];
				}
			}
			return calTypeStr;
		}

		private string GetCalTypeShortForm()
		{
			// Short form used in the title and as the prefix of each cal type choice.
			var type = this.RFCalView.CalType;

			var calTypeStr = "--";
			if (GuiEnum.CalTypeNamesShortForm.ContainsKey(type))
			{
				calTypeStr = GuiEnum.CalTypeNamesShortForm[type];
			}

			return calTypeStr;
		}

		private string GetCalKit(PortNumberEnum portNumber)
		{
			return this.RFCalView.GetCalKitName(portNumber);
		}

		/// <summary>
		/// Name of a kit that is chosen but not yet written to the view.
		/// </summary>
		private string GetCalKit(ConnectorId connectorId)
		{
			return connectorId.ToCalKitName(this.RFCalView.GetCalKitInfo);
		}

		/// <summary>
		/// On-screen name of a DUT connector; a user-defined one shows its kit's label.
		/// </summary>
		private string GetDUTPort(ConnectorType connectorType)
		{
			return connectorType.ToConnectorString(this.RFCalView.GetCalKitInfo);
		}

		/// <summary>
		/// Shows the calibration the window sets up: cal type, line and sweep type.
		/// </summary>
		private void UpdateTitle()
		{
			// Built from the view's cal type, line type and flex setting: the localized word for
			// calibration, then the short form, the localized Coax or Waveguide text and the Flex
			// or Standard text inside brackets. It is rebuilt on each mode change, on a new view
			// and when the view reports a change to one of these values.
			this.Title = ResourceManager.Instance.GetString("Calibration") + " [ " + this.GetCalTypeShortForm() + ", " +
						 this.GetCalLineType() + ", " + this.GetCalSweepType() + " ]";
		}

		/// <summary>
		/// Lists the kits available for the connector chosen on the port, keyed by their position;
		/// each item's Key holds the ConnectorId. Returns the position of the port's kit, or -1.
		/// </summary>
		private int UpdateCalKit(PortNumberEnum portNum)
		{
			// Stays -1 when there is no view or when the port's pending kit is not among those
			// listed.
			var selectedIndex = -1;
			if (this.RFCalView == null)
			{
				return selectedIndex;
			}

			// The same list object is reused and cleared, so items from an earlier port or an
			// earlier opening never linger.
			if (this._calKitItemList == null)
			{
				this._calKitItemList = new SelectionInfoListItem { ItemDict = new Dictionary<int, SelectableListItem>() };
			}
			else if (this._calKitItemList.ItemDict != null)
			{
				this._calKitItemList.ItemDict.Clear();
			}
			else
			{
				this._calKitItemList.ItemDict = new Dictionary<int, SelectableListItem>();
			}
			// The title names the port, since the one list serves both ports.
			this._calKitItemList.Title = ResourceManager.Instance.GetString(portNum == PortNumberEnum.Port1 ? "Port1CalKit" : "Port2CalKit");

			// The pending kit, not the view's kit, decides the connector type and sex that filter
			// the list and which row is selected. The list therefore follows a connector change
			// made before saving.
			var connectorId = portNum == PortNumberEnum.Port1 ? this._connectorIdP1 : this._connectorIdP2;
			var i = 0;
			foreach (var kitId in this.RFCalView.GetAvailableKits(connectorId.ToConnectorType(), connectorId.ToConnectorSex()))
			{
				// Each kit's info supplies the model and serial number lines shown under its name.
				var calKit = this.RFCalView.GetCalKitInfo(kitId);
				var item = new SelectableListItem
				{
					IsImage = false,
					IsEditable = kitId.ToConnectorType().IsUserDefined(),
					ItemName = this.GetCalKit(kitId),
					Key = (int)kitId,
					TextViewerItemList = new List<TouchTextViewerItem>
					{
						new TouchTextViewerItem("Model: " + calKit.ModelStr)
						{
							IsSelectable = false,
							RowType = TouchTextViewerRowTypes.ParagraphMedium
						},
						new TouchTextViewerItem("Serial Number: " + calKit.SerialNumber)
						{
							IsSelectable = false,
							RowType = TouchTextViewerRowTypes.ParagraphMedium
						}
					}
				};

				// The position of the pending kit is returned; for example 2 when it is the third
				// kit listed.
				if (kitId == connectorId)
				{
					selectedIndex = i;
				}
				this._calKitItemList.ItemDict.Add(i, item);
				++i;
			}
			return selectedIndex;
		}

		/// <summary>
		/// Lists the DUT connectors available for the cal method, line and cal type, keyed by their
		/// position; each item's Key holds the ConnectorType and shows the connector's picture.
		/// Returns the position of the port's connector, or -1.
		/// </summary>
		private int UpdateDUTPort(PortNumberEnum portNum)
		{
			var selectedIndex = -1;
			if (this.RFCalView == null)
			{
				return selectedIndex;
			}

			if (this._dutConnectorItemList == null)
			{
				this._dutConnectorItemList = new SelectionInfoListItem { ItemDict = new Dictionary<int, SelectableListItem>() };
			}
			else if (this._dutConnectorItemList.ItemDict != null)
			{
				this._dutConnectorItemList.ItemDict.Clear();
			}
			else
			{
				this._dutConnectorItemList.ItemDict = new Dictionary<int, SelectableListItem>();
			}
			this._dutConnectorItemList.Title = ResourceManager.Instance.GetString(portNum == PortNumberEnum.Port1 ? "Port1DUT" : "Port2DUT");

			// The pending connector type for the port decides which row is selected.
			var currentType = portNum == PortNumberEnum.Port1 ? this._connectorTypeP1 : this._connectorTypeP2;
			var i = 0;
			// The connector types offered depend on the view's cal method, line type and cal type,
			// so changing any of these can change the list.
			foreach (var connectorType in this.RFCalView.GetAvailableConnectorType(this.RFCalView.CalMethod, this.RFCalView.LineType, this.RFCalView.CalType))
			{
				// Index in _dutConnectorImageResx of the connector's picture; -1 for none.
				int image;
				switch (connectorType)
				{
					case ConnectorType.SevenSixteen_F: image = 0; break;
					case ConnectorType.SevenSixteen_M: image = 1; break;
					case ConnectorType.KConn_F: image = 2; break;
					case ConnectorType.KConn_M: image = 3; break;
					case ConnectorType.NConn_F: image = 4; break;
					case ConnectorType.NConn_M: image = 5; break;
					case ConnectorType.SMA_F: image = 6; break;
					case ConnectorType.SMA_M: image = 7; break;
					case ConnectorType.TNC_F: image = 8; break;
					case ConnectorType.TNC_M: image = 9; break;
					case ConnectorType.FourPointThree_F: image = 13; break;
					case ConnectorType.FourPointThree_M: image = 14; break;
					// Every type whose name starts with WG shares the flange picture at index 10.
					// Any other type without a case gets no picture and is shown as text only.
					default: image = connectorType.ToString().StartsWith("WG") ? 10 : -1; break;
				}

				// ImageDescription is looked up in ConnectorTypeNames with the indexer, so every
				// offered type must be in that table or the lookup throws.
				var item = new SelectableListItem
				{
					IsImage = image >= 0,
					ImageResx = image >= 0 ? this._dutConnectorImageResx[image] : null,
					ImageDescription = GuiEnum.ConnectorTypeNames[connectorType],
					IsEditable = connectorType.IsUserDefined(),
					ItemName = this.GetDUTPort(connectorType),
					Key = (int)connectorType,
					TextViewerItemList = new List<TouchTextViewerItem>()
				};

				if (connectorType == currentType)
				{
					selectedIndex = i;
				}
				this._dutConnectorItemList.ItemDict.Add(i, item);
				++i;
			}
			return selectedIndex;
		}

		private string GetCalSweepType()
		{
			// Uses the localized Flex text when flex cal is on and the Standard text otherwise.
			var flexCalStr = ResourceManager.Instance.GetString(this.RFCalView.FlexCal == OnOffStatus.On
															 ? "Flex"
															 : "Standard");
			return flexCalStr;
		}

		/// <summary>
		/// Port 2 fields are refreshed only in modes that show port 2 settings. Otherwise they keep
		/// their previous values.
		/// </summary>
		private void InitializedCalSetup()
		{
			// Reloads the pending port choices from the view, which drops any unsaved kit or
			// connector choice, and then rebuilds the setup screen.
			this._connectorIdP1 = GetPortId(PortNumberEnum.Port1);
			this._connectorTypeP1 = this._connectorIdP1.ToConnectorType();

			// Port 2 is reloaded only where the mode's rows include the port 2 connector, matching
			// what SaveCalibrationSetup writes.
			var presentable = this._availableSettingItems[Main_Gui.AppMode];
			if (presentable.Contains(CalSettingDisplayEnum.DUTConnectorPort2))
			{
				this._connectorIdP2 = GetPortId(PortNumberEnum.Port2);
				this._connectorTypeP2 = this._connectorIdP2.ToConnectorType();

			}
			this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;
		}

		private void SaveCalibrationSetup()
		{
			// The pending kit is written to the view first and then read back. The fields
			// afterwards show what the view holds rather than what was chosen, and the connector
			// type is derived from the stored kit.
			this.RFCalView.SetCalKit(PortNumberEnum.Port1, this._connectorIdP1);

            this._connectorIdP1 = GetPortId(PortNumberEnum.Port1);
            this._connectorTypeP1 = this._connectorIdP1.ToConnectorType();

			// Port 2 is written only in modes that show port 2 rows, so elsewhere the view's port
			// 2 kit is left untouched.
			var presentable = this._availableSettingItems[Main_Gui.AppMode];
			if (presentable.Contains(CalSettingDisplayEnum.DUTConnectorPort2))
			{
				this.RFCalView.SetCalKit(PortNumberEnum.Port2, this._connectorIdP2);

				this._connectorIdP2 = GetPortId(PortNumberEnum.Port2);
				this._connectorTypeP2 = this._connectorIdP2.ToConnectorType();

			}
		}

		private int UpdateCalList()
		{
			// Stays 0 for rows without a list, CalLine and CalMethod, and for ThruDevice when the
			// cal type has no Thru entry. The WindowMode setter treats 0 as no choice available.
			var count = 0;
			// Indexes the current mode's row list with the selected setup row, so the index must
			// be a valid row.
			var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];

			switch (settingEnum)
			{
				case CalSettingDisplayEnum.CalType:
					{
						var selectedIndex = this.UpdateAvailableCalType();
						count = this._calTypeItemList.ItemDict.Count;

						if (count > 0)
						{
							// The panel receives the list only when it has items, together with
							// the position of the current choice, which is -1 when that choice is
							// not listed.
							this._calListPanel.Item = this._calTypeItemList;
							this._calListPanel.GatherItemList(selectedIndex);
						}
					}
					break;

				case CalSettingDisplayEnum.CalKitPort1:
					{
						var selectedIndex = this.UpdateCalKit(PortNumberEnum.Port1);
						count = this._calKitItemList.ItemDict.Count;

						if (count > 0)
						{
							this._calListPanel.Item = this._calKitItemList;
							this._calListPanel.GatherItemList(selectedIndex);
						}
					}
					break;

				case CalSettingDisplayEnum.DUTConnectorPort1:
					{
						var selectedIndex = this.UpdateDUTPort(PortNumberEnum.Port1);
						count = this._dutConnectorItemList.ItemDict.Count;

						if (count > 0)
						{
							this._calListPanel.Item = this._dutConnectorItemList;
							this._calListPanel.GatherItemList(selectedIndex);
						}
					}
					break;

				case CalSettingDisplayEnum.CalKitPort2:
					{
						var selectedIndex = this.UpdateCalKit(PortNumberEnum.Port2);
						count = this._calKitItemList.ItemDict.Count;

						if (count > 0)
						{
							this._calListPanel.Item = this._calKitItemList;
							this._calListPanel.GatherItemList(selectedIndex);
						}
					}
					break;

				case CalSettingDisplayEnum.DUTConnectorPort2:
					{
						var selectedIndex = this.UpdateDUTPort(PortNumberEnum.Port2);
						count = this._dutConnectorItemList.ItemDict.Count;

						if (count > 0)
						{
							this._calListPanel.Item = this._dutConnectorItemList;
							this._calListPanel.GatherItemList(selectedIndex);
						}
					}
					break;

				case CalSettingDisplayEnum.ThruDevice:
					{
						// Without a Thru entry the list is not built at all, so the count stays 0.
						if (this.HasThru())
						{
							var selectedIndex = this.UpdateThruDevice();
							count = this._thruDeviceItemList.ItemDict.Count;

							if (count > 0)
							{
								this._calListPanel.Item = this._thruDeviceItemList;
								this._calListPanel.GatherItemList(selectedIndex);
							}
						}
					}
					break;
			}
			return count;
		}

		private void UpdateCalSetupDisplay()
		{
			// Rows are rebuilt before the list is assigned, so the touch list gets the current
			// texts.
			this.GatherCalSetupItemListInfo();

			// A selection of -1, as left after activation, is shown as the first row.
			var index = this._calSettingDisplayIndex;
			if(index == -1)
			{
				index = 0;
			}
            
            // The same list object is assigned each time; its contents were refilled in place.
            this.TouchListCtrl.ItemList = this._itemList;
			this.TouchListCtrl.SelectedIndex = index;
            
			// The hint follows the row now selected.
			this.UpdateCalSetupHintMessage();
		}

		private void UpdateCalKitSetupDisplay()
		{
			// Builds the kit rows from _calKitSettingDisplay, which the caller must have refreshed
			// for the kit being edited.
			this.GatherCalKitSetupItemListInfo();

			var index = this._calKitSettingDisplayIndex;
			if(index == -1)
			{
				index = 0;
			}

			this.TouchListCtrl.ItemList = this._itemList;
			this.TouchListCtrl.SelectedIndex = index;
		}

		private void UpdateCalSetupHintMessage()
		{
			// Outside setup mode, or while no row is selected, the previous hint stays.
			if(this.WindowMode == AdvanceCalibrationWindowMode.CalSetup && 
				this._calSettingDisplayIndex != -1)
			{
				var settingItemList = this._availableSettingItems[Main_Gui.AppMode];
				if(this._calSettingDisplayIndex <= settingItemList.Count)
				{
					var settingEnum = settingItemList[this._calSettingDisplayIndex];
					switch (settingEnum)
					{
						case CalSettingDisplayEnum.CalLine:
							this._calImagePanel.HintMessage = "Hint:  Set the Cal Line to match the type of media you are testing: coaxial or waveguide.";
							break;

						case CalSettingDisplayEnum.CalMethod:
							this._calImagePanel.HintMessage = "Hint:  Set the Cal Method ";
							break;

						case CalSettingDisplayEnum.CalType:
							this._calImagePanel.HintMessage = "Hint: Set the Cal Type depending on the measurement required - one port, two port, etc.";
							break;

						case CalSettingDisplayEnum.CalKitPort1:
							this._calImagePanel.HintMessage = "Hint: Set the Cal Kit value to the model number of the cal kit to be used on port1.";
							break;

						case CalSettingDisplayEnum.DUTConnectorPort1:
							this._calImagePanel.HintMessage = "Hint: Set the DUT Connector value to match the type of connector used by the Device Under Test.";
							break;

						case CalSettingDisplayEnum.CalKitPort2:
							this._calImagePanel.HintMessage = "Hint: Set the Cal Kit value to the model number of the cal kit to be used on port2.";
							break;

						case CalSettingDisplayEnum.DUTConnectorPort2:
							this._calImagePanel.HintMessage = "Hint: Set the DUT Connector value to match the type of connector used by the Device Under Test.";
							break;

						case CalSettingDisplayEnum.ThruDevice:
							this._calImagePanel.HintMessage = "Hint: Select one of the thru device.";
							break;
					}
				}
			}
		}

		private void EnabledCalSetupSelection(bool enable)
		{
			// Disabling is used only while a choice list is open. Every switch back to CalSetup,
			// CalKitEditor or CalStep enables the list again.
			this.TouchListCtrl.Enabled = enable;
		}
        
		private int UpdateThruDevice()
		{
			var selectedIndex = -1;
			if (this.RFCalView == null)
			{
				return selectedIndex;
			}

			// The title is set only when the list is first created, and later calls keep it.
			if (this._thruDeviceItemList == null)
			{
				this._thruDeviceItemList = new SelectionInfoListItem
				{
					ItemDict = new Dictionary<int, SelectableListItem>(),
					Title = ResourceManager.Instance.GetString("ThruDevice")
				};
			}
			else if (this._thruDeviceItemList.ItemDict != null)
			{
				this._thruDeviceItemList.ItemDict.Clear();
			}
			else
			{
				this._thruDeviceItemList.ItemDict = new Dictionary<int, SelectableListItem>();
			}

			// The item keys 0 to 3 are cast to CalThruDeviceEnum when a row is picked. Distance
			// must stay at key 0 and time at key 1, matching LineLength and LineDelay in that
			// handler, followed by the Port 1 and Port 2 kit offsets. All four items are always
			// added, so the result is always 0.
			for(var i = 0; i < 4; ++i)
			{
				// The loop builds a fixed four-row list, and each pass makes exactly one row.
				SelectableListItem item = null;

				switch (i)
				{
					case 0:
						item = new SelectableListItem
						{
							IsImage = false,
							ItemName = "Enter Offset in Distance",
							Key = i,
							TextViewerItemList = new List<TouchTextViewerItem>
							{
								new TouchTextViewerItem("Select this to enter Thru Offset in distance.")
								{
									IsSelectable = false,
									RowType = TouchTextViewerRowTypes.ParagraphMedium
								}
							}
						};
						break;

					case 1:
						item = new SelectableListItem
						{
							IsImage = false,
							ItemName = "Enter Offset in Time",
							Key = i,
							TextViewerItemList = new List<TouchTextViewerItem>
							{
								new TouchTextViewerItem("Select this to enter Thru Offset in time.")
								{
									IsSelectable = false,
									RowType = TouchTextViewerRowTypes.ParagraphMedium
								}
							}
						};
						break;
				
					case 2:
					{
						// The offset comes from the pending port 1 kit, in mm as
						// GetCalKitThruOffset returns it.
						var displayVal = GetCalKitThruOffset(this._connectorIdP1);

						string displayStr;
						// A zero offset is printed unformatted, as "(0 mm)". Any other value gets
						// three decimals, for example 12.5 becomes "(12.500 mm)".
						if(displayVal.Equals(0.0))
						{
							displayStr = "Use Offset from Port 1 Cal Kit (" + displayVal + " mm)";
						}
						else
						{
							displayStr = "Use Offset from Port 1 Cal Kit (" + GetCalKitThruOffset(this._connectorIdP1).ToString("0.000") + " mm)";
						}

						item = new SelectableListItem
						{
							IsImage = false,
							ItemName = displayStr,
							Key = i,
							TextViewerItemList = new List<TouchTextViewerItem>
							{
								new TouchTextViewerItem("Select this to use Thru Offset from Port1 Cal Kit")
								{
									IsSelectable = false,
									RowType = TouchTextViewerRowTypes.ParagraphMedium
								}
							}
						};
					}
						break;
				
					case 3:
					{
						var displayVal = GetCalKitThruOffset(this._connectorIdP2);

						string displayStr;
						if (displayVal.Equals(0.0))
						{
							displayStr = "Use Offset from Port 2 Cal Kit (" + displayVal + " mm)";
						}
						else
						{
							displayStr = "Use Offset from Port 2 Cal Kit (" +
										 displayVal.ToString("0.000") + " mm)";
						}

						item = new SelectableListItem
						{
							IsImage = false,
							ItemName = displayStr,
							Key = i,
							TextViewerItemList = new List<TouchTextViewerItem>
							{
								new TouchTextViewerItem("Select this to use Thru Offset from Port2 Cal Kit")
								{
									IsSelectable = false,
									RowType = TouchTextViewerRowTypes.ParagraphMedium
								}
							}
						};
					}
						break;
				}

				if (item != null)
				{
					// The first row, the distance entry, is always reported as selected. The thru
					// device's current setting does not change which row is highlighted.
					selectedIndex = 0;
					this._thruDeviceItemList.ItemDict.Add(i, item);
				}
			}
			return selectedIndex;
		}

		/// <summary>
		/// Keys are dense positions 0.. of the items actually shown, while each item's Key holds
		/// the CalType, which the double-click handler casts back. A type with no case for the
		/// current mode stays null and is not listed. The result stays -1 when the view's current
		/// type is not among the shown items.
		/// </summary>
		private int UpdateAvailableCalType()
		{
			var selectedIndex = -1;
			if (this.RFCalView == null)
			{
				return selectedIndex;
			}

			if (this._calTypeItemList == null)
			{
				this._calTypeItemList = new SelectionInfoListItem
                {
                    ItemDict = new Dictionary<int, SelectableListItem>(),
                    Title = ResourceManager.Instance.GetString("CalType")
                };
			}
			else if(this._calTypeItemList.ItemDict != null)
			{
				this._calTypeItemList.ItemDict.Clear();
			}
			else
			{
				this._calTypeItemList.ItemDict = new Dictionary<int, SelectableListItem>();
			}

			// The view decides which cal types exist, and the switch below keeps only those meant
			// for the current application menu. For example, FullTwoPort is listed only in
			// MenuVna, FullReflPort1 in all four modes, ResponsePort1 in every mode but
			// MenuCAClassic, and TFRForwardSensor only in MenuCAAdvance and MenuCAClassic.
			var availableCalTypes = this.RFCalView.AvailableCalTypes;
			var i = 0;
			// The view's current type is compared with each listed type to find the row to select.
			var currentCalType = this.RFCalView.CalType;
			foreach (var calTypeEnum in availableCalTypes)
			{
				// Stays null when no case below matches the current mode, and the type is then
				// left out.
				SelectableListItem item = null;
				// The short-form table and the table for the current mode must hold every
				// available type, or this lookup throws KeyNotFoundException.
				var calTypeStr = GuiEnum.CalTypeNamesShortForm[calTypeEnum] + ": ";

				if(Main_Gui.AppMode == ApplicationMenus.MenuVna)
				{
					calTypeStr += GuiEnum.CalTypeNamesVna[calTypeEnum];
				}
				else
				{
					calTypeStr += GuiEnum.CalTypeNames[calTypeEnum];
				}

				// Each case adds the type with a description text. Several types have one text for
				// MenuVna, worded in S-parameters, and another for the other modes.
				switch (calTypeEnum)
				{
					case CalType.FullTwoPort:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Full 2 Port - S11, S21, S12, S22 calibration is used to correct for" +
                                            " all errors when making reflection measurements at port 1 and port 2 and transmission " +
                                            "measurements between ports 1 and 2 (forward path) and ports 2 and 1 (reverse path).")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;

					// Listed in every mode, and MenuVna gets the S11 wording.
					case CalType.FullReflPort1:
						{
							switch (Main_Gui.AppMode)
							{
								case ApplicationMenus.MenuCAClassic:
                                case ApplicationMenus.MenuCAAdvance:
								case ApplicationMenus.MenuVVM:
								{
                                    item = new SelectableListItem
                                    {
                                        IsImage = false,
                                        ItemName = calTypeStr,
                                        Key = (int) calTypeEnum,
                                        TextViewerItemList = new List<TouchTextViewerItem>
                                        {
                                            new TouchTextViewerItem("Full Reflection - Port 1 calibration is used to correct for all errors when making reflection measurements at port 1.")
                                            {
                                                IsSelectable = false,
                                                RowType = TouchTextViewerRowTypes.ParagraphMedium
                                            }
                                        }
                                    };
								}
								break;

								case ApplicationMenus.MenuVna:
								{
										item = new SelectableListItem
										{
											IsImage = false,
											ItemName = calTypeStr,
											Key = (int)calTypeEnum,
											TextViewerItemList = new List<TouchTextViewerItem>
                                                {
                                                    new TouchTextViewerItem("Full Reflection - S11 calibration is used to correct for all errors when making reflection measurements at port 1.")
                                                    {
                                                        IsSelectable = false,
                                                        RowType = TouchTextViewerRowTypes.ParagraphMedium
                                                    }
                                                }
										};
								}
								break;
							}
						}
						break;
                
					case CalType.FullReflPort2:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Full Reflection – S22 calibration is used to correct for all errors " +
                                        "when making reflection measurements at port 2.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;

					case CalType.FullReflBothPorts:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Full Reflection Both – S11 & S22 calibration is used to correct for all errors " +
                                        "when making reflection measurements at Port 1 and Port 2.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;
                
					// Listed in MenuCAAdvance, MenuVVM and MenuVna, but not in MenuCAClassic.
					case CalType.ResponsePort1:
						{
							switch (Main_Gui.AppMode)
							{
								case ApplicationMenus.MenuCAAdvance:
								case ApplicationMenus.MenuVVM:
								{
                                    item = new SelectableListItem
                                    {
                                        IsImage = false,
                                        ItemName = calTypeStr,
                                        Key = (int) calTypeEnum,
                                        TextViewerItemList = new List<TouchTextViewerItem>
                                        {
                                            new TouchTextViewerItem(
                                                "Reflection Response - Port 1 calibration is a quick method used to correct for some errors when making reflection measurements at port 1.")
                                            {
                                                IsSelectable = false,
                                                RowType = TouchTextViewerRowTypes.ParagraphMedium
                                            }
                                        }
                                    };
								}
								break;

								case ApplicationMenus.MenuVna:
								{
										item = new SelectableListItem
										{
											IsImage = false,
											ItemName = calTypeStr,
											Key = (int)calTypeEnum,
											TextViewerItemList = new List<TouchTextViewerItem>
                                                {
                                                    new TouchTextViewerItem(
                                                        "Reflection Response – S11 calibration is a quick method used to " +
                                        "correct for some errors when making reflection measurements at port 1.")
                                                    {
                                                        IsSelectable = false,
                                                        RowType = TouchTextViewerRowTypes.ParagraphMedium
                                                    }
                                                }
										};
								}
								break;
							}
						}
						break;
                
					case CalType.ResponsePort2:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem(
                                                        "Reflection Response – S22 calibration is a quick method used to " +
                                        "correct for some errors when making reflection measurements at port 2.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;

					case CalType.ResponseBothPorts:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Reflection Response Both – S11 & S21 calibration is a quick method used " +
                                        "to correct for some errors when making reflection measurements at port 1 and port 2.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;
				
					// Listed in MenuVVM, MenuCAAdvance and MenuVna.
					case CalType.OnePathTwoPortForward:
						{
							switch (Main_Gui.AppMode)
							{
								case ApplicationMenus.MenuVVM:
                                case ApplicationMenus.MenuCAAdvance:
								{
                                    item = new SelectableListItem
                                    {
                                        IsImage = false,
                                        ItemName = calTypeStr,
                                        Key = (int) calTypeEnum,
                                        TextViewerItemList = new List<TouchTextViewerItem>
                                        {
                                            new TouchTextViewerItem("1-Path 2-Port- Fwd Path calibration is used to correct for all " +
                                                "errors when making reflection measurements at port 1 and transmission measurements " +
                                                "between ports 1 and 2.")
                                            {
                                                IsSelectable = false,
                                                RowType = TouchTextViewerRowTypes.ParagraphMedium
                                            }
                                        }
                                    };
								}
								break;

								case ApplicationMenus.MenuVna:
								{
										item = new SelectableListItem
										{
											IsImage = false,
											ItemName = calTypeStr,
											Key = (int)calTypeEnum,
											TextViewerItemList = new List<TouchTextViewerItem>
                                                {
                                                    new TouchTextViewerItem(
                                                        "1-Path 2-Port- S11 & S21 calibration is used to correct for all errors when " +
                                        "making reflection measurements at port 1 and transmission measurements between ports 1 and 2.")
                                                    {
                                                        IsSelectable = false,
                                                        RowType = TouchTextViewerRowTypes.ParagraphMedium
                                                    }
                                                }
										};
								}
								break;
							}
						}
						break;
                
					case CalType.OnePathTwoPortReverse:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("1-Path 2-Port – S22 & S12 calibration is used to correct for all " +
                                                "errors when making reflection measurements at port 2 and transmission measurements " +
                                                "between ports 2 and 1.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;

					case CalType.TFRForwardPath:
						{
							switch (Main_Gui.AppMode)
							{
								case ApplicationMenus.MenuVVM:
                                case ApplicationMenus.MenuCAAdvance:
								{
                                    item = new SelectableListItem
                                    {
                                        IsImage = false,
                                        ItemName = calTypeStr,
                                        Key = (int) calTypeEnum,
                                        TextViewerItemList = new List<TouchTextViewerItem>
                                        {
                                            new TouchTextViewerItem(
                                                "Transmission Response - Fwd Path calibration is a quick method used to correct for some errors when making transmission measurements between ports 1 and 2.")
                                            {
                                                IsSelectable = false,
                                                RowType = TouchTextViewerRowTypes.ParagraphMedium
                                            }
                                        }
                                    };
								}
								break;

								case ApplicationMenus.MenuVna:
								{
										item = new SelectableListItem
										{
											IsImage = false,
											ItemName = calTypeStr,
											Key = (int)calTypeEnum,
											TextViewerItemList = new List<TouchTextViewerItem>
                                            {
                                                new TouchTextViewerItem("Transmission Response – S21 calibration is a " +
                                        "quick method used to correct for some errors when making transmission measurements between ports 1 and 2.")
                                                {
                                                    IsSelectable = false,
                                                    RowType = TouchTextViewerRowTypes.ParagraphMedium
                                                }
                                            }
										};
								}
								break;
							}
						}
						break;
                
					case CalType.TFRReversePath:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Transmission Response – S12 calibration is a " +
                                        "quick method used to correct for some errors when making transmission measurements between ports 2 and 1.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;

					case CalType.TFRBothPaths:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuVna)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("Transmission Both – S21 & S12 calibration is a quick method used to correct for" +
                                        " some errors when making transmission measurements between ports 1 and 2 (forward path) and ports 2 and 1 (reverse path).")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
									}
								};
							}
						}
						break;
                
					// Offered only in MenuCAAdvance.
					case CalType.OnePathTwoPortForwardSensor:
						{
							if (Main_Gui.AppMode == ApplicationMenus.MenuCAAdvance)
							{
								item = new SelectableListItem
								{
									IsImage = false,
									ItemName = calTypeStr,
									Key = (int)calTypeEnum,
									TextViewerItemList = new List<TouchTextViewerItem>
                                    {
                                        new TouchTextViewerItem("1-Path 2-Port - Fwd Path (Ext. Sensor) calibration is used to correct " +
                                                "for errors when making reflection measurements at port 1 and transmission" +
                                                " measurements between port 1 and an external USB sensor.")
                                        {
                                            IsSelectable = false,
                                            RowType = TouchTextViewerRowTypes.ParagraphMedium
                                        }
                                    }
                                };
							}
						}
						break;
                
					// Offered in MenuCAAdvance and MenuCAClassic, with the same description in
					// both.
					case CalType.TFRForwardSensor:
						{
							switch (Main_Gui.AppMode)
							{
								case ApplicationMenus.MenuCAAdvance:
								{
                                    item = new SelectableListItem
                                    {
                                        IsImage = false,
                                        ItemName = calTypeStr,
                                        Key = (int) calTypeEnum,
                                        TextViewerItemList = new List<TouchTextViewerItem>
                                        {
                                            new TouchTextViewerItem("Transmission Response - Fwd Path (Ext. Sensor) calibration is used to " +
                                                "correct for errors when making transmission measurements between port 1 and an external USB sensor.")
                                            {
                                                IsSelectable = false,
                                                RowType = TouchTextViewerRowTypes.ParagraphMedium
                                            }
                                        }
                                    };
								}
								break;

								case ApplicationMenus.MenuCAClassic:
								{
										item = new SelectableListItem
										{
											IsImage = false,
											ItemName = calTypeStr,
											Key = (int)calTypeEnum,
											TextViewerItemList = new List<TouchTextViewerItem>
                                            {
                                                new TouchTextViewerItem("Transmission Response - Fwd Path (Ext. Sensor) calibration is used to " +
                                                "correct for errors when making transmission measurements between port 1 and an external USB sensor.")
                                                {
                                                    IsSelectable = false,
                                                    RowType = TouchTextViewerRowTypes.ParagraphMedium
                                                }
                                            }
										};
								}
								break;
							}
						}
						break;
				}
				if (item != null)
				{
					// The recorded position counts listed items only, so skipped types do not
					// shift it. For example, if the first available type is left out, the second
					// becomes position 0.
					if (currentCalType == calTypeEnum)
					{
						selectedIndex = i;
					}

					this._calTypeItemList.ItemDict.Add(i, item);
					++i;
				}
			}
			return selectedIndex;
		}

		private void HandleCalKitSetupSelectionSelected()
		{
			// Returns when no editor row is selected.
			if (this.TouchListCtrl.SelectedIndex > this._calKitSettingDisplay.Count ||
					this.TouchListCtrl.SelectedIndex < 0)
			{
				return;
			}

			// The bindings name properties as text, so they must match the property names on the
			// user cal kit and on ThruOffsetHandler. The selected index must line up with
			// _calKitSettingDisplay, which UpdateAvailableCalKitEditableItems built in row order.
			Binding dataBinding = null;

			var keyStr = " ";
			// The user kit for the connector being edited is the binding target. The property
			// named in each case below is edited through the entry box and written straight to
			// that kit object.
			var parameter = this.RFCalView.GetUserCalKitInfo(this.CalKitConnectIdToEdit);
			var terminator = TerminatorType.None;

			if (this._infoList == null)
			{
				this._infoList = new List<string>();
			}
			else
			{
				this._infoList.Clear();
			}

			if (this._hintList == null)
			{
				this._hintList = new List<string>();
			}
			else
			{
				this._hintList.Clear();
			}

			// The selected touch list row indexes the editor's row list, so the two must be in the
			// same order. GatherCalKitSetupItemListInfo keeps that order by iterating the same
			// list.
			switch (this._calKitSettingDisplay[this.TouchListCtrl.SelectedIndex])
			{
				case CalKitSettingDisplayEnum.CutoffFreq:
					keyStr = "Cutoff Freq";
                    terminator = TerminatorType.FreqUnit;
					// The entry box's DataValue is bound to the named kit property, and the
					// terminator sets the units offered, frequency here.
					dataBinding = new Binding("DataValue", parameter, "CutoffFreq");
					break;

				case CalKitSettingDisplayEnum.Short2:
					keyStr = "Short 2 Offset";
					terminator = TerminatorType.DistanceMeterUnit;
					dataBinding = new Binding("DataValue", parameter, "Short2Length");
					break;

				case CalKitSettingDisplayEnum.Short1:
					keyStr = "Short 1 Offset";
					terminator = TerminatorType.DistanceMeterUnit;
					dataBinding = new Binding("DataValue", parameter, "Short1Length");
					break;

				case CalKitSettingDisplayEnum.Open:
					keyStr = "Open Offset";
					terminator = TerminatorType.DistanceMeterUnit;
					dataBinding = new Binding("DataValue", parameter, "OpenLength");
					break;

				case CalKitSettingDisplayEnum.Short:
					keyStr = "Short Offset";
					terminator = TerminatorType.DistanceMeterUnit;
					dataBinding = new Binding("DataValue", parameter, "ShortLength");
					break;

				case CalKitSettingDisplayEnum.C0:
					// The label shows the power of ten the coefficient is displayed in, matching
					// the scaling in GatherCalKitSetupItemListInfo.
					keyStr = "C0(1E-15)";
					terminator = TerminatorType.Farad;
					dataBinding = new Binding("DataValue", parameter, "C0");
					break;

				case CalKitSettingDisplayEnum.C1:
					keyStr = "C1(1E-27)";
					terminator = TerminatorType.Farad;
					dataBinding = new Binding("DataValue", parameter, "C1");
					break;

				case CalKitSettingDisplayEnum.C2:
					terminator = TerminatorType.Farad;
					keyStr = "C2(1E-36)";
					dataBinding = new Binding("DataValue", parameter, "C2");
					break;

				case CalKitSettingDisplayEnum.C3:
					keyStr = "C3(1E-45)";
					terminator = TerminatorType.Farad;
					dataBinding = new Binding("DataValue", parameter, "C3");
					break;

				case CalKitSettingDisplayEnum.L0:
					keyStr = "LO(1E-12)";
					terminator = TerminatorType.Henry;
					dataBinding = new Binding("DataValue", parameter, "L0");
					break;

				case CalKitSettingDisplayEnum.L1:
					keyStr = "L1(1E-24)";
					terminator = TerminatorType.Henry;
					dataBinding = new Binding("DataValue", parameter, "L1");
					break;

				case CalKitSettingDisplayEnum.L2:
					keyStr = "L2(1E-33)";
					terminator = TerminatorType.Henry;
					dataBinding = new Binding("DataValue", parameter, "L2");
					break;

				case CalKitSettingDisplayEnum.L3:
					keyStr = "L3(1E-42)";
					terminator = TerminatorType.Henry;
					dataBinding = new Binding("DataValue", parameter, "L3");
					break;

				case CalKitSettingDisplayEnum.Thru:
					keyStr = "Thru Offset (dist)";
					terminator = TerminatorType.DistanceMeterUnit;
					dataBinding = new Binding("DataValue", parameter, "ThruLength");
					break;

				case CalKitSettingDisplayEnum.ThruInTime:
					keyStr = "Thru Offset (time)";
					terminator = TerminatorType.HighResolutionTimeUnit;
					// The handler is loaded with the line type, the kit and the current thru
					// distance before binding, so the time it shows and converts is based on these
					// values.
					this._thruOffsetHandler.LineType = this.RFCalView.LineType;
					this._thruOffsetHandler.CalKit = parameter;
					this._thruOffsetHandler.ThruInDistance = parameter.ThruLength;
					dataBinding = new Binding("DataValue", this._thruOffsetHandler, "ThruInTime");
					break;
			}

			if (dataBinding != null)
			{
				// Opens the entry box with the label, binding and unit, then disables the kit
				// editor menu. ParameterEntryBoxDeactivate enables the menu again when the box
				// closes, because the setup row still selected is the cal kit row the editor was
				// opened from.
				this._menuCtrl.ActivateParameterEntryBox(keyStr, dataBinding, terminator);
				this._menuCtrl.DeactivateCalKitSetupMenu(true);
			}
		}

		private void HandleCalSetupSelectionSelected()
		{
			// Returns when no setup row is selected, as right after activation.
			if (this._calSettingDisplayIndex > this._availableSettingItems[Main_Gui.AppMode].Count ||
					this._calSettingDisplayIndex < 0)
			{
				return;
			}

			// Every row handled below opens a submenu or a list, so this ends false for all of
			// them.
			var isKeyPad = true;

			if (this._infoList == null)
			{
				this._infoList = new List<string>();
			}
			else
			{
				this._infoList.Clear();
			}

			if (this._hintList == null)
			{
				this._hintList = new List<string>();
			}
			else
			{
				this._hintList.Clear();
			}

			// The setting of the selected row decides what opens.
			var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];

			switch (settingEnum)
			{
				case CalSettingDisplayEnum.CalLine:
					{
						isKeyPad = false;
						// CalLine and CalMethod open their own submenu while the mode stays
						// CalSetup. Escape or Enter from there returns to the settings menu
						// through UpdateCalSettingsToDefault.
						this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalLine);
						this._calImagePanel.HintMessage = "Hint: Choose Coaxial for Cal Line type when using a coaxial OSL cal kit or Waveguide when using a waveguide SSL cal kit.";
						this.DefaultMessage = "DialogMsgMakeSelection";
						this.ShowDefaultMessage();
					}
					break;

				case CalSettingDisplayEnum.CalMethod:
					{
						isKeyPad = false;
						this._menuCtrl.ActivateMenu(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalMethod);
						this._calImagePanel.HintMessage = "Hint: Choose SOLT for Cal Method type when using a coaxial OSL cal kit or SSLT when using a waveguide SSL cal kit.";
						this.DefaultMessage = "DialogMsgMakeSelection";
						this.ShowDefaultMessage();
					}
					break;

				case CalSettingDisplayEnum.CalType:
					{
						isKeyPad = false;
						// The list rows all switch to CalSelectionList, whose setter builds the
						// list for the row still held in _calSettingDisplayIndex.
						this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
					}
					break;

				case CalSettingDisplayEnum.CalKitPort1:
					{
						isKeyPad = false;
						this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
					}
					break;

				case CalSettingDisplayEnum.DUTConnectorPort1:
					{
						isKeyPad = false;
						this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
					}
					break;

				case CalSettingDisplayEnum.CalKitPort2:
					{
						isKeyPad = false;
						this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
					}
					break;

				case CalSettingDisplayEnum.DUTConnectorPort2:
					{
						isKeyPad = false;
						this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
					}
					break;

				case CalSettingDisplayEnum.ThruDevice:
				{
					isKeyPad = false;
					this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
				}
				break;
			}

			// CalLine and CalMethod only open a submenu and stay in CalSetup. The list settings
			// switch to CalSelectionList, unless their list was empty and the mode fell back to
			// CalSetup. The touch list is disabled only when the mode really changed, so an empty
			// list leaves it usable.
			if (!isKeyPad && this.WindowMode != AdvanceCalibrationWindowMode.CalSetup)
			{
				this.EnabledCalSetupSelection(false);
			}
		}

		/// <summary>
		/// The kit's thru length is divided by 1E-3, so a length of 0.0125 becomes 12.5, which the
		/// callers show and store in mm. A kit without a Thru standard reports 0.
		/// </summary>
		private double GetCalKitThruOffset(ConnectorId connectorId)
		{
			// Stays 0 when the kit has no Thru standard.
			var calKitThruOffset = 0.0;
			// Reads the kit for the given connector id; the callers pass one of the pending port
			// fields.
			var calKit = this.RFCalView.GetCalKitInfo(connectorId);
			if (calKit.Thru != null)
			{
                calKitThruOffset = calKit.Thru.Length / 1E-3;
			}
			return calKitThruOffset;
		}

		private void GatherCalSetupItemListInfo()
		{
			if (this._itemList == null)
			{
				this._itemList = new List<SelectableTouchItem>();
			}
			else
			{
				this._itemList.Clear();
			}
            
			// Without a view the list stays empty.
			if(this.RFCalView != null)
			{
				// One row per setting of the current mode, in list order, so a row's position
				// equals the setting's position that _calSettingDisplayIndex refers to.
				var settineEnumList = this._availableSettingItems[Main_Gui.AppMode];
				// One Graphics is created for measuring all rows and disposed after the loop. Long
				// rows are passed to BestFitText with a width of 230 and "..." as the marker.
				var screen = this.CreateGraphics();
				foreach (var settingEnum in settineEnumList)
				{
					var touchItem = new SelectableTouchItem();

					switch (settingEnum)
					{
						case CalSettingDisplayEnum.CalType:
						{
							// Cal type, line and method come from the view, while the connector
							// and kit rows come from the pending fields.
							touchItem.Text = ResourceManager.Instance.GetString("CalType") + " = "
											 + this.GetCalType();
						}
						break;

						case CalSettingDisplayEnum.CalLine:
						{
							touchItem.Text = ResourceManager.Instance.GetString("CalLine") + " = "
											 + this.GetCalLineType();
						}
						break;

						case CalSettingDisplayEnum.CalMethod:
						{
							touchItem.Text = ResourceManager.Instance.GetString("CalMethod") + " = "
											 + this.GetCalMethod();
						}
						break;

						case CalSettingDisplayEnum.DUTConnectorPort1:
						{
							// Shows the pending port 1 connector, which may not be saved to the
							// view yet.
							var calKitStr = ResourceManager.Instance.GetString("Port1DUT") + " = "
											+  this.GetDUTPort(this._connectorTypeP1);

							touchItem.Text = calKitStr.BestFitText("...",
														   this.TouchListCtrl.Font,
														   screen,
														   230);
						}
						break;

						case CalSettingDisplayEnum.CalKitPort1:
						{
							var calKitStr = ResourceManager.Instance.GetString("Port1CalKit") + " = "
											+ this.GetCalKit(this._connectorIdP1);
							
							touchItem.Text = calKitStr.BestFitText("...",
														   this.TouchListCtrl.Font,
														   screen,
														   230);
						}
						break;

						case CalSettingDisplayEnum.DUTConnectorPort2:
						{
							var calKitStr = ResourceManager.Instance.GetString("Port2DUT") + " = "
											+ this.GetDUTPort(this._connectorTypeP2);
							
							touchItem.Text = calKitStr.BestFitText("...",
														  this.TouchListCtrl.Font,
														  screen,
														  230);
						}
						break;

						case CalSettingDisplayEnum.CalKitPort2:
						{
							var calKitStr = ResourceManager.Instance.GetString("Port2CalKit") + " = "
											+ this.GetCalKit(this._connectorIdP2);
							
							touchItem.Text = calKitStr.BestFitText("...",
														   this.TouchListCtrl.Font,
														   screen,
														   230);
						}
						break;

						case CalSettingDisplayEnum.ThruDevice:
						{
							var thruDeviceStr = ResourceManager.Instance.GetString("ThruDevice") + " = ";
							// HasThru only tells whether the cal type includes a thru measurement.
							// When it does not, the row shows "--".
							if (this.HasThru())
							{
								// Shows the view's thru offset and line delay in presentation
								// format, joined by "/ ".
								thruDeviceStr += this.RFCalView.ThruOffset.ToPresentationFormat() + "/ " +
												 this.RFCalView.LineDelay.ToPresentationFormat();
							}
							else
							{
								thruDeviceStr += "--";
							}

							touchItem.Text = thruDeviceStr.BestFitText("...",
														   this.TouchListCtrl.Font,
														   screen,
														   230);
						}
						break;
					}

					// Every setting adds a row, even one the switch does not fill, so row
					// positions never shift.
					this._itemList.Add(touchItem);
				}
				screen.Dispose();
			}
		}

		/// <summary>
		/// Which rows exist depends on the standards the kit defines, for example Open adds its
		/// offset plus C0 to C3. The row order set here is the index order used by
		/// HandleCalKitSetupSelectionSelected. The selection resets to none.
		/// </summary>
		private void UpdateAvailableCalKitEditableItems()
		{
			this._calKitSettingDisplayIndex = -1;
			if (this._calKitSettingDisplay == null)
			{
				this._calKitSettingDisplay = new List<CalKitSettingDisplayEnum>();
			}
			else
			{
				this._calKitSettingDisplay.Clear();
			}

			// The kit opened in the editor.
			var connectorId = this.CalKitConnectIdToEdit;
			// The kit's standards, read through GetCalKitInfo, decide which rows exist, while the
			// row texts and bindings read the user kit through GetUserCalKitInfo.
			var calKit = this.RFCalView.GetCalKitInfo(connectorId);

			// A waveguide kit lists its cutoff frequency first.
			if (calKit.WaveguideParams != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.CutoffFreq);
			}

			if (calKit.Open != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.Open);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.C0);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.C1);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.C2);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.C3);
			}

			if (calKit.Short != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.Short);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.L0);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.L1);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.L2);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.L3);
			}

			// Thru adds both the distance row and the time row, which the thru offset handler
			// converts from the same distance.
			if (calKit.Thru != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.Thru);
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.ThruInTime);
			}

			if (calKit.Short1 != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.Short1);
			}

			if (calKit.Short2 != null)
			{
				this._calKitSettingDisplay.Add(CalKitSettingDisplayEnum.Short2);
			}
		}

		private void GatherCalKitSetupItemListInfo()
		{
			if (this._itemList == null)
			{
				this._itemList = new List<SelectableTouchItem>();
			}
			else
			{
				this._itemList.Clear();
			}

			if (this.RFCalView != null)
			{
				var connectorId = this.CalKitConnectIdToEdit;
				// Values come from the user kit for the connector being edited, so edits made
				// through the entry box show here once the rows are rebuilt.
				var calKit = this.RFCalView.GetUserCalKitInfo(connectorId);

				// One row per editor entry, in the same order, so the touch list index lines up
				// with _calKitSettingDisplay.
				foreach (var calKitSettingEnum in this._calKitSettingDisplay)
				{
					var touchItem = new SelectableTouchItem();

					switch (calKitSettingEnum)
					{
						case CalKitSettingDisplayEnum.CutoffFreq:
							// Lengths and the frequency are shown in their presentation format.
							touchItem.Text = "Cutoff Frequency = " + calKit.CutoffFreq.ToPresentationFormat();
							break;

						case CalKitSettingDisplayEnum.Short2:
							touchItem.Text = "Short 2 Offset = " + calKit.Short2Length.ToPresentationFormat();
							break;

						case CalKitSettingDisplayEnum.Short1:
							touchItem.Text = "Short 1 Offset = " + calKit.Short1Length.ToPresentationFormat();
							break;

						case CalKitSettingDisplayEnum.Open:
							touchItem.Text = "Open Offset = " + calKit.OpenLength.ToPresentationFormat();
							break;

						case CalKitSettingDisplayEnum.Short:
							touchItem.Text = "Short Offset = " + calKit.ShortLength.ToPresentationFormat();
							break;

						// Each coefficient is shown scaled by the power in its label. A C0 of
						// 3.0E-14 displays as "C0(1E-15) = 30 F".
						case CalKitSettingDisplayEnum.C0:
							touchItem.Text = "C0(1E-15) = " +
											 ((calKit.C0.MSKParse(TerminatorType.Farad)/
											   1e-15)) + " F";
							break;

						case CalKitSettingDisplayEnum.C1:
							touchItem.Text = "C1(1E-27) = " +
											 ((calKit.C1.MSKParse(TerminatorType.Farad)/
											   1e-27)) + " F";
							break;

						case CalKitSettingDisplayEnum.C2:
							touchItem.Text = "C2(1E-36) = " +
											 ((calKit.C2.MSKParse(TerminatorType.Farad)/
											   1e-36)) + " F";
							break;

						case CalKitSettingDisplayEnum.C3:
							touchItem.Text = "C3(1E-45) = " +
											 ((calKit.C3.MSKParse(TerminatorType.Farad)/
											   1e-45)) + " F";
							break;

						// Same scaling for inductance: an L0 of 5E-12 displays as "LO(1E-12) = 5
						// H".
						case CalKitSettingDisplayEnum.L0:
							touchItem.Text = "LO(1E-12) = " +
											 ((calKit.L0.MSKParse(TerminatorType.Henry)/
											   1e-12)) + " H";
							break;

						case CalKitSettingDisplayEnum.L1:
							touchItem.Text = "L1(1E-24) = " +
											 ((calKit.L1.MSKParse(TerminatorType.Henry)/
											   1e-24)) + " H";
							break;

						case CalKitSettingDisplayEnum.L2:
							touchItem.Text = "L2(1E-33) = " +
											 ((calKit.L2.MSKParse(TerminatorType.Henry)/
											   1e-33)) + " H";
							break;

						case CalKitSettingDisplayEnum.L3:
							touchItem.Text = "L3(1E-42) = " +
											 ((calKit.L3.MSKParse(TerminatorType.Henry)/
											   1e-42)) + " H";
							break;

						case CalKitSettingDisplayEnum.Thru:
							touchItem.Text = "Thru Offset (dist) = " + calKit.ThruLength.ToPresentationFormat();
							break;

						// The handler is loaded the same way as in the editor, so this row shows
						// the same time the entry box would start from.
						case CalKitSettingDisplayEnum.ThruInTime:
							this._thruOffsetHandler.LineType = this.RFCalView.LineType;
							this._thruOffsetHandler.CalKit = calKit;
							this._thruOffsetHandler.ThruInDistance = calKit.ThruLength;
							touchItem.Text = "Thru Offset (time) = " + this._thruOffsetHandler.ThruInTime.ToPresentationFormat();
							break;
					}

					this._itemList.Add(touchItem);
				}
			}
		}

		/// <summary>
		/// The order matters. Statuses are refreshed before the text is built so "Done" and "(Opt)"
		/// are current. PopulateOSLCalStepInfo sets _imageTypeEnum and fills _buttonArr before the
		/// image and the buttons read them.
		/// </summary>
		private void UpdateWindowViews()
		{
			// Nothing is drawn without a view.
			if(this.RFCalView != null)
			{
				this.UpdateCalStepStatus();
				this.PopulateOSLCalStepInfo();
				this._calStepPanel.Message = this._stringList;
				this._calStepPanel.UpdateMessage();

				// The enum value is used as an index, so the order of _calImageResx must match
				// CalStepImageEnum.
				this._calImagePanel.ImageResx = this._calImageResx[(int)this._imageTypeEnum];

				int buttonState;
				// The button state tells the menu controller which reflection standard to show,
				// and only for response cal types. The controller receives it together with the
				// cal method.
				switch (this.RFCalView.CalType)
				{
					case CalType.ResponsePort1:
					case CalType.ResponsePort2:
					case CalType.ResponseBothPorts:
						{
							// Only on the first step of a reflection-response type does
							// buttonState pick the reflection standard: 0 for Short1 or Open, 1
							// for the other standard of the method. Everywhere else it is -1.
							if (this._curentCalStepId == 0)
							{
								if (this._rfCalView.CalMethod == CalMethod.SSLT)
								{
									buttonState = this.RFCalView.SSLResponseType == CalMeasurementType.Short1 ? 0 : 1;
								}
								else
								{
									buttonState = this.RFCalView.OSLResponseType == CalMeasurementType.Open ? 0 : 1;
								}
							}
							else
							{
								buttonState = -1;
							}
						}
						break;

					default:
						buttonState = -1;
						break;
				}

				// The three button texts come from _buttonArr as PopulateOSLCalStepInfo left them.
				this._menuCtrl.UpdateCalButtons(this._buttonArr[0], this._buttonArr[1], this._buttonArr[2],
												buttonState, this._rfCalView.CalMethod);
			}
		}

		/// <summary>
		/// The action button leaves through the Escape path but records Action. OnDeactivation then
		/// reports the current step with this type, so listeners can tell it apart from a plain
		/// Escape.
		/// </summary>
		private void OnActionButtonClicked()
		{
			this._calDeactivatedType = CalDeactivatedType.Action;
			this.OnEscapeKeyPressed();
		}

		/// <summary>
		/// Moving back onto step 0, whether from step 1 or while already at step 0, aborts the
		/// calibration in the view. Send runs the abort synchronously on the sync context before
		/// the step changes. The step never drops below 0.
		/// </summary>
		private void OnBackButtonClicked()
		{
			var step = this.CurrentCalibrationStepId;
			if (step > 0)
			{
				--step;
			}

			if(step == 0)
			{
				var syncContext = this.SyncContext;
				syncContext.Send(() => this._rfCalView.AbortCal());
			}
			this.CurrentCalibrationStepId = step;
		}

		/// <summary>
		/// The new step is clamped to the last id, the Apply step. The abort uses the step being
		/// left, not the new one, and only when that step is optional.
		/// </summary>
		private void OnSkipButtonClicked()
		{
			var step = this.CurrentCalibrationStepId;
			if (step >= 0)
			{
				++step;
			}

			// With three measurement steps and Apply at id 3, a skip at id 1 moves to 2, and a
			// skip at id 3 is clamped back to 3.
			if (step >= this._calStepDictionary.Count)
			{
				--step;
			}

			// The step being left is read before the id changes, and its item supplies the port
			// and measurement passed to the abort.
			var calStep = this._calStepDictionary[this.CurrentCalibrationStepId];
			var calStepItem = this._calStepItemDictionary[calStep.Key];

			if (!calStep.IsRequired)
			{
				this.RFCalView.Abort(calStepItem.Port, calStepItem.Measurement);
			}

			this.CurrentCalibrationStepId = step;
		}

		/// <summary>
		/// Reruns the CalSetup mode, which rebuilds the setup rows and activates the settings menu
		/// again. It is used to leave a submenu or a choice list.
		/// </summary>
		internal void UpdateCalSettingsToDefault()
		{
			this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;
		}

		#endregion

		#region IDataView Members

		public void BindView()
		{            
		}

		public void UnBindView()
		{
            // Detaches both view handlers and clears the field, as assigning null to RFCalView
            // would, except that the title is left as it is.
            if (this._rfCalView != null)
			{
                ((INotifyPropertyChanged)this._rfCalView).PropertyChanged -= this.RFCalViewPropertyChanged;
				this._rfCalView.CalKitsUpdatedEvent -= this.RfCalViewCalKitsUpdatedEvent;
				this._rfCalView = null;
			}
		}

		#endregion

		#region APIs

		/// <summary>
		/// This checks only that the table has a Thru entry, not that the thru has been measured.
		/// </summary>
		private bool HasThru()
		{
			var hasThru = false;
			if (this.RFCalView.MeasurementsCompletedTable.ContainsKey(CalMeasurementType.Thru))
			{
				hasThru = true;
			}
			return hasThru;
		}

		private void PopulateCalibrationSteps()
		{
			// The same dictionary object is cleared and refilled.
			if (this._calStepDictionary == null)
			{
				this._calStepDictionary = new Dictionary<int, VnaCalibrationSteps>();
			}
			else
			{
				this._calStepDictionary.Clear();
			}

			// Collects the step keys named by the view's table before they are put in order.
			var keyList = new List<CalStepKey>();
			// Each table entry is keyed by measurement type and holds one record per port.
			foreach (var calMeasurement in this.RFCalView.MeasurementsCompletedTable)
			{
				foreach (var portMeas in calMeasurement.Value.Measurement)
				{
					// Each key is the measurement type name followed by the port name, for example
					// "Open" + "Port1" gives "OpenPort1". For scalar cal types, Thru and
					// ZeroSensor also get "Scalar" appended, so ZeroSensor on Port1 becomes
					// "ZeroSensorPort1Scalar" and maps to the ZeroSensor step. Entries with no match in
					// _calStepKeyMap produce no step.
					var keyStr = calMeasurement.Key + portMeas.Key.ToString();
					// IsScaler is asked of the view's cal type. Only when it holds do Thru and
					// ZeroSensor get the Scalar suffix, so with a vector cal type a Thru on Port1
					// maps to ThruP1 instead of ThruSensor.
					if (this.RFCalView.CalType.IsScaler())
					{
						if (calMeasurement.Key == CalMeasurementType.Thru || 
							calMeasurement.Key == CalMeasurementType.ZeroSensor)
						{
							keyStr += "Scalar";
						}
					}

					if(this._calStepKeyMap.ContainsKey(keyStr))
					{
						keyList.Add(this._calStepKeyMap[keyStr]);
					}
				}
			}

			// Steps are numbered by walking the fixed order list, not the table, so the on-screen
			// order never depends on the table's enumeration order. The dictionary keys are the
			// contiguous ids 0..n-1. StepNum is the 1-based number shown to the user, and KeyName
			// is the 0-based id as text. Removing the key afterwards means a key collected twice
			// still yields one step.
			var step = 0;
			foreach (var key in this._calStepOrderList)
			{
				// A key collected from the table becomes a step here. For example, a table holding
				// Load and Open on Port1 still yields Open as step 0 and Load as step 1, because
				// the order list puts Open first.
				if (keyList.Contains(key))
				{
					var calStpItem = this._calStepItemDictionary[key];
					var calStp = new VnaCalibrationSteps
					{
							StepNum = step + 1,
							Measurement = calStpItem.Measurement,
							StepStatus = CalStepStatusEnum.Incomplete,
							Port = calStpItem.Port,
							IsRequired = true,
							KeyName = step.ToString(CultureInfo.InvariantCulture),
							Key = key
					};

					// In the through-update dialog mode every step is measured as ThruUpdate. Key
					// is left unchanged, so the step's name, picture and description still come
					// from the entry for the original key.
					if(this.DialogMode == CalModeType.ThruUpdate)
					{
						calStp.Measurement = CalMeasurementType.ThruUpdate;
					}

					this._calStepDictionary.Add(step, calStp);
					++step;

					keyList.Remove(key);			
				}
			}

			// The Apply step always takes the last id, one past the final measurement step, and is
			// never marked optional. GetFirstInCompleteCalStep and the "Step x of y" total both
			// rely on this. With no measurement steps at all, Apply becomes step 0.
			var calApplyStp = new VnaCalibrationSteps
			{
					StepNum = step + 1,
					IsRequired = true,
					StepStatus = CalStepStatusEnum.Incomplete,
					StepType = CalStepType.Apply
			};
			this._calStepDictionary.Add(step, calApplyStp);
		}
        
		/// <summary>
		/// Only measurement steps are refreshed; the Apply step keeps the Incomplete status it was
		/// created with. IsRequired is only ever cleared here, never set back to true, so a step
		/// stays optional until PopulateCalibrationSteps rebuilds the list.
		/// </summary>
		private void UpdateCalStepStatus()
		{
			// Only statuses and the optional flag change here; the set of steps stays as
			// PopulateCalibrationSteps built it.
			foreach (var calStp in this._calStepDictionary)
			{
				var calStep = calStp.Value;
				// Apply steps are passed over, so their status stays Incomplete.
				if (calStep.StepType == CalStepType.Measure)
				{
					// A step whose key has no item is left as it is.
					if (this._calStepItemDictionary.ContainsKey(calStep.Key))
					{
						var calStepItem = this._calStepItemDictionary[calStep.Key];

						var measurementType = calStepItem.Measurement;
						var portNumber = calStepItem.Port;

						// The table is read through the step item's Measurement and Port rather
						// than the step's own Measurement. Through-update steps are therefore
						// still checked against the entry their key names. A key whose measurement
						// or port is missing from the table throws KeyNotFoundException.
						calStep.StepStatus = this.RFCalView.MeasurementsCompletedTable[measurementType][portNumber].IsDone ?
							CalStepStatusEnum.Done : CalStepStatusEnum.Incomplete;

						if (this.RFCalView.MeasurementsCompletedTable[measurementType][portNumber].IsOptional)
						{
							calStep.IsRequired = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// An incomplete optional step is passed over when the step after it is no longer
		/// incomplete, so a skipped optional step does not pull the user back behind work already
		/// done. Reading i + 1 cannot run past the end: the last entry is the Apply step, which is
		/// required and never marked done here. For the same reason the result is never -1 once the
		/// steps have been populated.
		/// </summary>
		private int GetFirstInCompleteCalStep()
		{
			// Example: Open done at 0, an optional Short incomplete at 1, Load done at 2 and Apply
			// at 3. Step 1 is passed over because step 2 is done, and the result is 3. If Load
			// were still incomplete, the result would be 1.
			var firstIncomStep = -1;

			for (var i = 0; i < this._calStepDictionary.Count; i++)
			{
				var calStp = this._calStepDictionary[i];
				if (calStp.StepStatus == CalStepStatusEnum.Incomplete)
				{
					if (!calStp.IsRequired)
					{
						var nextStp = i + 1;
						var nextCalStp = this._calStepDictionary[nextStp];
						if (nextCalStp.StepStatus != CalStepStatusEnum.Incomplete)
						{
							continue;
						}
					}

					firstIncomStep = i;
					break;
				}
			}
			return firstIncomStep;
		}

		private void UpdateImageByCalLine()
		{
			// Reads the step at the current id in the rebuilt dictionary, so after a line type
			// change the id must still be valid for the new list.
			var calStep = this._calStepDictionary[this._curentCalStepId];
			var calStepItem = this._calStepItemDictionary[calStep.Key];

			// Any other line type leaves the previous picture key in place.
			switch (this.RFCalView.LineType)
			{
				case LineType.Coaxial:
					this._imageTypeEnum = calStepItem.CoaxImageKey;
					break;

				case LineType.Waveguide:
					this._imageTypeEnum = calStepItem.WGImageKey;
					break;
			}

			this._calImagePanel.ImageResx = this._calImageResx[(int)this._imageTypeEnum];
		}

		private void PopulateOSLCalStepInfo()
		{
			// Builds one text block: a header for the current step, then the list of all
			// measurement steps with their optional and done markers.
			var strb = new StringBuilder();
			this._stringList.Clear();

			// The current step decides the header and the button texts.
			var calStepDim = this._calStepDictionary[this._curentCalStepId];
			if (calStepDim.StepType == CalStepType.Apply)
			{
				strb.Append(ResourceManager.Instance.GetString("CalStepCompleted"));
				strb.AppendLine();
				strb.AppendLine();
				strb.Append(ResourceManager.Instance.GetString("CalApplyEnterPrompt"));
				strb.AppendLine();
				strb.AppendLine();
				// The 0-based current id equals the 1-based StepNum of the step before it, so at
				// id 2 this names step 2 as the previous one.
				strb.Append(ResourceManager.Instance.GetString("CalPreviousStep") + " " + this._curentCalStepId + ".");
				strb.AppendLine();
				strb.AppendLine();
				strb.AppendLine();
				// The Apply step offers only Apply and Previous Step.
				this._buttonArr[0] = "Apply";
				this._buttonArr[1] = "Previous Step";
				this._buttonArr[2] = null;
			}
			else
			{
				// The step item supplies the description and picture keys for the current line
				// type.
				var calStepItem = this._calStepItemDictionary[calStepDim.Key];
				// The Apply step is not counted in the total. With three measurement steps plus
				// Apply, the second step reads "Step 2 of 3".
				var calStepTotal = this._calStepDictionary.Count - 1;
				// The total comes from the dictionary count, so it changes whenever the steps are
				// rebuilt.
				strb.Append("Step " + calStepDim.StepNum + " of " + calStepTotal + ":");
				strb.AppendLine();
				strb.AppendLine();
				
                switch (this.RFCalView.LineType)
				{
					case LineType.Coaxial:
						strb.Append(ResourceManager.Instance.GetString(calStepItem.CoaxKeyDescription));
						break;

					case LineType.Waveguide:
						strb.Append(ResourceManager.Instance.GetString(calStepItem.WGKeyDescription));
						break;
				}
				strb.AppendLine();
				strb.AppendLine();
				strb.Append(ResourceManager.Instance.GetString("CalMeasureEnterPrompt"));
				strb.AppendLine();
				strb.AppendLine();
				strb.AppendLine();
				// The first step has no previous step, so only Measure is set here, before the
				// skip or next choice below.
				if (this._curentCalStepId == 0)
				{
					this._buttonArr[0] = "Measure";
					this._buttonArr[1] = null;
					this._buttonArr[2] = null;
				}
				else
				{
					strb.Append(ResourceManager.Instance.GetString("CalPreviousStep") + " " + this._curentCalStepId + ".");
					strb.AppendLine();
					strb.AppendLine();
					strb.AppendLine();
					this._buttonArr[0] = "Measure";
					this._buttonArr[1] = "Previous Step";
					this._buttonArr[2] = null;
				}

				// The third button becomes "Skip Step" for an optional step even when it is
				// already done. A required step gets "Next Step" only once it is done, and no
				// third button before that.
				if (!calStepDim.IsRequired)
				{
					this._buttonArr[2] = "Skip Step";
				}
				else if (calStepDim.StepStatus == CalStepStatusEnum.Done)
				{
					this._buttonArr[2] = "Next Step";
				}
				// The picture key is set only for measurement steps; the Apply step keeps the
				// picture of the step shown before it.
				switch (this.RFCalView.LineType)
				{
					case LineType.Coaxial:
						this._imageTypeEnum = calStepItem.CoaxImageKey;
						break;

					case LineType.Waveguide:
						this._imageTypeEnum = calStepItem.WGImageKey;
						break;
				}
			}

			strb.Append(ResourceManager.Instance.GetString("CalStep") + ":");
			strb.AppendLine();

			// Walks the ids in order, so the list follows the step numbering.
			for (var i = 0; i < this._calStepDictionary.Count; i++)
			{
				var calStp = this._calStepDictionary[i];
				var calStpItem = this._calStepItemDictionary[calStp.Key];

				if (calStp.StepType != CalStepType.Apply)
				{
					var strStepType = "";
					var strDone = "";

					if (!calStp.IsRequired)
					{
						strStepType = " (" + ResourceManager.Instance.GetString("Opt") + ") ";
					}
					if (calStp.StepStatus == CalStepStatusEnum.Done)
					{
						strDone = "... " + ResourceManager.Instance.GetString("Done");
					}
					
					// Each line reads like " 2. SHORT, Port 1". The localized optional marker in
					// brackets follows when the step is optional, and "... " with the localized
					// done text once the step is measured.
					strb.Append(" " + calStp.StepNum + ". " + calStpItem.StepName + strStepType + strDone);
					strb.AppendLine();
				}
			}

			// The whole text goes into the list as one entry.
			this._stringList.Add(strb.ToString());
		}

		#endregion

		#region Overrides

		internal override void OnActivation()
		{
			// The base activation runs before this dialog sets up its own controls and handlers.
			base.OnActivation();

			// Reset on every activation, so only an action button press during this session
			// reports Action.
			this._calDeactivatedType = CalDeactivatedType.Esc;

			// TouchListCtrl is placed in the left panel for as long as the dialog is active.
			this.TouchListCtrl.Dock = DockStyle.Fill;
			this.TouchListCtrl.Parent = this._leftPanel;
            
			this._leftPanel.Controls.Add(this.TouchListCtrl);
			this.TouchListCtrl.UpdateItemStyleFont(FontFactoryController.Instance.FontFamilyName);

			// The step text uses the regular 12 font from the font factory.
			this._calStepPanel.MessageFont = FontFactoryController.Instance.GetFont(FontCulturedEnum.Regular12);

			this.BindView();

			// The controller needs these services before it creates or binds its menus below.
			this._menuCtrl.SyncContext = this.SyncContext;
			this._menuCtrl.ParameterEntryBox = this.ParameterEntryBox;
			this._menuCtrl.AppManager = this.AppMngr;
			this._menuCtrl.DialogHandler = this.DialogMngr;

			// Shared menus are created on the first activation only. Later activations just update
			// them.
			if (this._requiredSharedMenus)
			{
				this._menuCtrl.CreateSharedMenus();
				this._requiredSharedMenus = false;
			}
			// Runs on every activation, including the first one, right after the menus are
			// created.
			this._menuCtrl.UpdateSharedMenus();

			if (this._sharedMenuList == null)
			{
				this._sharedMenuList = new List<CollapsiblePanel>();
			}

			// The list panel's menu is added on every activation. OnDeactivation removes it and
			// clears the list, so it does not pile up.
			this._sharedMenuList.Add(this._calListPanel.TouchListMenu);
			this._menuCtrl.AddMenus(this._sharedMenuList);
			// The controller is told the list panel menu's key name, and the active menu name is
			// cleared until a mode activates a menu. The Escape and Enter handling compare against
			// that name.
			this._menuCtrl.CalListKeyName = this._calListPanel.TouchListMenu.KeyName;
			this._menuCtrl.ActiveMenuKeyName = String.Empty;
            
			// Buttons are bound before this window subscribes to the menus' button events.
			this._menuCtrl.BindButtons();
			// Each subscription here has a matching removal in OnDeactivation.
			this._menuCtrl.CalStepMenu.ActionButtonClickedEvent += this.ActionMenuActionButtonClickedEvent;
			this._menuCtrl.CalStepMenu.MoveStateButtonClickedEvent += this.CalStepMenuMoveStateButtonClickedEvent;
			this._menuCtrl.CalStepMenu.OptionalButtonClickedEvent += this.ActionMenuOptionalButtonClickedEvent;
			this._menuCtrl.CalSetupMenu.SetupButtonClickedEvent += this.SettingMenuSetupButtonClickedEvent;
			this._menuCtrl.CalSettingMenu.ActionButtonClickedEvent += this.CalSettingMenuActionButtonClickedEvent;
			this._menuCtrl.CalKitEditorMenu.ActionButtonClickedEvent += this.CalSettingMenuActionButtonClickedEvent;

			// These two handlers are removed before they are added, so repeated activations never
			// attach them twice. The other handlers rely on OnDeactivation removing them, so
			// activations and deactivations have to alternate.
			this.ParameterEntryBox.Deactivate -= this.ParameterEntryBoxDeactivate;
			this.ParameterEntryBox.Deactivate += this.ParameterEntryBoxDeactivate;
            this.ParameterEntryBox.Activated -= this.ParameterEntryBoxActivated;
            this.ParameterEntryBox.Activated += this.ParameterEntryBoxActivated;

			this.TouchListCtrl.RowItemDoubleClickedEvent += this.TouchListCtrlRowItemDoubleClickedEvent;
			this.TouchListCtrl.SelectedIndexChangedEvent += this.TouchListCtrlSelectedIndexChangedEvent;

            // The entry box starts closed, so menu actions are not blocked.
            this.ParametryActived = false;

			// The touch list is activated with no row selected.
			this.TouchListCtrl.OnActivation();
			this.TouchListCtrl.SelectedIndex = -1;

			// After activation no setup row is selected, so the index is -1 until the user selects
			// a row.
			this._calSettingDisplayIndex = this.TouchListCtrl.SelectedIndex;

			// Both ports are loaded from the view here, whatever the mode shows.
			// InitializedCalSetup later reloads port 2 only in modes that have port 2 rows.
			this._connectorIdP1 = GetPortId(PortNumberEnum.Port1);
            this._connectorTypeP1 = this._connectorIdP1.ToConnectorType();

			this._connectorIdP2 = GetPortId(PortNumberEnum.Port2);
            this._connectorTypeP2 = this._connectorIdP2.ToConnectorType();

			this._calListPanel.ListDoubleClickedEvent += this.CalListPanelListDoubleClickedEvent;
			this._calListPanel.OnActivation();

		    // The controller is told whether this is a thru update, the same mode test that
		    // PopulateCalibrationSteps uses.
		    this._menuCtrl.IsThruUpdate = this.DialogMode == CalModeType.ThruUpdate;
            
			// The mode is set only after the menus, handlers and connector fields are in place,
			// because the CalStep setter rebuilds the steps and drives the menu controller.
			this.WindowMode = AdvanceCalibrationWindowMode.CalStep;

			// Subscribed only after the mode has been set; OnDeactivation removes it first.
			this._menuCtrl.CalStepMenu.ReflectionDeviceValueChangedEvent += this.CalStepMenuReflectionDeviceValueChangedEvent;

			this._calListPanel.EditClickEvent += CalListPanelEditClickEvent;
		}

	    /// <summary>
	    /// True while the parameter entry box is open. The entry box handlers below set and clear
	    /// it, and each activation resets it.
	    /// </summary>
	    private bool ParametryActived { get; set; }

        private void ParameterEntryBoxActivated(object sender, EventArgs e)
        {
            // While this is set, menu buttons only beep.
            this.ParametryActived = true;
        }

        private void ParameterEntryBoxDeactivate(object sender, EventArgs e)
        {
            // Cleared first, so menu actions work again whatever the row.
            this.ParametryActived = false;

            // The setup row that opened the entry box decides what follows. Cal kit rows refresh
            // the kit editor and re-enable its menu, and the thru device row returns to the setup
            // list.
            var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];
            // Other rows need no follow-up when the box closes.
            switch (settingEnum)
			{
				case CalSettingDisplayEnum.CalKitPort1:
				case CalSettingDisplayEnum.CalKitPort2:
					{
						this.UpdateCalKitSetupDisplay();
						this._menuCtrl.DeactivateCalKitSetupMenu(false);
					}
					break;

				case CalSettingDisplayEnum.ThruDevice:
					{
						this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;
					}
					break;
			}
		}

		internal override void OnDeactivation()
		{
			// The base deactivation runs first, and the handlers attached in OnActivation are then
			// removed.
			base.OnDeactivation();

			this._menuCtrl.CalStepMenu.ReflectionDeviceValueChangedEvent -= this.CalStepMenuReflectionDeviceValueChangedEvent;

			this._menuCtrl.CalStepMenu.OptionalButtonClickedEvent -= this.ActionMenuOptionalButtonClickedEvent;
			this._menuCtrl.CalStepMenu.ActionButtonClickedEvent -= this.ActionMenuActionButtonClickedEvent;
			this._menuCtrl.CalStepMenu.MoveStateButtonClickedEvent -= this.CalStepMenuMoveStateButtonClickedEvent;

			this._menuCtrl.CalSetupMenu.SetupButtonClickedEvent -= this.SettingMenuSetupButtonClickedEvent;
			this._menuCtrl.CalSettingMenu.ActionButtonClickedEvent -= this.CalSettingMenuActionButtonClickedEvent;
			this._menuCtrl.CalKitEditorMenu.ActionButtonClickedEvent -= this.CalSettingMenuActionButtonClickedEvent;
			// Buttons are unbound after this window's handlers are removed.
			this._menuCtrl.UnBindButtons();

            this.ParameterEntryBox.Deactivate -= this.ParameterEntryBoxDeactivate;
            this.ParameterEntryBox.Activated -= this.ParameterEntryBoxActivated;
			// Closes an entry box that is still open when the dialog goes away.
			this._menuCtrl.DeActivateParameterEntryBox();

			this.TouchListCtrl.RowItemDoubleClickedEvent -= this.TouchListCtrlRowItemDoubleClickedEvent;
			this.TouchListCtrl.SelectedIndexChangedEvent -= this.TouchListCtrlSelectedIndexChangedEvent;
			// The touch list is deactivated after its handlers are removed.
			this.TouchListCtrl.OnDeactivation();

			this._calListPanel.ListDoubleClickedEvent -= this.CalListPanelListDoubleClickedEvent;
			this._calListPanel.EditClickEvent -= CalListPanelEditClickEvent;

			// UnBindView clears _rfCalView. RFCalView must be assigned again before the next
			// activation, since GetPortId below reads it without a null check.
			this.UnBindView();

			// The touch list is taken out of the left panel again.
			this._leftPanel.Controls.Remove(this.TouchListCtrl);
			if (this._sharedMenuList != null)
			{
				this._menuCtrl.RemovedMenus(this._sharedMenuList);
				this._sharedMenuList.Clear();
			}

			// The touch list is enabled and made visible again, undoing the step mode's hidden
			// state.
			this.EnabledCalSetupSelection(true);
			this.TouchListCtrl.Visible = true;

			// The dialog reports which step it was on and how it was closed. This needs the step
			// dictionary, which the CalStep mode built during activation.
			var stp = this._calStepDictionary[this._curentCalStepId];
			this.OnCalibrationDialogDeactivateEvent(new TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType>(stp, this._calDeactivatedType));

		}

		protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
		{
			// Set to false only by the default case.
			var isEventHandled = true;

			// Key handling is serialized on _lockObj. Only the keys handled below mark the event
			// as handled, so other keys pass on.
			lock (this._lockObj)
			{
				switch (e.KeyCode)
				{
					// What Escape does depends on the mode and, in setup, on which menu is active.
					case Keys.Escape:
						{
							switch (this.WindowMode)
							{
								case AdvanceCalibrationWindowMode.CalSetup:
									// In CalSetup, Escape saves and starts the steps only from the
									// settings menu itself. From a submenu such as CalLine it
									// returns to the settings menu.
									if (this._menuCtrl.GetMenuName(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalSettings).Equals(this._menuCtrl.ActiveMenuKeyName))
									{
										this.SaveCalibrationSetup();
										this.WindowMode = AdvanceCalibrationWindowMode.CalStep;
									}
									else
									{
										// From a CalLine or CalMethod submenu, Escape returns to
										// the settings menu without saving.
										this.UpdateCalSettingsToDefault();
									}
									break;

								case AdvanceCalibrationWindowMode.CalSelectionList:
									// Leaving a choice list keeps the pending choices already made
									// and returns to setup.
									this.UpdateCalSettingsToDefault();
									break;

								// Switching through CalSetup first rebuilds the setup rows, so
								// they show the kit just edited. The next switch then reopens the
								// choice list of the same setting row, because
								// _calSettingDisplayIndex is unchanged.
								case AdvanceCalibrationWindowMode.CalKitEditor:
									{
										// Closes any open entry box before the user kits are
										// saved.
										this._menuCtrl.DeActivateParameterEntryBox();
				
										// force to save calkit info to calkit file
										RFCalView.SaveUserCalKits();

										this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;

										// Recover to AdvanceCalibrationWindowMode.CalSelectionList window mode
										this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
									}
									break;

								default:
									// In the step walk-through Escape closes the dialog.
									// OnDeactivation then reports Esc unless the action button set
									// Action.
									this.OnEscapeKeyPressed();
									break;
							}
						}
						break;

					case Keys.Enter:
						{
							switch (this.WindowMode)
							{
								// Enter in the step walk-through acts as the action button,
								// Measure or Apply.
								case AdvanceCalibrationWindowMode.CalStep:
									this.OnActionButtonClicked();
									break;

								case AdvanceCalibrationWindowMode.CalSetup:
									// From the settings menu Enter opens the selected row; from a
									// submenu it returns to the settings menu.
									if (this._menuCtrl.ActiveMenuKeyName.Equals(this._menuCtrl.GetMenuName(AdvanceCalibrationMenuController.CalibrationMenuEnum.CalSettings)))
									{
										this.HandleCalSetupSelectionSelected();
									}
									else
									{
										this.UpdateCalSettingsToDefault();
									}
									break;

								case AdvanceCalibrationWindowMode.CalKitEditor:
									// Opens the entry box for the selected kit row.
									this.HandleCalKitSetupSelectionSelected();
									break;

								case AdvanceCalibrationWindowMode.CalSelectionList:
									// In a choice list, Enter is handed to the list panel.
									this._calListPanel.HandleUpdate();
									break;
							}
						}
						break;

					case Keys.Up:
					// F5 and F4 act like Up and Down.
					case Keys.F5:
						{
							switch (this.WindowMode)
							{
								case AdvanceCalibrationWindowMode.CalSelectionList:
									this._calListPanel.HandleKeyTwiddle(false);
									break;

								case AdvanceCalibrationWindowMode.CalSetup:
								case AdvanceCalibrationWindowMode.CalKitEditor:
									this.TouchListCtrl.HandleKeyTwiddle(false);
									break;
							}
						}
						break;

					// Down and F4 move forward in whichever list the mode shows.
					case Keys.Down:
					case Keys.F4:
						{
							switch (this.WindowMode)
							{
								case AdvanceCalibrationWindowMode.CalSelectionList:
									this._calListPanel.HandleKeyTwiddle(true);
									break;

								case AdvanceCalibrationWindowMode.CalSetup:
								case AdvanceCalibrationWindowMode.CalKitEditor:
									this.TouchListCtrl.HandleKeyTwiddle(true);
									break;
							}
						}
						break;

					default:
						isEventHandled = false;
						break;
				}

				// When event has been handled, do not pass event to other keyboard or key pad event again
				if (isEventHandled)
				{
					e.Handled = true;
				}
			}
		}

		#endregion

		#region Window Events

		/// <summary>
		/// Property names are compared as text, so they must match the names the view raises. A
		/// line type change rebuilds the steps but only swaps the picture. Cal type and cal method
		/// changes redraw the whole step view.
		/// </summary>
		[CrossThreadMethod]
		private void RFCalViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A CalMode change redraws the title and the step view.
			if (e.PropertyName.Equals("CalMode"))
			{
				this.UpdateTitle();
				this.UpdateWindowViews();
			}
			else if (e.PropertyName.Equals("FlexCal"))
			{
				this.UpdateTitle();
			}
			else if (e.PropertyName.Equals("LineType"))
			{
				this.UpdateTitle();
				this.PopulateCalibrationSteps();
				this.UpdateImageByCalLine();
			}
			else if (e.PropertyName.Equals("CalType"))
			{
				this.PopulateCalibrationSteps();
				// The current id is clamped into the rebuilt list. At id 5 with a new list of
				// three measurement steps and Apply, the id becomes 3, the Apply step. Setting it
				// redraws the step view.
				this.CurrentCalibrationStepId = Math.Min(this._curentCalStepId, this._calStepDictionary.Count - 1);
			}
			else if (e.PropertyName.Equals("ThruOffset"))
			{
				// The setup rows are rebuilt so the thru device row shows the new offset.
				this.UpdateCalSetupDisplay();
			}
			else if( e.PropertyName.Equals("CalMethod"))
			{
				// Handled the same way as a cal type change.
				this.PopulateCalibrationSteps();
				this.CurrentCalibrationStepId = Math.Min(this._curentCalStepId, this._calStepDictionary.Count - 1);
			}
		}
        
		private void CalListPanelEditClickEvent(object sender, TwoParamEventArgs<int, SelectableListItem> e)
		{
			// The edit belongs to the setting of the setup row from which the choice list was
			// opened.
			var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];

			ConnectorId connectorId;

			switch (settingEnum)
			{
				case CalSettingDisplayEnum.DUTConnectorPort1:
				case CalSettingDisplayEnum.DUTConnectorPort2:
					{
						// Only user-defined connector types can be renamed. The editor is keyed by
						// the matching ConnectorId, which DialogMngrEditorTextChangedEvent casts
						// back.
						if (((ConnectorType) e.Arg2.Key).IsUserDefined())
						{
							// Arg2 is the list item being edited; for connector rows its Key is a
							// ConnectorType.
							connectorId = ((ConnectorType) e.Arg2.Key).ToUserDefineConnectorId();

							var title = GuiEnum.ConnectorTypeNames[(ConnectorType)e.Arg2.Key];
							// The user kit's current label is offered as the starting text.
							var name = this.RFCalView.GetCalKitInfo(connectorId).Label;
							var editItem = new EditorItem
							{
								Title = title,
								Label = "New Name:",
								Text = name,
								Key = (int) connectorId,
								Description = "Edit name and press Enter to Save changes or ESC to cancel."
							};
							this.DialogMngr.ActivateEditorBox(editItem);
							// The handlers are attached for each edit and removed when the editor
							// closes, so they never stack across edits.
							this.DialogMngr.EditorTextChangedEvent += this.DialogMngrEditorTextChangedEvent;
							this.DialogMngr.EditorDeactivateEvent += this.DialogMngrEditorDeactivateEvent;
						}
					}
					break;

				case CalSettingDisplayEnum.CalKitPort1:
				case CalSettingDisplayEnum.CalKitPort2:
					{
						// Cal kit items are keyed by ConnectorId, while DUT connector items are
						// keyed by ConnectorType. Only user-defined kits open the editor.
						connectorId = (ConnectorId) e.Arg2.Key;
						if (connectorId.ToConnectorType().IsUserDefined())
						{
							// The kit is recorded before the mode switch, since the editor setter
							// reads it.
							this.CalKitConnectIdToEdit = connectorId;
							this.WindowMode = AdvanceCalibrationWindowMode.CalKitEditor;
						}
					}
					break;
			}
		}

		private void DialogMngrEditorTextChangedEvent(object sender, TwoParamEventArgs<int, string> e)
		{
			// Text changes are acted on only for connector rows, the only rows that open this
			// editor.
			var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];
			if (settingEnum == CalSettingDisplayEnum.DUTConnectorPort1 ||
				settingEnum == CalSettingDisplayEnum.DUTConnectorPort2)
			{
				// Arg1 is the ConnectorId placed in EditorItem.Key. Every text change renames the
				// kit, updates the visible row and saves the user kits at once.
				var com = (ConnectorId) e.Arg1;
				var calKit = this.RFCalView.GetCalKitInfo(com);
				// The label is changed on the kit object the view returns and saved below.
				calKit.Label = e.Arg2;

				var connectorType = com.ToConnectorType();
				var dutPortStr = this.GetDUTPort(connectorType);

				// The edited row of the open list is renamed in place, at the list panel's
				// selected position.
				this._calListPanel.UpdateItemText(dutPortStr, this._calListPanel.SelectedIndex);

				// The setup rows are rebuilt so the connector row shows the new name too.
				this.UpdateCalSetupDisplay();
				this.RFCalView.SaveUserCalKits();
			}
		}
        
		void DialogMngrEditorDeactivateEvent(object sender, EventArgs e)
		{
			// Both editor handlers are detached when the editor closes.
			this.DialogMngr.EditorTextChangedEvent -= this.DialogMngrEditorTextChangedEvent;
			this.DialogMngr.EditorDeactivateEvent -= this.DialogMngrEditorDeactivateEvent;
		}

		private void CalStepMenuReflectionDeviceValueChangedEvent(object sender, OneParamEventArg<int> e)
		{
			// Open is the SOLT default, and SSLT starts from Short1 below.
			var measurementType = CalMeasurementType.Open;
			// Value 1 selects the second standard of the method, and any other value the first:
			// Open or Short for SOLT, Short1 or Short2 for SSLT. Other methods store nothing.
			// Re-entering CalStep rebuilds the steps and moves to the first incomplete one.
			if (this.RFCalView.CalMethod == CalMethod.SOLT)
			{
				if (e.Arg1 == 1)
				{
					measurementType = CalMeasurementType.Short;
				}
				this.RFCalView.OSLResponseType = measurementType;
			}
			else if (this.RFCalView.CalMethod == CalMethod.SSLT)
			{
				measurementType = CalMeasurementType.Short1;
				if (e.Arg1 == 1)
				{
					measurementType = CalMeasurementType.Short2;
				}
				this.RFCalView.SSLResponseType = measurementType;
				
			}
			// Re-entering CalStep rebuilds the steps for the chosen standard.
			this.WindowMode = AdvanceCalibrationWindowMode.CalStep;
		}

		private void TouchListCtrlSelectedIndexChangedEvent(object sender, EventArgs e)
		{
			// Only the setup screen and the kit editor follow the touch list; other modes ignore
			// its selection.
			switch (this.WindowMode)
			{
				case AdvanceCalibrationWindowMode.CalSetup:
				{
                    this._calSettingDisplayIndex = this.TouchListCtrl.SelectedIndex;
					this.UpdateCalSetupHintMessage();
				}
				break;

				case AdvanceCalibrationWindowMode.CalKitEditor:
				{
					this._calKitSettingDisplayIndex = this.TouchListCtrl.SelectedIndex;
				}
				break;
			}
		}

		private void CalListPanelListDoubleClickedEvent(object sender, OneParamEventArg<int> e)
		{
			// An index of -1 means nothing was picked. The dialog still returns to the setup list.
			if (e.Arg1 != -1)
			{
				// The picked position is looked up in the list that UpdateCalList built for this
				// row.
				var settingEnum = this._availableSettingItems[Main_Gui.AppMode][this._calSettingDisplayIndex];

				switch (settingEnum)
				{
					case CalSettingDisplayEnum.CalType:
						{
							var item = this._calTypeItemList.ItemDict[e.Arg1];

							// The cal type is written to the view at once. A CalType change that
							// the view then reports rebuilds the steps through
							// RFCalViewPropertyChanged.
							this.RFCalView.CalType = (CalType) item.Key;
						}
						break;

					case CalSettingDisplayEnum.CalKitPort1:
						{
							var item = this._calKitItemList.ItemDict[e.Arg1];
							// Kit choices stay in these fields until SaveCalibrationSetup writes
							// them to the view. A cal type choice, by contrast, is written to the
							// view at once.
							this._connectorIdP1 = (ConnectorId) item.Key;
						}
						break;

					case CalSettingDisplayEnum.DUTConnectorPort1:
						{
							var item = this._dutConnectorItemList.ItemDict[e.Arg1];
							var connectorType = (ConnectorType) item.Key;

							// Choosing a different connector type resets the port's kit to the
							// default kit for that type. Choosing the same type keeps the kit
							// already picked.
							if (this._connectorTypeP1 != connectorType)
							{
								this._connectorTypeP1 = connectorType;
								// DefaultCalKits must hold every connector type offered, or the
								// lookup throws.
								this._connectorIdP1 = GuiEnum.DefaultCalKits[this._connectorTypeP1];

								// The setup rows are rebuilt so the kit row shows the new default;
								// the mode switch at the end rebuilds them again.
								this.UpdateCalSetupDisplay();
							}
						}
						break;

					case CalSettingDisplayEnum.CalKitPort2:
						{
							var item = this._calKitItemList.ItemDict[e.Arg1];
							this._connectorIdP2 = (ConnectorId) item.Key;
						}
						break;

					case CalSettingDisplayEnum.DUTConnectorPort2:
						{
							var item = this._dutConnectorItemList.ItemDict[e.Arg1];
							var connectorType = (ConnectorType) item.Key;

							if (this._connectorTypeP2 != connectorType)
							{
								this._connectorTypeP2 = connectorType;
								this._connectorIdP2 = GuiEnum.DefaultCalKits[this._connectorTypeP2];

								this.UpdateCalSetupDisplay();
							}
						}
						break;

					case CalSettingDisplayEnum.ThruDevice:
					{
						var item = this._thruDeviceItemList.ItemDict[e.Arg1];
						// Keys 0 to 3 match the rows built in UpdateThruDevice.
						var thruType = (CalThruDeviceEnum) item.Key;
						switch (thruType)
						{
							case CalThruDeviceEnum.LineDelay:
							{
								// Distance and time both open an entry box bound to the view.
								// Closing the box returns to the setup list in
								// ParameterEntryBoxDeactivate.
								var bindingData = new Binding("DataValue", this.RFCalView, "LineDelay");

								// The time entry writes the view's LineDelay through the binding.
								this._menuCtrl.ActivateParameterEntryBox("Thru Offset", bindingData,
								                                         TerminatorType.HighResolutionTimeUnit);
							}
							break;

							case CalThruDeviceEnum.LineLength:
							{
								var bindingData = new Binding("DataValue", this.RFCalView, "ThruOffset");

								this._menuCtrl.ActivateParameterEntryBox("Thru Offset", bindingData,
								                                         TerminatorType.DistanceMeterUnit);
							}
							break;

							case CalThruDeviceEnum.Port1Thru:
							{
								// ThruOffset takes text as value and unit, so an offset of 12.5 is
								// written as "12.5,mm".
								this.RFCalView.ThruOffset = this.GetCalKitThruOffset(this._connectorIdP1) + ",mm";
							}
							break;

							case CalThruDeviceEnum.Port2Thru:
							{
								// The port 2 offset comes from the pending port 2 kit and is
								// written the same way.
								this.RFCalView.ThruOffset = GetCalKitThruOffset(this._connectorIdP2) + ",mm";
							}
							break;
						}
					}
					break;
				}
			}

			// Every pick, and a list closed without a pick, ends back on the setup screen.
			this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;
		}

		private void TouchListCtrlRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
		{
            // A double tap on a row behaves exactly like Enter.
            this.DialogBaseControlKeyDown(sender, new KeyEventArgs(Keys.Enter));
		}

		private void CalSettingMenuActionButtonClickedEvent(object sender, TwoParamEventArgs<string, ButtonState> e)
		{
			// Only touches act; other button states are ignored.
			if (e.Arg2 == ButtonState.Touched)
			{
				switch (e.Arg1)
				{
					case "ExitSetup":
						{
                            // While the entry box is open, every menu action only beeps, so a
                            // half-typed value cannot be left behind by a mode change.
                            if (this.ParametryActived)
                            {
                                DialogMngr.Beep();
                                return;
                            }

							// ExitSetup saves and starts the steps only from the setup screen; in
							// other modes it does nothing.
							if(this.WindowMode == AdvanceCalibrationWindowMode.CalSetup)
							{
                                if (this.ParametryActived)
                                {
                                    this._menuCtrl.DeActivateParameterEntryBox();
                                }

                                this.SaveCalibrationSetup();
								this.WindowMode = AdvanceCalibrationWindowMode.CalStep;
							}
						}
						break;
					
                    case "ExitToCalSetup":
                        {
                            if (this.ParametryActived)
                            {
                                DialogMngr.Beep();
                                return;
                            }

                            // Same sequence as the Escape key in the kit editor: save the user
                            // kits, rebuild the setup rows through CalSetup, then reopen the list
                            // the kit was chosen from.
                            if (this.WindowMode == AdvanceCalibrationWindowMode.CalKitEditor)
                            {
                                this._menuCtrl.DeActivateParameterEntryBox();

                                // force to save calkit info to calkit file
                                this.RFCalView.SaveUserCalKits();
                                this.WindowMode = AdvanceCalibrationWindowMode.CalSetup;

                                // Recover to AdvanceCalibrationWindowMode.CalSelectionList window mode
                                this.WindowMode = AdvanceCalibrationWindowMode.CalSelectionList;
                            }
                        }
                        break;

                	case "EditSelection":
                        {
                            if (this.ParametryActived)
                            {
                                DialogMngr.Beep();
                                return;
                            }

                            // Runs the same path as the Enter key, including its lock.
                            this.DialogBaseControlKeyDown(sender, new KeyEventArgs(Keys.Enter));
                        }
                        break;

				}
			}
		}

		private void SettingMenuSetupButtonClickedEvent(object sender, OneParamEventArg<ButtonState> e)
		{
			if (e.Arg1 == ButtonState.Touched)
			{
				// Reloads the pending choices from the view and opens the setup screen.
				this.InitializedCalSetup();
			}
		}

		private void CalStepMenuMoveStateButtonClickedEvent(object sender, TwoParamEventArgs<ButtonState, string> e)
		{
			if (e.Arg1 == ButtonState.Touched)
			{
				// The move-state button goes back one step.
				this.OnBackButtonClicked();
			}
		}

		private void ActionMenuOptionalButtonClickedEvent(object sender, OneParamEventArg<ButtonState> e)
		{
			if (e.Arg1 == ButtonState.Touched)
			{
				// The optional button skips the step or moves to the next one.
				this.OnSkipButtonClicked();
			}
		}

		private void ActionMenuActionButtonClickedEvent(object sender, OneParamEventArg<ButtonState> e)
		{
			if (e.Arg1 == ButtonState.Touched)
			{
				// The action button measures or applies, and it leaves through the Escape path.
				this.OnActionButtonClicked();
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Raised once per deactivation, with the step shown and how the dialog was left.
		/// </summary>
		public event EventHandler<TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType>> CalibrationDialogDeactivateEvent;
        
		/// <summary>
		/// This methods trigger CalibrationDialogDeactivateEvent.
		/// </summary>
		/// <param name="e">The event's original arguments.</param>
		public void OnCalibrationDialogDeactivateEvent(TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType> e)
		{
			// Copied to a local so the null check and the call use the same delegate, even if a
			// handler is removed in between.
			var handler = this.CalibrationDialogDeactivateEvent;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

        #region Public Methods

        /// <summary>
        /// Gets or sets the RF calibration view.
        /// </summary>
        /// 
        /// <value>The RF Calibration view.</value>
        public IRFCal RFCalView
        {
            get { return this._rfCalView; }
            // The handlers on the old view are removed before the swap, so a replaced view can no
            // longer update this dialog.
            set
            {
                if (this._rfCalView != null)
                 {
                    ((INotifyPropertyChanged)this._rfCalView).PropertyChanged -= this.RFCalViewPropertyChanged;
					this._rfCalView.CalKitsUpdatedEvent -= this.RfCalViewCalKitsUpdatedEvent;
				}

                this._rfCalView = value;

                if (this._rfCalView != null)
                {
                    ((INotifyPropertyChanged)this._rfCalView).PropertyChanged += this.RFCalViewPropertyChanged;
					this._rfCalView.CalKitsUpdatedEvent += this.RfCalViewCalKitsUpdatedEvent;
                    // The title is rebuilt from the new view at once.
                    this.UpdateTitle();
                }
             }
        }

        [CrossThreadMethod]
        private void RfCalViewCalKitsUpdatedEvent(object sender, EventArgs e)
        {
			// A change to the kits reloads the pending choices and returns to the setup screen,
			// even from the step walk-through.
			this.InitializedCalSetup();
        }

		/// <summary>
		/// Gets or sets the calibration mode of the dialog.
		/// </summary>
		/// 
		/// <value>The dialog mode.</value>
		public CalModeType DialogMode { get; set; }

        /// <summary>
        /// Gets or sets the current calibration step identifier.
        /// </summary>
        /// 
        /// <value>The current calibration step id.</value>
        public int CurrentCalibrationStepId
        {
            get { return this._curentCalStepId; }
            set
            {
                // The view is redrawn first, and the menu controller gets the new id afterwards.
                this._curentCalStepId = value;
                // The new id must be a key of _calStepDictionary, since the redraw indexes that
                // dictionary with it.
                this.UpdateWindowViews();
                this._menuCtrl.CurrentCalStep = this._curentCalStepId;
            }
        }
        #endregion
	}
}
