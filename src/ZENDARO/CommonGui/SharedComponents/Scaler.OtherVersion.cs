using ZENDARO.Gui.SharedComponents.Components.CicularTrace;
using System;
using System.ComponentModel;
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using System.Collections.Generic;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Member function for scaling
    /// </summary>
    public class Scaler
    {
        #region Constructors - 1 Item
        /// <summary>
        /// Scaler keeps the grid and reference settings used to map logical values to screen
        /// positions.
        /// </summary>
        public Scaler()
        {
        }

        #endregion

        #region Events - 1 Item

        /// <summary>
        /// PropertyChangedEventHandler matches the first ExtensionMethods.Fire overload.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Public Properties - 23 Items

        public CircularTraceScaler CirScaler { set; private get; }

        // UI Local
        public object BufferLock { set; private get; }

        /// <summary>
        /// bottom value of the Graph
        /// </summary>
        public float BottomValue { set; private get; }
        
        /// <summary>
        /// Number of data pointsin the graph
        /// </summary>
        public int DataPoint { set; private get; }
        
        /// <summary>
        /// For platform specific offset correction
        /// </summary>
        public PlatformSpecificOffset DrawSpec { set; private get; }
        
        /// <summary>
        /// rectangle object for gradicule frame
        /// </summary>
        public Rectangle GradiculeFrame { set; private get; }
        
        /// <summary>
        /// flag to mark refernce line
        /// </summary>
        public bool MarkReferenceLine { set; private get; }
        
        /// <summary>
        /// Flag for losstype of graph
        /// </summary>
        public bool IsLostType { set; private get; }
        
        /// <summary>
        /// Number of divison in x axis of graph.
        /// </summary>
        public int NumberOfDivison { set; private get; }
        
        /// <summary>
        /// reference position of the graph, in terms of number of divsons X-Axis
        /// </summary>
        public int ReferencePosition { set; private get; }
        
        /// <summary>
        /// reference value of the graph
        /// </summary>
        public float ReferenceValue { set; private get; }

        /// <summary>
        /// Scale per division value
        /// </summary>
        public float ScalePerDivision { set; private get; }

        /// <summary>
        /// half of the graph where reference line starts
        /// </summary>
        public Point TopScreenPoint { set; private get; }

        /// <summary>
        /// Top value of the graph
        /// </summary>
        public float TopValue { set; private get; }

        /// <summary>
        /// MatrixX object for transformation
        /// </summary>
        public MatrixX Transform { get; }

        /// <summary>
        /// Delegate holds function which clips the first argument and returns the result in ref of 
        /// second argument
        /// </summary>
        public Func<IList<SupportLibrary.PointF>, IList<SupportLibrary.PointF>, int, int, IList<SupportLibrary.PointF>> ClampData { private set; get; }

        /// <summary>
        /// flag to mark if scaling is required 
        /// </summary>
        public bool IsResized { set; private get; }

        /// <summary>
        /// Flag for circular type graph
        /// </summary>
        public bool IsCircularType { set; private get; }

        /// <summary>
        /// property for number of points in graphs
        /// </summary>
        public int NumberOfGraphPoints { set; private get; }

        /// <summary>
        /// The setter is private; callers can invoke the delegate but cannot replace it.
        /// </summary>
        public ActionRef<IRectiLinearTrace, IFinalData> DataScaler { private set; get; }

        /// <summary>
        /// Flag to hold the prefix info
        /// </summary>
        public bool ShowPrefix { set; private get; }
        
        /// <summary>
        /// IntegerScale Factor
        /// </summary>
        public double IntegerScaleFactor { set; private get; }

        /// <summary>
        /// property for resoltion
        /// </summary>
        public float Resolution { set; private get; }
        #endregion

        #region Public Methods - 6 Items
        #region Dispose
        public void Dispose()
        {
        }
        #endregion

        #region UpdateIntegerScaleFactor
        /// <summary>
        /// The protected helpers below are for Scaler subclasses only.
        /// </summary>
        protected void UpdateIntegerScaleFactor()
        {
        }

        #endregion

        #region AdjustScalePerDivPropertyValues
        protected void AdjustScalePerDivPropertyValues()
        {
        }

        #endregion

        #region Adjust Top and Bottom Property Values

        protected void AdjustTopAndBottomPropertyValues()
        {
        }

        #endregion

        /// <summary>
        /// Top and bottom arrive as decimal and the resolution as float, so both types cross this
        /// boundary.
        /// </summary>
        public void UpdateTopBottomResolution(decimal top, decimal bottom, float resolution)
        {
        }

        /// <summary>
        /// Writes the screenPoints entries for indices from startIndex to stopIndex.
        /// </summary>
        public void LogicalToScreenPosition(IList<float> logicalPoints, Point[] screenPoints, int startIndex, int stopIndex)
        {
        }
        #endregion
    }
}
