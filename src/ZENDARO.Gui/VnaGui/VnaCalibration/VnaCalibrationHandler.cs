/*
 * Runs a VNA calibration session between a calibration dialog and an RF calibration view. StartCal
 * opens the dialog and switches the user calibration off. Each time the dialog closes, the handler
 * aborts, starts an automatic cal, applies the finished cal, or measures one standard and waits
 * for that step's event, which reopens the dialog. Several boolean properties own event
 * subscriptions: true subscribes, false unsubscribes, and setting an unchanged value does nothing.
 * While a cal is in process the front panel is disabled and Escape is caught to abort, so
 * RFCalView and MenuCtrl must be set before StartCal.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Configurable;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Core;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    public class VnaCalibrationHandler
    {
        private IRFCal _rfCalView;
        private readonly IVnaCalibration _appCtrl;
        private bool _waitingCalStepCompletedEvent;
        private bool _waitingCalCompletedEvent;
        private bool _vnaCalDialogActive;
        private bool _vnaCalInProcess;
        private BaseMenuController _menuCtrl;
        /// <summary>
        /// Set by StartCal when the user calibration was On before it was switched off, so an abort
        /// can turn it back on with the existing cal's mode; cleared after that restore or when a
        /// new cal completes.
        /// </summary>
        private bool _isCalTurnedOff;

        public VnaCalibrationHandler(InstrumentEnum instrumentType)
        {
            _vnaCalInProcess = false;
            
            // PNABase and PNA_TypeKA get VnaCalibrationWindow and every other instrument type gets
            // AdvanceCalibrationWindow; both are later cast to DialogBaseControl, so both must
            // derive from it.
            switch (instrumentType)
            {
                case InstrumentEnum.PNABase:
                case InstrumentEnum.PNA_TypeKA:
                    _appCtrl = new VnaCalibrationWindow();
                    break;
                default:
                    _appCtrl = new AdvanceCalibrationWindow();
                    break;
            }
        }

        public BaseMenuController MenuCtrl
        {
            get { return _menuCtrl; }
            set
            {
                _menuCtrl = value;
            }
        }

        public bool VnaCalInProcess
        {
            get { return _vnaCalInProcess; }
            set
            {
                // Side effects run only on a real change, so setting false twice does not
                // re-enable the panel or unsubscribe twice.
                if (_vnaCalInProcess != value)
                {
                    _vnaCalInProcess = value;
                    if (value)
                    {
                        _menuCtrl.EnableDisableFrontPanel(UserInputDisableType.Calibration);
                        // Removing before adding keeps at most one key handler attached.
                        _menuCtrl.MenuKeyPressedEvent -= MenuCtrlMenuKeyPressedEvent;
                        _menuCtrl.MenuKeyPressedEvent += MenuCtrlMenuKeyPressedEvent;
                    }
                    else
                    {
                        // Clearing both waits unsubscribes from the view's step and completion
                        // events, so a late event cannot reopen the dialog after the session ends.
                        WaitingCalStepCompletedEvent = false;
                        WaitingCalCompletedEvent = false;
                        _menuCtrl.EnableDisableFrontPanel(UserInputDisableType.None);
                        _menuCtrl.MenuKeyPressedEvent -= MenuCtrlMenuKeyPressedEvent;

                        // If the dialog is still shown, focus returns to it once the front panel
                        // is usable again.
                        if (VnaCalDialogActive)
                        {
                            ((DialogBaseControl)_appCtrl).Focus();
                        }
                    }
                }
            }
        }

        
        private void MenuCtrlMenuKeyPressedEvent(object sender, MenuKeysEventArgs e)
        {
            // Only an Escape key-down is acted on; every other key is left unhandled for the menu.
            if (e.KeyCode == MenuKeysCode.KEY_ESCAPE &&
                e.KeyGesture == MenuKeysCode.KEY_DOWN)
            {
                if (!_rfCalView.CalAbortAllowed)
                {
                    Sounds.Beep();
                }
                else
                {
                    VnaAbortCal();
                }
                // The key is consumed even when abort is refused and only a beep sounds.
                e.Handled = true;
            }
        }

        
        public IRFCal RFCalView
        {
            get
            {
                return _rfCalView;
            }
            set
            {
                // The abort handler is moved from the old view to the new one; a null value would
                // throw when subscribing.
                if (_rfCalView != null)
                {
                    _rfCalView.CalAbortedEvent -= RFCalViewAbortCalEvent;
                }

                _rfCalView = value;
                _rfCalView.CalAbortedEvent += RFCalViewAbortCalEvent;
            }
        }

      
        public bool WaitingCalStepCompletedEvent
        {
            get { return _waitingCalStepCompletedEvent; }
            private set
            {
                if (_waitingCalStepCompletedEvent != value)
                {
                    _waitingCalStepCompletedEvent = value;
                    // Only RFCalViewCalStepCompleted uses this subscription, and it clears the
                    // flag again, so each wait catches one step.
                    if (_waitingCalStepCompletedEvent)
                    {
                        _rfCalView.CalStepCompleted += RFCalViewCalStepCompleted;
                    }
                    else
                    {
                        _rfCalView.CalStepCompleted -= RFCalViewCalStepCompleted;
                    }
                }
            }
        }

        
        public bool WaitingCalCompletedEvent
        {
            get { return _waitingCalCompletedEvent; }
            private set
            {
                if (_waitingCalCompletedEvent != value)
                {
                    _waitingCalCompletedEvent = value;
                    if (_waitingCalCompletedEvent)
                    {
                        _rfCalView.CalCompletedEvent += RFCalViewCalCompletedEvent;
                    }
                    else
                    {
                        _rfCalView.CalCompletedEvent -= RFCalViewCalCompletedEvent;
                    }
                }
            }
        }

     
        public bool VnaCalDialogActive
        {
            get { return _vnaCalDialogActive; }
            private set
            {
                if (_vnaCalDialogActive != value)
                {
                    _vnaCalDialogActive = value;
                    if (value)
                    {
                        // The dialog gets the current view and mode before it is shown; its
                        // deactivate event drives the next step of the session.
                        _appCtrl.RFCalView = _rfCalView;
                        _appCtrl.DialogMode = DialogMode;
                        _menuCtrl.ActivateApplicationWindow((DialogBaseControl)_appCtrl);
                        _appCtrl.CalibrationDialogDeactivateEvent += AppCtrlCalibrationDialogDeactivateEvent;
                    }
                    else
                    {
                        _appCtrl.CalibrationDialogDeactivateEvent -= AppCtrlCalibrationDialogDeactivateEvent;
                    }
                }
            }
        }

        
        public CalModeType DialogMode{get;set;}

       
        /// <summary>
        /// Starts the automatic sequence; its result arrives later through CalCompletedEvent, which
        /// the caller subscribes to first.
        /// </summary>
        [Async]
        private void InstaCalStart()
        {
            _rfCalView.BeginInstaCal();            
        }

        
        [Async]
        private void OSLFinalized()
        {
            _rfCalView.SetCalComplete();
        }

       
        /// <summary>
        /// Automatic mode uses AbortInstaCal and other modes AbortCal; the view then raises
        /// CalAbortedEvent, which ends the session in RFCalViewAbortCalEvent.
        /// </summary>
        [Async]
        private void AbortCal()
        {
            if (_rfCalView.CalMode == CalMode.Automatic)
            {
                _rfCalView.AbortInstaCal();
            }
            else
            {
                _rfCalView.AbortCal();
            }         
        }

        
        [CrossThreadMethod(true)]
        private void HandleCalStepCompletedEvent(CalMeasurementType type)
        {
            // The wait ends first, so a second step event is ignored until the next measurement is
            // requested.
            WaitingCalStepCompletedEvent = false;
            switch (type)
            {
                case CalMeasurementType.Open:
                    VnaCalDialogActive = true;
                    break;
                case CalMeasurementType.Short:
                case CalMeasurementType.Load:
                case CalMeasurementType.Isol:
                    VnaCalDialogActive = true;
                    break;
                case CalMeasurementType.Thru:
                case CalMeasurementType.Receiver1Select:
                case CalMeasurementType.Receiver2Select:
                case CalMeasurementType.ReceiversSourceSelect:
                    VnaCalDialogActive = true;
                    break;
                // After CalPowerSensor1, NoCalPowerSensor1 or CalPowerSensor2 the dialog stays
                // closed; any type not listed here also leaves it closed.
                case CalMeasurementType.CalPowerSensor1:
                case CalMeasurementType.NoCalPowerSensor1:
                case CalMeasurementType.CalPowerSensor2:
                    break;
                case CalMeasurementType.NoCalPowerSensor2:
                    VnaCalDialogActive = true;
                    break;
            }
        }

        
        private void RFCalViewCalStepCompleted(object sender, TwoParamEventArgs<PortNumberEnum, CalMeasurementType> e)
        {
            Sounds.EndOfSweep();
            HandleCalStepCompletedEvent(e.Arg2);
        }

       
        [CrossThreadMethod(true)]
        private void RFCalViewCalCompletedEvent(object sender, EventArgs e)
        {
            Sounds.EndOfSweep();               
            // Clearing _isCalTurnedOff after completion keeps the new cal, so a later Escape does
            // not bring back the old one.
            VnaCalInProcess = false;
            _isCalTurnedOff = false;
        }

     
        [CrossThreadMethod(true)]
        private void RFCalViewAbortCalEvent(object sender, EventArgs e)
        {
            // Ends the session and, if StartCal switched a user cal off, turns it back on with the
            // existing cal's mode.
            VnaCalInProcess = false;
            if (_isCalTurnedOff)
            {
                _rfCalView.UserCalStatus = OnOffStatus.On;
                _rfCalView.CalMode = _rfCalView.ExistingCal.CalMode;
                _isCalTurnedOff = false;
            }
        }

        
        /// <summary>
        /// During a measurement the abort goes to the view, and any restore waits for
        /// CalAbortedEvent; when idle, the old cal is restored here at once.
        /// </summary>
        private void VnaAbortCal()
        {
            if (_vnaCalInProcess)
            {
                AbortCal();
            }
            else
            {
                if (_isCalTurnedOff)
                {
                    _rfCalView.UserCalStatus = OnOffStatus.On;
                    _rfCalView.CalMode = _rfCalView.ExistingCal.CalMode;
                    _isCalTurnedOff = false;
                }
            }
        }

      
        [Async]
        private void HandleCalSteps(VnaCalibrationSteps steps)
        {
            _rfCalView.Measure(steps.Port, steps.Measurement);
        }

        
        [CrossThreadMethod(true)]
        private void AppCtrlCalibrationDialogDeactivateEvent(
            object sender,
            TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType> e)
        {
            // The dialog is marked closed first, which unsubscribes this handler; the steps below
            // may open it again.
            VnaCalDialogActive = false;
            
                // Esc aborts. Otherwise automatic mode runs the whole cal, a manual Apply step
                // finalizes it, and any other manual step measures one standard.
                if (e.Arg2 == CalDeactivatedType.Esc)
                {
                    VnaAbortCal();
                }
                else
                {

                    if (_rfCalView.CalMode == CalMode.Automatic)
                    {
                        // The handlers are subscribed before the start call, so a completion
                        // raised during it is still caught.
                        VnaCalInProcess = true;
                        WaitingCalCompletedEvent = true;
                        InstaCalStart();
                    }
                    else
                    {
                        if (e.Arg1.StepType == CalStepType.Apply)
                        {
                            // Finalizing does not set VnaCalInProcess, so the front panel stays
                            // enabled while waiting for completion.
                            WaitingCalCompletedEvent = true;
                            OSLFinalized();
                        }
                        else
                        {
                            VnaCalInProcess = true;
                            // Marking the cal in process disables the front panel and routes
                            // Escape to abort while the standard is measured.
                            WaitingCalStepCompletedEvent = true;
                            HandleCalSteps(e.Arg1);
                        }
                    }
                }
            
        }

        
        /// <summary>
        /// Starts a session: mode normalization, a cleared measurement table, dialog activation,
        /// then user cal off.
        /// </summary>
        internal void StartCal()
        {
            // Any mode other than ThruUpdate is treated as Standard, for example ThruUpdate stays
            // ThruUpdate and every other value becomes Standard.
            _rfCalView.IsThruUpdate = DialogMode == CalModeType.ThruUpdate;
            DialogMode = _rfCalView.IsThruUpdate ? CalModeType.ThruUpdate : CalModeType.Standard;
            _rfCalView.ClearMeasurementCompletedTable();
            // If a previous session was still marked in process, this drops its waits and
            // re-enables the front panel.
            VnaCalInProcess = false;
            VnaCalDialogActive = true;
            // For example, On gives true and abort paths restore On later, while Off gives false
            // and nothing is restored.
            _isCalTurnedOff = _rfCalView.UserCalStatus == OnOffStatus.On;
            _rfCalView.UserCalStatus = OnOffStatus.Off;
        }
    }
}
