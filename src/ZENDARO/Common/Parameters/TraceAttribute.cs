/*
 * Holds fixed four-colour palettes for drawing traces, and a shared TraceColor object that code
 * reads to get the current live and memory palettes. TraceColor is built on first access through
 * Instance and starts with the data and memory palettes. Its fields are public, so assigning
 * another palette array to them changes the colours for every reader of Instance.
 */
using System.Drawing;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.Common.Parameters
{
    #region Trace Data

    public class TraceAttribute
    {
        /// <summary>
        /// Each palette holds four colours, so an index into it must stay between 0 and 3.
        /// </summary>
        public static readonly Color[] DataTraceColor = new Color[4] { Color.Yellow, Color.Cyan, Color.Magenta, Color.Lime };

        public static readonly Color[] MemoryTraceColor = new Color[4] { Color.FromArgb(178, 178, 178), 
                                                                         Color.FromArgb(0, 128, 0), 
                                                                         Color.FromArgb(0, 0, 248),
                                                                         Color.FromArgb(248, 116, 0) };

        public static readonly Color[] DayTimeTraceColor = new Color[4] { Color.FromArgb(158, 154, 0), 
                                                                          Color.FromArgb(0, 184, 180), 
                                                                          Color.FromArgb(204, 0, 204),
                                                                          Color.FromArgb(0, 180, 0) };

        public static readonly Color[] DayTimeMemoryTraceColor = new Color[4] { Color.FromArgb(153, 102, 51), 
                                                                                Color.FromArgb(0, 104, 0), 
                                                                                Color.FromArgb(0, 0, 142),
                                                                                Color.FromArgb(226, 108, 0) };

        /// <summary>
        /// Same values as the day-time palette.
        /// </summary>
        public static readonly Color[] NightTimeTraceColor = new Color[4] { Color.FromArgb(158, 154, 0), 
                                                                            Color.FromArgb(0, 184, 180), 
                                                                            Color.FromArgb(204, 0, 204),
                                                                            Color.FromArgb(0, 180, 0) };

        /// <summary>
        /// Same values as the day-time memory palette.
        /// </summary>
        public static readonly Color[] NightTimeMemoryTraceColor = new Color[4] { Color.FromArgb(153, 102, 51), 
                                                                                  Color.FromArgb(0, 104, 0), 
                                                                                  Color.FromArgb(0, 0, 142),
                                                                                  Color.FromArgb(226, 108, 0) };
    }

    public class TraceColor 
    {
        private static TraceColor _instance = null;
        /// <summary>
        /// These fields refer to the static arrays themselves, so changing an element through them
        /// also changes the TraceAttribute palette.
        /// </summary>
        public Color[] LiveTrace;
        public Color[] MemoryTrace;

        /// <summary>
        /// The internal constructor stops code outside the assembly from making another instance,
        /// so Instance is the normal way in.
        /// </summary>
        internal TraceColor()
        {
            LiveTrace = TraceAttribute.DataTraceColor;
            MemoryTrace = TraceAttribute.MemoryTraceColor;
        }

        public static TraceColor Instance
        {
            // Creates the instance on first use and returns that same one afterwards.
            get { return _instance ?? (_instance = new TraceColor()); }
        }
    }

    #endregion 
}
