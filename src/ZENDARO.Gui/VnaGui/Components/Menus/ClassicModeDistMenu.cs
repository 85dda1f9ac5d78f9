/*
 * Builds the classic-mode distance menu. InitializeMenus creates seven buttons and adds them, and
 * UpdateLanguages looks up each button's header using its MenuKeyName as the resource key. The
 * overridden state-change handler sends presses on Start and Stop to two helpers. Each helper
 * binds the pressed button to the StartDistance or StopDistance property of the view set through
 * DistView, then opens the parameter entry box on that binding. The view is read only when a
 * button is pressed, so DistView must be set before Start or Stop is pressed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using static ZENDARO.Common.Terminator;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;

using Binding=System.Windows.Forms.Binding;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    public class ClassicModeDistMenu : CollapsibleMenu
    {
        /// <summary>
        /// Start and Stop are handled on press. The other five buttons are only created, added and
        /// relabelled in this class, with no state handling of their own.
        /// </summary>
        private Common.Menus.MenuItems.MenuButton _menuStart;
        private Common.Menus.MenuItems.MenuButton _menuStop;
        private Common.Menus.MenuItems.MenuButton _menuDTF;
        private Common.Menus.MenuItems.MenuButton _menuCableList;
        private Common.Menus.MenuItems.MenuButton _menuCableLoss;
        private Common.Menus.MenuItems.MenuButton _menuPropV;
        private Common.Menus.MenuItems.MenuButton _menuWindowing;

        /// <summary>
        /// The distance view that Start and Stop bind to. It is write-only and read at press time,
        /// so a later assignment changes what the next press binds to.
        /// </summary>
        private IDistance _distView;
        public IDistance DistView
        {
            set 
            {
                _distView = value;
            }
        }

        protected override void InitializeMenus()
        {
            KeyName = "ClassicModeDistMenu";

            // Each button gets a ButtonType and the image resource that matches it. MenuKeyName
            // also serves as the resource key for the header in UpdateLanguages.
            _menuStart = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.ParameterEntry)
                {
                    ImageResx = Enumerations.ActionButtonImageResx,
                    MenuKeyName = "ClassicDistStart"
                };
            _menuStop = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "ClassicDistStop"
            };

            _menuDTF = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "DTFAid"
            };

            _menuCableLoss = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "CableLoss"
            };
            _menuPropV = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.ParameterEntry)
            {
                ImageResx = Enumerations.ActionButtonImageResx,
                MenuKeyName = "PropVelocity"
            };
            _menuCableList = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.Dialog)
            {
                ImageResx = Enumerations.DialogButtonImageResx,
                MenuKeyName = "CableList"
            };

            _menuWindowing = new Common.Menus.MenuItems.MenuButton(Enumerations.ButtonType.NSubmenu)
            {
                ImageResx = Enumerations.NSubmenuButtonImageResx,
                MenuKeyName = "Windowing"
            };
 
            // Each button is added once. UpdateLanguages and the state handler reach the buttons
            // through their fields, not through the control collection.
            AddControl(_menuStart);
            AddControl(_menuStop);
            AddControl(_menuDTF);
            AddControl(_menuCableLoss);
            AddControl(_menuPropV);
            AddControl(_menuCableList);
            AddControl(_menuWindowing);
        }

        protected override void UpdateLanguages()
        {
            // The base runs first. Then the menu title and all seven button headers are looked up
            // again, so a language change relabels every button.
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Distance");

            _menuStart.Header = ResourceManager.Instance.GetString(_menuStart.MenuKeyName);
            _menuStop.Header = ResourceManager.Instance.GetString(_menuStop.MenuKeyName);
            _menuDTF.Header = ResourceManager.Instance.GetString(_menuDTF.MenuKeyName);
            _menuCableLoss.Header = ResourceManager.Instance.GetString(_menuCableLoss.MenuKeyName);
            _menuPropV.Header = ResourceManager.Instance.GetString(_menuPropV.MenuKeyName);
            _menuWindowing.Header = ResourceManager.Instance.GetString(_menuWindowing.MenuKeyName);
            _menuCableList.Header = ResourceManager.Instance.GetString(_menuCableList.MenuKeyName);
        }

        /// <summary>
        /// The base handling always runs. The sender is then compared by reference to choose the
        /// Start or Stop helper; any other button gets only the base handling.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuStart)
            {
                menu_Start_StateChangedEvent(sender, e);
            }
            else if (sender == _menuStop)
            {
                MenuStopStateChangedEvent(e);
            }
        }

        private void MenuStopStateChangedEvent(ZENDARO.Common.Events.TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            // Only Pressed does anything here; every other ButtonState is ignored.
            switch (e.Arg2)
            {
                case Enumerations.ButtonState.Pressed:
                    // A new Binding from a DataValue property to the view's StopDistance replaces
                    // whatever binding the button held. For example, if Stop is pressed twice, two
                    // bindings are built and BindingData keeps only the second.
                    _menuStop.BindingData = new Binding("DataValue", _distView, "StopDistance");
                    // The entry box shows the button's localized header and uses the UnitLessUnit
                    // terminator, with the fresh binding passed in.
                    MenuCtrl.ActivateParameterEntryBox(_menuStop.Header, _menuStop.BindingData, TerminatorType.UnitLessUnit);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        private void menu_Start_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            switch (e.Arg2)
            {
                case Enumerations.ButtonState.Pressed:
                    // Works the same as the Stop helper, but binds to StartDistance instead of
                    // StopDistance.
                    _menuStart.BindingData = new Binding("DataValue", _distView, "StartDistance");
                    MenuCtrl.ActivateParameterEntryBox(_menuStart.Header, _menuStart.BindingData, TerminatorType.UnitLessUnit);
                    break;
                default:
                    //Nothing to do
                    break;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Stays null unless something assigns it. InitializeComponent below does not assign it, so
        /// Dispose then skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ClassicModeDistMenu
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.ResumeLayout(false);

        }
        #endregion
    }
}
