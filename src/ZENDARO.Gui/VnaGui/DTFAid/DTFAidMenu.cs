/*
 * Builds the DTFAid collapsible menu and keeps its toggle buttons in step with DistView and
 * TimeDomainView. The menu holds an Edit button and a Meter/Feet units toggle, plus line-type and
 * processing toggles for one instrument type, and ViewType decides which of them are shown.
 * ValueChanged handlers carry button changes into the views. PropertyChanged handlers on the views
 * carry changes back by setting each toggle's IValue. HandleMenuActivation syncs the toggles and
 * then subscribes, and HandleMenuDeActivation unsubscribes. Both pick the view handler from the
 * current ViewType, so the same ViewType must be in force at both calls for the handler to be
 * removed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.SysServices;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using LineType = ZENDARO.VnaApp.VnaEnum.LineType;
using DistanceUnit = ZENDARO.SysServices.SSEnum.DistanceUnit;

namespace ZENDARO.Gui.VnaGui.DTFAid
{
	/// <summary>
	/// MenuCtrl must be a DTFAidMenuController, because an Edit click casts it to reach AppCtrl.
	/// </summary>
	internal class DTFAidMenu : CollapsibleMenu
	{
		#region Fields

		/// <summary>
		/// Starts at None, so the first assignment of any other value triggers the button layout.
		/// </summary>
		private DTFAidViewType _viewType = DTFAidViewType.None;
		private MenuButton _menuEdit;
		private ToggleButton _menuUnit;
		/// <summary>
		/// Scratch list used only inside UpdateMenuBaseOnViewType; it is cleared before and after
		/// each layout.
		/// </summary>
		private List<MenuButtonItem> _menuButtonItemList;

		#endregion

		#region Accessors

		/// <summary>
		/// Null unless the instrument check in InitializeMenus created it, which is why every use
		/// here is null-guarded.
		/// </summary>
		public ToggleButton DutLineTypeButton { get; private set; }
		public ToggleButton TDProcessingButton { get; private set; }
		public IDistance DistView { get; set; }
		public ITimeDomain TimeDomainView { get; set; } 

		public DTFAidViewType ViewType
		{
			get { return _viewType; }
			set
			{
				// Equal values skip the rebuild, so assigning the same view type twice lays out
				// the buttons once.
				if (_viewType != value)
				{
					_viewType = value;
					UpdateMenuBaseOnViewType(value);
				}
			}
		}
		#endregion

		#region Public
		/// <summary>
		/// Needs InitializeMenus to have run, since the units and Edit buttons are used without a
		/// null check; the two optional toggles change only when they exist.
		/// </summary>
		internal void DisableButton(bool disable)
		{
			_menuUnit.IsInactive = disable;
			_menuEdit.IsInactive = disable;
			if (DutLineTypeButton != null)
				DutLineTypeButton.IsInactive = disable;
			if (TDProcessingButton != null)
				TDProcessingButton.IsInactive = disable;
		}

		#endregion

		#region Private
		protected override void InitializeMenus()
		{
			// The controller's panel and its LoadPrevActiveMenu check, and the MenuCtrl lookup
			// after layout, all use this same key.
			KeyName = "DTFAidMenu";

			_menuEdit = new MenuButton(ButtonType.Action)
			{
				ImageResx = ActionButtonImageResx,
				MenuKeyName = "Edit",
				ShortcutAllowed = false
			};
			AddControl(_menuEdit);

			_menuUnit = new ToggleButton
			{
				ImageResx = ToggleButtonImageResx,
				MenuKeyName = "Units",
				ShortcutAllowed = false
			};
			// The units handler stays attached for the menu's whole life, while the line-type and
			// processing handlers are attached only between activation and deactivation.
			_menuUnit.ValueChangedEvent += MenuUnitValueChangedEvent;
			AddControl(_menuUnit);

			if (SystemConfigurable.InstrumentName == InstrumentEnum.IPN400A)
			{
				DutLineTypeButton = new ToggleButton
				{
					ImageResx = ToggleButtonImageResx,
					MenuKeyName = "DutLineType",
					ShortcutAllowed = false
				};
				AddControl(DutLineTypeButton);

				TDProcessingButton = new ToggleButton
				{
					ImageResx = ToggleButtonImageResx,
					MenuKeyName = "TDProcessing",
					ShortcutAllowed = false
				};
				AddControl(TDProcessingButton);
			}

			_menuButtonItemList = new List<MenuButtonItem>();
		}

		/// <summary>
		/// Index 0 turns AutoOn on and index 1 turns it off. The view is written only when its
		/// state differs, so echoing the view's own value back does nothing.
		/// </summary>
		private void TDProcessingButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
		{
			if (TimeDomainView == null)
				return;

			if (e.Arg1 == 0 && TimeDomainView.AutoOn == false)
				TimeDomainView.AutoOn = true;
			else if (e.Arg1 == 1 && TimeDomainView.AutoOn)
				TimeDomainView.AutoOn = false;
		}

		private void DutLineTypeButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
		{
			// Without a view there is nothing to update, so the toggle's new index is dropped.
			if (DistView == null)
				return;

			// Index 0 is Coaxial and 1 is Waveguide, labelled with the waveguide resource. Any
			// other line type on the view is left unchanged.
			if (e.Arg1 == 0 && DistView.DutLineType == LineType.Waveguide)
				DistView.DutLineType = LineType.Coaxial;
			else if (e.Arg1 == 1 && DistView.DutLineType == LineType.Coaxial)
				DistView.DutLineType = LineType.Waveguide;
		}

		/// <summary>
		/// Index 1 (the Feet label) moves Meter to Ft, and index 0 moves Ft back to Meter. Any
		/// other unit is left alone.
		/// </summary>
		private void MenuUnitValueChangedEvent(object sender, OneParamEventArg<int> e)
		{
			if(DistView == null)
				return;

			if (e.Arg1 == 1 && DistView.DistanceUnit == DistanceUnit.Meter)
				DistView.DistanceUnit = DistanceUnit.Ft;

			else if (e.Arg1 == 0 && DistView.DistanceUnit == DistanceUnit.Ft)
				DistView.DistanceUnit = DistanceUnit.Meter;

		}

		protected override void UpdateLanguages()
		{
			// Name1 and Name2 label toggle indexes 0 and 1, which the handlers map to Meter/Feet,
			// Coaxial/Waveguide and Auto/off.
			base.UpdateLanguages();

			Header = ResourceManager.Instance.GetString("DTFInfo");
			_menuEdit.Header = ResourceManager.Instance.GetString("Edit");
			_menuUnit.Header = ResourceManager.Instance.GetString("Units");
			_menuUnit.Name1 = ResourceManager.Instance.GetString("DistanceUnitMeter");
			_menuUnit.Name2 = ResourceManager.Instance.GetString("DistanceUnitFeet");

			if (DutLineTypeButton != null)
			{
				DutLineTypeButton.Header = ResourceManager.Instance.GetString(DutLineTypeButton.MenuKeyName);
				DutLineTypeButton.Name1 = ResourceManager.Instance.GetString("DutLineTypeCoax");
				DutLineTypeButton.Name2 = ResourceManager.Instance.GetString("DutLineTypeWaveguide");
			}

			if (TDProcessingButton != null)
			{
				// These captions are fixed strings rather than resource lookups, so they stay the
				// same in every language.
				TDProcessingButton.Header = "Processing";
				TDProcessingButton.Name1 = "Auto";
				TDProcessingButton.Name2 = "BP Only";
			}
		}

		private void UpdateMenuBaseOnViewType(DTFAidViewType viewType)
		{
			// Starts the layout from empty, so buttons left out of the new view type do not carry
			// over from the last one.
			ClearButtons();
			_menuButtonItemList.Clear();

			// None matches no case, so an empty list goes to MenuButtonVisibility after the
			// buttons are cleared.
			switch (viewType)
			{

				// DTFAid shows Edit, units and line type, and lists the processing toggle as
				// hidden.
				case DTFAidViewType.DTFAid:
					// Menu Edit
					_menuButtonItemList.Add(new MenuButtonItem {IsVisible = true, Item = _menuEdit});

					// Menu Unit (Meters/Feet)
					_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuUnit });

					if (DutLineTypeButton != null)
					{
						_menuButtonItemList.Add(new MenuButtonItem {IsVisible = true, Item = DutLineTypeButton});
					}

					if (TDProcessingButton != null)
					{ 
						_menuButtonItemList.Add(new MenuButtonItem {IsVisible = false, Item = TDProcessingButton});
					}
					break;

				// DistanceInfo shows every button that exists.
				case DTFAidViewType.DistanceInfo:
					// Menu Edit
					_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuEdit });

					// Menu Unit (Meters/Feet)
					_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuUnit });

					if (DutLineTypeButton != null)
					{
						_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = DutLineTypeButton });
					}

					if (TDProcessingButton != null)
					{
						_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = TDProcessingButton });
					}
					break;

				// TimeInfo hides units and line type, leaving Edit and processing visible.
				case DTFAidViewType.TimeInfo: 
					// Menu Edit
					_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = _menuEdit });

					// Menu Unit (Meters/Feet)
					_menuButtonItemList.Add(new MenuButtonItem {IsVisible = false, Item = _menuUnit });

					if (DutLineTypeButton != null)
					{
						_menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = DutLineTypeButton });
					}

					if (TDProcessingButton != null)
					{
						_menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = TDProcessingButton });
					}
					break;
			}
			MenuButtonVisibility(_menuButtonItemList);
			// Positions are recomputed through the controller entry registered under this menu's
			// key, after visibility is set.
			MenuCtrl["DTFAidMenu"].UpdateMenusPosition();

			_menuButtonItemList.Clear();
		}

		protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
		{
			base.menuButton_StateChangedEvent(sender, e);
			// Only a click on Edit reaches the setup controller; other states and buttons go only
			// to the base handler.
			if (e.Arg2 == ButtonState.Click && sender == _menuEdit)
			{
				((DTFAidMenuController)MenuCtrl).AppCtrl.HandleUpdates();
			}
		}

		/// <summary>
		/// Copies the view's unit into the toggle: Ft selects index 1 and Meter index 0. IValue is
		/// written only when it differs.
		/// </summary>
		internal void UpdateUnitMenu()
		{
			if (DistView == null)
				return;

			if (DistView.DistanceUnit == DistanceUnit.Ft && _menuUnit.IValue == 0)
				_menuUnit.IValue = 1;
			else if (DistView.DistanceUnit == DistanceUnit.Meter && _menuUnit.IValue == 1)
				_menuUnit.IValue = 0;
		}

		/// <summary>
		/// Waveguide selects index 1 and Coaxial index 0. Other line types leave the toggle
		/// unchanged.
		/// </summary>
		internal void UpdateMenuDUTLineType()
		{
			if (DistView == null || DutLineTypeButton == null)
				return;

			if (DistView.DutLineType == LineType.Waveguide && DutLineTypeButton.IValue == 0)
				DutLineTypeButton.IValue = 1;
			else if (DistView.DutLineType == LineType.Coaxial && DutLineTypeButton.IValue == 1)
				DutLineTypeButton.IValue = 0;
		}

		/// <summary>
		/// AutoOn true selects index 0 and false selects index 1, matching the handler's mapping in
		/// the other direction.
		/// </summary>
		internal void UpdateMenuTDProcessing()
		{
			if (TimeDomainView == null || TDProcessingButton == null)
				return;

			if (TimeDomainView.AutoOn && TDProcessingButton.IValue == 1)
				TDProcessingButton.IValue = 0;
			else if (!TimeDomainView.AutoOn && TDProcessingButton.IValue == 0)
				TDProcessingButton.IValue = 1;
		}

		internal override void HandleMenuActivation()
		{
			base.HandleMenuActivation();

			// Syncs the toggles to the views' current state before any view notifications are
			// subscribed.
			UpdateUnitMenu();
			UpdateMenuDUTLineType();
			UpdateMenuTDProcessing();

			if(DutLineTypeButton != null)
			{
				// Removing before adding keeps repeated activations from stacking the handler; in
				// C#, removing a delegate that is not attached does nothing.
				DutLineTypeButton.ValueChangedEvent -= this.DutLineTypeButtonValueChangedEvent;
				DutLineTypeButton.ValueChangedEvent += this.DutLineTypeButtonValueChangedEvent;
			}

			if (TDProcessingButton != null)
			{
				TDProcessingButton.ValueChangedEvent -= this.TDProcessingButtonValueChangedEvent;
				TDProcessingButton.ValueChangedEvent += this.TDProcessingButtonValueChangedEvent;
			}

			// DTFAid listens to DistView only. The info views listen to TimeDomainView, whose
			// handler also covers DutLineType and DistanceUnit.
			switch (ViewType)
			{
				case DTFAidViewType.None:
					break;
				case DTFAidViewType.DTFAid:
					if (DistView != null)
					{
						((INotifyPropertyChanged)DistView).PropertyChanged -= this.DTFSetupAdvanceMenuPropertyChanged;
						((INotifyPropertyChanged)DistView).PropertyChanged += this.DTFSetupAdvanceMenuPropertyChanged;
					}
					break;
				case DTFAidViewType.DistanceInfo:
				case DTFAidViewType.TimeInfo:
					if (TimeDomainView != null)
					{
						((INotifyPropertyChanged)TimeDomainView).PropertyChanged -= this.TimeDomainViewPropertyChanged;
						((INotifyPropertyChanged)TimeDomainView).PropertyChanged += this.TimeDomainViewPropertyChanged;
					}
					break;
			}
		}

		[CrossThreadMethod]
		private void DTFSetupAdvanceMenuPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only DutLineType and DistanceUnit are handled; any other property name is ignored.
			switch (e.PropertyName)
			{
				case "DutLineType":
					UpdateMenuDUTLineType(); break;
				case "DistanceUnit":
					UpdateUnitMenu(); break;
			}
		}

		[CrossThreadMethod]
		private void TimeDomainViewPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// AutoOn is handled here as well, since the info views show the processing toggle.
			switch (e.PropertyName)
			{
				case "DutLineType":
					UpdateMenuDUTLineType(); break;
				case "DistanceUnit":
					UpdateUnitMenu(); break;
				case "AutoOn":
					UpdateMenuTDProcessing(); break;
			}
		}

		/// <summary>
		/// Mirrors activation but leaves the units handler attached, and uses the current ViewType
		/// to choose which view to detach from.
		/// </summary>
		internal override void HandleMenuDeActivation()
		{
			base.HandleMenuDeActivation();

			if (DutLineTypeButton != null)
			{
				DutLineTypeButton.ValueChangedEvent -= this.DutLineTypeButtonValueChangedEvent;
			}

			if (TDProcessingButton != null)
			{
				TDProcessingButton.ValueChangedEvent -= this.TDProcessingButtonValueChangedEvent;
			}

			switch (ViewType)
			{
				case DTFAidViewType.None:
					break;
				case DTFAidViewType.DTFAid:
					if (DistView != null)
					{
						((INotifyPropertyChanged)DistView).PropertyChanged -= this.DTFSetupAdvanceMenuPropertyChanged;
					}
					break;
				case DTFAidViewType.DistanceInfo:
				case DTFAidViewType.TimeInfo:
					if (TimeDomainView != null)
					{
						((INotifyPropertyChanged)TimeDomainView).PropertyChanged -= this.TimeDomainViewPropertyChanged;
					}
					break;
			}
		}
		#endregion
	}
}
