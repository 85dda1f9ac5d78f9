/*
 * Extends IMeasurement with presenter-side raise methods, one for each of its events except
 * DisplayInspectionResultEvent. It also adds AnalyzeEvent, which only holders of this wider
 * interface can subscribe to.
 */
using System;
using ZENDARO.VIP.App;
using ZENDARO.Core.View;

namespace ZENDARO.VIP.View
{
    public interface IMeasurementPresenter : IMeasurement
    {
        void FireImageReadyEvent(bool isStillImage);
        
        void FireInspectionResultReadyEvent();

        void FireAnalyzeCompletedEvent(bool passed);
        void FireFileStateChangedEvent(VIPEnum.FileState fileState);
        void FireCaptureCompletedEvent(bool isCaptured);
        void FireLiveCompletedEvent();
        void FireAutoResultTableChangedEvent(CoreGuiEnum.OnOffStatus onOffStatus);
        void FireZoomLevelChangedEvent(int zoomLevel);

        event EventHandler AnalyzeEvent;
    }
}
