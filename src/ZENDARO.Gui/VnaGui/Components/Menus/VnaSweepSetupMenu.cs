/*
 * Extends the base sweep setup menu for the VNA. It adds a Data Points button, supplies the VNA's
 * IF bandwidth choices, and hides the sweep type toggle. The Data Points button is added before
 * base.InitializeMenus runs. When that button turns Active, its DataValue is bound to
 * SweepView.DataPoints and a parameter entry box opens for it. State changes from every other
 * button go to the base handler. UpdateLanguages does nothing until the constructor has set
 * MenuCreation.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using System.Collections.Generic;
using System.Windows.Forms;
using Binding = System.Windows.Forms.Binding;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Data Points, IF Bandwidth
    /// </summary>
    public class VnaSweepSetupMenu : BaseSweepSetupMenu
    {
        public MenuButton DataPointButton { get; private set; }
        
        /// <summary>
        /// MenuCreation is set only after the base constructor returns. Any UpdateLanguages call
        /// made before that point returns early.
        /// </summary>
        public VnaSweepSetupMenu(InstrumentEnum instrumentType)
            : base(instrumentType)
        {
            MenuCreation = true;
            InstrumentType = instrumentType;
        }

        protected override void InitializeMenus()
        {
            KeyName = "VnaSweepSetupMenu";
            DataPointButton = new MenuButton(Enumerations.ButtonType.ParameterEntry) { ImageResx = Enumerations.ActionButtonImageResx, MenuKeyName = "DataPoints" };
            
            AddControl(DataPointButton);
            base.InitializeMenus();
        }

        protected override void UpdateLanguages()
        {
            if (!MenuCreation) return;

            base.UpdateLanguages();
            DataPointButton.Header = ResourceManager.Instance.GetString(DataPointButton.MenuKeyName);
        }

        /// <summary>
        /// Keys are the menu texts and values are "number,unit" strings for the view. For example,
        /// "1 kHz (default)" maps to "1000,Hz". The dictionary compares keys exactly, so trailing
        /// spaces count as part of each key.
        /// </summary>
        internal override Dictionary<string, string> GetIFBWGuiToViewMapping()
        {
            //Mapping Gui keyValue to ViewModel
            return new Dictionary<string, string>()
                   {
                       {"100 kHz (maximum sweep speed)", "100000,Hz"},
                       {"50 kHz ", "50000,Hz"},
                       {"20 kHz ", "20000,Hz"},
                       {"10 kHz ", "10000,Hz"},
                       {"5 kHz ", "5000,Hz"},
                       {"2 kHz ", "2000,Hz"},
                       {"1 kHz (default)", "1000,Hz"},
                       {"500 Hz ", "500,Hz"},
                       {"200 Hz ", "200,Hz"},
                       {"100 Hz ", "100,Hz"},
                       {"50 Hz ", "50,Hz"},
                       {"20 Hz ", "20,Hz"},
                       {"10 Hz (maximum dynamic range)", "10,Hz"}
                   };
        }

        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<Enumerations.ButtonType, Enumerations.ButtonState> e)
        {
            if (sender == DataPointButton)
            {
                // Only the Active state does anything. Other states of this button are neither
                // handled here nor passed to the base.
                if (e.Arg2 == Enumerations.ButtonState.Active)
                {
                    // A new binding is made on each activation, so the entry box edits DataPoints
                    // on the SweepView current at that moment.
                    DataPointButton.BindingData =new Binding("DataValue", SweepView, "DataPoints");
                    // The entry box is opened with the unitless terminator and the button's header
                    // as its title.
                    MenuCtrl.ActivateParameterEntryBox(DataPointButton.Header, DataPointButton.BindingData, Terminator.TerminatorType.UnitLessUnit);
                }
            }
            else
            {
                base.menuButton_StateChangedEvent(sender,e);
            }
        }

        internal override void UpdateMenuButtonVisibility()
        {
            base.UpdateMenuButtonVisibility();

            // The null check covers the case where the base did not create the toggle. When it
            // exists, the VNA menu hides it.
            if (SweepTypeToggleButton != null) MenuButtonVisibility(SweepTypeToggleButton, false);
            // After the visibility change, the sweep setup panel recomputes its menu positions so
            // the remaining buttons are laid out again.
            MenuCtrl[Enumerations.VnaMenusPanel.CM_SweepSetup.ToString()].UpdateMenusPosition();
        }
    }
}
