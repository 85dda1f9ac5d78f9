/*
 * Declares the view side of the VIP measurement screen: measurement type, overlay and result-table
 * switches, captured and still images, zoom, analysis and the inspection result, plus events for
 * image, capture, analysis, file-state and zoom changes. Callers read state through the properties
 * and learn of changes through the events. The methods that raise these events are on
 * IMeasurementPresenter, which extends this interface.
 */
using System.Drawing;
using System;
using ZENDARO.Common.Events;
using ZENDARO.VIP.App;
using ZENDARO.Core.View;

namespace ZENDARO.VIP.View
{
    public interface IMeasurement
    {

        VIPEnum.MeasurementType MeasurementType { get; set; }

        CoreGuiEnum.OnOffStatus OverlayStatus { get; set; }

        CoreGuiEnum.OnOffStatus AutoResultTable { get; set; }

        /// <summary>
        /// CapturedImage is read-only while StillImage can also be assigned, so only the still
        /// image can be replaced through this interface.
        /// </summary>
        Bitmap CapturedImage { get; }

        Bitmap StillImage { get; set; }

        bool ImageCaptured { get; }

        int ZoomLevel { get; set; }

        void Analyze();

        bool DisplayTabularInspectionResult { get; set; }

        bool DisplayOverallInspectionResult { get; set; }


        IInspectionResult InspectionResult { get; }
        
        string ActiveFileName { get; }

        VIPEnum.FileState FileState { get; }

        VIPEnum.MeasurementType LastMeasurementType { get; }

        void Resize(int width, int height);
        
        event EventHandler<OneParamEventArg<bool>> ImageReadyEvent;
        event EventHandler<OneParamEventArg<bool>> DisplayInspectionResultEvent;
        event EventHandler<OneParamEventArg<CoreGuiEnum.OnOffStatus>> AutoResultTableChangedEvent;

        event EventHandler InspectionResultReadyEvent;

        event EventHandler<OneParamEventArg<bool>> AnalyzeCompletedEvent;
        event EventHandler<OneParamEventArg<VIPEnum.FileState>> FileStateChangedEvent;
        event EventHandler<OneParamEventArg<bool>> CaptureCompletedEvent;
        event EventHandler LiveCompletedEvent;
        event EventHandler<OneParamEventArg<int>> ZoomLevelChangedEvent;
    }
}
