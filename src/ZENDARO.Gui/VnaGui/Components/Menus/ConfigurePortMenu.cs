/*
 * Builds the collapsible menu for one port's reference plane: an automatic extension action,
 * manual length entry, a distance/time toggle, loss, propagation velocity and cutoff frequency.
 * Button clicks arrive through menuButton_StateChangedEvent and are routed by sender to handlers.
 * Most handlers bind the clicked button's DataValue to a property of the port's reference entry or
 * of DistView, then open the parameter entry box with a matching unit terminator. Activation
 * subscribes to DistView property changes, so a DutLineType change swaps which of the velocity and
 * cutoff buttons is visible, and binds the toggle to IsRefExtensionInTime; deactivation undoes
 * both. DistView and MenuName must be set before activation, because UpdateMenusBasedOnDutType
 * reads them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Core;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using LineType = ZENDARO.VnaApp.VnaEnum.LineType;

namespace ZENDARO.Gui.VnaGui.Components.Menus
{
    /// <summary>
    /// Port number 0 selects the port 1 keys and texts; every other value selects the port 2 ones.
    /// </summary>
    public class ConfigurePortMenu : CollapsibleMenu
    {
        #region Initializing
        public MenuButton
            CutoffFreqButton
            {
                get;
                private set;
            }
        public MenuButton
            PropVButton
        {
            get;
            private set;
        }

        private readonly MenuButton _menuRefPlaneLength;
        private readonly MenuButton _menuRefPlaneLoss;
        private readonly MenuButton _menuAutoRef;
        private readonly ToggleButton _menuLengthDisplayType;
        /// <summary>
        /// Stays false until the end of the constructor, so UpdateLanguages skips filling button
        /// texts for any call made before every button exists.
        /// </summary>
        private readonly bool _menuCreation;
        private int _portNo;
        private readonly List<MenuButtonItem> _menuButtonItemList;

        private Dictionary<ResponseEnum, int> TraceResponseTypeDict;

        /// <summary>
        /// Creates and adds all six buttons first and sets PortNo last. The PortNo setter runs
        /// UpdateLanguages, which only fills headers once _menuCreation is true.
        /// </summary>
        public ConfigurePortMenu(int portNo)
        {
            KeyName = portNo == 0 ? "ConfigurePort1Menu" : "ConfigurePort2Menu";
            var refPlaneKey = portNo == 0 ? "ManualRefPlaneExtP1" : "ManualRefPlaneExtP2";
            var autoRefPlaneKey = portNo == 0 ? "AutoRefPlaneExtP1" : "AutoRefPlaneExtP2";
            _menuRefPlaneLength = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = refPlaneKey
            };

            _menuRefPlaneLoss = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "RefPlaneLoss"
            };
            PropVButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "PropVelocity"
            };
            CutoffFreqButton = new MenuButton(ButtonType.ParameterEntry)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = "CutoffFreq"
            };

            _menuAutoRef = new MenuButton(ButtonType.Action)
            {
                ImageResx = Common.Menus.Enumerations.ActionButtonImageResx,
                MenuKeyName = autoRefPlaneKey
            };
            // Name1 shows the distance mode and Name2 the time mode, matching the 0 and 1 indexes
            // bound to IsRefExtensionInTime.
            _menuLengthDisplayType = new ToggleButton
            {
                ImageResx = Common.Menus.Enumerations.ToggleButtonImageResx,
                MenuKeyName = "RefPlane"
            };
            AddControl(_menuAutoRef);
            AddControl(_menuRefPlaneLength);
            AddControl(_menuLengthDisplayType);
            AddControl(_menuRefPlaneLoss);
            AddControl(PropVButton);
            AddControl(CutoffFreqButton);

            _menuButtonItemList = new List<MenuButtonItem>();
            _menuCreation = true;
            PortNo = portNo;
            this.TraceResponseTypeDict = new Dictionary<ResponseEnum, int>();
        }

        public IDistance
            DistView { get; set; }

        public IReferencePlane
            ReferencePlaneView
        {
            get;
            set;
        }

        public ITraceCollection
            TraceCollectionView
        {
            get;
            set;
        }

        private ToggleButtonBindingHandler<int, bool> _refPlaneDisplayTypeBindingHandler;

        /// <summary>
        /// The setter refreshes all texts, because the menu header depends on which port is
        /// configured.
        /// </summary>
        public int PortNo
        {
            get { return _portNo; }
            set
            {
                _portNo = value;
                UpdateLanguages();
            }
        }

        public string MenuName
        {
            get;
            set;
        }


        private void UpdateMenusByPortNumber()
        {
            Header = ResourceManager.Instance.GetString((PortNo == 0 ? "ConfigurePort1" : "ConfigurePort2"));
        }

        /// <summary>
        /// Runs the base first, then returns early during construction, before the buttons are
        /// ready.
        /// </summary>
        protected override void UpdateLanguages()
        {
            base.UpdateLanguages();
            if (!_menuCreation) return;
            _menuAutoRef.Header = ResourceManager.Instance.GetString("AutoRefPlaneExt");
            _menuRefPlaneLength.Header = ResourceManager.Instance.GetString("ManualRefPlaneExt");
            _menuRefPlaneLoss.Header = ResourceManager.Instance.GetString("RefPlaneLoss");
            PropVButton.Header = ResourceManager.Instance.GetString(PropVButton.MenuKeyName);
            CutoffFreqButton.Header = ResourceManager.Instance.GetString(CutoffFreqButton.MenuKeyName);
            _menuLengthDisplayType.Header = ResourceManager.Instance.GetString("RefPlane");
            _menuLengthDisplayType.Name1 = ResourceManager.Instance.GetString("RefPlaneDistance");
            _menuLengthDisplayType.Name2 = ResourceManager.Instance.GetString("RefPlaneTime");
            UpdateMenusByPortNumber();
        }

        /// <summary>
        /// Both buttons are removed and re-listed with exactly one visible: a Waveguide DUT shows
        /// CutoffFreqButton and hides PropVButton, and any other line type does the reverse. The
        /// list is cleared first so repeated activations do not pile up entries. MenuCtrl[MenuName]
        /// then lays the menu out again.
        /// </summary>
        private void UpdateMenusBasedOnDutType()
        {
            Controls.Remove(PropVButton);
            Controls.Remove(CutoffFreqButton);
            _menuButtonItemList.Clear();
            if (DistView.DutLineType == LineType.Waveguide)
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = PropVButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = CutoffFreqButton });
            }
            else
            {
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = true, Item = PropVButton });
                _menuButtonItemList.Add(new MenuButtonItem { IsVisible = false, Item = CutoffFreqButton });
            }
            MenuButtonVisibility(_menuButtonItemList);
            this.MenuCtrl[MenuName].UpdateMenusPosition();
        }
        #endregion

        #region Menu State Changes
        /// <summary>
        /// Lets the base react first, then dispatches on the sender's reference. Senders that match
        /// none of the five buttons get no extra handling.
        /// </summary>
        protected override void menuButton_StateChangedEvent(object sender, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            base.menuButton_StateChangedEvent(sender, e);
            if (sender == _menuRefPlaneLength)
                MenuRefPlaneLengthStateChanged((MenuButton)sender, e);
            else if (sender == _menuRefPlaneLoss)
                MenuRefPlaneLossStateChanged((MenuButton)sender, e);
            else if (sender == CutoffFreqButton)
                MenuCutoffFrequencyStateChangedEvent(e);
            else if (sender == PropVButton)
                MenuPropVStateChangedEvent(e);
            else if (sender == _menuAutoRef)
                MenuAutoRefPlaneStateChangedEvent(e);
        }

        /// <summary>
        /// The zero-based portNo is cast to PortNumberEnum for the view and shown one-based in
        /// dialogs (0 → "Port 1", 1 → "Port 2"). The extension attempt reports its outcome through
        /// the out message. A completed run needs nothing more, and a message outside the three
        /// handled cases is ignored.
        /// </summary>
        private void AutoReferencePlaneHandler(int portNo)
        {
            AutoReferenceMesssageEnum message;
            var messageBox = MenuCtrl.DialogHandler.MsgBox;

            ReferencePlaneView.AutoRefPlaneExtension((PortNumberEnum)portNo, out message);
            var reportingPortNo = (portNo == 0 ? 1 : 2);
            switch (message)
            {
                case AutoReferenceMesssageEnum.AutoReferenceCompleted:
                    break;
                case AutoReferenceMesssageEnum.NoTraceAvailableOnPortSelected:
                    // A single Dismiss button on a box that closes itself after the AutoCloseDelay
                    // of 5.
                    messageBox.Buttons = new[] { "Dismiss" };
                    messageBox.AutoCloseDelay = 5;
                    messageBox.Title = "      No Measurement on Port " + reportingPortNo;
                    if (_portNo == 0)
                        messageBox.Text = "Port 1 Auto Reference Plane Extension requires a measurement of S11 or S21.";
                    else
                        messageBox.Text = "Port 2 Auto Reference Plane Extension requires a measurement of S22 or S12.";
                    messageBox.ShowDialog(this);
                    break;
                case AutoReferenceMesssageEnum.MultipleTracesOnPortSelected:
                    // Offers the first two available traces by response type. With fewer than two,
                    // it returns without showing any dialog.
                    List<ITrace> items = this.ReferencePlaneView.GetAvailableTraces((PortNumberEnum)portNo);

                    if (items.Count() < 2) return;
                    string firstResponseType = items[0].ResponseType.ToString();
                    string secondResponseType = items[1].ResponseType.ToString();
                    messageBox.Title = "               Multiple Measurements on Port " + reportingPortNo + "               ";
                    messageBox.Text = "Auto Reference Plane Extension is calculated using either " + firstResponseType + " or " + secondResponseType +
                                      ". Choose the desired measurement depending on your setup or enter the value manually.";
                    messageBox.Buttons = new string[] { firstResponseType, secondResponseType, "Manual", "Cancel" };
                    messageBox.AutoCloseDelay = 0;
                    messageBox.ShowDialog(this);
                    // Button index 0 or 1 extends using that trace, and 2 (Manual) leads to manual
                    // entry. Index 3 (Cancel), or any other index, does nothing.
                    switch (messageBox.ClickedButtonIndex)
                    {
                        case 0:
                            ReferencePlaneView.AutoRefPlaneExtension(items[0]);
                            break;
                        case 1:
                            ReferencePlaneView.AutoRefPlaneExtension(items[1]);
                            break;
                        case 2:
                            // Repaints before a short wait, then activates the manual length
                            // button so the user lands in manual entry.
                            this.Refresh();
                            this.StartTimer(ActiveLengthButtonClicked, 2);
                            break;
                    }
                    break;
            }
        }

        [CrossThreadMethod()]
        private void ActiveLengthButtonClicked()
        {
            // Starts the manual length button's entry, the path taken by the Manual choice in the
            // multiple-trace dialog.
            _menuRefPlaneLength.ActivateButtonClicked(0);
        }


        [Async()]
        private void StartTimer(Action doWork, int count)
        {
            // Post-decrement loops exactly count times: with 2 it sleeps 5 ms twice, about 10 ms,
            // before doWork runs. A count of 0 or less skips the wait.
            while (count-- > 0)
            {
                System.Threading.Thread.Sleep(5);
            }
            doWork();
        }    

        private void MenuAutoRefPlaneStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;

            AutoReferencePlaneHandler(_portNo);
        }

        private void MenuPropVStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;

            // The binding is rebuilt on every click, so it targets whatever DistView is set at
            // that moment. The value is entered without a unit.
            PropVButton.BindingData = new Binding("DataValue", DistView, "PropVelocity");
            MenuCtrl.ActivateParameterEntryBox(PropVButton.Header, PropVButton.BindingData, TerminatorType.UnitLessUnit);
        }

        /// <summary>
        /// On a click, the entry binds to the port's Time property if the extension is shown in
        /// time, otherwise to Distance. Distance uses the meter terminator, or feet when
        /// DistView.DistanceUnit is Ft. The toggle is made inactive while the entry is open, so the
        /// mode cannot change under it; any other button state makes it active again.
        /// </summary>
        private void MenuRefPlaneLengthStateChanged(MenuButton menu, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 == ButtonState.Clicked)
            {
                var refPort = ReferencePlaneView.ReferencePorts[PortNo];
                TerminatorType terminatorType;
                string unitText;
                if (ReferencePlaneView.IsRefExtensionInTime)
                {
                    menu.BindingData = new Binding("DataValue", refPort, "Time");
                    terminatorType = TerminatorType.TimeUnit;
                    unitText = ResourceManager.Instance.GetString("Time");
                }
                else
                {
                    menu.BindingData = new Binding("DataValue", refPort, "Distance");
                    terminatorType = TerminatorType.DistanceMeterUnit;
                    if (DistView.DistanceUnit == DistanceUnit.Ft)
                        terminatorType = TerminatorType.DistanceFtUnit;
                    unitText = ResourceManager.Instance.GetString("Distance");
                }
                // The entry title is the header followed by the unit kind in parentheses, for
                // example "<header> (Distance) ".
                var deviceText = menu.Header + @" (" + unitText + @") ";
                _menuLengthDisplayType.IsInactive = true;
                MenuCtrl.ActivateParameterEntryBox(deviceText, menu.BindingData, terminatorType);
            }
            else
            {
                _menuLengthDisplayType.IsInactive = false;
            }
        }

        /// <summary>
        /// Binds to the selected port's Loss and enters it with the power unit terminator.
        /// </summary>
        private void MenuRefPlaneLossStateChanged(MenuButton menu, TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;
            var refPort = ReferencePlaneView.ReferencePorts[PortNo];
            menu.BindingData = new Binding("DataValue", refPort, "Loss");
            MenuCtrl.ActivateParameterEntryBox(menu.Header, menu.BindingData, TerminatorType.PowerUnit);
        }

        /// <summary>
        /// Binds to DistView.CutoffFrequency and enters it with the frequency unit terminator.
        /// </summary>
        private void MenuCutoffFrequencyStateChangedEvent(TwoParamEventArgs<ButtonType, ButtonState> e)
        {
            if (e.Arg2 != ButtonState.Clicked) return;

            CutoffFreqButton.BindingData = new Binding("DataValue", DistView, "CutoffFrequency");
            MenuCtrl.ActivateParameterEntryBox(CutoffFreqButton.Header, CutoffFreqButton.BindingData, TerminatorType.FreqUnit);
        }
        #endregion

        #region Menu Activity
        /// <summary>
        /// Re-enables the toggle and rebuilds velocity/cutoff visibility before subscribing.
        /// Removing the handler before adding it keeps repeated activations from subscribing twice.
        /// </summary>
        internal override void HandleMenuActivation()
        {
            base.HandleMenuActivation();
            _menuLengthDisplayType.IsInactive = false;
            UpdateMenusBasedOnDutType();
            if (DistView != null)
            {
                ((INotifyPropertyChanged)DistView).PropertyChanged -= DistanceViewPropertyChanged;
                ((INotifyPropertyChanged)DistView).PropertyChanged += DistanceViewPropertyChanged;
            }

            // Data Binding
            if (ReferencePlaneView != null)
            {

                BindingRefPlaneDisplayType();
            }


        }

        /// <summary>
        /// Unsubscribes and disposes the toggle's binding handler, so the next activation builds a
        /// fresh one. The toggle is left active for that next use.
        /// </summary>
        internal override void HandleMenuDeActivation()
        {
            base.HandleMenuDeActivation();
            if (DistView != null)
                ((INotifyPropertyChanged)DistView).PropertyChanged -= DistanceViewPropertyChanged;


            if (_refPlaneDisplayTypeBindingHandler != null)
            {
                _refPlaneDisplayTypeBindingHandler.Dispose();
                _refPlaneDisplayTypeBindingHandler = null;
            }

            _menuLengthDisplayType.IsInactive = false;
        }
        #endregion

        /// <summary>
        /// The binding is renewed on each activation, but the handler is created only when missing.
        /// Its lookup maps button index 0 to 0 and 1 to 1.
        /// </summary>
        private void BindingRefPlaneDisplayType()
        {
            _menuLengthDisplayType.BindingData =
             new Binding("SelectedValue",
                 ReferencePlaneView,
                  "IsRefExtensionInTime");
            if (_refPlaneDisplayTypeBindingHandler == null)
            {
                _refPlaneDisplayTypeBindingHandler =
                    new ToggleButtonBindingHandler<int, bool>(SyncContext, _menuLengthDisplayType)
                    {
                        ButtonToViewLookup = new Dictionary<int, int>()
                                    {
                                            {0,0},
                                            {1,1}                                     
                                    }
                    };
            }
            _refPlaneDisplayTypeBindingHandler.DataBinding = _menuLengthDisplayType.BindingData;
        }

        /// <summary>
        /// Only DutLineType changes matter here. They rerun the visibility update, which also
        /// repositions the menu.
        /// </summary>
        private void DistanceViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DutLineType")
                UpdateMenusBasedOnDutType();
        }
    }
}
