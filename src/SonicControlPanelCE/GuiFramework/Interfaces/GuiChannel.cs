/*
 * Holds the parts of one display channel: its id, name, layout theme, a trace display and the
 * container of its button groups. Render redraws the channel by invalidating the trace display,
 * which it treats as a WinForms Control.
 */
using System.Windows.Forms;
using Sonic.MiddleTierFramework.Libs.Configuration;

namespace GuiFramework.Interfaces
{
    public class GuiChannel : IGuiChannel
    {
        private IGuiTraceDisplay graphicWindow;
        /// <summary>
        /// Stores the value passed to ChannelTheme and returns it from the getter.
        /// </summary>
        private GuiChannelThemeEnum layout;
        private ControlContainer buttonArrayGroups;
        private ChannelEnum id;
        private string channelName;

        public string ChannelName
        {
            get
            {
                return channelName;
            }
            set
            {
                channelName = value;
            }
        }

        #region IGuiChannel Members

        public ChannelEnum ChannelId
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public GuiChannelThemeEnum ChannelTheme
        {
            get
            {
                return layout;
            }
            set
            {
                layout = value;

                switch (value)
                {
                    case (GuiChannelThemeEnum.BUTTON_RIGHT_THEME):
                        break;
                    case (GuiChannelThemeEnum.BUTTON_LEFT_THEME):
                        break;
                }
            }
        }

        public IGuiTraceDisplay TraceDisplay
        {
            get
            {
                return graphicWindow;
            }
            set
            {
                // A null assignment is ignored, so the previous display stays in place.
                if (value == null) return;

                graphicWindow = value;
            }
        }

        #endregion

        #region Constructors
        public GuiChannel()
        {

        }
        #endregion

        #region IGuiChannel Members


        public void Render()
        {
            if (graphicWindow != null)
            {
                // The display must derive from Control or this cast throws InvalidCastException;
                // Invalidate only queues a repaint on the control's thread.
                Control c = (Control)graphicWindow;
                c.Invalidate();
            }
        }

        #endregion

        #region IGuiChannel Members


        /// <summary>
        /// The container whose groups ButtonPageHeper.UpdateButtonNameWithCulture iterates when
        /// renaming buttons.
        /// </summary>
        public ControlContainer ButtonArrayGroups
        {
            get
            {
                return buttonArrayGroups;
            }
            set
            {
                buttonArrayGroups = value;
            }
        }

        #endregion
    }
}
