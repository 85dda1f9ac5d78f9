/*
 * Walks the user through a one-port open, short and load calibration, then an apply-or-abort step,
 * using one reused message box. Each dialog that starts a measurement is followed by a
 * CalStepCompleted event from the calibration view, and the handler posts the next dialog: Open
 * leads to Short, Short to Load, Load to the final step, and CalTypeNotSet restarts at Open. The
 * Short and Load dialogs have a third button that steps back one stage. The InstaCal path is
 * separate: it subscribes to CalCompletedEvent before starting and unsubscribes itself on
 * completion.
 */
using System;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Common.Events;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using System.Drawing;

namespace ZENDARO.VnaGui.VnaGui.BindingItems
{
    public class CalibrationHandler : UserControl
    {
        /// <summary>
        /// Source of the step and completion events; set by the constructor and replaceable through
        /// RFCalView.
        /// </summary>
        private IRFCal rfCalView;

        //to handle the Initialize property to avoid unnecessary calling the unregistration
        private bool initialized;

        //to handle the InitializedInstaCal property to avoid unnecessary calling the unregistration
        private bool initializedInstaCal;

        /// <summary>
        /// Shared by every step, so each step sets Text and Buttons again before showing it.
        /// </summary>
        private EvreRex.MessageBox.MessageBox messageBox;

        private ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext syncContex;

        public CalibrationHandler(IRFCal viewCal, ZENDARO.CommonGui.SharedComponents.WindowsFormsSynchronizationContext context )
        {
            syncContex = context;
            rfCalView = viewCal;
            messageBox = new EvreRex.MessageBox.MessageBox();

            messageBox.FontButtons = new Font("Arial", 10, FontStyle.Bold);
            messageBox.Title = "CALIBRATION";
        }

        /// <summary>
        /// Sets the IRFCal View.
        /// </summary>
        /// <value>The IRFCal View.</value>
        public IRFCal RFCalView
        {
            set
            {
                // Unsubscribes from the old view's step event before swapping, so the old view no
                // longer drives the dialogs.
                if (rfCalView != null)
                {
                    Initialize = false;
                }
                rfCalView = value;
            }
        }

        public bool Initialize
        {
            set
            {
                // Acts only on a change, so setting true again, as when stepping back to Open and
                // measuring again, does not add a second handler. A new delegate for the same
                // method on the same instance compares equal, which lets -= remove the one added
                // earlier.
                if (value != initialized)
                {
                    initialized = value;
                    if (value)
                    {
                        //registration:
                        rfCalView.CalStepCompleted += new EventHandler<TwoParamEventArgs<PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType>>(calData_CalStepCompleted);
                    }
                    else
                    {
                        //unregistration:
                        rfCalView.CalStepCompleted -= new EventHandler<TwoParamEventArgs<PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType>>(calData_CalStepCompleted);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the calibration.
        /// </summary>
        public void StartCalibration()
        {
            // Queued with Post, so the Open dialog is not shown inside the caller.
            syncContex.Post(() => {
                StartOpen();
            });
        }

        /// <summary>
        /// Used to specify if this handler will act to handle the InstaCal based Cal. This will
        /// automatically trigger the unregistration on the existing calSweep only if the new value is different
        /// than the existing one
        /// </summary>
        public bool InitializedInstaCal
        {
            set
            {
                // Same change-only pattern as Initialize, applied to CalCompletedEvent.
                if (value != initializedInstaCal)
                {
                    initializedInstaCal = value;
                    if (value)
                    {
                       //registration: 
                        rfCalView.CalCompletedEvent += new EventHandler(rfCalView_CalCompletedEvent);
                    }
                    else
                    {
                       //unregistration: 
                        rfCalView.CalCompletedEvent -= new EventHandler(rfCalView_CalCompletedEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself through the setter after the first completion; the guard skips the
        /// setter when the flag is already clear.
        /// </summary>
        void rfCalView_CalCompletedEvent(object sender, EventArgs e)
        {
            if (initializedInstaCal)
            {
                InitializedInstaCal = false;
            }
        }


        /// <summary>
        /// Starts the InstaCalibration.
        /// </summary>
        public void StartInstalCal()
        {
            // This dialog is shown directly rather than posted. Subscribing before BeginInstaCal
            // means the completion handler is in place before the calibration starts.
            messageBox.Text = "Connect InstaCal to RF Out Port and click on Measure to continue";
            messageBox.Buttons = new string[] { "Measure", "Abort" };
            messageBox.ShowDialog(this);
            if (messageBox.ClickedButtonIndex == 0)
            {
                InitializedInstaCal = true;
                rfCalView.BeginInstaCal();
            }
            else
            {
                // Any choice other than Measure, including closing the dialog another way, aborts.
                rfCalView.AbortCal();
                InitializedInstaCal = false;
            }
        }

        private void StartOpen()
        {
            Refresh();
            messageBox.Text = "Connect Open and click Measure to continue";
            messageBox.Buttons = new string[] { "Measure", "Abort" };
            messageBox.ShowDialog(this);
            // Measure subscribes to step events before starting the Open measurement so its
            // completion reaches calData_CalStepCompleted; any other index aborts and
            // unsubscribes.
            if (messageBox.ClickedButtonIndex == 0)
            {
                Initialize = true;
                rfCalView.Measure(PortNumberEnum.Port1, ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Open);
            }
            else
            {
                rfCalView.AbortCal();
                Initialize = false;
            }
            
        }

        /// <summary>
        /// Starts the Short calibration step.
        /// </summary>
        private void StartShort()
        {
            // Repaints the control before the modal dialog opens.
            Refresh();
            messageBox.Text = "Connect Short and click Measure to continue";
            messageBox.Buttons = new string[] { "Measure", "Abort", "Open" };
            messageBox.ShowDialog(this);
            // Index 0 measures, 1 aborts and unsubscribes, and 2 returns to the Open dialog with
            // the step subscription still active, so measuring Open again continues the chain. Any
            // other index shows no further dialog.
            if (messageBox.ClickedButtonIndex == 0)
            {
                   rfCalView.Measure(PortNumberEnum.Port1, ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Short);
            }
            else if (messageBox.ClickedButtonIndex == 1)
            {
                rfCalView.AbortCal();
                Initialize = false;
            }
            else if (messageBox.ClickedButtonIndex == 2)
            {
                syncContex.Post(() =>
                {
                    StartOpen();
                });
            }
        }

        /// <summary>
        /// Starts the Load calibration step.
        /// </summary>
        private void StartLoad()
        {
            Refresh();
            messageBox.Text = "Connect Load and click Measure to continue";
            messageBox.Buttons = new string[] { "Measure", "Abort", "Short" };
            messageBox.ShowDialog(this);
            // Same choices as the Short step, with the third button returning to the Short dialog.
            if (messageBox.ClickedButtonIndex == 0)
            {
                    rfCalView.Measure(PortNumberEnum.Port1, ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Load);
            }
            else if (messageBox.ClickedButtonIndex == 1)
            {
                rfCalView.AbortCal();
                Initialize = false;
            }
            else if (messageBox.ClickedButtonIndex == 2)
            {
                syncContex.Post(() =>
                {
                    StartShort();
                });
            }
        }

        /// <summary>
        /// Reached after the Load step completes. Apply marks the calibration complete and Abort
        /// discards it; whatever the choice, the step subscription is removed, ending the sequence.
        /// </summary>
        private void FinalizedCal()
        {
            Refresh();
            messageBox.Buttons = new string[] { "Apply", "Abort" };
            messageBox.Text = "Click Apply to save cal or Abort to cancel";
            messageBox.ShowDialog(this);
            if (messageBox.ClickedButtonIndex == 0)
            {
                rfCalView.SetCalComplete();
            }
            else if (messageBox.ClickedButtonIndex == 1)
            {
                rfCalView.AbortCal();
            }
                Initialize = false;
        }

        #region Events -> CalStepCompleted event on qrfcal property of the data points view
        /// <summary>
        /// Each following dialog is posted, not opened inside the view's event call. A measurement
        /// type not listed here shows no dialog.
        /// </summary>
        private void calData_CalStepCompleted(object sender, TwoParamEventArgs<PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType> e)
        {
            if (e.Arg2 == ZENDARO.VnaApp.VnaEnum.CalMeasurementType.CalTypeNotSet)
            {
                syncContex.Post(() =>
                {
                    StartCalibration();
                });
            }
            else if (e.Arg2 == ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Open)
            {
                syncContex.Post(() =>
                {
                    StartShort();
                });
            }
            else if (e.Arg2 == ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Short)
            {
                syncContex.Post(() =>
                {
                    StartLoad();
                });
            }
            else if (e.Arg2 == ZENDARO.VnaApp.VnaEnum.CalMeasurementType.Load)
            {
                syncContex.Post(() =>
                {
                    FinalizedCal();
                });
            }
        }
        #endregion

        /// <summary>
        /// To handle the eventual dispose of the object, and to be sure that the
        /// calibration step event is unregistered...
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Removes the step handler whatever Initialize was last set to.
            rfCalView.CalStepCompleted -= new EventHandler<TwoParamEventArgs<PortNumberEnum, ZENDARO.VnaApp.VnaEnum.CalMeasurementType>>(calData_CalStepCompleted);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleMode = AutoScaleMode.Inherit;
            Name = "CalibrationHandler";
            ResumeLayout(false);
        }
    }
}
