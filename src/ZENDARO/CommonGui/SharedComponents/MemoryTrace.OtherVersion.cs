#region using

using System;
using System.Drawing;
using ZENDARO.Common.Terminator;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// This class is the UIElement for Memory traces, used when memery trace path and 
    /// live trace are different
    /// </summary>
    public class MemoryTrace : UIElement
    {
        #region Constructors and Destructors
        /// <summary>
        /// Memory trace UIElement with a parameterless constructor; its settings are assigned
        /// afterwards through the properties.
        /// </summary>
        public MemoryTrace()
        {
        }

        #endregion

        #region Public Properties - 15 Items
        
        /// <summary>
        /// Flag for pending updates
        /// </summary>
        public bool IsPendingUpdate { set; private get; }
        
        /// <summary>
        /// Flag for trace scaling sync.
        /// </summary>
        public bool IsTraceSyncWithScaling { set; private get; }
        
        /// <summary>
        /// Flag for display limit line show
        /// </summary>
        public bool ShowLimitLines { set; private get; }
        
        /// <summary>
        ///  Flag to display Markers
        /// </summary>
        public bool ShowMarkers { set; private get; }

        /// <summary>
        /// Flag to show memory trace
        /// </summary>
        public bool ShowTrace { set; private get; }

        /// <summary>
        /// the display graph type
        /// </summary>
        public GraphTypeGroup GraphGroup { set; private get; }
        
        /// <summary>
        /// flag for change in graph type
        /// </summary>
        public bool GraphTypeChange { set; private get; }
        
        /// <summary>
        /// Down Sampling on needed flag
        /// </summary>
        public bool IsDownSamplingOn { set; private get; }

        /// <summary>
        /// Instance of ICursor
        /// </summary>
        public ICursor GraphCursor
        {
            // Get-only, so callers use the cursor but cannot replace it.
            get;
        }

        /// <summary>
        /// numberFp Points per data slot
        /// </summary>
        public int NumOfDecimationPtsPerDataSlot { set; private get; }

        /// <summary>
        /// number of points to process
        /// </summary>
        public int PointsToProcess { set; private get; }

        /// <summary>
        /// Delegate to scale trace
        /// </summary>
        public Action ScaleTracePointsDelegate { set; private get; }

        /// <summary>
        /// Delegate to scle all trace points
        /// </summary>
        public Action ScaleAllTracePointsDelegate { set; private get; }

        /// <summary>
        /// DisplayLimitItems
        /// </summary>
        public IDisplayLimitLineController LimitLineController { set; private get; }

        /// <summary>
        /// ColorScheme
        /// </summary>
        public override IColorScheme ColorScheme { set { } }
        #endregion

        #region Public Methods
        protected override void OnResize(Size size)
        {
        }

        /// <summary>
        /// ondraw limit lines
        /// </summary>
        public void OnDrawLimitLines(Graphics g)
        {
        }

        /// <summary>
        ///  on render
        /// </summary>
        protected override void OnRender(Graphics g)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// StartIndex and StopIndex are the only fully readable and writable index properties here.
        /// </summary>
        public int StartIndex { set; get; }
        public int StopIndex { set; get; }
        public Pen CursorPen { set; private get; }
        /// <summary>
        /// Write-only; Decimator itself exposes a start index, a stop index and a decimated buffer
        /// size.
        /// </summary>
        public Decimator Decimator { set; private get; }

        #endregion
    }
}
