/*
 * Hosts the instrument screen: a right-hand button menu, a tiled area of trace windows and a home
 * button. It also feeds live sweep data from the data filter into the first channel's trace. The
 * constructor connects to the filter, writes a sweep configuration, opens the TraceData message
 * queue and builds the menu tree, and the first paint starts the sweep. Each queued message
 * carries a start index, a stop index and raw values; these are converted to decibels into
 * rawLogData, wrapped in currentData and rendered on the UI thread through a posted callback.
 * Clicks arrive through ReportClick, which handles layout and button-size commands itself and
 * passes anything else to the root button container. Changing the point count rewrites the
 * configuration, reopens the queue and rebuilds the buffer, while changing the frequency range
 * only rewrites the configuration.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using OpenNETCF.WindowsCE.Messaging;
using System.Drawing.Imaging;

using Sonic.PublicInterfaces;
using Sonic.PublicInterfaces.Channels.Application;
using GuiFramework;

using Data_Filter_Interface;


namespace GuiFramework.Interfaces
{
    public class GuiMainPanel : Panel
    {
        /// <summary>
        /// Point count per block given to the data filter; also the button width used by the Small
        /// size command.
        /// </summary>
        private const int PACKET_POINT_SIZE = 100;

        private const int DATABLOCKSIZE = 0;
        private System.ComponentModel.IContainer components;
        private ControlContainer controlContainer1;
        private WindowTiler traceWindows;
        private GuiButtonGroup appButtonGroup;
        private GuiButtonGroup viewButtonGroup;
        private GuiButtonGroup displayButtonGroup;
        private GuiButtonGroup sizeButtonGroup;
        private ControlContainer mainButtonContainer;
        private GuiButtonGroup homeButtonGroup;

        /// <summary>
        /// Current sweep configuration. Each write path fills it and passes it whole to
        /// WriteConfiguration, so values set through SetStartFrequency or SetStopFrequency reach
        /// the filter only on the next write.
        /// </summary>
        public SweepConfigStruct swpConfig;    
        private IDataFilterEngine dataFilter;
        /// <summary>
        /// Queue the filter fills with trace messages. It is closed and reopened whenever the point
        /// count changes, and its handler is re-subscribed each time.
        /// </summary>
        private P2PMessageQueue msgQue;
        /// <summary>
        /// Trace values in decibels, one per measurement point, prefilled with -10. After the first
        /// message, currentData.dataBuffer refers to this same list.
        /// </summary>
        private List<float> rawLogData;
        private int m_numMeasPoints;

        /// <summary>
        /// Channels by id; only Ch1 is drawn from live data.
        /// </summary>
        Dictionary<ChannelEnum, GuiChannel> channels = new Dictionary<ChannelEnum, GuiChannel>();
        
        /// <summary>
        /// Stays true until the first paint, which starts the sweep once.
        /// </summary>
        bool first = true;
        private Button homButton;
        /// <summary>
        /// Loop flag for backgroundWorkerDoWork; cleared by Start and set by Stop.
        /// </summary>
        bool cancel;

        Thread backgroundThread;
        
        /// <summary>
        /// Captures the constructing thread, so that messages handled on the queue's thread can
        /// post rendering back to it.
        /// </summary>
        WindowsFormsSynchronizationContext context;

        #region Must be removed!!
        private Dictionary<int, FinalData> dict;

        /// <summary>
        /// Reads trace records from the first embedded resource. The resource holds two Int32
        /// values, the sample count per record and a row value, then records of start index, stop
        /// index and that many floats. The loop runs the row value minus one times, so a row value
        /// of 3 yields keys 0 and 1. At least one record must exist, because currentData is taken
        /// from key 0.
        /// </summary>
        private void LoadData()
        {
            string []names = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            Stream fs = Assembly.GetExecutingAssembly().GetManifestResourceStream(names[0]);
            BinaryReader br = new BinaryReader(fs);
            int size = br.ReadInt32();
            int rows = br.ReadInt32();
            int key = 0;

            dict = new Dictionary<int, FinalData>();

            while (rows-- > 1)
            {
                FinalData data = new FinalData();
                data.StartIndx = br.ReadInt32();
                data.StopIndex = br.ReadInt32();
                data.dataBuffer = new List<float>(size);

                for (int i = 0; i < size; i++)
                {
                    float sample = (float)br.ReadSingle();
                    data.dataBuffer.Add(sample);
                }
                dict.Add(key++, data);
            }
            currentData = dict[0];
        }
         #endregion

        public Thread BackgroundThread
        {
            get { return backgroundThread; }
        }


        /// <summary>
        /// Runs when the queue signals data: receives one message with a 10 ms timeout and copies
        /// it into a buffer of MMapBufferSize bytes. The layout is a uint start index, a uint stop
        /// index, then one float per point from start to stop inclusive.
        /// </summary>
        private unsafe void  msgQue_DataOnQueueChanged(object sender, EventArgs e)
        {
            try
            {
                Byte[] msgValue = new Byte[dataFilter.MMapBufferSize];

                OpenNETCF.WindowsCE.Messaging.Message msg = new OpenNETCF.WindowsCE.Messaging.Message(msgValue);

                ReadWriteResult retVal = msgQue.Receive(msg, 10);    // Timeout in 10 msec
                if (retVal == ReadWriteResult.OK)
                {
                    msg.MessageBytes.CopyTo(msgValue, 0);
                    // A buffer too short to hold the two indexes is ignored.
                    if (msgValue.Length < 2 * sizeof(uint))
                        return;
                    fixed (byte* ptr = &msgValue[0])
                    {
                        uint* ptrInt = (uint*)ptr;

                        uint startIndex = *ptrInt++;
                        uint stopIndex  = *ptrInt++; 
                        float *ptrVal = (float*)ptrInt;

                        // Values that fit after the two indexes, computed from the buffer's full
                        // length; with 1208 bytes that is (1208 - 8) / 4 = 300.
                        int availableValues = (msgValue.Length - 2 * sizeof(uint)) / sizeof(float);
                        // Drops the message unless the range is ordered, ends inside rawLogData
                        // and fits the payload. For example, start 100 and stop 199 need 100
                        // values and pass, because 99 < 300.
                        if (startIndex > stopIndex ||
                            stopIndex >= (uint)rawLogData.Count ||
                            stopIndex - startIndex >= (uint)availableValues)
                            return;

                        // Converts each amplitude to decibels in place, so 0.1 becomes -20 and 1.0
                        // becomes 0. Points outside the range keep their last value.
                        for (int i = (int)startIndex; i <= stopIndex; i++)
                            rawLogData[i] = 20.00f * (float)System.Math.Log10(*ptrVal++);

                        // Hands the whole shared buffer, plus the updated range, to the object the
                        // trace display renders.
                        currentData.dataBuffer = rawLogData;
                        currentData.StartIndx = (int)startIndex;
                        currentData.StopIndex = (int)stopIndex;
                    }


                    // Rendering must run on the UI thread, so it is posted rather than called
                    // here.
                    context.Post(InvokeRender, this);  
                }
            }
            catch (Exception)
            {            
            }
        }

        /// <summary>
        /// Pushes currentData to channel Ch1 and redraws it, skipping an empty buffer. Ch1 must
        /// have been added through AddChannel, or the lookup throws.
        /// </summary>
        private void InvokeRender(object sender)
        {
            int count = channels.Count;
            if (currentData.dataBuffer.Count > 0)
            {
                GuiChannel channel = channels[ChannelEnum.Ch1];
                channel.TraceDisplay.FinalData = currentData;
                channel.Render();
            }
        }

        

        /// <summary>
        /// Posts a render about every 25 ms until cancel is set, independent of incoming data.
        /// </summary>
        private void backgroundWorkerDoWork()
        {
            while (!cancel)
            {
                System.Threading.Thread.Sleep(25);

                try
                {
                    context.Post(new SendOrPostCallback(InvokeRender), this);
                }
                catch (Exception)
                {
                    throw;
                }
               
            }
        }
       
        #region "Private section that is not auto-generated"

        private void InitSystemStatusStrip()
        {
        }


        #endregion

        #region "Must be removed!!"
        FinalData currentData;
        int dataIndex;
        #endregion

        /// <summary>
        /// Starts collection and sweeping only when the filter is not already sweeping, so repeated
        /// calls have no effect while running.
        /// </summary>
        public void Start()
        {
            if (!dataFilter.IsThreadSweeping)
            {
                cancel = false;
                dataFilter.StartCollection();
                dataFilter.StartSweep();
            }
        }

        /// <summary>
        /// Requests the sweep to stop, then blocks the calling thread until the filter reports that
        /// it has stopped.
        /// </summary>
        public void Stop()
        {
            if (dataFilter.IsThreadSweeping)
            {
                dataFilter.StopSweep();
                cancel = true;
                while (dataFilter.IsThreadSweeping)
                {
                }
            }
        }

        /// <summary>
        /// Rewrites the full configuration with the default range and the given count, then
        /// replaces rawLogData with a fresh list of that many -10 values.
        /// </summary>
        public void SetNumPoints(uint NumPoints)
        {
            SetSweepSettings(NumPoints);
            List<float> newLogData = new List<float>(m_numMeasPoints);
            for (int i = 0; i < m_numMeasPoints; i++)
                newLogData.Add(-10.00f);
            rawLogData = newLogData;
        }

        /// <summary>
        /// Keeps the current point count.
        /// </summary>
        public void SetFrequencyRange(double StartFreq, double StopFreq)
        {
            SetSweepSettings(StartFreq, StopFreq);
        }

        internal void TileChannel(WindowLayoutEnum layout)
        {
            traceWindows.Tile(layout);
        }

        /// <summary>
        /// Registers a channel in four places. Its button groups join the root container, its id
        /// keys the channel map, the app menu gets a button that opens the channel's first group,
        /// and its trace display joins the tiler under the id's integer value. A repeated id makes
        /// Dictionary.Add throw after the button groups were already added.
        /// </summary>
        internal void AddChannel(GuiChannel channel)
        {
            controlContainer1.AddItem(channel.ButtonArrayGroups);
            channels.Add(channel.ChannelId, channel);
            SonicButton button = appButtonGroup.AddButton(channel.ChannelName, channel.ChannelName);
            button.NextButtonGroup = channel.ButtonArrayGroups[0] as GuiButtonGroup;
            traceWindows.AddWindows<Control>((int)channel.ChannelId, (Control)channel.TraceDisplay);
            // The display starts with whatever currentData holds, which LoadData set in the
            // constructor.
            channel.TraceDisplay.FinalData = currentData;
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id that was never added.
        /// </summary>
        internal GuiChannel GetChannel(ChannelEnum id)
        {
            return channels[id];
        }

        private void AddTraceWindows()
        {
            traceWindows = new WindowTiler();
            traceWindows.BackColor = Color.Red;
            Controls.Add(traceWindows);
        }

        /// <summary>
        /// Places the home button at the lower right, the menu above it with a fixed width of 120,
        /// and the trace area filling the rest, leaving a 50-pixel strip at the bottom. Example:
        /// with the panel at the parent's origin, a size of 800 by 386 and a 120 by 66 home button,
        /// the home button sits at (680, 270). The menu is 120 by 270 at (680, 0), and the traces
        /// are 680 by 336.
        /// </summary>
        private void ResizeComponentsToDefault()
        {
            homButton.Location = new Point(this.Right - homButton.Width, this.Bottom - homButton.Height - 50);
            if (controlContainer1 != null)
            {
                controlContainer1.Size = new Size(120, this.Height - homButton.Height - 50);
                controlContainer1.Location = new Point(this.Right - homButton.Width, 0);
            }
            traceWindows.Size = new Size(this.Width - homButton.Width, this.Height - 50);
            traceWindows.Location = new Point(0, 0);
        }

        /// <summary>
        /// Same as ResizeComponentsToDefault, except the menu width follows the home button's
        /// width, so a size command widens or narrows both together.
        /// </summary>
        private void ResizeComponents()
        {
            homButton.Location = new Point(this.Right - homButton.Width, this.Bottom - homButton.Height - 50);
            if (controlContainer1 != null)
            {
                controlContainer1.Size = new Size(homButton.Width, this.Height - homButton.Height - 50);
                controlContainer1.Location = new Point(this.Right - homButton.Width, 0);
            }
            traceWindows.Size = new Size(this.Width - homButton.Width, this.Height - 50);
            traceWindows.Location = new Point(0, 0);
        }

        #region Purpose: Default entry point of application

        /// <summary>
        /// The order of steps matters. The controller is created first so
        /// GuiMainController.Instance works, and LoadData sets currentData before any channel is
        /// added. The filter must be connected before SetSweepSettings writes to it, and
        /// controlContainer1 from InitializeComponent must exist before the menu is built.
        /// </summary>
        public GuiMainPanel()
        {
            #region MustBeRemoved
            GuiMainController controller = new GuiMainController(this);
            controller.Click += new EventHandler(controller_Click);
            InitializeComponent();
            LoadData();
            #endregion

            InitializeDataFilterConnections();

            // Writes the default 2 MHz to 4 GHz sweep with 259 points and opens the message queue.
            SetSweepSettings(259);

            // then init tracebuffers
            int numPts = dataFilter.NumberOfMeasurementPoints;
            // The buffer length comes from the filter's own point count, not from m_numMeasPoints;
            // messages whose stop index lies past this length are dropped.
            rawLogData = new List<float>(numPts);
            for (int i = 0; i < numPts; i++)
                rawLogData.Add(-10.00f);

            // ResizeComponentsToDefault uses homButton and traceWindows, which are created further
            // down in this constructor.
            this.Resize += new EventHandler(HostWindow_Resize);
            controlContainer1.ComponentName = "MasterButtonGroupContrller";
            this.SuspendLayout();

            InitSystemStatusStrip();
            AddTraceWindows();
            
            AddSystemChannel();
            // Shows the main menu groups in the root container at start.
            controlContainer1.SetActiveControl(mainButtonContainer);
            homButton = AddHomeButton("home_btn", "Home");

            this.ResumeLayout(false);

            backgroundThread = new Thread(new ThreadStart(this.backgroundWorkerDoWork));
            backgroundThread.IsBackground = true;
            // Created on the constructing thread, so posted callbacks run on that thread.
            context = new WindowsFormsSynchronizationContext();
            WinAPI.FullScreen();
        }

        #endregion

        /// <summary>
        /// Reached only for clicks that neither this panel's ReportClick nor the root container
        /// handled. It shows the clicked control's text as the parent's title, so it needs a parent
        /// and a Control sender.
        /// </summary>
        private void controller_Click(object sender, EventArgs e)
        {
            this.Parent.Text = (sender as Control).Text;
        }


        #region Overload section

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            
            this.controlContainer1 = new GuiFramework.Interfaces.ControlContainer();
            this.SuspendLayout();
            // 
            // controlContainer1
            // 
            this.controlContainer1.Location = new System.Drawing.Point(676, 0);
            this.controlContainer1.Name = "controlContainer1";
            this.controlContainer1.Size = new System.Drawing.Size(124, 386);
            // 
            // GuiMainPanel
            // 
            this.ClientSize = new System.Drawing.Size(800, 386);
            this.Controls.Add(this.controlContainer1);
            this.Name = "GuiMainController";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The first paint starts the sweep, so data flows only once the panel is visible.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (first)
            {
                first = false;
                Start();
            }

            base.OnPaint(e);
        }
        private void HostWindow_Resize(object sender, EventArgs e)
        {
            ResizeComponentsToDefault();

                
        }

        /// <summary>
        /// Creates the yellow home button, adds it to the panel and wires it to return to the home
        /// menu.
        /// </summary>
        internal Button AddHomeButton(string buttonName, string text)
        {
            homButton = new SonicButton("home_button", "Home"); 
            homButton.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            homButton.Click += new EventHandler(homeButtonClick);
            Controls.Add(homButton);
            homButton.BackColor = Color.Yellow;
            return homButton;
        }

        /// <summary>
        /// Resets both menu levels: first the home group inside the main container, then the main
        /// container inside the root.
        /// </summary>
        private void homeButtonClick(object sender, EventArgs e)
        {
            mainButtonContainer.SetActiveControl(homeButtonGroup);
            controlContainer1.SetActiveControl(mainButtonContainer);
        }

        /// <summary>
        /// Returns true when the click was handled. Layout buttons are parsed from their text into
        /// WindowLayoutEnum and tiled. Size buttons resize every group in the main container and
        /// the home button, then lay the panel out again. Any other Button click goes to the root
        /// container, and non-Button senders return false.
        /// </summary>
        internal bool ReportClick(object sender, EventArgs e)
        {
            bool done = false;

            if (sender is Button)
            {
                Button one = (Button)sender;

                switch (one.Text)
                {
                    case "R2C4":
                        // Enum.Parse is case-sensitive here, so the button text must equal the
                        // member name exactly.
                        WindowLayoutEnum layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "R2C1":
                        layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "R1C2":
                        layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "R4C4":
                        layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "R1C1":
                        layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "R2C2":
                        layout = (WindowLayoutEnum)Enum.Parse(typeof(WindowLayoutEnum), one.Text, false);
                        this.TileChannel(layout);
                        done = true;
                        break;
                    case "Small":
                        ControlContainer controls = mainButtonContainer;
                        // Every child of mainButtonContainer must be a GuiButtonGroup, because the
                        // as cast yields null for anything else.
                        for (int i = 0; i < controls.Controls.Count; i++)
                        {
                            GuiButtonGroup buttons = controls.Controls[i] as GuiButtonGroup;
                            buttons.SetButtonSize(new Size(PACKET_POINT_SIZE, 66));
                        }
                        homButton.Size = new Size(PACKET_POINT_SIZE, 66);
                        ResizeComponents();

                        done = true;
                        break;
                    case "Large":
                        controls = mainButtonContainer;
                        for (int i = 0; i < controls.Controls.Count; i++)
                        {
                            GuiButtonGroup buttons = controls.Controls[i] as GuiButtonGroup;
                            buttons.SetButtonSize(new Size(140, 66));
                        }
                        homButton.Size = new Size(140, 66);
                        ResizeComponents();
                        done = true;

                        break;
                    case "Default":
                        controls = mainButtonContainer;
                        for (int i = 0; i < controls.Controls.Count; i++)
                        {
                            GuiButtonGroup buttons = controls.Controls[i] as GuiButtonGroup;
                            buttons.SetButtonSize(new Size(120, 66));
                        }
                        homButton.Size = new Size(120, 66);
                        ResizeComponents();
                        done = true;

                        break;
                    default:
                        break;
                }

                if (done == true)
                    return true;
                else
                    done = controlContainer1.ReportClick(sender, e);


            }
            return done;
        }

        /// <summary>
        /// Docking to the right makes the layout engine place the container at the right edge,
        /// which takes precedence over the Location set here.
        /// </summary>
        private void InitButtonGroup(ControlContainer bg, string name)
        {
            bg.Dock = DockStyle.Right;
            bg.Location = new Point(676, 0);
            bg.Name = name;
            bg.Size = new Size(124, 386);
        }
        /// <summary>
        /// Builds the menu tree: a home group whose App, View, Theme and ButtonSize buttons open
        /// the app, view, display and size groups through NextButtonGroup. The app group starts
        /// empty and gains one button per channel in AddChannel.
        /// </summary>
        private void AddSystemChannel()
        {
            mainButtonContainer = new ControlContainer();
            mainButtonContainer.ComponentName = "MainButtonGroups";
            InitButtonGroup(mainButtonContainer, ChannelEnum.System.ToString());
            homeButtonGroup = new GuiButtonGroup();
            homeButtonGroup.ComponentName = "HomeButtonGroup";
            SonicButton app = homeButtonGroup.AddButton("App", "Application");
            SonicButton view = homeButtonGroup.AddButton("View", "View");
            SonicButton theme = homeButtonGroup.AddButton("Theme", "Theme");
            SonicButton buttonSize = homeButtonGroup.AddButton("ButtonSize", "ButtonSize");
            mainButtonContainer.AddItem(homeButtonGroup);

            appButtonGroup = new GuiButtonGroup();
            appButtonGroup.ComponentName = "AppButtonGroup";
            app.NextButtonGroup = appButtonGroup;
            mainButtonContainer.AddItem(appButtonGroup);

            viewButtonGroup = new GuiButtonGroup();
            viewButtonGroup.ComponentName = "ViewButtonGroup";
            mainButtonContainer.AddItem(viewButtonGroup);
            InitViewButtons(viewButtonGroup);

            displayButtonGroup = new GuiButtonGroup();
            displayButtonGroup.ComponentName = "DisplayButtonGroup";
            mainButtonContainer.AddItem(displayButtonGroup);
            InitDisplayButtons(displayButtonGroup);


            sizeButtonGroup = new GuiButtonGroup();
            sizeButtonGroup.ComponentName = "SizeButtonGroup";
            mainButtonContainer.AddItem(sizeButtonGroup);
            InitSizeButtons(sizeButtonGroup);

            app.NextButtonGroup = appButtonGroup;
            view.NextButtonGroup = viewButtonGroup;
            theme.NextButtonGroup = displayButtonGroup;
            buttonSize.NextButtonGroup = sizeButtonGroup;
            controlContainer1.AddItem(mainButtonContainer);
        }

        private void InitDisplayButtons(GuiButtonGroup buttonGroup)
        {
            buttonGroup.AddButton("Outdoor Sun", "OutDoorSun");
            buttonGroup.AddButton("Outdoor", "Outdoor");
            buttonGroup.AddButton("Indoor", "Indoor");
            buttonGroup.AddButton("Night Vision", "NightVision");            
        }

        private void InitSizeButtons(GuiButtonGroup buttonGroup)
        {
            buttonGroup.AddButton("Small", "Small");
            buttonGroup.AddButton("Large", "Large");
            buttonGroup.AddButton("Default", "Default");
        }
        private void InitViewButtons(GuiButtonGroup buttonGroup)
        {
            
            buttonGroup.AddButton("R1C1", "R1C1");
            buttonGroup.AddButton("R2C1", "R2C1");
            buttonGroup.AddButton("R1C2", "R1C2");
            buttonGroup.AddButton("R2C2", "R2C2");
        }

        #region Data filter functionality

        /// <summary>
        /// Gets the filter singleton, connects to the hardware and stops any running sweep, so the
        /// first paint's Start begins from a stopped state.
        /// </summary>
        private void InitializeDataFilterConnections()
        {
            dataFilter = Data_Filter_Interface.DataFilter.Instance;
            dataFilter.ConnectToHW_CE();
            dataFilter.StopSweep();
        }

        /// <summary>
        /// Closes and unsubscribes any open queue, writes the default range with the given point
        /// count, then opens a new queue sized from MMapBufferSize as read after the write. The
        /// step is the span divided by the count minus one, rounded to the nearest whole unit: (4e9
        /// - 2e6) / 258 = 15496124.03, stored as 15496124.
        /// </summary>
        private void SetSweepSettings(uint NumPoints)
        {
            if (msgQue != null)
            {
                // Removing the handler first keeps the old queue from calling into this panel.
                // Delegate equality lets the new delegate instance match the one that was
                // subscribed.
                msgQue.DataOnQueueChanged -= new EventHandler(msgQue_DataOnQueueChanged);
                msgQue.Close();
            }
            swpConfig.StartFrequency = 2e6;
            swpConfig.StopFrequency = 4e9;
            swpConfig.NumberOfPoints = NumPoints;
            swpConfig.FrequencyStep = Math.Floor((swpConfig.StopFrequency - swpConfig.StartFrequency) / (swpConfig.NumberOfPoints - 1) + 0.5);
            swpConfig.SamplesPerPoint = 100;
            swpConfig.SingleSweep = 0;  // continues
            swpConfig.DitherEnable = 0;
            swpConfig.DitherTableSize = 200;
            swpConfig.DoIfCal = 1;
            swpConfig.HiResolutionEnable = 0;
            swpConfig.IncdIFGainOverride = 0;
            swpConfig.DataBlockSize = DATABLOCKSIZE;
            dataFilter.MeasurementPointBlockSize = PACKET_POINT_SIZE;
            
            dataFilter.WriteConfiguration(swpConfig);

            m_numMeasPoints = (int)swpConfig.NumberOfPoints;
            bool newQue;
            // Opens the TraceData queue for reading, holding up to 10 messages of MMapBufferSize
            // bytes each.
            msgQue = new P2PMessageQueue(true, "TraceData", (int)dataFilter.MMapBufferSize, 10, out newQue);
            msgQue.DataOnQueueChanged += new EventHandler(msgQue_DataOnQueueChanged);
        }

        /// <summary>
        /// Changes the range without reopening the queue: pending messages from the old range are
        /// purged, and the current point count is kept. With 1e6 to 3e9 and 259 points, the step is
        /// 2999e6 / 258 = 11624031.01, stored as 11624031.
        /// </summary>
        private void SetSweepSettings(double StartFrequency, double StopFrequency)
        {
            Thread.Sleep(10); 

            if (msgQue != null)
            {
                if (msgQue.MessagesInQueueNow > 0)
                    msgQue.Purge();
            }
            swpConfig.StartFrequency = StartFrequency; 
            swpConfig.StopFrequency = StopFrequency; 
            swpConfig.NumberOfPoints = (uint)m_numMeasPoints;
            swpConfig.FrequencyStep = Math.Floor((swpConfig.StopFrequency - swpConfig.StartFrequency) / (swpConfig.NumberOfPoints - 1) + 0.5);
            swpConfig.SamplesPerPoint = 100;
            swpConfig.SingleSweep = 0;  // continues
            swpConfig.DitherEnable = 0;
            swpConfig.DitherTableSize = 200;
            swpConfig.DoIfCal = 1;
            swpConfig.HiResolutionEnable = 0;
            swpConfig.IncdIFGainOverride = 0;
            swpConfig.DataBlockSize = DATABLOCKSIZE;
            dataFilter.WriteConfiguration(swpConfig);
            m_numMeasPoints = (int)swpConfig.NumberOfPoints;    
        }
        #endregion


        /// <summary>
        /// Setting this rewrites the configuration and reopens the queue, keeping the current
        /// frequency range.
        /// </summary>
        public int NumberOfMeasPoints
        {
            get
            {
                return m_numMeasPoints;
            }
            set
            {
                ChangeNumberOfPoints(value);
            }
        }

        /// <summary>
        /// Only updates the stored configuration. ChangeNumberOfPoints writes it to the filter,
        /// while SetSweepSettings overwrites it with its own range.
        /// </summary>
        public void SetStartFrequency(double StartFrequency)
        {
            swpConfig.StartFrequency = StartFrequency;
        }

        public void SetStopFrequency(double StopFrequency)
        {
            swpConfig.StopFrequency = StopFrequency;
        }

        /// <summary>
        /// Unlike SetSweepSettings(uint), this keeps the stored start and stop frequencies and only
        /// recomputes the step. The buffer is rebuilt before the handler is attached again, so
        /// incoming messages see the new length.
        /// </summary>
        private void ChangeNumberOfPoints(int NumberOfPoints)
        {

            if (msgQue != null)
            {
                msgQue.DataOnQueueChanged -= new EventHandler(msgQue_DataOnQueueChanged);
                msgQue.Close();
            }
            swpConfig.NumberOfPoints = (uint)NumberOfPoints;
            swpConfig.FrequencyStep = Math.Floor((swpConfig.StopFrequency - swpConfig.StartFrequency) / (swpConfig.NumberOfPoints - 1) + 0.5);
            dataFilter.MeasurementPointBlockSize = PACKET_POINT_SIZE;

            dataFilter.WriteConfiguration(swpConfig);
            m_numMeasPoints = (int)swpConfig.NumberOfPoints;
            rawLogData = new List<float>(m_numMeasPoints);
            for (int i = 0; i < m_numMeasPoints; i++)
                rawLogData.Add(-10.00f);

            bool newQue;
            msgQue = new P2PMessageQueue(true, "TraceData", (int)dataFilter.MMapBufferSize, 10, out newQue);
            msgQue.DataOnQueueChanged += new EventHandler(msgQue_DataOnQueueChanged);  
        }
    }
}
