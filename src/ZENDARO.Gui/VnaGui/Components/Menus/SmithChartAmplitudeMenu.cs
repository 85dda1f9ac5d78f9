/*
 * Builds a collapsible "Amplitude" menu with one toggle button that chooses between 50 Ω and 75 Ω
 * reference impedance, and binds that button to the RefImpedance property of VnaView.
 * InitializeMenus creates and adds the button. UpdateLanguages sets its localized header and the
 * two option names. BindingButtons runs the base binding first and then links the button through a
 * handler that converts toggle positions into ohm values. UnbindingButtons disposes that handler.
 */
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Reference Impedance
    /// </summary>
    public class SmithChartAmplitudeMenu : CollapsibleMenu
    {
        public ToggleButton RefImpedanceTypeButton { get; private set; }
        public IVnaView VnaView { get; set; }

        /// <summary>
        /// Created on the first bind and kept across later binds. UnbindingButtons disposes it and
        /// sets it to null, so the next bind builds a new one.
        /// </summary>
        private GuiToViewBindingHandler<int> _referenceImpedanceBindingHandler; 


        protected override void InitializeMenus()
        {
            KeyName = "SmithChartAmplitudeMenu";

            RefImpedanceTypeButton = new ToggleButton { ImageResx = Enumerations.ToggleButtonImageResx, MenuKeyName = "ReferenceImpedance" };

            AddControl(RefImpedanceTypeButton);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            Header = ResourceManager.Instance.GetString("Amplitude");

            RefImpedanceTypeButton.Header = ResourceManager.Instance.GetString(RefImpedanceTypeButton.MenuKeyName);          
            RefImpedanceTypeButton.Name1 = "50 " + ZENDARO.Common.Symbol.GreekOmega;
            RefImpedanceTypeButton.Name2 = "75 " + ZENDARO.Common.Symbol.GreekOmega;
        }
        
        private void BindingRefImpedance()
        {
            var p_btn = RefImpedanceTypeButton;
            // The binding captures whatever VnaView holds at this call. Assigning a different
            // VnaView later has no effect until the buttons are bound again.
            p_btn.BindingData = new System.Windows.Forms.Binding("SelectedValue", VnaView, "RefImpedance");

            if (_referenceImpedanceBindingHandler == null)
            {
                // Toggle position to ohms: position 0 gives 50 and position 1 gives 75, matching
                // the order of Name1 and Name2.
                var idMap = new Dictionary<int, int>
                {
                    {0, 50}, 
                    {1, 75}
                };

                Dictionary<IButton, Dictionary<int, int>> mappingButton = new Dictionary<IButton, Dictionary<int, int>> { { p_btn, idMap } };

                _referenceImpedanceBindingHandler = new GuiToViewBindingHandler<int>(SyncContext, mappingButton, 0);
            }
            // When the handler already exists, only its binding is replaced with the one just
            // built for the button.
            _referenceImpedanceBindingHandler.DataBinding = p_btn.BindingData;
        }

        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            BindingRefImpedance();
        }

        internal override void UnbindingButtons()
        {
            if (_referenceImpedanceBindingHandler != null)
            {
                // Setting the field to null after disposing makes the next BindingRefImpedance
                // create a fresh handler instead of reusing a disposed one.
                _referenceImpedanceBindingHandler.Dispose();
                _referenceImpedanceBindingHandler = null;
            }
        }
    }
}
