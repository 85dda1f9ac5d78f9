/*
 * Builds the DTF setup sub-menu's extra buttons for line type, waveguide list, waveguide loss,
 * cutoff frequency and domain processing, and decides which of them, along with the inherited
 * cable buttons, are shown. Every relayout goes through UpdateMenuBasedOnDomain, which refills the
 * shared _menuButtonItemList from the active trace's sweep domain and the line-type toggle, then
 * asks the controller to reposition the menu. The line type is kept in step both ways: toggle
 * changes write DistView.DutLineType, and view property changes write the toggle back. Activation
 * subscribes to the view and binds the processing toggle, and deactivation undoes both.
 */
namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using ZENDARO.Common.Events;
    using Common;
    using Common.Menus;
    using static Common.Menus.Enumerations;
    using Common.Menus.MenuItems;
    using Configurable;
    using static SysServices.SSEnum;
    using static VnaApp.VnaEnum;
    using Component.Menus;
    using Core.CrossCutting;
    using ZENDARO.VnaGui.View;
    using static ZENDARO.VnaGui.View.GuiEnum;
    using LineType = ZENDARO.VnaApp.VnaEnum.LineType;

    /// <summary>
    ///     DTF Setup Advance Menu class is derived from DTFSetupMenu.
    ///     This will be initialized as DTF Setup sub-menus in Distance Vna Menu.
    /// </summary>
    public class DTFSetupAdvanceMenu : DTFSetupMenu
    {
        #region Properties
        /// <summary>
        ///     DUT Line Type MenuButton instant
        /// </summary>
        public ToggleButton DutLineTypeButton { get; private set; }

        /// <summary>
        ///     Parameter Entry MenuButton instant of Waveguide list
        /// </summary>
        public MenuButton WaveGuigeListButton { get; private set; }

        /// <summary>
        ///     Parameter Entry MenuButton instant of Cutoff Frequency
        /// </summary>
        public MenuButton CutoffFreqButton { get; private set; }

        /// <summary>
        ///     Domain Processing Mode Menu item 
        /// </summary>
        public ToggleButton DomainProcessingButton { get; private set; }

        /// <summary>
        ///     Waveguide loss in dB/100m
        /// </summary>
        public MenuButton WaveguideLossButton { get; private set; }

        /// <summary>
        ///     TimeDomain view is a link to CV 
        /// </summary>
        public ITimeDomain TimeDomainView { get; set; }

        #endregion
        #region Protected Methods

        /// <summary>
        ///     Initialize the menus
        /// </summary>
        protected override void InitializeMenus()
        {
            // Uses the base menu's key name, so resource and controller lookups treat this menu as
            // the plain DTF setup menu.
            KeyName = "DTFSetupMenu";

            //<<UI Item>> DUT Line Type
            DutLineTypeButton = new ToggleButton() { ImageResx = ToggleButtonImageResx, MenuKeyName = "DutLineType" };
            // The line-type toggle is added before base.InitializeMenus runs, so it is registered
            // ahead of the controls the base class adds.
            AddControl(DutLineTypeButton);
            // Unsubscribed again in OnDisposing.
            DutLineTypeButton.ValueChangedEvent += DutLineTypeButtonValueChangedEvent;

            base.InitializeMenus();

            //<<UI Item>> Waveguide List
            WaveGuigeListButton = new MenuButton(ButtonType.Dialog)
            {
                ImageResx = DialogButtonImageResx,
                MenuKeyName = "WaveguideList"
            };

            //<<UI Item>> Waveguide Loss
            WaveguideLossButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "WaveguideLoss",
            };

            //<<UI Item>> Cutoff frequency
            CutoffFreqButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = ActionButtonImageResx,
                MenuKeyName = "CutoffFreq",
            };

            // The waveguide buttons are added here in every case; whether they are shown is
            // decided later by the visibility list, not by whether they are added.
            AddControl(WaveGuigeListButton);
            AddControl(WaveguideLossButton);
            AddControl(CutoffFreqButton);

            //<<UI Item>> Domain button
            DomainProcessingButton = new ToggleButton() { ImageResx = ToggleButtonImageResx, MenuKeyName = "DomainProcessing" };
            // The processing toggle is always added, even without the time-domain option; the
            // layout methods hide it when it does not apply.
            AddControl(DomainProcessingButton);
            // The list must exist before any relayout, because UpdateMenuBasedOnDomain clears it
            // and then refills it.
            _menuButtonItemList = new List<MenuButtonItem>();
        }

        /// <summary>
        ///     DUT Line Type Changed event
        /// </summary>
        /// <param name="sender">DUT Line Type Change event instance</param>
        /// <param name="e">Event Argument</param>
        private void DutLineTypeButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            // Without a distance view there is nothing to write to, so the layout is not refreshed
            // either.
            if (DistView == null)
            {
                return;
            }
            // Toggle index 0 means coaxial and 1 means waveguide. The view is written only when it
            // differs from the toggle, so a toggle change that only mirrors the view causes no
            // second write.
            if (e.Arg1 == 0 && DistView.DutLineType == LineType.Waveguide)
            {
                DistView.DutLineType = LineType.Coaxial;
            }
            else if (e.Arg1 == 1 && DistView.DutLineType == LineType.Coaxial)
            {
                DistView.DutLineType = LineType.Waveguide;
            }
            // Runs after the view update so the coax or waveguide button set follows the new
            // toggle value.
            UpdateMenuBasedOnDomain();
        }

        /// <summary>
        ///     Update language
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            // Runs after the base so the menu header set here, which depends on the time-domain
            // option, takes precedence.
            UpdateTimeDomainHeaders();

            DutLineTypeButton.Header = ResourceManager.Instance.GetString(DutLineTypeButton.MenuKeyName);
            // Name1 labels index 0 (coaxial) and Name2 labels index 1 (waveguide), matching the
            // mapping in DutLineTypeButtonValueChangedEvent.
            DutLineTypeButton.Name1 = ResourceManager.Instance.GetString("DutLineTypeCoax");
            DutLineTypeButton.Name2 = ResourceManager.Instance.GetString("DutLineTypeWaveguide");

            WaveGuigeListButton.Header = ResourceManager.Instance.GetString(WaveGuigeListButton.MenuKeyName);
            WaveguideLossButton.Header = ResourceManager.Instance.GetString(WaveguideLossButton.MenuKeyName);
            CutoffFreqButton.Header = ResourceManager.Instance.GetString(CutoffFreqButton.MenuKeyName);
        }

        /// <summary>
        /// Update the headers depending on time domain availability
        /// </summary>
        private void UpdateTimeDomainHeaders()
        {
            // With the option installed in VNA mode the menu is titled as a domain setup, and the
            // processing toggle gets fixed, untranslated labels.
            if (IsTimeDomainAvailable())
            {
                Header = ResourceManager.Instance.GetString("DomainSetup");
                DomainProcessingButton.Header = "Processing";
                // Name1 labels toggle index 0 and Name2 labels index 1. BindingDomainProcessing
                // maps these to the view in reverse.
                DomainProcessingButton.Name1 = "Auto";
                DomainProcessingButton.Name2 = "BP Only";
            }
            else
            {
                // The processing toggle keeps whatever labels it had, since the layout methods
                // hide it in this case anyway.
                Header = ResourceManager.Instance.GetString("DTFSetup");
            }
        }

        /// <summary>
        ///     Update menus layout in distance domain mode
        /// </summary>
        private void UpdateMenusDistanceDomain()
        {
            // The line-type toggle is always visible in distance layouts. Every other button gets
            // an explicit entry, so nothing keeps its visibility from an earlier layout.
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = DutLineTypeButton });
            // Coaxial (0) shows the cable list, cable loss and PropV buttons and hides the
            // waveguide buttons. Any other value shows the waveguide set and hides the cable set.
            if (DutLineTypeButton.IValue == 0)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = WaveGuigeListButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = WaveguideLossButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CutoffFreqButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = CableListButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = CableLossButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = PropVButton });
            }
            else
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = WaveGuigeListButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = WaveguideLossButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = CutoffFreqButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CableListButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CableLossButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = PropVButton });
            }
            // Windowing is shown in both line types.
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = WindowingButton });

            // The processing toggle shows only when IsTimeDomainAvailable holds, meaning the
            // option is installed and the mode is VNA.
            _menuButtonItemList.Add(IsTimeDomainAvailable() ? 
                new MenuButtonItem { IsVisible = true, Item = DomainProcessingButton } :
                new MenuButtonItem { IsVisible = false, Item = DomainProcessingButton });
        }

        /// <summary>
        ///     Update Menu by Sweep Domain (Time/Distance)
        /// </summary>
        internal void UpdateMenuBasedOnDomain()
        {
            // Headers are refreshed on each relayout, so the title follows the option and mode
            // even between language updates.
            UpdateTimeDomainHeaders();

            // The existing buttons and the previous visibility list are both cleared, so the
            // layout is rebuilt from scratch with no duplicate entries.
            ClearButtons();
            _menuButtonItemList.Clear();

            // The domain comes from the active trace at call time, so this must be called again
            // whenever the active trace or its domain changes.
            SweepDomainEnum activeDomain = ((MenuController)MenuCtrl).GetActiveTraceSweepDomain();

            if (activeDomain == SweepDomainEnum.Time)
            {
                UpdateMenusTimeDomain();
            }
            else
            {
                UpdateMenusDistanceDomain();
            }

            // BackButton may be null. When present, it is visible only in classic mode and hidden
            // in all other modes.
            if(BackButton != null)
            {//classic
                _menuButtonItemList.Add(ApplicationMode == ApplicationMenus.MenuCAClassic ?
                    new MenuButtonItem { IsVisible = true, Item = BackButton } :
                    new MenuButtonItem { IsVisible = false, Item = BackButton });
            }

            // Visibility is applied from the full list before the controller repositions the menu,
            // so positions are computed for the buttons shown.
            MenuButtonVisibility(_menuButtonItemList);
            // Example: in MenuCAClassic mode the controller entry CM_Classic_DTFSetup is
            // repositioned, and in any other mode CM_FreqDist is.
            string menuName = VnaMenusPanel.CM_FreqDist.ToString();

            if(ApplicationMode == ApplicationMenus.MenuCAClassic)
            {
                menuName = VnaMenusPanel.CM_Classic_DTFSetup.ToString();
            }

            ((MenuController)MenuCtrl)[menuName].UpdateMenusPosition();
        }

        /// <summary>
        ///     Update menus layout in time domain mode
        /// </summary>
        private void UpdateMenusTimeDomain()
        {
            // Time-domain layout: every line-type and cable button is hidden regardless of the
            // toggle, and only windowing and possibly processing remain.
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = DutLineTypeButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = WaveGuigeListButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = WaveguideLossButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CutoffFreqButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CableListButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CableLossButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = PropVButton });
            _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = WindowingButton });
            // Unlike the distance layout, this checks only that the TimeDomain_2 key is present in
            // AvailableOptions, not the application mode.
            _menuButtonItemList.Add(SystemConfigurable.AvailableOptions.ContainsKey(OptionManager.SystemOptionBit.TimeDomain_2) ?
                new MenuButtonItem { IsVisible = true, Item = DomainProcessingButton } :
                new MenuButtonItem { IsVisible = false, Item = DomainProcessingButton });
        }

        /// <summary>
        /// Pushes the view's line type into the toggle, the opposite direction to
        /// DutLineTypeButtonValueChangedEvent. It writes only on a mismatch, so a toggle that
        /// already matches is left alone.
        /// </summary>
        private void UpdateMenuDUTLineType()
        {
            if (DistView == null)
            {
                return;
            }
            if (DistView.DutLineType == LineType.Waveguide && DutLineTypeButton.IValue == 0)
            {
                DutLineTypeButton.IValue = 1;
            }
            else if (DistView.DutLineType == LineType.Coaxial && DutLineTypeButton.IValue == 1)
            {
                DutLineTypeButton.IValue = 0;
            }
        }

        /// <summary>
        ///     Overriding base class's HandleMenuActivation to update cable buttons' layout
        /// </summary>
        internal override void HandleMenuActivation()
        {
            // The base activation runs first, then the layout is rebuilt before the toggle is
            // synced. The property subscription and processing binding follow.
            base.HandleMenuActivation();

            UpdateMenuBasedOnDomain();
            UpdateMenuDUTLineType();
            // Removing the handler before adding it keeps exactly one subscription when the menu
            // is activated more than once without deactivation.
            if (DistView != null)
            {
                ((INotifyPropertyChanged)DistView).PropertyChanged -= DTFSetupAdvanceMenuPropertyChanged;
                ((INotifyPropertyChanged)DistView).PropertyChanged += DTFSetupAdvanceMenuPropertyChanged;

            }

            // Called on each activation so the binding points at the current TimeDomainView.
            BindingDomainProcessing();
        }

        /// <summary>
        ///     IDistanceView property change event handler
        /// </summary>
        [CrossThreadMethod]
        private void DTFSetupAdvanceMenuPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only line-type changes matter. They relayout in every domain except Time, since the
            // time-domain layout hides every line-type-dependent button.
            if (e.PropertyName == "DutLineType")
            {
                SweepDomainEnum activeDomain = ((MenuController)MenuCtrl).GetActiveTraceSweepDomain();
                if (activeDomain != SweepDomainEnum.Time)
                {
                    // The toggle is synced before the relayout because the distance layout reads
                    // DutLineTypeButton.IValue to pick the coax or waveguide set.
                    UpdateMenuDUTLineType();
                    UpdateMenuBasedOnDomain();
                }
            }
        }

        /// <summary>
        /// Auto/BP Toggle button
        /// </summary>
        private void BindingDomainProcessing()
        {
            // Without the option in VNA mode the toggle is left unbound. The layout methods hide
            // it in that case, although the time-domain layout tests only the option key.
            if (!IsTimeDomainAvailable())
            {
                return;
            }

            // Binds the toggle's SelectedValue to TimeDomainView.AutoOn. A new Binding is created
            // on each call, so a replaced TimeDomainView is picked up.
            DomainProcessingButton.BindingData = new System.Windows.Forms.Binding("SelectedValue",
                TimeDomainView, "AutoOn");

            // The handler is created once and reused across calls until HandleMenuDeActivation
            // disposes it and sets it to null.
            if (_domainProcessingBindingHandler == null)
            {
                // The lookup is inverted: button index 0 pairs with view value 1, and index 1
                // pairs with view value 0.
                _domainProcessingBindingHandler = new ToggleButtonBindingHandler<int, bool>(SyncContext, DomainProcessingButton)
                {
                    //View Image <Binding Source>, Button <Binding Target>
                    ButtonToViewLookup = new System.Collections.Generic.Dictionary<int, int>()
                    {
                        {0, 1},
                        {1, 0},
                    },
                };
            }
            // The handler is given the fresh Binding even when the handler itself was reused.
            _domainProcessingBindingHandler.DataBinding = DomainProcessingButton.BindingData;
        }

        /// <summary>
        /// Binding Buttons
        /// </summary>
        internal override void BindingButtons(ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContext)
        {
            base.BindingButtons(syncContext);
            // The headers depend on the option and mode, so they are refreshed after the base
            // binds its buttons.
            UpdateTimeDomainHeaders();

        }

        /// <summary>
        ///     Overriding base class's HandleMenuDeActivation to unsubscribe cable buttons' events
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            // Undoes the subscription made in HandleMenuActivation, so a hidden menu does not
            // relayout on view changes.
            if (DistView != null)
            {
                ((INotifyPropertyChanged)DistView).PropertyChanged -= DTFSetupAdvanceMenuPropertyChanged;
            }
            if (_domainProcessingBindingHandler != null)
            {
                // Disposing and nulling the handler makes the next BindingDomainProcessing create
                // a fresh one.
                _domainProcessingBindingHandler.Dispose();
                _domainProcessingBindingHandler = null;
            }
        }

        /// <summary>
        ///     MenuButton StateChangedEvent handler
        /// </summary>
        /// <param name="sender">MenuButton instance</param>
        /// <param name="e">Event Arguments</param>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // The base class handles its own buttons first. The buttons added here are then
            // dispatched by sender.
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == WaveguideLossButton)
            {
                MenuWaveguideLossStateChangedEvent(e);
            }
            else if (sender == CutoffFreqButton)
            {
                // The waveguide list button opens the same dialog as the cable list, and only on
                // button release.
                MenuCutoffFrequencyStateChangedEvent(e);
            }
            else if (sender == WaveGuigeListButton && e.Arg2 == ButtonState.Up)
            {
                ((MenuController)MenuCtrl).ActivateCableListDialog();
            }
        }

        /// <summary>
        ///     Menu Button WaveguideLossButton StateChangedEvent handler
        /// </summary>
        /// <param name="e">Event Arguments</param>
        private void MenuWaveguideLossStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            // Only a release opens entry, so a press alone does nothing.
            if (e.Arg2 == ButtonState.Up)
            {
                // The entry box edits DistView.WaveguideLoss through this binding. DistView is not
                // null-checked on this path.
                WaveguideLossButton.BindingData = new System.Windows.Forms.Binding("DataValue",
                    DistView, "WaveguideLoss");
                //Terminator.Type.Distance
                ZENDARO.Common.Terminator.TerminatorType parameterType = ZENDARO.Common.Terminator.TerminatorType.DistanceMeterUnit;
                // Example: with DistanceUnit.Ft the entry box uses the feet terminator, and every
                // other unit keeps the metre terminator.
                if (DistView.DistanceUnit == DistanceUnit.Ft)
                {
                    //Terminator.Type.English
                    parameterType = ZENDARO.Common.Terminator.TerminatorType.DistanceFtUnit;
                }
                ((MenuController)MenuCtrl).ActivateParameterEntryBox(
                    WaveguideLossButton.Header, WaveguideLossButton.BindingData, parameterType);
            }
        }

        /// <summary>
        ///     Menu Button CutoffFreqButton StateChangedEvent handler
        /// </summary>
        /// <param name="e">Event Arguments</param>
        private void MenuCutoffFrequencyStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Up)
            {
                // Binds the entry to DistView.CutoffFrequency and uses frequency units regardless
                // of the distance unit.
                CutoffFreqButton.BindingData = new System.Windows.Forms.Binding("DataValue", DistView, "CutoffFrequency");
                //Terminator.Type.Frequency
                ((MenuController)MenuCtrl).ActivateParameterEntryBox(
                    CutoffFreqButton.Header, CutoffFreqButton.BindingData, ZENDARO.Common.Terminator.TerminatorType.FreqUnit);
            }
        }

        /// <summary>
        /// True only when the TimeDomain_2 option is installed and the application runs in MenuVna
        /// mode. Classic or other modes return false even with the option installed.
        /// </summary>
        private bool IsTimeDomainAvailable()
        {
            bool returnResult = false;
            if (SystemConfigurable.IsOptionInstalled(OptionManager.SystemOptionBit.TimeDomain_2)&& ApplicationMode == ApplicationMenus.MenuVna)
            {
                returnResult = true;
            }
            return returnResult;
        }

        /// <summary>
        /// OnDispose method is called automatically when the object is going to be disposed
        /// </summary>
        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Removes the handler attached in InitializeMenus so the toggle no longer references
            // this menu.
            DutLineTypeButton.ValueChangedEvent -= DutLineTypeButtonValueChangedEvent;
        }
        #endregion

        #region Private Member Variables
        // Menu Button List
        private List<MenuButtonItem> _menuButtonItemList;
        /// <summary>
        /// Created lazily by BindingDomainProcessing and disposed on deactivation. It is null
        /// whenever the menu is inactive or the option is unavailable.
        /// </summary>
        private ToggleButtonBindingHandler<int, bool> _domainProcessingBindingHandler;
        #endregion
    }
}
