/*
 * Turns the battery and external-power readings of an IBattery view into one
 * MenuEnum.BatteryStatus value and raises StateChangedEvent whenever that value changes. Setting
 * BatteryView detaches from the old view, computes the state once for the new view and subscribes
 * to its BattExtPwrInfoUpdatedEvent. Each later update is posted through the synchronization
 * context given to the constructor, so UpdateBatteryState and the StateChangedEvent handlers run
 * there and not on the thread that raised the view's event. UpdateBatteryState first buckets the
 * charge into a BatteryLevelEnum step, then picks the fault, charging or discharging icon for that
 * step. Dispose detaches and drops the view.
 */
using System;
using ZENDARO.VnaGui.View;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using ZENDARO.VnaGui.VnaGui;

namespace ZENDARO.Gui.Common
{
    public class BatteryHandler : IDisposable
    {
        /// <summary>
        /// Nine coarse charge steps, used only inside this class; the fault, charging and
        /// discharging branches of UpdateBatteryState each map every step onto one
        /// MenuEnum.BatteryStatus value.
        /// </summary>
        enum BatteryLevelEnum
        {
            LevelRed = 0,
            LevelYellow = 1,
            Level25 = 2,
            Level37P5 = 3,
            Level50 = 4,
            Level62P5 = 5,
            Level75 = 6,
            Level87P5 = 7,
            LevelFull = 8
        }

        #region Members
        /// <summary>
        /// Null when no view is attached or after Dispose; UpdateBatteryState returns early then,
        /// which also covers updates posted before Dispose that run after it.
        /// </summary>
        private IBattery _batteryView;
        private readonly WindowsFormsSynchronizationContext _synContext;

        /// <summary>
        /// Last published state, compared in the BatteryState setter so StateChangedEvent fires
        /// only on a real change; it starts at default(MenuEnum.BatteryStatus).
        /// </summary>
        private MenuEnum.BatteryStatus _batteryState;
        #endregion

        #region Event Handler
        public event EventHandler<OneParamEventArg<MenuEnum.BatteryStatus>> StateChangedEvent;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the view without subscribing to it or computing a state; events and the first
        /// update begin only once the BatteryView property is set.
        /// </summary>
        public BatteryHandler(IBattery battery, WindowsFormsSynchronizationContext context)
        {
            _synContext = context;
            _batteryView = battery;
        }
        #endregion

        #region Properties
        public IBattery BatteryView
        {
            get
            {
                return _batteryView;
            }
            set
            {
                // Unbinding first detaches the handler from the previous view and keeps it from
                // being attached twice when the same view is assigned again.
                UnBindView();

                _batteryView = value;

                BindView();
            }
        }
        #endregion

        #region Methods

        #region View bind/unbind
        private void BindView()
        {
            if (_batteryView != null)
            {
                // Computed at once on the caller's thread, so the state is correct before the
                // first update event arrives.
                UpdateBatteryState();
                _batteryView.BattExtPwrInfoUpdatedEvent += BatteryViewBattExtPwrInfoUpdatedEvent;
            }
        }

        private void UnBindView()
        {
            if (_batteryView != null)
            {
                _batteryView.BattExtPwrInfoUpdatedEvent -= BatteryViewBattExtPwrInfoUpdatedEvent;
            }
            _batteryView = null;
        }
        #endregion

        #region Event Handlers

        private void BatteryViewBattExtPwrInfoUpdatedEvent(object sender, EventArgs e)
        {
            // Post hands the work to the stored context, so the state is recomputed and
            // StateChangedEvent raised there rather than on the thread that raised this event.
            _synContext.Post(UpdateBatteryState);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The critical flag wins over the low-warning flag, and both win over the percentage text.
        /// A value such as "87%" has its trailing percent signs trimmed and is parsed as 87. Text
        /// that fails to parse, including a null string, throws; the exception is swallowed and the
        /// initial LevelRed is returned.
        /// </summary>
        private BatteryLevelEnum GetBatteryLevel()
        {
            var batteryLevel = BatteryLevelEnum.LevelRed;
            if (_batteryView.BatteryLevelCritical)
            {
                batteryLevel = BatteryLevelEnum.LevelRed;
            }
            else if (_batteryView.BatteryLowWarning)
            {
                batteryLevel = BatteryLevelEnum.LevelYellow;
            }
            else
            {
                try
                {
                    var chargeT = Convert.ToInt32(_batteryView.BatteryLevel.TrimEnd('%'));

                    // Bands: exactly 100 is LevelFull; 82–99, 69–81, 56–68, 44–55, 31–43 and 18–30
                    // give the six partial steps; 5–17 gives LevelYellow. Anything the ranges
                    // miss, such as 3, 101 or -3, drops to the final else as LevelRed.
                    if (chargeT == 100)
                    {
                        batteryLevel = BatteryLevelEnum.LevelFull;
                    }
                    else if ((chargeT < 100) && (chargeT >= 82))
                    {
                        batteryLevel = BatteryLevelEnum.Level87P5;
                    }
                    else if ((chargeT < 82) && (chargeT >= 69))
                    {
                        batteryLevel = BatteryLevelEnum.Level75;
                    }
                    else if ((chargeT < 69) && (chargeT >= 56))
                    {
                        batteryLevel = BatteryLevelEnum.Level62P5;
                    }
                    else if ((chargeT < 56) && (chargeT >= 44))
                    {
                        batteryLevel = BatteryLevelEnum.Level50;
                    }
                    else if ((chargeT < 44) && (chargeT >= 31))
                    {
                        batteryLevel = BatteryLevelEnum.Level37P5;
                    }
                    else if ((chargeT < 31) && (chargeT >= 18))
                    {
                        batteryLevel = BatteryLevelEnum.Level25;
                    }
                    else if ((chargeT < 18) && (chargeT >= 5))
                    {
                        batteryLevel = BatteryLevelEnum.LevelYellow;
                    }
                    else
                    {
                        batteryLevel = BatteryLevelEnum.LevelRed;
                    }
                }
                catch (Exception)
                {
                }

            }
            return batteryLevel;
        }

        /// <summary>
        /// The order of checks decides the icon: no battery wins over everything, then any fault
        /// state, then external power. With a fault, the level picks a BatteryWarning icon. With
        /// power connected and charging it picks a BatteryConnected icon. With power connected but
        /// not charging, BatteryFull is shown whatever the level. Without power, the plain Battery
        /// icon for the level is used.
        /// </summary>
        private void UpdateBatteryState()
        {
            if (_batteryView == null)
            {
                return;
            }

            // The battery count is compared as text, so only the exact string "0" means no
            // battery; GetBatteryLevel is not called in that case.
            if (_batteryView.NumOfBattery == "0")
            {
                BatteryState = MenuEnum.BatteryStatus.BatteryNone;
                return;
            }

            var batteryLevel = GetBatteryLevel();

            if (_batteryView.BatteryFaultState != GuiEnum.FaultState.NoFault)
            {
                switch (batteryLevel)
                {
                    case BatteryLevelEnum.LevelRed:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarningRed;
                        break;
                    case BatteryLevelEnum.LevelYellow:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarningYellow;
                        break;
                    case BatteryLevelEnum.LevelFull:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning100;
                        break;
                    case BatteryLevelEnum.Level87P5:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning87P5;
                        break;
                    case BatteryLevelEnum.Level75:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning75;
                        break;
                    case BatteryLevelEnum.Level62P5:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning62P5;
                        break;
                    case BatteryLevelEnum.Level50:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning50;
                        break;
                    case BatteryLevelEnum.Level37P5:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning37P5;
                        break;
                    case BatteryLevelEnum.Level25:
                        BatteryState = MenuEnum.BatteryStatus.BatteryWarning25;
                        break;
                }
            }
            else
            {
                if (_batteryView.PowerConnected)
                {
                    if (_batteryView.IsCharging)
                    {
                        switch (batteryLevel)
                        {
                            case BatteryLevelEnum.LevelRed:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnectedRed;
                                break;
                            case BatteryLevelEnum.LevelYellow:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnectedYellow;
                                break;
                            case BatteryLevelEnum.LevelFull:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected100;
                                break;
                            case BatteryLevelEnum.Level87P5:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected87P5;
                                break;
                            case BatteryLevelEnum.Level75:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected75;
                                break;
                            case BatteryLevelEnum.Level62P5:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected62P5;
                                break;
                            case BatteryLevelEnum.Level50:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected50;
                                break;
                            case BatteryLevelEnum.Level37P5:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected37P5;
                                break;
                            case BatteryLevelEnum.Level25:
                                BatteryState = MenuEnum.BatteryStatus.BatteryConnected25;
                                break;
                        }
                    }
                    else
                    {
                        BatteryState = MenuEnum.BatteryStatus.BatteryFull;
                    }
                }
                else
                {
                    switch (batteryLevel)
                    {
                        case BatteryLevelEnum.LevelRed:
                            BatteryState = MenuEnum.BatteryStatus.BatteryRed;
                            break;
                        case BatteryLevelEnum.LevelYellow:
                            BatteryState = MenuEnum.BatteryStatus.BatteryYellow;
                            break;
                        case BatteryLevelEnum.LevelFull:
                            BatteryState = MenuEnum.BatteryStatus.Battery100;
                            break;
                        case BatteryLevelEnum.Level87P5:
                            BatteryState = MenuEnum.BatteryStatus.Battery87P5;
                            break;
                        case BatteryLevelEnum.Level75:
                            BatteryState = MenuEnum.BatteryStatus.Battery75;
                            break;
                        case BatteryLevelEnum.Level62P5:
                            BatteryState = MenuEnum.BatteryStatus.Battery62P5;
                            break;
                        case BatteryLevelEnum.Level50:
                            BatteryState = MenuEnum.BatteryStatus.Battery50;
                            break;
                        case BatteryLevelEnum.Level37P5:
                            BatteryState = MenuEnum.BatteryStatus.Battery37P5;
                            break;
                        case BatteryLevelEnum.Level25:
                            BatteryState = MenuEnum.BatteryStatus.Battery25;
                            break;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Public Noncontrol Content

        /// <summary>
        /// Setting an equal value does nothing; a different value is stored before
        /// StateChangedEvent is raised, so handlers that read BatteryState see the new value.
        /// </summary>
        public MenuEnum.BatteryStatus BatteryState
        {
            get { return _batteryState; }
            set
            {
                if (_batteryState != value)
                {
                    _batteryState = value;
                    OnStateChanged(_batteryState);
                }
            }
        }

        /// <summary>
        /// Handlers run synchronously on the thread that set BatteryState: the stored context for
        /// event-driven updates, or the caller's thread for the update made when a view is bound.
        /// </summary>
        protected void OnStateChanged(MenuEnum.BatteryStatus state)
        {
            if (StateChangedEvent != null)
            {
                StateChangedEvent(this, new OneParamEventArg<MenuEnum.BatteryStatus>(state));
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Detaches from the view and clears it, so updates that were already posted do nothing
        /// when they run.
        /// </summary>
        public void Dispose()
        {
            UnBindView();
        }

        #endregion
    }
}
