/*
 * Holds the state of one measurement view: the selected type and format, calibration status, label
 * and colour, final data, and a collection of measurement objects keyed by type. The store, clear,
 * save-reference and data-ready methods do no work themselves; each only raises an event through
 * the Fire extension, and subscribers perform the action. FinalDataType, ReferenceData and
 * StoredMeasurements read through CurrentMeasurement, so it must be assigned before they are used.
 * ClearTable empties stored data in place rather than removing entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.VnaGui.View.GuiEnum;
using OptionManager;

namespace ZENDARO.Vna.View.VVM
{
    /// <summary>
    /// Class holding the measurement data (phase, magnitude, etc.).
    /// This is the measurement data that is being display on the graphs.
    /// Class also handled firing events related to the measurement data.
    /// </summary>
    [NotifyPropertyChanged]
    public class Measurement : PropertyChangedInStep, IMeasurementPresenter
    {
        public event EventHandler FinalDataReadyEvent;
        public event EventHandler FinalDataResetEvent;
        public event EventHandler ReferenceDataReadyEvent;
        public event EventHandler SaveReferenceEvent;
        public event EventHandler ClearReferenceEvent;

        /// <summary>
        /// Changed only through SetMeasurementCalStatus, which assigns the value and raises no
        /// event.
        /// </summary>
        private OnOffStatus mMeasurementCalStatus;

        public OnOffStatus MeasurementCalStatus
        {
            get { return mMeasurementCalStatus; }
            private set { mMeasurementCalStatus = value; }
        }

        /// <summary>
        /// Set together with MeasurementLabelColor by SetMeasurementLabel, which is the only path
        /// that also notifies listeners.
        /// </summary>
        private string mMeasurementLabel;
        public string MeasurementLabel
        {
            get { return mMeasurementLabel; }
            private set { mMeasurementLabel = value; }
        }   // Changes depending on ThruCal vs MeasCal

        private Color mMeasurementLabelColor;
        public Color MeasurementLabelColor
        {
            get { return mMeasurementLabelColor; }
            private set { mMeasurementLabelColor = value; }
        }

        private VVMMeasurementType mMeasurementType;

        [LogUserSetProperty(AspectPriority = 3)]
        public VVMMeasurementType MeasurementType
        {
            get { return mMeasurementType; }
            set { mMeasurementType = value; }
        }			// Phase, magnitude, etc.

        private MeasurementFormat mMeasurementFormat;

        [LogUserSetProperty(AspectPriority = 3)]
        public MeasurementFormat MeasurementFormat
        {
            get { return mMeasurementFormat; }
            set { mMeasurementFormat = value; }
        }	// Linear, dB, etc.

        /// <summary>
        /// Stored separately from CurrentMeasurement; assigning it raises no event, so callers fire
        /// FinalDataReadyEvent themselves once the data is complete.
        /// </summary>
        private IMeasurementData mFinalData = null;
        public IMeasurementData FinalData
        {
            get { return mFinalData; }
            set
            {
                mFinalData = value;
            }
        }

        public void FireFinalDataResetEvent()
        {
            FinalDataResetEvent.Fire(this);
        }

        public void FireFinalDataReadyEvent()
        {
            FinalDataReadyEvent.Fire(this);
        }

        public void FireReferenceDataReadyEvent()
        {
            ReferenceDataReadyEvent.Fire(this);
        }

        /// <summary>
        /// The cable number travels as the single parameter of the event arguments, and this method
        /// does not check it.
        /// </summary>
        public void FireStoredMeasurementDataReadyEvent(int cableNumber)
        {
            StoredMeasurementDataReadyEvent.Fire(this, cableNumber);
        }

        public void SaveReference()
        {
            SaveReferenceEvent.Fire(this);
        }

        public void ClearReference()
        {
            ClearReferenceEvent.Fire(this);
        }

        /// <summary>
        /// Reads through CurrentMeasurement on each access, so a null CurrentMeasurement makes this
        /// throw NullReferenceException.
        /// </summary>
        public DataType FinalDataType { get { return CurrentMeasurement.FinalDataType; } }
        public IMeasurementData ReferenceData { get { return CurrentMeasurement.ReferenceData; } }

        /// <summary>
        /// ClearTable(type) indexes this dictionary directly, so a type with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<VVMMeasurementType, IMeasurementObject> mMeasurementCollection;
        public Dictionary<VVMMeasurementType, IMeasurementObject> MeasurementCollection
        {
            get { return mMeasurementCollection; }
            internal set { mMeasurementCollection = value; }
        }

        private IMeasurementObject mCurrentMeasurement;
        public IMeasurementObject CurrentMeasurement
        {
            get { return mCurrentMeasurement; }
            set { mCurrentMeasurement = value; }
        }

        private bool mIsTableViewOn;
        public bool IsTableViewOn
        {
            get { return mIsTableViewOn; }
            set { mIsTableViewOn = value; }
        }

        private int mActiveMeasurementNumber;
        public int ActiveMeasurementNumber
        {
            get { return mActiveMeasurementNumber; }
            set { mActiveMeasurementNumber = value; }
        }

        public event EventHandler<OneParamEventArg<int>> StoreMeasurementEvent;
        public event EventHandler<OneParamEventArg<int>> ClearMeasurementEvent;

        /// <summary>
        /// The memory location is forwarded unchecked as the event parameter; handlers must
        /// validate its range.
        /// </summary>
        public void StoreMeasurement(int memoryLocation)
        {
            StoreMeasurementEvent.Fire(this, memoryLocation);
        }

        public void ClearMeasurement(int memoryLocation)
        {
            ClearMeasurementEvent.Fire(this, memoryLocation);
        }

        public void ClearTable(VVMMeasurementType measurementType)
        {
            // Each stored entry keeps its place in the list; only its Raw, Absolute and Relative
            // contents are emptied, so the list's count stays the same.
            foreach (var restoredData in MeasurementCollection[measurementType].StoredMeasurements)
            {
                restoredData.Raw.Clear();
                restoredData.Absolute.Clear();
                restoredData.Relative.Clear();
            }
        }

        public void ClearTable()
        {
            // The inner call changes only list contents and never the dictionary, so enumerating
            // it here stays valid; an empty collection does nothing.
            foreach (var dataPair in MeasurementCollection)
            {
                ClearTable(dataPair.Key);
            }
        }

        public void SetMeasurementLabel(string label, Color color)
        {
            // Both properties are assigned before the event fires, so handlers that read
            // MeasurementLabel or MeasurementLabelColor already see the new values.
            MeasurementLabel = label;
            MeasurementLabelColor = color;
            MeasurementLabelUpdateEvent.Fire(this, label, color);
        }

        public void SetMeasurementCalStatus(OnOffStatus status)
        {
            MeasurementCalStatus = status;
        }

        public event EventHandler<OneParamEventArg<int>> StoredMeasurementDataReadyEvent;
        public event EventHandler<TwoParamEventArgs<string, Color>> MeasurementLabelUpdateEvent;
        /// <summary>
        /// Like FinalDataType, this returns CurrentMeasurement's list itself rather than a copy, so
        /// ClearTable on the current type shows up here.
        /// </summary>
        public List<IMeasurementData> StoredMeasurements { get { return CurrentMeasurement.StoredMeasurements; } }
    }
}
