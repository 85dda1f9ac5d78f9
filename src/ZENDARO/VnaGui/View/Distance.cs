using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using ZENDARO.Common.Parameters;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Core.View;
using ZENDARO.PublicInterfaces;
using static ZENDARO.VnaGui.View.GuiEnum;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.CrossCutting;
using LineType = ZENDARO.VnaApp.VnaEnum.LineType;
namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// The NotifyPropertyChanged aspect weaves change notifications into the auto-properties, so
    /// assigning CableLoss or WaveguideLoss inside these methods also raises PropertyChanged.
    /// </summary>
    [NotifyPropertyChanged]
    internal class Distance : PropertyChangedInStep, ITimeDomainViewForPresenter, ITimeDomain, IDistance
    {    /// <summary>
        /// Fired when a different CableName is selected in the CableName drop-down combobox.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> CableNameIndexChanged;

        /// <summary>
        /// Index into CableList.Instance.CableNameList; 0 is the default cable. Only SetCableName
        /// writes it, so it always stays within the list bounds that applied when it was set.
        /// </summary>
        private int _cableNameIndex;

        /// <summary>
        /// Fires WaveguideNameIndexChanged event.
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> WaveguideNameIndexChanged;
        

        /// <summary>
        /// Fires DTFAidInfoReadyEvent
        /// </summary>
        public event EventHandler DTFAidInfoReadyEvent;
        

        /// <summary>
        /// Fires GetDTFAidInfoEvent
        /// </summary>
        public event EventHandler GetDTFAidInfoEvent;
        

        /// <summary>
        ///     Gets or sets the loss of the cable.
        /// </summary>
        [LogUserSetProperty()]
        public string CableLoss { get; set; }


        /// <summary>
        /// Gets or sets the name of the cable for DTF measurements.
        /// The DTF uses the velocity of electromagnetic energy and the cable length.
        /// This string is displayed in the CableName combobox
        /// </summary>
        public string CableName { get; set; }
        /// <summary>
        /// Guard that is true only inside the WaveguideIndex setter. Despite its name it is checked
        /// only by ClearWaveguideNameIndex.
        /// </summary>
        private bool _preventEditingCableNameIndex;
        

        /// <summary>
        /// Gets or sets the state of the cable name.
        /// </summary>
        public CableInfoEnum CableNameState { get; set; }
        /// <summary>
        /// Index into WaveguideList.Instance.WaveguideNameList; written only through
        /// SetWaveguideNameByIndex, which range-checks it.
        /// </summary>
        private int _waveguideIndex;


        /// <summary>
        ///     Sets the CableNameIndex which is the index item in the CableNameCombobox.
        /// </summary>
        /// <param name="index">Index to select in the combobox. Ignored if outside the cable list.</param>
        public void SetCableIndex(int index)
        {
            // Out-of-range indexes are ignored here, and CableNameIndexChanged is still raised
            // with the unchanged index.
            SetCableName(index);

            // Read twice without a local copy, unlike the waveguide events; unsubscribing between
            // the check and the call would leave a null delegate.
            if (CableNameIndexChanged != null)
                CableNameIndexChanged(this, new OneParamEventArg<int>(_cableNameIndex));

            // Same rule as for waveguides: index 0 takes CableLoss and PropVelocity from the
            // stored default parameters, after listeners have been told of the change. An index
            // that SetCableName ignored keeps the previous index, so a rejected request while
            // index 0 is selected still reloads the defaults.
            if (_cableNameIndex == 0)
            {
                CableLoss = ParameterFactory.GetParameters().GetDouble("CableLoss").ToDefaultString();
                PropVelocity = ParameterFactory.GetParameters().GetDouble("PropVelocity").ToDefaultString();
            }
        }

        /// <summary>
        /// Gets the index of the cable in the CableNameCombobox.
        /// </summary>
        [LogUserSetProperty()]
        public int CableNameIndex { get { return _cableNameIndex; } }
        

        /// <summary>
        ///     Specifies the distance measurement units.
        /// </summary>
        [LogUserSetProperty()]
        public DistanceUnit DistanceUnit { get; set; }

        /// <summary>
        ///     Specifies the maximum distance of the DTF measurement. Only valid in FWD FreqDomain mode.
        /// </summary>
        public string DMax { get; set; }
        

        /// <summary>
        ///     Specifies the width of the frequency span.
        /// </summary>
        public string FreqSpan { get; set; }
        
        /// <summary>
        ///     Specifies the frequency step size.
        /// </summary>
        public string FreqStep { get; set; }

        /// <summary>
        /// Gets or sets the Velocity Factor of the dielectric in the line. Value ranges from 1% to 100%.
        /// </summary>
        [LogUserSetProperty()]
        public string PropVelocity { get; set; }
        
        /// <summary>
        ///     Specifies the Cal resolution.
        /// </summary>
        public string Resolution { get; set; }

        /// <summary>
        ///     Specifies the start distance.
        /// </summary>
        [LogUserSetProperty(false)]
        public string StartDistance { get; set; }
        

        /// <summary>
        ///     Specifies the stop distance.
        /// </summary>
        [LogUserSetProperty(false)]
        public string StopDistance { get; set; }
    
        /// <summary>
        ///     Specifies the start time.
        /// </summary>
        [LogUserSetProperty(false)]
        public string StartTime { get; set; }

        /// <summary>
        ///     Specifies the stop time.
        /// </summary>
        [LogUserSetProperty(false)]
        public string StopTime { get; set; }

        /// <summary>
        ///     The shape of the window where no data is acquired.
        /// </summary>
        [LogUserSetProperty()]
        public TDWindowType WindowType { get; set; }

        /// <summary>
        ///     Specifies the type of line the DUT uses; either coax or waveguide.
        /// </summary>
        [LogUserSetProperty()]
        public LineType DutLineType { get; set; }
        

        /// <summary>
        ///     Specifies the loss through the designated waveguide.
        /// </summary>
        [LogUserSetProperty()]
        public string WaveguideLoss { get; set; }
        

        /// <summary>
        ///     Specifies the frequency at which the waveguide won't propagate any signal.
        /// </summary>
        [LogUserSetProperty()]
        public string CutoffFrequency { get; set; }
        /// <summary>
        /// Gets or sets the name of the waveguide. Used to get waveguide information.
        /// </summary>
        [LogUserSetProperty()]
        public string WaveguideName { get; set; }

        /// <summary>
        /// Gets or sets the index for the WaveguideName.
        /// </summary>
        [LogUserSetProperty()]
        public int WaveguideIndex
        {
            set
            {
                // Clamps out-of-range values silently: a negative or too-large index leaves
                // _waveguideIndex and WaveguideName unchanged, yet the rest of this setter still
                // runs and fires WaveguideNameIndexChanged with the old index.
                SetWaveguideNameByIndex(value);
                //the _preventEditingCableNameIndex  flag prevents
                //circular calls. If we edit the index, the getter event
                //will trigger which will also change the velocity factor.
                //What we need to do is modify the value of the index, and
                //let the event take care of the rest. We need to prevent
                //it from firing twice, since it will be unnecessary the second time.
                _preventEditingCableNameIndex = true;

                // Copied to a local before the null check so that a subscriber removed on another
                // thread between the check and the call cannot cause a null dereference.
                EventHandler<OneParamEventArg<int>> handler = WaveguideNameIndexChanged;
                if (handler != null)
                    handler(this, new OneParamEventArg<int>(_waveguideIndex));


                // Index 0 is the entry without catalogue values, so loss and cutoff fall back to
                // the stored default parameters. This runs after the event, so defaults overwrite
                // anything a handler wrote for index 0.
                if (_waveguideIndex == 0)
                {
                    WaveguideLoss = ParameterFactory.GetParameters().GetDouble("WaveguideLoss").ToDefaultString();
                    CutoffFrequency = ParameterFactory.GetParameters().GetDouble("CutoffFrequency").ToDefaultString();
                }

                // Must be cleared on every path out of the setter; if a handler throws, the flag
                // stays true and ClearWaveguideNameIndex is ignored from then on.
                _preventEditingCableNameIndex = false;
            }
            get { return _waveguideIndex; }
        }


        /// <summary>
        /// Sets the index back to zero.
        /// </summary>
        public void ClearCableNameIndex()
        {
            // Unlike SetCableIndex, clearing does not reload the default cable loss or velocity;
            // those keep their current strings. If the cable list is empty, index 0 is out of
            // range and nothing changes.
            SetCableName(0);
            if (CableNameIndexChanged != null)
                CableNameIndexChanged(this, new OneParamEventArg<int>(_cableNameIndex));
        }

        /// <summary>
        /// Fires the DTFAidInfoReadyEvent.
        /// </summary>
        public void FireDTFAidInfoReadyEvent()
        {
            // Does nothing when no handler is attached.
            if (DTFAidInfoReadyEvent != null)
                DTFAidInfoReadyEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Requests the DTF aid information by firing the GetDTFAidInfoEvent.
        /// </summary>
        public void GetDTFAidInfo()
        {
            // Each subscriber is expected to gather DTF aid data; completion is signalled
            // separately through FireDTFAidInfoReadyEvent.
            EventHandler handler = GetDTFAidInfoEvent;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
        /// <summary>
        /// Sets the index back to zero. This fires the WaveguideNameIndexChanged event.
        /// </summary>
        public void ClearWaveguideNameIndex()
        {
            // Returns early while the WaveguideIndex setter is in progress, so a handler of
            // WaveguideNameIndexChanged that calls back here cannot reset the index to zero in the
            // middle of a selection.
            if (_preventEditingCableNameIndex)
                return;

            SetWaveguideNameByIndex(0);
            EventHandler<OneParamEventArg<int>> handler = WaveguideNameIndexChanged;
            if (handler != null)
                handler(this, new OneParamEventArg<int>(_waveguideIndex));
        }

        /// <summary>
       ///     Sets the CableName without firing the event. The event is already coupled to the ComboBox.
        /// </summary>
        /// <param name="newIndex">Index in the CableValues</param>
        private void SetCableName(int newIndex)
        {
            // The upper bound is taken from CableNameList.Count, so the index is only valid for
            // the list as it stands now; if the list changes later, _cableNameIndex is not checked
            // again.
            if ((newIndex < 0) || (newIndex >= CableList.Instance.CableNameList.Count))
                return;

            _cableNameIndex = newIndex;
            CableName = CableList.Instance.GetNameFromIndex(_cableNameIndex);
        }

        /// <summary>
        ///     Sets the WaveguideIndex without firing the observer event.
        /// </summary>
        private void SetWaveguideNameByIndex(int newIndex)
        {
            // Upper bound comes from WaveguideNameList.Count; an empty list rejects every index,
            // including 0.
            if ((newIndex < 0) || (newIndex >= WaveguideList.Instance.WaveguideNameList.Count))
                return;

            _waveguideIndex = newIndex;
            WaveguideName = WaveguideList.Instance.GetNameFromIndex(_waveguideIndex);
        }


        /// <summary>
        /// Impulse and step are the defaults until the presenter calls SetAvailableResponseType.
        /// </summary>
        private IList<TDResponseType> _availableResponseTypeList = new List<TDResponseType>
                                                                      {
                                                                          TDResponseType.Lowpass,
                                                                          TDResponseType.LPStep
                                                                      };

        private IList<double> _distanceList = new List<double>();

        private IList<double> _timeList = new List<double>();

        /// <summary>
        ///     Gets a list of the available response types.
        /// </summary>
        public IList<TDResponseType> AvailableResponseType { get { return _availableResponseTypeList; } }

        /// <summary>
        ///     Sets the available responses in the response combobox
        /// </summary>
        /// <param name="responseTypes"></param>
        public void SetAvailableResponseType(IList<TDResponseType> responseTypes)
        {
            // Stores the caller's list reference instead of copying it, so later changes the
            // caller makes show through AvailableResponseType. A null argument is stored as is.
            _availableResponseTypeList = responseTypes;
        }
        
        /// <summary>
        ///     Sets the time list to display a 2D graph.
        /// </summary>
        /// <param name="timeList"></param>
        public void SetTimeList(IList<double> timeList)
        {
            // Keeps the reference the caller passes in. Listeners learn of the change only when
            // FireTimeListChangedEvent is called, not from this setter.
            _timeList = timeList;
        }

        /// <summary>
        ///     Sets the distance list.
        /// </summary>
        /// <param name="distanceList"></param>
        public void SetDistanceList(IList<double> distanceList)
        {
            // Stores the reference only; call FireDistanceListChangeEvent afterwards so that views
            // refresh.
            _distanceList = distanceList;
        }

        /// <summary>
        ///     Gets or sets a flag if AutoOn should be on or not. If not
        ///     the screen is not updated.
        /// </summary>
        public bool AutoOn
        {
            get { return _autoOnState; }
            // Writing the field directly means no extra logic runs here; SetAutoOnOff does the
            // same thing for callers that use the method form.
            set { _autoOnState = value; }
        }

        /// <summary>
        ///     Sets the state of the autoon without going through the AutoOn property.
        /// </summary>
        /// <param name="state"></param>
        public void SetAutoOnOff(bool state)
        {
            _autoOnState = state;
        }

        /// <summary>
        ///     Fires a ProcessingTypeChangedEvent that informs listening components that the processing type has changed.
        /// </summary>
        public void FireProcessingTypeChangedEvent()
        {
            if (ProcessingTypeChangedEvent != null)
                ProcessingTypeChangedEvent(this, EventArgs.Empty);
        }


        private bool _autoOnState;
        private TDResponseType _processingType;
        /// <summary>
        /// Gets the list of distances for the displayed graph.
        /// </summary>
        public IList<double> DistanceList { get { return _distanceList; } }

        /// <summary>
        /// Gets the list of times for the displayed graph.
        /// </summary>
        public IList<double> TimeList { get { return _timeList; } }

        /// <summary>
        ///     Specifies the maximum time for the DTF measurement. Only valid in REV Freq mode.
        /// </summary>
        public string TMax { get; set; }

        /// <summary>
        ///     Specifies the Time Cal resolution. 
        /// </summary>
        public string TResolution { get; set; }
        
        /// <summary>
        ///     Gets the type of response given. This is used to check the DistanceList against the TimeList.
        /// </summary>
        public TDResponseType ProcessingType { get { return _processingType; } }

        /// <summary>
        /// Sets the response type.
        /// </summary>
        /// <param name="responseType"></param>
        public void SetProcessingType(TDResponseType responseType)
        {
            // Does not raise ProcessingTypeChangedEvent; the caller must call
            // FireProcessingTypeChangedEvent after this.
            _processingType = responseType;
        }

        

        /// <summary>
        /// Fires when the proc type changes.
        /// </summary>
        public event EventHandler ProcessingTypeChangedEvent;

        /// <summary>
        ///     Fires a DistanceListChangedEvent that informs listening components that the distance list needs to be refreshed.
        /// </summary>
        public void FireDistanceListChangeEvent()
        {
            if (DistanceListChangedEvent != null)
                DistanceListChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        ///     Fires a TimeListChangedEvent that informs listening components that the time list needs to be refreshed.
        /// </summary>
        public void FireTimeListChangedEvent()
        {
            if (TimeListChangedEvent != null)
                TimeListChangedEvent(this, EventArgs.Empty);
        }

        /// <summary>
        /// Fires when the distance list changes.
        /// </summary>
        public event EventHandler DistanceListChangedEvent;

        /// <summary>
        /// Fires when the time list changes.
        /// </summary>
        public event EventHandler TimeListChangedEvent;
    }
}
