/*
 * VVM measurement view: measurement type and format, final and reference data with their ready and
 * reset events, reference save and clear, and a table of stored measurements addressed by an int
 * memory location. Measurement objects are kept per VVMMeasurementType in MeasurementCollection.
 * Calibration status and label are read-only here, and label changes come through
 * MeasurementLabelUpdateEvent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Common.Events;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Vna.View.VVM
{
    public interface IMeasurement
    {
        VVMMeasurementType MeasurementType { get; set; }

        MeasurementFormat MeasurementFormat { get; set; }
                

        void SaveReference();

        void ClearReference();

        IMeasurementData FinalData { get; set; }

        event EventHandler FinalDataReadyEvent;
        
        event EventHandler FinalDataResetEvent;

        /// <summary>
        /// FinalDataType and ReferenceData are read-only here, while IMeasurementObject exposes a
        /// settable ReferenceData.
        /// </summary>
        DataType FinalDataType { get; }

        IMeasurementData ReferenceData { get; }

        event EventHandler ReferenceDataReadyEvent;

        /// <summary>
        /// Stores all interesting measurement objects
        /// </summary>
        Dictionary<VVMMeasurementType, IMeasurementObject> MeasurementCollection { get; }
        
        bool IsTableViewOn { get; set; }

        int ActiveMeasurementNumber { get; set; }

        /// <summary>
        /// Stores current measurements for future comparison to reference
        /// </summary>
        void StoreMeasurement(int memoryLocation);

        /// <summary>
        /// Clears individual measurements
        /// </summary>
        void ClearMeasurement(int memoryLocation);

        /// <summary>
        /// Clears measurement table data
        /// </summary>
        void ClearTable(VVMMeasurementType measurementType);

        /// <summary>
        /// Clears all measurement table data
        /// </summary>
        void ClearTable();

        /// <summary>
        /// Carries one int. IMeasurementPresenter raises this event through
        /// FireStoredMeasurementDataReadyEvent, whose int parameter is named cableNumber.
        /// </summary>
        event EventHandler<OneParamEventArg<int>> StoredMeasurementDataReadyEvent;

        List<IMeasurementData> StoredMeasurements { get; }

        CoreGuiEnum.OnOffStatus MeasurementCalStatus { get; }

        /// <summary>
        /// Carries the label text and color, the same pair that MeasurementLabel and
        /// MeasurementLabelColor expose.
        /// </summary>
        event EventHandler<TwoParamEventArgs<string, Color>> MeasurementLabelUpdateEvent;

        string MeasurementLabel { get; }
        Color MeasurementLabelColor { get; }
    }
}
