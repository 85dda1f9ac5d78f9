/*
 * Builds the dual-display menu. It holds a selection button listing the localized names of three
 * dual graph types, and a toggle that picks the top or bottom display. Both buttons are exposed as
 * IButton so outside code can wire them. When BindingButtons runs, the toggle is bound to the
 * ActiveTraceNumber property of the view set through TraceView. That binding is carried by a
 * GuiToViewBindingHandler created on the first bind, and UnbindingButtons disposes the handler so
 * the next bind starts a fresh one. TraceView therefore has to be set before BindingButtons.
 */
using System.ComponentModel;
using System.Windows.Forms;

using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.Gui.Common.Menus.MenuItems;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.VnaGui.Components.Menus
{
    using Common = ZENDARO.Gui.Common;

    public class DualDisplayMeasurement : CollapsibleMenu
    {
        private Common.Menus.MenuItems.NSelectionButton _menuDual;
        private Common.Menus.MenuItems.ToggleButton _menuActiveDisplay;

        private ITraceCollection _traceView;
        public ITraceCollection TraceView
        {
            set { _traceView = value; }
        }

        public IButton GraphTypeButton
        {
            get { return _menuDual; }
        }

        public IButton ActiveTraceButton
        {
            get { return _menuActiveDisplay; }
        }

        protected override void InitializeMenus()
        {
            KeyName = "DualDisplayMeasurement";
            // NItemsName gets the localized labels, while MenuNames gets the untranslated
            // DualGraphTypeString list.
            _menuDual = new Common.Menus.MenuItems.NSelectionButton
                {
                    ImageResx = Enumerations.NSelectionButtonImageResx,
                    NItemsName = GetGraphTypes(),
                    MenuKeyName =  "DualDisplay",
                    MenuNames =  VnaGui.MenuEnum.DualGraphTypeString
                };

            AddControl(_menuDual);

            _menuActiveDisplay = new Common.Menus.MenuItems.ToggleButton()
                {
                    ImageResx = Enumerations.ToggleButtonImageResx,
                    MenuKeyName = "ActiveDisplay"
                };
            AddControl(_menuActiveDisplay);
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            Header = Common.ResourceManager.Instance.GetString("DualDisplay");
            // Rebuilt here because NItemsName was filled with the strings of the language that was
            // current when InitializeMenus ran.
            _menuDual.NItemsName = GetGraphTypes();
            _menuActiveDisplay.Header = Common.ResourceManager.Instance.GetString("ActiveDisplay");
            _menuActiveDisplay.Name1 = Common.ResourceManager.Instance.GetString("Top");
            _menuActiveDisplay.Name2 = Common.ResourceManager.Instance.GetString("Bottom");
        }

        /// <summary>
        /// Looks up only the first three entries of DualGraphTypeString, in order. A list with
        /// fewer than three entries throws IndexOutOfRangeException, and any further entries are
        /// left out.
        /// </summary>
        public string[] GetGraphTypes()
        {
            string[] graphTypes = { Common.ResourceManager.Instance.GetString(VnaGui.MenuEnum.DualGraphTypeString[0]), 
                                       Common.ResourceManager.Instance.GetString(VnaGui.MenuEnum.DualGraphTypeString[1]), 
                                       Common.ResourceManager.Instance.GetString(VnaGui.MenuEnum.DualGraphTypeString[2]),
                                   };
            return graphTypes;
        }

        /// <summary>
        /// Null until the first bind and again after each unbind. BindingActiveTraceNumber creates
        /// it only when it is null.
        /// </summary>
        Common.GuiToViewBindingHandler<TraceEnum> _activeTraceBindingHandler;
        private void BindingActiveTraceNumber()
        {
            // A new Binding is built on every call, linking the toggle's SelectedValue to
            // ActiveTraceNumber on _traceView.
            _menuActiveDisplay.BindingData = new Binding("SelectedValue", _traceView, "ActiveTraceNumber");
            if (_activeTraceBindingHandler == null)
            {
                // Toggle position 0 maps to Tr1 (top) and 1 to Tr2 (bottom), matching Name1 "Top"
                // and Name2 "Bottom".
                var topTraceSet = new System.Collections.Generic.Dictionary<int, TraceEnum>
                    {
                        {0,TraceEnum.Tr1},
                        {1,TraceEnum.Tr2}
                    };
                var graphTraceSet = new System.Collections.Generic.Dictionary<Common.Menus.MenuItems.IButton, System.Collections.Generic.Dictionary<int, TraceEnum>>
                {
                    {_menuActiveDisplay, topTraceSet},
                };


                // Built from the inherited SyncContext, the button-to-position map and
                // (int)TraceEnum.Tr1. The handler is then reused on later binds for as long as it
                // exists.
                _activeTraceBindingHandler = new Common.GuiToViewBindingHandler<TraceEnum>(SyncContext,
                                                                                           graphTraceSet,
                                                                                           (int)TraceEnum.Tr1
                                                                                           );
            }

            // Assigned on every call, so a reused handler always receives the newest Binding
            // rather than the one from its first bind.
            _activeTraceBindingHandler.DataBinding = _menuActiveDisplay.BindingData;
        }

        private void UnBindingActiveTraceNumber()
        {
            if (_activeTraceBindingHandler != null)
            {
                // Disposed and cleared together, so unbinding twice, or before any bind, does
                // nothing.
                _activeTraceBindingHandler.Dispose();
                _activeTraceBindingHandler = null;
            }
        }

        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            // The base bind with syncContext completes before the active trace binding is made.
            base.BindingButtons(syncContext);
            BindingActiveTraceNumber();
        }

        internal override void UnbindingButtons()
        {
            UnBindingActiveTraceNumber();
        }

        #region Component Designer generated code

        private IContainer components = null;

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
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
