/*
 * Declares one displayed trace: graph group, colour, line width, scaling, markers, final data,
 * gradicule, annotation and visibility flags. The limit line controller, memory trace,
 * ShowLimitLines and the label manager are read-only, while markers and scaling can be replaced.
 */
using System.Drawing;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayTrace
    {
        GraphTypeGroup GraphGroup { get; set; }
        Color TraceColor { get; set; }
        /// <summary>
        /// Each trace has its own settable IsActive beside the collection's ActiveTraceNumber, and
        /// nothing here keeps the two in step.
        /// </summary>
        bool IsActive { get; set; }
        bool IsDownSamplingOn { get; set; }
        IScaling Scaling { get; set;}
        IDisplayMarkerCollection MarkerCollection { get; set; }
        IDisplayLimitLineController LimitLineController { get; }
        IFinalData ViewFinalData { get; set; }
        int LineWidth { get; set; }
        IGradiculecs Gradicule { get; set; }
        IAnnotation Annotation { get; set; }
        IDisplayMemoryTrace MemoryTrace { get; }
        bool ShowLiveTrace { get; set; }
        bool Visible { get; set; }
        bool ShowMarkers { get; set; }
        bool ShowLimitLines { get;}

        void SetActiveMenu(Enums.ActiveMenu activeMenu);
        ITraceLabelManager TraceLabelManager { get;}
    }
}
