/*
 * Hosts one CollapsiblePanel holding a DTFAidMenu, passes the view references and ViewType on to
 * that menu, and lets other menus' panels be shared into its collection. CreateMenus must run
 * before the DistView, TimeDomainView and ViewType setters and before the activation methods,
 * because all of them use the fields it sets. Activation and deactivation go straight to the
 * panel's own handlers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.VnaGui.DTFAid
{
	public class DTFAidMenuController : BaseMenuController
	{
		#region Fields
		private CollapsiblePanel _menu;
		private DTFAidMenu _editMenu;
		#endregion

		#region Constructors
		public DTFAidMenuController(DTFAidSetup ctrl)
		{
			this.AppCtrl = ctrl;
		}
		#endregion

		#region Overrides
		public override void LoadPrevActiveMenu()
		{
			base.LoadPrevActiveMenu();

			// After the base restores the previous menu, a restored DTFAid menu also resets the
			// setup to its defaults.
			if (this.ActiveMenuKeyName.Equals("DTFAidMenu"))
			{
				this.AppCtrl.UpdateToDefaultSetup();
			}
		}
		#endregion

		#region Properties
		public DTFAidSetup AppCtrl { get; private set; }

		public IDistance DistView
		{
			set { _editMenu.DistView = value; }
		}

		public ITimeDomain TimeDomainView
		{
			set { _editMenu.TimeDomainView = value; }
		}

		public DTFAidViewType ViewType
		{
			set { _editMenu.ViewType = value; }
		}

		#endregion

		internal void DeactiveDTFAidMenuButton(bool disable)
		{
			_editMenu.DisableButton(disable);
		}

		/// <summary>
		/// Panels whose KeyName is already registered are skipped, so adding the same list twice
		/// changes nothing. Added panels are reparented here, and each of their menus gets this
		/// controller as MenuCtrl.
		/// </summary>
		internal void AddSharedMenus(List<CollapsiblePanel> menuList)
		{
			foreach (CollapsiblePanel panel in menuList)
			{
				if (!this.menuCollection.ContainsKey(panel.KeyName))
				{
					this.menuCollection.Add(panel.KeyName, panel);
					Controls.Add(panel);
					panel.Parent = this;

					for (int i = 0; i < panel.CollapsibleMenuCollection.Count; i++)
					{
						panel.CollapsibleMenuCollection.Item(i).MenuCtrl = this;
					}
				}
			}
		}

		/// <summary>
		/// Removes panels by KeyName only and leaves Parent and each menu's MenuCtrl as they were.
		/// </summary>
		internal void RemovdedSharedMenus(List<CollapsiblePanel> menuList)
		{
			foreach (CollapsiblePanel panel in menuList)
			{
				if (this.menuCollection.ContainsKey(panel.KeyName))
				{
					this.menuCollection.Remove(panel.KeyName);
					Controls.Remove(panel);
				}
			}
		}

		internal void HandleDeactivation()
		{
			_menu.HandleMenuDeActivation();
		}

		internal void HandleActivation()
		{
			_menu.HandleMenuActivation();
		}
		#region Methods
		protected override void CreateMenus()
		{
			// The panel's key is the one LoadPrevActiveMenu compares against and the one
			// DTFAidMenu looks up.
			_menu = new CollapsiblePanel("DTFAidMenu");
			_menu.BeginInit();

			_editMenu = new DTFAidMenu { MenuCtrl = this };
			_menu.AddCollapsibleMenu(_editMenu);

			// The panel starts hidden, fills the controller and is set up between BeginInit and
			// EndInit.
			_menu.Visible = false;
			menuCollection.Add(_menu.KeyName, _menu);
			Controls.Add(_menu);
			_menu.Dock = DockStyle.Fill;

			_menu.EndInit();
		}
		#endregion
	}
}
