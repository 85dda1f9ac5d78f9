/*
 * Presenter-side VVM measurement: it adds the current measurement object, raise methods for the
 * data ready, reset and stored data events, and setters for the read-only calibration status and
 * label. It also has events for reference save and clear and for storing or clearing a numbered
 * measurement.
 */
using System;
using ZENDARO.Common.Events;
using static ZENDARO.Common.Terminator;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.View.VVM
{
    public interface IMeasurementPresenter : IMeasurement
    {
        IMeasurementObject CurrentMeasurement { get; set; }

        void FireFinalDataReadyEvent();

        void FireReferenceDataReadyEvent();

        void FireFinalDataResetEvent();

        void FireStoredMeasurementDataReadyEvent(int cableNumber);

        void SetMeasurementCalStatus(Core.View.CoreGuiEnum.OnOffStatus status);

        void SetMeasurementLabel(string label, System.Drawing.Color color);

        event EventHandler SaveReferenceEvent;

        event EventHandler ClearReferenceEvent;

        event EventHandler<OneParamEventArg<int>> StoreMeasurementEvent;

        event EventHandler<OneParamEventArg<int>> ClearMeasurementEvent;

    }
}
