/*
 * Holds a list of child display windows and switches them between window layouts. Setting Layout
 * stores the layout through SetWindowLayout, which also raises TraceReallocationNeeded, and then
 * walks every listed window to reset its max sign and min-layout state. The zoom layout StepGO23
 * is the one case where visible trace windows are put into min layout. When
 * NumberOfTraceHasBeenChanged is set, the same layout value is applied again, and the setter
 * clears the flag afterwards. The list must be filled before InitAll runs, because InitAll adds
 * each listed window as a child control.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VnaGui.View;
using ExtensionMethods = ZENDARO.CommonGui.SharedComponents.ExtensionMethods;


namespace ZENDARO.CommonGui.DisplayControl
{
    #region using
    #endregion

    [Log(AttributeExclude = true)]
    public class DisplayWindowManager : DisplayWindow
    {
        public DisplayWindowManager()
        {
            InitializeComponent();
        }

        public event EventHandler TraceReallocationNeeded;

        public event EventHandler ShowActiveTraceOnly;
        public event EventHandler ShowAllTraces;

        [CrossThreadMethod]
        public WindowLayoutEnum Layout
        {
            get { return WindowLayout; }
            set
            {
                // Returns early only when the value is unchanged and no trace-count change is
                // pending, so setting R2C2 twice does nothing the second time unless the flag was
                // set in between.
                if (!NumberOfTraceHasBeenChanged && value == WindowLayout) return;

                // Clearing the flag here means the next set to the same value returns early again.
                NumberOfTraceHasBeenChanged = false;

                // Using SetWindowLayout rather than the private variant means
                // TraceReallocationNeeded is raised before the windows below are updated.
                SetWindowLayout(value);

                foreach (var win in DisplayWindowCollection)
                {
                    // Every window gets its max sign restored first. In zoom (StepGO23), visible trace
                    // windows switch to min layout and hide the sign unless their traces are
                    // overlaid. All other trace windows leave min layout.
                    win.DrawMaxSign = true;
                    win.OnLayoutUpdate();
                    // A window that is not an IDisplayTraceWindow gets only the max sign reset and
                    // the layout update.
                    var channelWindow = win as IDisplayTraceWindow;
                    if (value == WindowLayoutEnum.StepGO23 && win.Visible)
                    {
                        // In zoom, a trace window keeps its max sign only when its traces are
                        // overlaid.
                        if (channelWindow != null)
                        {
                            channelWindow.IsMinLayout = true;
                            if (!channelWindow.TraceOverlayed)
                                win.DrawMaxSign = false;
                        }
                    }
                    else if (channelWindow != null)
                    {
                        channelWindow.IsMinLayout = false;
                    }
                }
            }
        }

        #region Implementation of IDisplayWindowManager

        [PrecallTask]
        protected void SetWindowLayout(WindowLayoutEnum value)
        {
            WindowLayout = value;
            // SetWindowLayoutPrivate below stores the same value but raises no
            // TraceReallocationNeeded.
            NotifyTraceReallocation();
        }

        [CrossThreadMethod]
        protected void SetWindowLayoutPrivate(WindowLayoutEnum value)
        {
            WindowLayout = value;
        }

        #endregion

        #region fields

        /// <summary>
        /// DisplayWindows hands out this same list, so windows added through it are the ones
        /// InitAll and the Layout setter later walk.
        /// </summary>
        protected List<DisplayWindow> DisplayWindowCollection = new List<DisplayWindow>();
        /// <summary>
        /// While true, the Layout setter reapplies the layout even if the value is unchanged.
        /// </summary>
        protected bool NumberOfTraceHasBeenChanged;
        private IContainer components;

        #endregion fields

        #region property

        public List<DisplayWindow> DisplayWindows
        {
            get { return DisplayWindowCollection; }
        }

        #endregion property

        /// <summary>
        /// The base implementation does nothing, so subclasses decide what a default state means.
        /// </summary>
        public virtual void ResetToDefaultState()
        {
        }
     
        /// <summary>
        /// Window count each layout needs. Any layout not listed, the zoom included, throws
        /// NotSupportedException.
        /// </summary>
        private int GetNumberOfDisplayWindows(WindowLayoutEnum layout)
        {
            switch (layout)
            {
                case WindowLayoutEnum.R1C1:
                case WindowLayoutEnum.BigTop:
                    return 1;
                case WindowLayoutEnum.R2C1:
                case WindowLayoutEnum.R1C2:
                    return 2;
                case WindowLayoutEnum.C2R2R1:
                case WindowLayoutEnum.R2C2C1:
                case WindowLayoutEnum.R3C1:
                case WindowLayoutEnum.R1C3:
                case WindowLayoutEnum.C2R1R2:
                case WindowLayoutEnum.R2C1C2:
                    return 3;
                case WindowLayoutEnum.R2C2:
                case WindowLayoutEnum.QuadBotLeft:
                    return 4;
                default:
                    throw new NotSupportedException();
            }
        }

        protected void NotifyTraceReallocation()
        {
            // The sender is the manager itself, while the two notifications below pass the trace
            // window that asked.
            TraceReallocationNeeded.Fire(this, new EventArgs());
        }

        protected void NotifyShowActiveTraceOnly(TraceDisplayWindow activeWindow)
        {
            ShowActiveTraceOnly.Fire(activeWindow, EventArgs.Empty);
        }

        [CrossThreadMethod]
        protected void NotifyShowAllTraces(TraceDisplayWindow activeWindow)
        {
            ShowAllTraces.Fire(activeWindow, EventArgs.Empty);
        }

        [CrossThreadMethod]
        public virtual void InitAll()
        {
            var list = DisplayWindows;
            if (list != null)
            {
                // Each listed window becomes a child control in list order.
                list.ForEach(AddWindow);
            }
        }

        private void AddWindow(DisplayWindow dw)
        {
            Controls.Add(dw);
        }

        #region Implementation of IDisplayWindow
        protected override void Dispose(bool disposing)
        {
            // Releases the container created in InitializeComponent before the base control
            // disposes.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
