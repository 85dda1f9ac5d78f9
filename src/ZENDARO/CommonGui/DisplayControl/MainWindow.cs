/*
 * Hosts the channel windows, an optional power meter and a black overlay panel that covers them
 * when rendering is turned off. Channel windows are added through IDisplayChannelCollection.Add.
 * InitAll then adds each one as a child control, hooks its Touched event, makes Ch1 active,
 * initializes it, and finally adds the meter and the overlay. Render draws every visible IDrawable
 * child and only afterwards enables Update, so Update does nothing before the first Render.
 * ShowMeter and HideMeter pass the meter visibility to the layout through GetLayoutContrains, and
 * several collection setters throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using static ZENDARO.Core.MTEnum;
using ZENDARO.PowerMeter.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using ExtensionMethods = ZENDARO.CommonGui.SharedComponents.ExtensionMethods;
using ChannelEnum = ZENDARO.Core.MTEnum.ChannelEnum;


namespace ZENDARO.CommonGui.DisplayControl
{
    #region using

    #endregion

    /// <summary>
    /// Paints the overlay that MainWindow brings to the front when RenderingOff is true.
    /// </summary>
    internal class HeadlessMessageWindow : Panel
    {
        public HeadlessMessageWindow()
        {
            Paint += MainWindowPaint;
        }

        void MainWindowPaint(object sender, PaintEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(Color.Black), ClientRectangle);

            // The text block is sized from the client area: a 500 by 300 panel gives a block 400
            // wide and 150 high, placed 80 pixels from the top.
            var text =   new TextBlock("  Trace update turned off.\n\n "+
                        "Click here to turn back on.")
            {
                Rectangle = ClientRectangle,
                TextAlignment = TextAlignment.Center,
                FontSize = 18,
                Foreground = Color.GreenYellow,
                Height = ClientRectangle.Height / 2,
                Width = ClientRectangle.Width * 4 / 5,
                Top = 80
            };

            text.Render(e.Graphics);
        }
    }

    /// <summary>
    /// Pairs a WindowMode with an action to run on a MainWindow.
    /// </summary>
    internal class WindowsState
    {
        public Action<MainWindow> StateAction { get; set; }

        private WindowMode _mode;
        public WindowMode Mode
        {
            get { return _mode; }
            set { _mode = value; }
        }
    }

    public class MainWindow : DisplayWindowManager,IDrawable, IDisplayControlView, IDisplayChannelCollection, IPowerMeterEventHandler
    {
        private Panel _panel;
        private IContainer components;
        private GuiEnum.ColorScheme _colorSchemeMode;
        private readonly List<ChannelWindow> _channelWindowCollection  = new List<ChannelWindow>();

        #region fields

        /// <summary>
        /// Stays false until the first Render finishes, and Update returns early while it is false.
        /// </summary>
        private bool ReadyForUpdate;

        private bool _renderingOff;
       
        #endregion fields

       
        /// <summary>
        /// Starts true and flips on every channel-window touch.
        /// </summary>
        private bool isDual = true;

        public MainWindow()
        {
            InitializeComponent();
        }

        internal List<ChannelWindow> ChannelWindows
        {
            get { return _channelWindowCollection; }
        }

        public ChannelWindow ActiveChannel { get; private set; }
        #region Overrides of DisplayWindowManager

        public override void InitAll()
        {
            if (ChannelWindows == null) return;

            foreach (var windows in ChannelWindows)
            {
                Controls.Add(windows);
                // A touch is forwarded through NotifyTouchedEvent by ChannelWindowTouched.
                windows.Touched += ChannelWindowTouched;
            }

            // First() throws if no window carries Ch1.
            SetActiveChannel(ChannelEnum.Ch1);

            foreach (var channelWindow in ChannelWindows)
            {
                channelWindow.InitAll();
            }

            // The meter is added only if PM was assigned before InitAll runs.
            if (PM != null)
            {
                Controls.Add(PM);
            }
            // The overlay is created last, and SetRenderingOffHandler and RenderingOff use _panel,
            // so both need InitAll to have run first.
            _panel = new HeadlessMessageWindow{BackColor = Color.Black,Dock = DockStyle.Fill}; 
            Controls.Add(_panel);
        }

        public void SetRenderingOffHandler(EventHandler handler)
        {
            _panel.Click += handler;
        }

        private void ChannelWindowTouched(object sender, ChannelCallBackInfo e)
        {

            NotifyTouchedEvent(e);
            isDual = !isDual;
        }

        private void SetActiveChannel(ChannelEnum channelEnum)
        {
            if (ActiveChannel != null)
            {
                // Choosing the already active channel changes nothing.
                if (ActiveChannel.ChannelEnum == channelEnum) return;
                ActiveChannel.IsActive = false;
            }

            // The previous window is deactivated before this lookup, so if no window carries the
            // channel, First throws and ActiveChannel keeps the old window with IsActive false.
            var channel = _channelWindowCollection.First(ch => ch.ChannelEnum == channelEnum);
            ActiveChannel = channel;
            ActiveChannel.IsActive = true;
        }

        protected override LayoutArgs GetLayoutContrains()
        {
            var lt = base.GetLayoutContrains();
            // Wraps the base constraints so that the layout also receives the current power meter
            // visibility.
            lt = new MainWindowLayoutArgs(lt) { PowerMeterVisible = _showPowerMeter };
            return lt;
        }

        #endregion

        #region Implementation of IDisplayWindow

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region Implementation of IDisplayChannelCollection

        IDisplayChannel IDisplayChannelCollection.ActiveChannel
        {
            get { return ActiveChannel; }
        }

        ChannelEnum IDisplayChannelCollection.ActiveChannelNumber
        {
            // Needs InitAll to have set ActiveChannel first, because a null ActiveChannel throws
            // here.
            get { return ActiveChannel.ChannelEnum; }
            set { throw new NotImplementedException(); }
        }

        Enums.WindowLayoutEnum IDisplayChannelCollection.ChannelLayout
        {
            // The two layout enums are cast by numeric value, so they must keep matching values;
            // the setter goes through Layout and its same-value check.
            get { return (Enums.WindowLayoutEnum)Layout; }
            set { Layout = (WindowLayoutEnum)value; }
        }
   
        int IDisplayChannelCollection.Count
        {
            get { return ChannelWindows.Count; }
        }

        int IDisplayChannelCollection.NumOfDisplayChannels
        {
            // Counts only visible channel windows, whereas Count includes hidden ones.
            get { return ChannelWindows.Where(w => w.Visible).Count(); }
            set { throw new NotImplementedException(); }
        }

        IDisplayChannel IDisplayChannelCollection.this[int index]
        {
            get
            {
                // An index past the channel windows returns PM, so with four channel windows both
                // index 4 and index 9 give the power meter, which may be null; a negative index
                // throws from the list.
                if (index < ChannelWindows.Count)
                    return ChannelWindows[index];
                return PM;
            }
            set { throw new NotImplementedException(); }
        }
        #endregion

        #region Implementation of IDisplayControlView

        IDisplayChannelCollection IDisplayControlView.ChannelCollection
        {
            get { return this; }
            set { throw new NotImplementedException(); }
        }

        public GuiEnum.ColorScheme ColorSchemeMode
        {
            get { return _colorSchemeMode; }
            set
            {
                // The event fires only on a real change of scheme.
                if (value == _colorSchemeMode) return;
                _colorSchemeMode = value;
                ColorSchemeModeChangedEvent.Fire(this, new EventArgs());
            }
        }

        #endregion

        #region Implementation of IDisplayChannelCollection

        void IDisplayChannelCollection.Add(IDisplayChannel channel)
        {
            // A channel that is not a ChannelWindow is stored as null by the as cast.
            ChannelWindows.Add(channel as ChannelWindow);
        }

        IEnumerator<IDisplayChannel> IDisplayChannelCollection.GetEnumerator()
        {
            return ChannelWindows.Cast<IDisplayChannel>().GetEnumerator();
        }

        #endregion

        public void Update(object context)
        {
            if (!ReadyForUpdate) return;
           
            // The count is read once, so the pass expects the control collection not to change
            // while children update.
            var total = Controls.Count;
            
            for (var i = 0; i < total; i++)
            {
                var control = Controls[i];
                // Skip non-currently-visible child-controls altogether
                if (!control.Visible) continue;
                // Children that are not IDrawable, such as the overlay panel, are skipped.
                var child = control as IDrawable;
                if (child != null)
                {
                    child.Update(context);
                }
            }
        }

        public bool RenderingOff
        {
            get {return _renderingOff; }
            set
            {
                _renderingOff = value;
                // Bringing the overlay forward hides the channel windows behind it, and sending it
                // back reveals them.
                if (value)
                    _panel.BringToFront();
                else
                    _panel.SendToBack();

                // Shrinking by two pixels and restoring the width raises two size changes with the
                // final width unchanged, so size-dependent layout and painting run again.
                var oldWidth = Width;
                Width = oldWidth - 2;
                Width = oldWidth;
            }
        }

        public void Render()
        {
            var total = Controls.Count;
   
            for (var i = 0; i < total; i++)
            {
                var control = Controls[i];
                // Skip non-currently-visible child-controls altogether
                if (!control.Visible) continue;
                var child = control as IDrawable;
                if (child != null)
                {
                    child.Render();
                }

            }
            // Set only after a complete drawing pass, which opens Update for later calls.
            ReadyForUpdate = true;
        }

        internal event EventHandler<EventArgs> ColorSchemeModeChangedEvent;

        public void ResetDefaultState()
        {
            // Only the channel windows are reset; the power meter is not touched.
            ChannelWindows.ForEach(channelWindow => channelWindow.ResetToDefaultState());
        }
        private bool _showPowerMeter;
        internal PowerMeter PM;


        /// <summary>
        /// Has an event-handler signature so it can be subscribed directly; it hides the meter and
        /// pushes new layout constraints.
        /// </summary>
        public void HideMeter(object sender, EventArgs e)
        {
            _showPowerMeter = false;
            NotifyLayoutChanged(GetLayoutContrains());
        }

        public void ShowMeter(object sender, EventArgs e)
        {
            // Mirrors HideMeter: it sets the flag first so that GetLayoutContrains reports the
            // meter as visible.
            _showPowerMeter = true;
            NotifyLayoutChanged(GetLayoutContrains());
        }
       
    }
}
