using System;


namespace GuiFramework.Interfaces
{
    /// <summary>
    /// Forwards calls to the panel. The constructor records the newest instance, and Instance
    /// throws until a panel has created one.
    /// </summary>
    public class GuiMainController
    {
        public event EventHandler Click;

        // There should be only one instance of GuiManager
        // for that reason, I am singleton-ing it
        static GuiMainController instance;

        /// <summary>
        /// Accessing method for the object that is 
        /// act as father all children that present 
        /// in the application form
        /// </summary>
        /// <returns></returns>
        public static GuiMainController Instance()
        {
            if (instance == null)
            {
                throw new Exception("null panel");
            }
            return instance;
        }
        GuiMainPanel panel;

        /// <summary>
        /// A click that the panel did not handle is raised as this controller's Click event.
        /// </summary>
        public void ReportClick(Object sender, EventArgs e)
        {
            if(!panel.ReportClick(sender, e))
            if (Click != null)
            {
                Click(sender, e);
            }
        }

        public void Invalidate()
        {
            panel.Invalidate();

        }

        internal GuiMainController(GuiMainPanel panel)
        {
            instance = this;
            //accept link to main panel for all convension
            this.panel = panel;
        }

        /// <summary>
        /// Using to add all the object that in indepent 
        /// channel. Each channel is for each window of the 
        /// trace broadcast
        /// </summary>
        /// <param name="channel"></param>
        public void AddChannel(GuiChannel channel)
        {

            // A new GuiChannel is constructed and then discarded. Only the channel passed in is
            // added.
            if (panel == null)
            {
                throw new Exception("GuiMainPanel null");
            }
            GuiChannel ch = new GuiChannel();
            panel.AddChannel(channel);

        }

        /// <summary>
        /// Display all the child in different 
        /// orient of to different rows and
        /// clumn
        /// </summary>
        /// <param name="layout"></param>
        public void TileChannel(WindowLayoutEnum layout)
        {
            panel.TileChannel(layout);
        }

        /// <summary>
        /// By passing the argument Id as 
        /// parameter this method will return 
        /// the same object 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public GuiChannel GetChannel(ChannelEnum id)
        {
            return panel.GetChannel( id);
        }

        public void  Start()
        {
            panel.Start();
        }

        public void Stop()
        {
            panel.Stop();
        }

        public void SetStartFrequency(double StartFrequency)
        {
            panel.SetStartFrequency(StartFrequency);
        }

        public void SetStopFrequency(double StopFrequency)
        {
            panel.SetStopFrequency(StopFrequency);
        }

        public void SetFrequencyRange(double StartFrequency, double StopFrequency)
        {
            panel.SetFrequencyRange(StartFrequency, StopFrequency);
        }

        public int NumMeasurmentPoints
        {
            get
            {
                return panel.NumberOfMeasPoints;
            }
            set
            {
                panel.NumberOfMeasPoints = value;
            }
        }
    }
}
