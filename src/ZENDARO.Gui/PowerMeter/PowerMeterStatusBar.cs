/*
 * Shows the power meter's frequency, zero state, offset, relative mode, max hold and running
 * average as a column of status items. The constructor builds the items from the menu controller's
 * current view. OnActivation then subscribes to the view's property changes, the controller's
 * view, relative-mode and sensor-activity events, the max hold button and culture changes, and
 * refreshes every item. RemovedEvents detaches those same handlers. When the controller swaps in a
 * new view, the bar moves its property-change subscription to the new view and repaints every item
 * from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components.StatusInfoBar;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;
using ZENDARO.Gui.PowerMeter.Menus;
using ZENDARO.PowerMeter.View;

namespace ZENDARO.Gui.PowerMeter
{
    public class PowerMeterStatusBar : StatusInfoBar
    {
        private StatusInfoBarItem _freqValueItem;
        private StatusInfoBarItem _zeroStateItem;
        private StatusInfoBarItem _offsetValueItem;
        private StatusInfoBarItem _relativeValueItem;
        private StatusInfoBarItem _maxHoldStateItem;
        private StatusInfoBarItem _runningAvgItem;
        private PowerMeterMenuController _pmMenucontroller;
        private IButton _maxHoldButton;
        private IPowerMeterView _powerMeterView;

        public PowerMeterStatusBar(PowerMeterMenuController menuController, MenuKeyControl menuKeyController)
            : base(menuController, menuKeyController)
        {
            // The view must be captured before InitializedItem runs, because the items read their
            // initial content from it.
            _pmMenucontroller = menuController;
            _powerMeterView = _pmMenucontroller.PowerMeterView;

            InitializeComponent();
            InitializedItem();
        }

        /// <summary>
        /// Both the offset and relative items get the in-line scale menu as their key name while an
        /// in-line sensor is active, and the amplitude menu otherwise.
        /// </summary>
        private void PMMenucontrollerSensorActivityChangedEvent(object sender, EventArgs e)
        {
            string offsetName = PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString();
            if (_pmMenucontroller.IsInLineSensorActive)
            {  
                offsetName = PowerMeterMenuEnum.MenuPanels.InLineScaleMenu.ToString();
            }

            _offsetValueItem.MenuKeyName = offsetName;
            _relativeValueItem.MenuKeyName = offsetName;


        }

        private void UpdateMenuKeyName()
        {
            // In the plain power meter mode the zero item points at the calibration menu; in any
            // other application mode it points at the in-line calibration menu.
            _zeroStateItem.MenuKeyName = (Main_Gui.AppMode == ApplicationMenus.MenuPm) ? PowerMeterMenuEnum.MenuPanels.MENU_CALIBRATION.ToString() : PowerMeterMenuEnum.MenuPanels.InLineCalibrationMenu.ToString();
        }

        /// <summary>
        /// The handler detaches from the old view first and attaches to the new one last, so the
        /// bar stays subscribed to exactly one view. If the controller hands back the same view, it
        /// still ends up with a single subscription.
        /// </summary>
        private void MenuControllerUpdateViewEvent(object sender, OneParamEventArg<int> e)
        {
            ((INotifyPropertyChanged)_powerMeterView).PropertyChanged -= PowerMeterViewPropertyChanged;

            _powerMeterView = ((PowerMeterMenuController)MenuController).PowerMeterView;

            UpdateFreqValue();
            UpdateAveragingCount();
            UpdateOffsetValue();
            UpdateZeroing();
            // Relative status is refreshed through the same handler the controller event uses;
            // that handler ignores its EventArgs, so null is passed.
            MenucontrollerRelativeModeChangedEvent(sender, null);
            UpdateMenuKeyName();

            ((INotifyPropertyChanged)_powerMeterView).PropertyChanged += PowerMeterViewPropertyChanged;
        }

        #region StatusInfoBarItem
        private void InitializedItem()
        {
            // Each item gets an index, a hard key id and a menu key name. The offset and relative
            // items share hard key 2, and the max hold and running average items share hard key 4
            // and the sweep menu.
            _freqValueItem = new StatusInfoBarItem(0)
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    HardKeyId = 1,
                    MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_FREQ.ToString(),
                    Content = _powerMeterView.TargetFrequency
                };

            _zeroStateItem = new StatusInfoBarItem(1)
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    HardKeyId = 3,
                    MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_CALIBRATION.ToString()
                };
            // This must run after _zeroStateItem is created, because it writes the mapped zero
            // state into that item.
            UpdateZeroing();

            _offsetValueItem = new StatusInfoBarItem(2)
            {
                Dock = System.Windows.Forms.DockStyle.Top,
                HardKeyId = 2,
                MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString(),
                Content = _powerMeterView.OffsetValue
            };

            _relativeValueItem = new StatusInfoBarItem(3)
            {
                Dock = System.Windows.Forms.DockStyle.Top,
                HardKeyId = 2,
                MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_AMPLITUDE.ToString(),
                Content = PowerMeterUtilities.RelativeStatus(_powerMeterView, Main_Gui.AppMode)
            };

            _maxHoldStateItem = new StatusInfoBarItem(4)
            {
                Dock = System.Windows.Forms.DockStyle.Top,
                HardKeyId = 4,
                MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SWEEP.ToString()              
            };
            //get MaxHold value from access menu controller
            _maxHoldButton = _pmMenucontroller.MaxHoldButton;
            // Max hold text comes from the menu button rather than the view, so the button
            // reference is kept for later refreshes and for the value-changed subscription.
            _maxHoldStateItem.Content = _maxHoldButton.StringValue;

            _runningAvgItem = new StatusInfoBarItem(4)
                {
                    Dock = System.Windows.Forms.DockStyle.Top,
                    HardKeyId = 4,
                    MenuKeyName = PowerMeterMenuEnum.MenuPanels.MENU_SWEEP.ToString(),
                    Content = _powerMeterView.RunningAverage
                };
            


            // Items are added in the reverse of their index order, ending with the frequency item.
            ControlAdd(_runningAvgItem);
            ControlAdd(_maxHoldStateItem);
            ControlAdd(_relativeValueItem);
            ControlAdd(_offsetValueItem);
            ControlAdd(_zeroStateItem);
            ControlAdd(_freqValueItem);

            UpdateTitle();
        }
        #endregion

        #region Update
        private void UpdateFreqValue()
        {
            // Only the text before the first comma is shown, so "a,b" becomes "a". If the string
            // starts with a comma, the first part is empty and the item keeps its previous
            // content.
            string result = _powerMeterView.TargetFrequency.ToPresentationString(TerminatorType.FreqUnit);
            string[] resultArray = result.Split(new[] { ',' });
            // Filter out an empty value at the start
            if (resultArray[0] != String.Empty)
            {
                _freqValueItem.Content = resultArray[0];
            }
        }

        private void UpdateAveragingCount()
        {
            _runningAvgItem.Content = _powerMeterView.AveragingCount;
        }

        private void UpdateZeroing()
        {
            string result;
            // On maps to "On", Zeroed to "Ok", Off to "--" and Error to "Error". Any other state
            // falls to the default and shows "Off".
            switch (_powerMeterView.ZeroState)
            {
                case ZeroStateEnum.On:
                        result = "On";
                    break;
                case ZeroStateEnum.Zeroed:
                        result = "Ok";
                    break;
                case ZeroStateEnum.Off:
                        result = "--";
                    break;
                case ZeroStateEnum.Error:
                        result = "Error";
                    break;
                default:
                    result = "Off";
                    break;
                
            }
            _zeroStateItem.Content = result;
        }

        private void UpdateOffsetValue()
        {
            // Commas become spaces, so "a,b" is shown as "a b". Unlike the frequency, the whole
            // string is kept.
            _offsetValueItem.Content = _powerMeterView.OffsetValue.Replace(",", " ");
        }

        [CrossThreadMethod]
        private void PowerMeterViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Dispatches on the property name, and any name not listed here is ignored. A
            // SensorConnected change refreshes the relative status.
            if (e.PropertyName.Equals("TargetFrequency"))
            {
                UpdateFreqValue();
            }
            else if (e.PropertyName.Equals("AveragingCount"))
            {
                UpdateAveragingCount();
            }
            else if (e.PropertyName.Equals("OffsetValue"))
            {
                UpdateOffsetValue();
            }
            else if (e.PropertyName.Equals("ZeroState"))
            {
                UpdateZeroing();
            }
            else if (e.PropertyName.Equals("SensorConnected"))
            {
                MenucontrollerRelativeModeChangedEvent(sender, null);
            }
        }

        private void MaxHoldButtonValueChangedEvent(object sender, OneParamEventArg<int> e)
        {
            UpdateMaxHoldValue();
        }

        private void UpdateMaxHoldValue()
        {
            _maxHoldStateItem.Content = _maxHoldButton.StringValue;
        }

        private void MenucontrollerRelativeModeChangedEvent(object sender, EventArgs e)
        {
            UpdateRelativeModeValue();
        }

        private void UpdateRelativeModeValue()
        {
            // The relative text depends on both the current view and the application mode. That is
            // why view swaps, sensor connection changes and culture changes all route here.
            _relativeValueItem.Content = PowerMeterUtilities.RelativeStatus(_powerMeterView, Main_Gui.AppMode);
        }
        #endregion

        #region language & initialization

        //update when language or font setting changes
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            // The 9 pt regular font is rebuilt from the current font family before every title and
            // value is rewritten.
            UpdateFont(new Font(FontFactoryController.Instance.FontFamilyName, 9f, FontStyle.Regular));
            UpdateTitle();
            UpdateFreqValue();
            UpdateAveragingCount();
            UpdateOffsetValue();
            UpdateZeroing();
            UpdateMaxHoldValue();
            UpdateRelativeModeValue();
        }

        private void UpdateTitle()
        {
            // The frequency and zero titles are fixed strings; the other four are looked up in the
            // current culture's resources.
            _freqValueItem.Title = "Freq (MHz)";
            _zeroStateItem.Title = "Zero Status";
            _offsetValueItem.Title = ResourceManager.Instance.GetString("OffsetValue");
            _relativeValueItem.Title = ResourceManager.Instance.GetString("Relative");
            _maxHoldStateItem.Title = ResourceManager.Instance.GetString("MaxHold");
            _runningAvgItem.Title = ResourceManager.Instance.GetString("RunningAVG");
        }

        /// <summary>
        /// Layout is suspended while the bar's size, colour and name are set, and resumed without
        /// forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // PowerMeterStatusBar
            // 

            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor = Color.Black;
            Name = "PowerMeterStatusBar";
            Size = new Size(79, 359);

            ResumeLayout(false);
        }
        #endregion


        #region overriden functions
        /// <summary>
        /// The base activation runs first. Then the controller and view are re-read from
        /// MenuController, so the bar works against the controller that is current at activation.
        /// </summary>
        internal override void OnActivation()
        {

            base.OnActivation();

            _pmMenucontroller = (PowerMeterMenuController)MenuController;
            _powerMeterView = _pmMenucontroller.PowerMeterView;

            //record hookup and update
            _maxHoldButton.ValueChangedEvent += MaxHoldButtonValueChangedEvent;

            //language binding
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;

            ((INotifyPropertyChanged)_powerMeterView).PropertyChanged += PowerMeterViewPropertyChanged;

            MenuController.UpdateViewEvent += MenuControllerUpdateViewEvent;

            _pmMenucontroller.RelativeModeChangedEvent += MenucontrollerRelativeModeChangedEvent;
            _pmMenucontroller.SensorActivityChangedEvent +=
                PMMenucontrollerSensorActivityChangedEvent;

            //first time things need be setup up
            UpdateFont(new Font(FontFactoryController.Instance.FontFamilyName, 9f, FontStyle.Regular));

            UpdateTitle();
            UpdateFreqValue();
            UpdateAveragingCount();
            UpdateOffsetValue();
            UpdateZeroing();
            UpdateMaxHoldValue();
            UpdateRelativeModeValue();
            // This sets only the zero item's key name. The offset and relative key names change
            // only at construction and through the sensor activity event.
            UpdateMenuKeyName();


        }

        /// <summary>
        /// Detaches each handler that OnActivation attaches, so the two methods must be changed
        /// together. The view unsubscribed here is whichever one the last view swap installed.
        /// </summary>
        protected override void RemovedEvents()
        {
            base.RemovedEvents();
            //stop the update event
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            _maxHoldButton.ValueChangedEvent -= MaxHoldButtonValueChangedEvent;
            MenuController.UpdateViewEvent -= MenuControllerUpdateViewEvent;
            _pmMenucontroller.RelativeModeChangedEvent -= MenucontrollerRelativeModeChangedEvent;
            _pmMenucontroller.SensorActivityChangedEvent -=
                PMMenucontrollerSensorActivityChangedEvent;

            ((INotifyPropertyChanged)_powerMeterView).PropertyChanged -= PowerMeterViewPropertyChanged;
        }

        #endregion

    }
}
