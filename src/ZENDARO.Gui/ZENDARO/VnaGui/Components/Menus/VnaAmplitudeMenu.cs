/*
 * Amplitude menu with three value-entry buttons (resolution, reference value, reference line) and
 * two action buttons (autoscale, preset scale). On button release, the entry buttons bind their
 * DataValue to a property of the active amplitude's VnaScale and open the parameter entry box.
 * Resolution and reference value use the graph's Y-axis unit; reference line uses percent. The
 * action buttons call AutoScale or PresetScale on the active amplitude. The amplitude collection
 * and graph type are passed in through write-only setters and must be set before a button is
 * released.
 */
using System.Windows.Forms;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.VnaGui.View;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;

namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Amplitude menu
    /// </summary>
    public partial class VnaAmplitudeMenu : CollapsibleMenu
    {
        /// <summary>
        /// All five buttons are created in the constructor and never replaced.
        /// </summary>
        private readonly MenuButton _menuResolution;
        private readonly MenuButton _menuRefValue;
        private readonly MenuButton _menuRefLine;
        private readonly MenuButton _menuAutoscale;
        private readonly MenuButton _menuPresetscale;
        /// <summary>
        /// Read only through ActiveAmplitudeView at release time, so each press acts on whichever
        /// amplitude is active then.
        /// </summary>
        private IAmplitudeCollection _amplitudeCollectionView;
        private IGraphType _graphTypeView;
        private InstrumentEnum _instrumentType;
        /// <summary>
        /// False until the constructor has built every button. UpdateLanguages returns early before
        /// then, so a call made earlier doesn't touch button fields that are still null.
        /// </summary>
        private readonly bool _menuCreation;
        
        /// <summary>
        /// Amplitude Menu constructor
        /// </summary>
        public VnaAmplitudeMenu(InstrumentEnum instrumentType)
        {
            // Buttons are added in this order: Resolution, RefValue, RefLine, Autoscale,
            // Presetscale.
            _menuResolution = new MenuButton(ButtonType.ParameterEntry) { ImageResx = ActionButtonImageResx, MenuKeyName = "Resolution" };
            AddControl(_menuResolution);
            _menuRefValue = new MenuButton(ButtonType.ParameterEntry) { ImageResx = ActionButtonImageResx, MenuKeyName = "RefValue" };
            AddControl(_menuRefValue);
            _menuRefLine = new MenuButton(ButtonType.ParameterEntry) { ImageResx = ActionButtonImageResx, MenuKeyName = "RefLine" };
            AddControl(_menuRefLine);
            _menuAutoscale = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, MenuKeyName = "Autoscale" };
            AddControl(_menuAutoscale);
            _menuPresetscale = new MenuButton(ButtonType.Action) { ImageResx = ActionButtonImageResx, MenuKeyName = "Presetscale" };
            AddControl(_menuPresetscale);

            // Set after the buttons exist. Assigning InstrumentType next runs UpdateLanguages,
            // which fills in the header texts for the first time.
            _menuCreation = true;
            InstrumentType = instrumentType;
        }

        /// <summary>
        /// Instrument type
        /// </summary>
        public InstrumentEnum InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                _instrumentType = value;
                // Each assignment refreshes the menu and button headers.
                UpdateLanguages();
            }
        }

        /// <summary>
        /// Initialize menus
        /// </summary>
        protected override void InitializeMenus()
        {
            // Default values
            KeyName = "VnaAmplitudeMenu";
        }

        #region Update languages

        /// <summary>
        /// Updates all menu buttons and menu header using resource manager.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();

            if (!_menuCreation)
            {
                return;
            }

            Header = ResourceManager.Instance.GetString("Amplitude");

            // Each header is looked up with the button's MenuKeyName as the resource key; for
            // example, "Resolution" looks up "Resolution".
            _menuResolution.Header = ResourceManager.Instance.GetString(_menuResolution.MenuKeyName);
            _menuRefValue.Header = ResourceManager.Instance.GetString(_menuRefValue.MenuKeyName);
            _menuRefLine.Header = ResourceManager.Instance.GetString(_menuRefLine.MenuKeyName);
            _menuAutoscale.Header = ResourceManager.Instance.GetString(_menuAutoscale.MenuKeyName);

            if (_menuPresetscale != null)
            {
                _menuPresetscale.Header = ResourceManager.Instance.GetString(_menuPresetscale.MenuKeyName);
            }
        }

        #endregion

        /// <summary>
        /// Amplitude collection Set
        /// </summary>
        public IAmplitudeCollection AmplitudeCollectionView
        {
            set { _amplitudeCollectionView = value; }
        }

        /// <summary>
        /// Active Amplitude view got
        /// </summary>
        public IAmplitude ActiveAmplitudeView
        {
            // If AmplitudeCollectionView was never assigned, reading this throws
            // NullReferenceException.
            get { return _amplitudeCollectionView.ActiveAmplitude; }
        }

        /// <summary>
        /// Graph Type Set
        /// </summary>
        public IGraphType GraphTypeView
        {
            set { _graphTypeView = value; }
        }

        #region Handle event transitions.

        /// <summary>
        /// OnMethod for button states transitions.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);

            // The base handler runs first; each button is then matched by reference and handled by
            // its own method.
            if (sender == _menuResolution)
            {
                MenuResolutionStateChangedEvent(e);
            }
            else if (sender == _menuRefValue)
            {
                MenuRefValueStateChangedEvent(e);
            }
            else if (sender == _menuRefLine)
            {
                MenuRefLineStateChangedEvent(e);
            }
            else if (sender == _menuAutoscale)
            {
                MenuAutoscaleChangedEvent(e);
            }
            else if (sender == _menuPresetscale)
            {
                MenuPresetscaleChangedEvent(e);
            }
        }

        private void MenuAutoscaleChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Press and other states are ignored; the action runs only on release.
            if (e.Arg2 == ButtonState.OnRelease)
            {
                ActiveAmplitudeView.AutoScale();
            }
        }

        private void MenuPresetscaleChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnRelease)
            {
                ActiveAmplitudeView.PresetScale();
            }
        }

        private void MenuResolutionStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnRelease)
            {
                // A new Binding is built on every release. It ties the button's DataValue to
                // VnaScale.Resolution on the amplitude active at that moment.
                _menuResolution.BindingData = new Binding("DataValue", ActiveAmplitudeView.VnaScale, "Resolution");
                // The entry box's unit terminator comes from the current graph type's Y axis;
                // _graphTypeView must be set, or this throws NullReferenceException.
                TerminatorType terminatorType = _graphTypeView.YAxisUnit;
                MenuCtrl.ActivateParameterEntryBox(_menuResolution.Header, _menuResolution.BindingData, terminatorType);
            }
        }

        private void MenuRefValueStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnRelease)
            {
                // Built like the resolution binding, but targets VnaScale.RefValue and uses the
                // same Y-axis unit.
                _menuRefValue.BindingData = new Binding("DataValue", ActiveAmplitudeView.VnaScale, "RefValue");
                TerminatorType terminatorType = _graphTypeView.YAxisUnit;
                MenuCtrl.ActivateParameterEntryBox(_menuRefValue.Header, _menuRefValue.BindingData, terminatorType);
            }
        }

        private void MenuRefLineStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.OnRelease)
            {
                // Unlike the other two entry buttons, this one does not read _graphTypeView, so
                // only the amplitude collection needs to be set.
                _menuRefLine.BindingData = new Binding("DataValue", ActiveAmplitudeView.VnaScale, "RefLine");
                // Amplitude reference in display , percentage limits
                MenuCtrl.ActivateParameterEntryBox(_menuRefLine.Header, _menuRefLine.BindingData, TerminatorType.Percent);
            }
        }

        #endregion
    }
}
