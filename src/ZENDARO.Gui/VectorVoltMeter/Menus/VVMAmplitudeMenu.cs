/*
 * Menu with two toggle buttons, readout resolution and reference impedance, tied to properties of
 * AmplitudeView through GuiToViewBindingHandler objects. The handlers exist only while the menu is
 * active: activation disposes any old ones and builds new bindings, and deactivation disposes
 * them. UpdateLanguages sets the headers and fixed toggle captions, 1 and 2, and 50 and 75 with
 * the omega symbol.
 */
using System.Windows.Forms;
using ZENDARO.Core.View;
using ZENDARO.Vna.View.VVM;

namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class VVMAmplitudeMenu : Common.Menus.CollapsibleMenu
    {
        private Common.Menus.MenuItems.ToggleButton _menuResolution;
        private Common.Menus.MenuItems.ToggleButton _menuRefImpedance;
        
        public IAmplitude AmplitudeView { get; set; }
        
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Gui.Common.ResourceManager.Instance.GetString("Amplitude");
            _menuResolution.Header = Gui.Common.ResourceManager.Instance.GetString("VVMResolution");
            _menuResolution.Name1 = "1";
            _menuResolution.Name2 = "2";
            _menuRefImpedance.Header = Gui.Common.ResourceManager.Instance.GetString("ReferenceImpedance");
            _menuRefImpedance.Name1 = "50 " + ZENDARO.Common.Symbol.GreekOmega;
            _menuRefImpedance.Name2 = "75 " + ZENDARO.Common.Symbol.GreekOmega;
        }

        protected override void InitializeMenus()
        {
            KeyName = "VVMAmplitudeMenu";
            _menuResolution = new Common.Menus.MenuItems.ToggleButton
                                  {
                                      ImageResx = Common.Menus.Enumerations.ToggleButtonImageResx,
                                      MenuKeyName = "AmplitudeResolution"
                                  };
            _menuRefImpedance = new Common.Menus.MenuItems.ToggleButton
                                    {
                                        ImageResx =
                                            Common.Menus.Enumerations.ToggleButtonImageResx,
                                        MenuKeyName = "ReferenceImpedance"
                                    };

            AddControl(_menuResolution);
            AddControl(_menuRefImpedance);
        }

        private void BindingResolution()
        {
            // BindingData is rebuilt on every activation, so an AmplitudeView assigned since the
            // last activation is used the next time the menu opens.
            var button = _menuResolution;
            button.BindingData = new Binding("SelectedValue", AmplitudeView, "ReadoutResolution");
            // HandleMenuActivation calls UnBindingHandler just before this, so on that path the
            // field is null and a new handler is built each time.
            if (_resolutionBindingHandler == null)
            {
                // Keys 0 and 1 are paired with 1 and 2, the numbers shown as Name1 and Name2. The
                // pairs are keyed by the button, so the handler gets both the button and its
                // values.
                var viewToGuiMap = new System.Collections.Generic.Dictionary<int, int>() { { 0, 1 }, { 1, 2 } };
                var bindingMap = new System.Collections.Generic.Dictionary<Common.Menus.MenuItems.IButton, System.Collections.Generic.Dictionary<int, int>>()
                    {
                        { button, viewToGuiMap }
                    };
                _resolutionBindingHandler = new Common.GuiToViewBindingHandler<int>(SyncContext, bindingMap, 0);
            }
            // This line runs whether or not a handler was just built, so the handler is always
            // attached to the newly made Binding.
            _resolutionBindingHandler.DataBinding = button.BindingData;


        }

        private void BindingRefImpedance()
        {
            var button = _menuRefImpedance;
            button.BindingData = new Binding("SelectedValue", AmplitudeView, "RefImpedance");
            if (_referenceImpedanceBindingHandler == null)
            {
                // Same pattern as resolution: keys 0 and 1 pair with 50 and 75, matching the 50 Ω
                // and 75 Ω captions.
                var viewToGuiMap = new System.Collections.Generic.Dictionary<int, int>() { { 0, 50 }, { 1, 75 } };
                var bindingMap = new System.Collections.Generic.Dictionary<Common.Menus.MenuItems.IButton, System.Collections.Generic.Dictionary<int, int>>()
                    {
                        { button, viewToGuiMap }
                    };
                _referenceImpedanceBindingHandler = new Common.GuiToViewBindingHandler<int>(SyncContext, bindingMap, 0);
            }
            _referenceImpedanceBindingHandler.DataBinding = button.BindingData;
        }

        private Common.GuiToViewBindingHandler<int> _resolutionBindingHandler;
        private Common.GuiToViewBindingHandler<int> _referenceImpedanceBindingHandler;

        /// <summary>
        /// Each handler is disposed and set to null only if present, so calling this twice, or
        /// before any activation, does nothing more.
        /// </summary>
        private void UnBindingHandler()
        {
            if (_resolutionBindingHandler != null)
            {
                _resolutionBindingHandler.Dispose();
                _resolutionBindingHandler = null;
            }
            if (_referenceImpedanceBindingHandler != null)
            {
                _referenceImpedanceBindingHandler.Dispose();
                _referenceImpedanceBindingHandler = null;
            }
        }

        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            // Old handlers are dropped first, so a repeated activation does not keep an earlier
            // handler alive beside the new one.
            UnBindingHandler();
            BindingResolution();
            BindingRefImpedance();
        }

        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            UnBindingHandler();
        }
    }
}
