/*
 * Holds the mapping inputs for a circular trace: a plot rectangle and X and Y value ranges given
 * at construction, plus an inversion flag.
 */
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    /// <summary>
    /// Circular Trace Scaling
    /// </summary>
    public class CircularTraceScaler
    {
        #region Constructors and Destructors

        /// <summary>
        /// Takes the rectangle and both axis ranges together. Each can also be replaced later
        /// through its public setter.
        /// </summary>
        public CircularTraceScaler(Rectangle plotRectangle, float xMin, float xMax, float yMin, float yMax)
        {
            
        } 

        #endregion

        #region Public Properties - 6 Items

        public bool IsInverted { set; private get; }

        public Rectangle PlotRectangle { set; private get; }

        /// <summary>
        /// Get or set maximum X value.
        /// </summary>
        public float XMax { set; private get; }

        public float XMin { set; private get; }

        public float YMax { set; private get; }

        public float YMin { set; private get; }

        #endregion
    }
}
