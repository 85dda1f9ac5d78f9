/*
 * Drives the GUI side of an easyTest run. When the system control reports entering ETT mode, the
 * manager starts the ETT control, switches the view and subscribes to step and recall events, then
 * requests the first step. Each delivered step goes to HandleNextStep, which fills in the control,
 * locks touch panels according to the step type, shows image steps in a lazily created form,
 * invokes the step and may auto-advance. The run ends on a null step, on the Escape prompt, or in
 * HandleMoveNextStep; each of these goes through HandleEttCompleted, which undoes the
 * subscriptions and the view changes. EttControl and SystemControlView must be assigned before a
 * run starts, because the handlers dereference both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Components.EasyTestTool;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.Gui.Common.Menus.Enumerations;
using ZENDARO.Gui.Common.Menus.MenuItems;

using ZENDARO.SysServices;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.VnaGui.View;


namespace ZENDARO.Gui.EasyTestToolManager
{
    public class EttManager : IEttManager
    {
        #region Private member variables

        /// <summary>
        /// Guards only _processMode, through the IsProcessing property.
        /// </summary>
        private readonly object _stateLock = new object();
        private bool _processMode;

        private ISystemControl _systemControlView;
        private EasyTestToolControl _ettCtrl;
        /// <summary>
        /// Guards creation, showing, hiding and disposal of _imageForm together with
        /// ImageDisplayed.
        /// </summary>
        private readonly object _imageFormLock = new object();
        private readonly Main_Gui _gui;
        /// <summary>
        /// Serializes key handling in ImageFormKeyDown.
        /// </summary>
        private readonly object _lockObj = new object();
        private bool _lockedPanel;
        private ImageForm _imageForm;

        #endregion

        /// <summary>
        /// The main form supplies view-mode switching, panel locking, layout sizes for the image
        /// form and the dialog manager.
        /// </summary>
        public EttManager(Main_Gui form)
        {
            _gui = form;        
        }

        /// <summary>
        /// Common handling when ETT completed or aborted
        /// </summary>
        /// <param name="isAborted">Specification flag as Aborted for ETT step</param>
        private void HandleEttCompleted(bool isAborted)
        {
            try
            {
                // The IsProcessing check makes a second completion or abort call a no-op, apart
                // from the unlock in the finally block.
                if (IsProcessing)
                {
                    IsProcessing = false;

                    // The image is hidden before its form is disposed, so the next run builds a
                    // fresh form.
                    CloseImage();
                    DisposeImageForm();

                    // These removals mirror the subscriptions made in
                    // EasyTestToolEnteredEttModeEvent.
                    if (_systemControlView != null)
                    {
                        _systemControlView.EasyTestTool.NextStepEvent -= EasyTestToolNextStepEvent;
                        _systemControlView.File.RecallMessageEvent -= File_RecallMessageEvent;
                    }

                    _ettCtrl.NextButtonClickedEvent -= EttCtrlNextButtonClickedEvent;
                    _gui.UpdateViewMode(ViewMode.Normal);
                    // Clearing IsLocked also hides the lock indicator on the ETT control.
                    IsLocked = false;

                    if (isAborted)
                    {
                        MessageCenter.Instance.ShowMessageBox("easyTest Aborted",
                                                              "easyTest has been aborted. Closing...",
                                                              5,
                                                              new List<string> { "Dismiss" });
                    }
                    else
                    {
                        MessageCenter.Instance.ShowMessageBox("easyTest Completed",
                                                              "easyTest Completed. Closing...",
                                                              5,
                                                              new List<string> { "Dismiss" });
                    }

                    _ettCtrl.Stop();
                }
            }
            finally
            {
                // Panels are always returned to unlocked here, even when no run was active or an
                // exception escaped.
                _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.None);
            }
        }

        /// <summary>
        /// Handler for easyTestTool entering easyTest Mode (ETT Mode)
        /// </summary>
        [CrossThreadMethod]
        private void EasyTestToolEnteredEttModeEvent(object sender, EventArgs e)
        {
            // Only the first entry event of a run starts the control and subscribes, so repeated
            // entry events don't add duplicate handlers.
            if (!IsProcessing)
            {
                IsProcessing = true;

                // make ETT Control visible
                
                _ettCtrl.Start();
                _gui.UpdateViewMode(ViewMode.Ett);

                _ettCtrl.NextButtonClickedEvent += EttCtrlNextButtonClickedEvent;

                if (_systemControlView != null)
                {
                    _systemControlView.EasyTestTool.NextStepEvent += EasyTestToolNextStepEvent;
                    _systemControlView.File.RecallMessageEvent += File_RecallMessageEvent;                    
                }
            }

            // Every entry event still requests a step. The step arrives through NextStepEvent and
            // is processed in HandleNextStep.
            if (_systemControlView != null)
            { 
                _systemControlView.EasyTestTool.MoveToNextStep();
            }
        }

        /// <summary>
        /// Handler when NEXT button has been clicked
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void EttCtrlNextButtonClickedEvent(object sender, EventArgs e)
        {
            HandleMoveNextStep();
        }

        /// <summary>
        /// Handler for get next step from Gui class.
        /// </summary>
        private void EasyTestToolNextStepEvent(object sender, OneParamEventArg<EttStep> e)
        {
            HandleNextStep(e.Arg1);
        }

        /// <summary>
        /// Allow for systemControl to be updated at that later (control has not been constructed yet).
        /// </summary>
        public EasyTestToolControl EttControl
        {
            // Must be assigned before a run starts: the entry, step and IsLocked code all
            // dereference _ettCtrl.
            set { _ettCtrl = value; }
        }

        /// <summary>
        /// Property for accessing <see cref="ISystemControl"/> and setting up event handlers 
        /// for <see cref="IEasyTestTool" />.
        /// </summary>
        public ISystemControl SystemControlView
        {
            get { return _systemControlView; }
            set
            {
                // Moves the entry-mode handler from the old view to the new one, and the step
                // handler too when a run is in progress. The new value must not be null, because
                // it is subscribed to straight away.
                if (_systemControlView != null)
                {
                    _systemControlView.EasyTestTool.EnteredEttModeEvent -= EasyTestToolEnteredEttModeEvent;
                    if (IsProcessing)
                    {
                        _systemControlView.EasyTestTool.NextStepEvent -= EasyTestToolNextStepEvent;
                    }
                }

                _systemControlView = value;
                _systemControlView.EasyTestTool.EnteredEttModeEvent += EasyTestToolEnteredEttModeEvent;

                if (IsProcessing)
                {
                    _systemControlView.EasyTestTool.NextStepEvent += EasyTestToolNextStepEvent;
                }
            }
        }

        /// <summary>
        /// Get notification about Recall progress and respond with appropriate MessageBox
        /// </summary>
        private void File_RecallMessageEvent(object sender, OneParamEventArg<SaveRecallMessage> e)
        {
            // Two recall outcomes are only logged and two show a dismissable message box. Any
            // other value is ignored.
            switch (e.Arg1)
            {
                case SaveRecallMessage.CalFileMissing:
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.RecallErrorCalFileMissing);
                    break;
                case SaveRecallMessage.ClearingExistingCal:
                    MessageCenter.Instance.ShowMessageBox("Warning - Existing Calibration Cleared",
                        "Existing calibration is no longer valid and\nhas been cleared.\nCalibration in setup file is invalid and\nwas not recalled.\n\nPlease calibrate before proceeding.",
                        10,
                        new List<string> { "Dismiss" });
                    break;
                case SaveRecallMessage.None:
                    MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.RecallCompleted);
                    break;
                case SaveRecallMessage.RecalledSetupCal:
                    MessageCenter.Instance.ShowMessageBox("Calibration Recalled",
                                                          "Recalled stored settings and calibration from setup file.\n\n" +
                                                          "Please use the original test cables/adapters to minimize measurement errors. " +
                                                          "For highest accuracy, recalibration is recommended.",
                                                          10,
                                                          new List<string> {"Dismiss"});
                    break;
            }
        }

        /// <summary>
        /// Display image along with small side panel of buttons so touch input is still enabled.
        /// </summary>
        /// <param name="imageByte"></param>
        private void DisplayImage(byte[] imageByte)
        {
            lock (_imageFormLock)
            {
                // Created once on first use and reused for later image steps until
                // DisposeImageForm clears it.
                if (_imageForm == null)
                {            
                    _imageForm = new ImageForm();

                    // size image form
                    var height = _gui.Height - _gui.NorthPanel.Height;
                    var width = _gui.Width - _gui.EastPanel.Width;
                    _imageForm.Size = new Size(width, height);

                    // calculate location of image form
                    height = _gui.NorthPanel.Height - 1;
                    _imageForm.Location = new Point(0, height);

                    _imageForm.KeyDown += ImageFormKeyDown;
                }
            }

            // Hides any image still showing before the new bytes are assigned.
            CloseImage();

            lock (_imageFormLock)
            {
                // Checked again because the form may have been disposed between the two locked
                // sections.
                if (_imageForm != null)
                {
                    _imageForm.ImageArray = imageByte;
                    _imageForm.Show();
                    ImageDisplayed = true;
                }
            }
        }

        /// <summary>
        /// Close image currently being shown, if image is displayed
        /// </summary>
        private void CloseImage()
        {
            // Only hides when an image is flagged as shown, but Application.DoEvents below runs in
            // every case.
            if (ImageDisplayed)
            {
                lock (_imageFormLock)
                {
                    if (_imageForm != null)
                    {
                        _imageForm.Hide();
                        ImageDisplayed = false;
                    }
                }
            }

            // Allow GUI to catch-up on making image disappear
            Application.DoEvents();
        }

        /// <summary>
        /// Dispose of Image Form Resources
        /// </summary>
        private void DisposeImageForm()
        {
            lock (_imageFormLock)
            {
                if (_imageForm != null)
                {
                    // Unhooks the key handler before disposing the form, and nulls the field so
                    // DisplayImage will create a new form.
                    _imageForm.KeyDown -= ImageFormKeyDown;
                    _imageForm.Dispose();
                    _imageForm = null;
                }
            }
        }

        /// <summary>
        /// Handle Next Step image
        /// </summary>
        /// <param name="step">Next Step to process</param>
        [CrossThreadMethod(true)]
        public void HandleNextStep(EttStep step)
        {
            // A null step means there are no further steps. A non-null step is processed fully,
            // even when the run has already ended.
            CloseImage();

            if (step != null)
            {
                // Set only for manual save steps; it selects the save-dialog flow further down.
                var setIsLockedState = false;

                _ettCtrl.Filename = SystemControlView.EasyTestTool.FileName;
                _ettCtrl.StepsNumber = " Step " + step.StepNumber;
                _ettCtrl.Prompt = step.Title + " : " + step.Prompt;

                // Provisional lock per step type: image and prompt steps lock to Ett, while setup,
                // SCPI and save steps lock to All. Other step types leave the lock unchanged. The
                // lock is set again after the step is invoked.
                if(step is IEttImageStep)
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.Ett);
                    var imageStep = (IEttImageStep)step;
                    DisplayImage(imageStep.ImageBytes);
                }
                else if(step is IEttSetupStep || step is IEttSCPIStep)
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.All);
                }
                else if (step is IEttPromptStep)
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.Ett);                  
                }
                else if(step is IEttSaveStep)
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.All);
                    var saveStep = (IEttSaveStep)step;
                    if(saveStep.IsManual)
                    {
                        setIsLockedState = true;
                    }                  
                }

                _ettCtrl.Refresh();
                // Takes the step's UI-lock flag, which also toggles the lock indicator on the
                // control.
                IsLocked = step.IsUILocked;
                
                // The step only runs while the run is active. If the run ended in the meantime,
                // any image just shown is hidden again.
                if (IsProcessing)
                {               
                    step.Invoke();              
                }
                else
                {
                    CloseImage();
                }

                // Final lock for the step: Ett if the step locks the UI and the run is still
                // active, otherwise none.
                if(IsLocked && IsProcessing)
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.Ett);
                }
                else
                {
                    _gui.LockTouchScreenPanelsByDisableType(UserInputDisableType.None);
                }

                // A manual save opens the default-setup save dialog. With auto-advance on, the
                // move to the next step waits for SaveCompletedEvent instead of happening now, and
                // pressing Escape in the dialog unhooks that wait.
                if(setIsLockedState)
                {
                    _gui.DialogManager.ActiveType = DialogType.SaveFileDefaultSetup;

                    if(step.AutoAdvance)
                    {
                        SystemControlView.File.SaveCompletedEvent += FileSaveCompletedEvent;
                        var saveFileDialog = _gui.DialogManager.GetDialogCtrl(DialogType.SaveFileDefaultSetup);
                        if (saveFileDialog != null)
                        {
                            saveFileDialog.EscapeKeyPressedEvent += SaveFileDialogEscapeKeyPressedEvent;
                        }
                    }
                }
                else if(step.AutoAdvance && SystemControlView.EasyTestTool.InEttState)
                {
                    SystemControlView.EasyTestTool.MoveToNextStep();
                }
            }
            else
            {
                // No further step, complete the easyTest procedure
                if (SystemControlView.EasyTestTool.InEttState)
                {
                    HandleEttCompleted(false);
                    _systemControlView.EasyTestTool.CompletedEttMode();
                }
            }
        }

        /// <summary>
        /// Handler for the Save File Dialog EscapeKeyPressed Event
        /// </summary>
        private void SaveFileDialogEscapeKeyPressedEvent(object sender, EventArgs e)
        {
            // Removes both save-flow handlers, so the run stays on the current step.
            var dialogControl = _gui.DialogManager.GetDialogCtrl(DialogType.SaveFileDefaultSetup);
            if (dialogControl != null)
            {
                dialogControl.EscapeKeyPressedEvent -= SaveFileDialogEscapeKeyPressedEvent;
            }
            SystemControlView.File.SaveCompletedEvent -= FileSaveCompletedEvent;
        }

        /// <summary>
        /// Handler for Save File completed event
        /// </summary>
        private void FileSaveCompletedEvent(object sender, EventArgs e)
        {
            // A one-shot handler: it removes itself first, so later saves don't advance the run.
            SystemControlView.File.SaveCompletedEvent -= FileSaveCompletedEvent;
            SystemControlView.EasyTestTool.MoveToNextStep();    //Move to next step after file saved
        }

        /// <summary>
        /// Indicates whether ETT is busy processing
        /// </summary>
        private bool IsProcessing
        {
            get
            {
                // Reads and writes both go through _stateLock, because the entry event can arrive
                // on another thread.
                lock(_stateLock)
                {
                    return _processMode;
                }
            }
            set
            {
                lock(_stateLock)
                {
                    _processMode = value;
                }
            }
        }

        #region Etc


        /// <summary>
        /// Determine processed image key event action
        /// </summary>
        private void ImageFormKeyDown(object sender, KeyEventArgs e)
        {
            // Escape opens the abort prompt and Right advances the run. Other keys are left
            // unhandled.
            var isHandled = false;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        isHandled = true;
                        HandleKeyDown(new MenuKeysEventArgs(MenuKeysCode.KEY_ESCAPE));
                        break;
                    case Keys.Right:
                        isHandled = true;
                        HandleMoveNextStep();
                        break;
                }
            }
            if (isHandled)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handle based upon MenuKeysEventArgs
        /// </summary>
        /// <param name="e">Current Menu key event arguments</param>
        public void HandleKeyDown(MenuKeysEventArgs e)
        {
            switch (e.KeyCode)
            {
                case MenuKeysCode.KEY_ESCAPE:
                    // The shared message box is configured in place: Abort is index 0 and Cancel
                    // is index 1.
                    var messageBox = _gui.DialogManager.MsgBox;

                    // Cancel / Escape
                    messageBox.Buttons = new[] { "Abort", "Cancel" };
                    messageBox.AutoCloseDelay = 0; // No auto close
                    messageBox.Title = "Abort easyTest";
                    messageBox.Text = "Do you wish to abort easyTest?\n";
                    // Cancel is the default choice for this prompt. DefaultButton is reset to 0
                    // afterwards because the same box is reused by other callers.
                    messageBox.DefaultButton = 1;
                    messageBox.ShowDialog(_gui);
                    messageBox.DefaultButton = 0;

                    // Only Abort ends the run. The key counts as handled whichever button was
                    // chosen.
                    if (messageBox.ClickedButtonIndex == 0)
                    {
                        HandleEttCompleted(true);
                        _systemControlView.EasyTestTool.AbortEttMode();
                    }
                    e.Handled = true;
                    break;

                case MenuKeysCode.KEY_RIGHT:
                    HandleMoveNextStep();
                    e.Handled = true;
                    break;


            }
        }


        /// <summary>
        /// Move to next step in ETT Mode / Procedure
        /// </summary>
        private void HandleMoveNextStep()
        {
            // Advances only when a next step exists and the current step is no longer in process.
            // If the move leaves no next step while still in ETT state, the run ends through the
            // abort path, with isAborted true and AbortEttMode.
            var isStepInProcess = _systemControlView.EasyTestTool.StepInProcess;
            if (SystemControlView.EasyTestTool.NextStep != null && !isStepInProcess)
            {
                SystemControlView.EasyTestTool.MoveToNextStep();
                if (SystemControlView.EasyTestTool.NextStep == null &&
                    SystemControlView.EasyTestTool.InEttState)
                {
                    HandleEttCompleted(true);
                    SystemControlView.EasyTestTool.AbortEttMode();
                }
            }
        }


        /// <summary>
        /// Indicates whether the lock panel is open
        /// </summary>
        public bool IsLocked
        {
            // Setting this also shows or hides the lock indicator on the ETT control, so _ettCtrl
            // must already be assigned.
            get { return _lockedPanel; }
            private set
            {
                _lockedPanel = value;
                _ettCtrl.LockVisible = value;
            }
        }

        /// <summary>
        /// Indicates whether the image is currently displayed
        /// </summary>
        public bool ImageDisplayed { get; private set; }

        /// <summary>
        /// Get the image control.  If an image control has not been created, a null will be returned.
        /// </summary>
        public Form ImageControl
        {
            // Null until the first image step of a run, and again after the run completes or is
            // aborted.
            get
            {
                return _imageForm;
            }
        }

        #endregion

    }
}
