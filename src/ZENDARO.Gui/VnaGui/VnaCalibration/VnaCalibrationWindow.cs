using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.Common.Events;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaApp.VnaEnum;
using ButtonState = ZENDARO.Gui.Common.Menus.Enumerations.ButtonState;
using CalModeType = ZENDARO.VnaGui.View.GuiEnum.CalModeType;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    /// <summary>
    /// Calibration window of the models whose calibration handler asks for it (VnaCalibrationHandler,
    /// PNA models). It lists the measurements the view's cal still needs, one step per measurement
    /// and port, then the Apply step. The action button closes the window reporting the current
    /// step with CalDeactivatedType.Action, so the handler measures it (or applies the cal) and
    /// opens the window again; Escape closes it reporting Esc, which aborts the cal. The back button
    /// goes to the previous step; on the first step it aborts the cal in the view.
    /// </summary>
    public class VnaCalibrationWindow : DialogBaseControl, IVnaCalibration
    {
        private readonly InfoPanel _calStepPanel;
        private readonly VnaCalibrationWindowMenuController _menuCtrl;
        private readonly List<VnaCalibrationSteps> _calSteps = new List<VnaCalibrationSteps>();
        private IRFCal _rfCalView;
        private int _currentCalStep;
        private CalDeactivatedType _calDeactivatedType = CalDeactivatedType.Esc;

        public VnaCalibrationWindow()
        {
            SuspendLayout();
            _calStepPanel = new InfoPanel { Dock = DockStyle.Fill };
            AddControl(_calStepPanel);
            _menuCtrl = new VnaCalibrationWindowMenuController(this) { Dock = DockStyle.Fill };
            AddMenu(_menuCtrl);
            DefaultMessage = "DefaultDialogESCAbortMessage";
            ResumeLayout();
        }

        public IRFCal RFCalView
        {
            get { return _rfCalView; }
            set
            {
                _rfCalView = value;
                _menuCtrl.RFCalView = value;
            }
        }

        public CalModeType DialogMode { get; set; }

        public event EventHandler<TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType>> CalibrationDialogDeactivateEvent;

        internal override void OnActivation()
        {
            base.OnActivation();
            _calDeactivatedType = CalDeactivatedType.Esc;
            Title = ResourceManager.Instance.GetString("Calibration");

            _menuCtrl.SyncContext = SyncContext;
            _menuCtrl.ParameterEntryBox = ParameterEntryBox;
            _menuCtrl.AppManager = AppMngr;
            _menuCtrl.DialogHandler = DialogMngr;
            _menuCtrl.ActiveMenuKeyName = "VnaCalibration_Setting";
            _menuCtrl.BindButtons();
            _menuCtrl.ActionMenu.ActionButtonClickedEvent += ActionMenuActionButtonClickedEvent;
            _menuCtrl.ActionMenu.MoveStateButtonClickedEvent += ActionMenuMoveStateButtonClickedEvent;

            PopulateCalibrationSteps();
            // The window opens on the first step still to be measured (the Apply step when all
            // are done).
            CurrentCalibrationStep = _calSteps.FindIndex(step => step.StepStatus != CalStepStatusEnum.Done);
        }

        internal override void OnDeactivation()
        {
            _menuCtrl.ActionMenu.ActionButtonClickedEvent -= ActionMenuActionButtonClickedEvent;
            _menuCtrl.ActionMenu.MoveStateButtonClickedEvent -= ActionMenuMoveStateButtonClickedEvent;
            _menuCtrl.UnBindButtons();
            base.OnDeactivation();

            var handler = CalibrationDialogDeactivateEvent;
            if (handler != null)
            {
                handler(this, new TwoParamEventArgs<VnaCalibrationSteps, CalDeactivatedType>(_calSteps[_currentCalStep], _calDeactivatedType));
            }
        }

        private int CurrentCalibrationStep
        {
            set
            {
                _currentCalStep = value;
                var step = _calSteps[value];
                _menuCtrl.CurrentCalStep = value;
                _menuCtrl.UpdateCalButtons(step.StepType == CalStepType.Apply ? "Apply" : "Measure",
                                           value > 0 ? "Previous Step" : null);

                var lines = new List<string>();
                foreach (var calStep in _calSteps)
                {
                    lines.Add((calStep.StepNum == step.StepNum ? "> " : "  ") + calStep.StepNum + ". " + calStep.StepDescription +
                              (calStep.StepStatus == CalStepStatusEnum.Done ? " ... " + ResourceManager.Instance.GetString("Done") : string.Empty));
                }
                _calStepPanel.Message = lines;
                _calStepPanel.UpdateMessage();
            }
        }

        /// <summary>
        /// One step for each measurement and port of the view's cal, in the table's order, then the
        /// Apply step. In the thru update mode every step measures a thru update.
        /// </summary>
        private void PopulateCalibrationSteps()
        {
            _calSteps.Clear();
            foreach (var calMeasurement in RFCalView.MeasurementsCompletedTable)
            {
                foreach (var portMeasurement in calMeasurement.Value.Measurement)
                {
                    _calSteps.Add(new VnaCalibrationSteps
                    {
                        StepNum = _calSteps.Count + 1,
                        KeyName = _calSteps.Count.ToString(),
                        StepType = CalStepType.Measure,
                        Measurement = DialogMode == CalModeType.ThruUpdate ? CalMeasurementType.ThruUpdate : calMeasurement.Key,
                        Port = portMeasurement.Key,
                        StepDescription = calMeasurement.Key + ", " + portMeasurement.Key,
                        StepStatus = portMeasurement.Value.IsDone ? CalStepStatusEnum.Done : CalStepStatusEnum.Incomplete,
                        IsRequired = !portMeasurement.Value.IsOptional
                    });
                }
            }
            _calSteps.Add(new VnaCalibrationSteps
            {
                StepNum = _calSteps.Count + 1,
                KeyName = _calSteps.Count.ToString(),
                StepType = CalStepType.Apply,
                StepDescription = ResourceManager.Instance.GetString("Apply"),
                StepStatus = CalStepStatusEnum.Incomplete,
                IsRequired = true
            });
        }

        private void ActionMenuActionButtonClickedEvent(object sender, OneParamEventArg<ButtonState> e)
        {
            _calDeactivatedType = CalDeactivatedType.Action;
            OnEscapeKeyPressed();
        }

        private void ActionMenuMoveStateButtonClickedEvent(object sender, TwoParamEventArgs<ButtonState, string> e)
        {
            var step = _currentCalStep > 0 ? _currentCalStep - 1 : 0;
            if (step == 0)
            {
                SyncContext.Send(() => RFCalView.AbortCal());
            }
            CurrentCalibrationStep = step;
        }
    }
}
