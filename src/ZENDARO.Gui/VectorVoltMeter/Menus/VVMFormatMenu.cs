/*
 * Builds the vector voltmeter's measurement-format menu, which has a dialog button that opens a
 * list of formats and a two-state toggle for the display layout. InitializeMenus creates both
 * buttons and the map from list labels to formats. Each press of the format button fills one
 * reused selection window with MeasurementView's current format and a delegate that writes the
 * chosen format back. The toggle is bound to MeasurementView's IsTableViewOn only while the menu
 * is active: activation rebuilds the binding handler and deactivation disposes it. MeasurementView
 * must be set before the button is pressed or the menu is activated.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.VnaGui.Components;
using ZENDARO.Vna.View.VVM;
using static ZENDARO.VnaGui.View.GuiEnum;
using EvreRex.RoundComboBox;
using ResourceManager = ZENDARO.Gui.Common.ResourceManager;

namespace ZENDARO.Gui.VectorVoltMeter.Menus
{
    public class VVMFormatMenu : CollapsibleMenu
    {
        /// <summary>
        /// Created on the first press of the format button and reused after that; its titles,
        /// delegate and selected item are set again on every press.
        /// </summary>
        private ListSelectionWindow<MeasurementFormat> _measurementFormatWindow;
        /// <summary>
        /// Non-null only between activation and deactivation, so null means no toggle binding is
        /// live.
        /// </summary>
        private GuiToViewBindingHandler<Boolean> _displayFormatBindingHandler;

        public MenuButton MeasurementFormatButton { get; private set; }
        public ToggleButton DisplayFormatButton { get; private set; }

        public IMeasurement MeasurementView { get; set; }

        // Measurement Format
        public Dictionary<string, MeasurementFormat> MeasurementFormatsViewToString { get; private set; }

        #region Initialization & Languages

        protected override void InitializeMenus()
        {
            // Set before the base initializer runs, so the key is already in place when the base
            // code executes.
            KeyName = "MeasurementFormatMenu";

            base.InitializeMenus();

            MeasurementFormatButton = new MenuButton(ButtonType.Dialog)
                                 {
                                     ImageResx = DialogButtonImageResx,
                                     MenuKeyName = "MeasurementFormat",
                                 };
            AddControl(MeasurementFormatButton);

            DisplayFormatButton = new ToggleButton
                            {
                                ImageResx = ToggleButtonImageResx,
                                MenuKeyName = "DisplayFormat",
                            };
            AddControl(DisplayFormatButton);

            // The keys are the labels offered in the selection list, and each must be unique,
            // because the collection initializer throws on a duplicate key. "SWR" maps to
            // VSWR.
            MeasurementFormatsViewToString = new Dictionary<string, MeasurementFormat>
                {
                    {"LogMag/Phase",MeasurementFormat.LogMagAndPhase},
                    {"LinMag/Phase",MeasurementFormat.LinMagAndPhase},
                    {"SWR",MeasurementFormat.VSWR},
                    {"Impedance",MeasurementFormat.Impedance},
                };
        }

        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            MeasurementFormatButton.Header = ResourceManager.Instance.GetString("MeasurementFormat");
            DisplayFormatButton.Header = ResourceManager.Instance.GetString("DisplayFormat");
            DisplayFormatButton.Name1 = ResourceManager.Instance.GetString("DisplayFormatSingle");
            DisplayFormatButton.Name2 = ResourceManager.Instance.GetString("DisplayFormatTable");
        }


        #endregion

        #region Button StateChange Event
        protected override void menuButton_StateChangedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // Only a press on the format button opens the dialog; other buttons and other states
            // get only the base handling above.
            if (e.Arg2 == ButtonState.Press && sender == MeasurementFormatButton)
            {
                if (_measurementFormatWindow == null)
                {
                    _measurementFormatWindow = new ListSelectionWindow<MeasurementFormat>() { GuiToViewMapping = MeasurementFormatsViewToString };
                }

                _measurementFormatWindow.ListTitle = ResourceManager.Instance.GetString("MeasurementFormat");
                _measurementFormatWindow.MenuTitle = ResourceManager.Instance.GetString("Format");
                // The lambda reads MeasurementView when a selection is applied, not when the
                // delegate is created, so it writes to whatever view is assigned at that moment.
                _measurementFormatWindow.SetViewDelegate = format => MeasurementView.MeasurementFormat = format;
                // Preselects the view's current format so the list opens on it.
                _measurementFormatWindow.SelectedItem = MeasurementView.MeasurementFormat;
                MenuCtrl.ActivateSelectionListDialog(_measurementFormatWindow);
            }
        }
        #endregion
        #region Binding

        private void BindingDisplayFormat()
        {
            // Links the toggle's SelectedValue to IsTableViewOn; a new Binding object is made on
            // every activation.
            DisplayFormatButton.BindingData = new System.Windows.Forms.Binding("SelectedValue", MeasurementView, "IsTableViewOn");
            if (_displayFormatBindingHandler == null)
            {
                // Toggle position 0 gives IsTableViewOn false and position 1 gives true; the final
                // 0 passed to the handler is an int in the same position range.
                var viewToGuiMapping = new Dictionary<int, Boolean> { { 0, false }, { 1, true } };
                var buttonAndMapping = new Dictionary<IButton, Dictionary<Int32, Boolean>> { { DisplayFormatButton, viewToGuiMapping } };
                _displayFormatBindingHandler = new GuiToViewBindingHandler<bool>(SyncContext, buttonAndMapping, 0);
            }
            // Assigning DataBinding hands the new binding to the handler, whether the handler was
            // just built or already existed.
            _displayFormatBindingHandler.DataBinding = DisplayFormatButton.BindingData;
        }

        private void UnBindingHandler()
        {
            if (_displayFormatBindingHandler != null)
            {
                _displayFormatBindingHandler.Dispose();
                _displayFormatBindingHandler = null;
            }
        }
        #endregion
        #region HandleMenuActivation
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            // Dropping the old handler first makes the null check in BindingDisplayFormat always
            // build a fresh one, so repeated activations never leave two handlers on the toggle.
            UnBindingHandler();
            BindingDisplayFormat();
        }

        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();

            UnBindingHandler();
        }
        #endregion
    }
}
