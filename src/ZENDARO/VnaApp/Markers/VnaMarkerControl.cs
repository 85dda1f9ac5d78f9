/*
 * Pairs each trace key with a marker collection and a marker display control, taken by position
 * from the given lists. ReadoutFormat is written to every display but read back from Tr1's
 * display. The display-flag setter and the format setter each raise an event. The indexer and the
 * enumerator give access to the collections, and SetAllMarkerOnOrOff switches every marker in them
 * on or off.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    internal class VnaMarkerControl : IVnaMarkerControl
    {
        private IDictionary<TraceEnum, IMarkerCollection> _mrkList;

        public VnaMarkerControl(IList<IMarkerCollection> markerCollections, IList<IMarkerDisplayControl> displayControls)
        {
            // Both loops run up to the marker list's count, so displayControls needs at least that
            // many entries. Each key is paired with the list element at its integer value.
            int count = markerCollections.Count;
            _mrkList = new Dictionary<TraceEnum, IMarkerCollection>(count);

            for (var i = TraceEnum.Tr1; i < (TraceEnum)count; i++)
            {
                _mrkList.Add(i, markerCollections[(int) i]);
            }

            DisplayControls = new Dictionary<TraceEnum, IMarkerDisplayControl>(count);
            for (var i = TraceEnum.Tr1; i < (TraceEnum)count; i++) {
                DisplayControls.Add(i, displayControls[(int) i]);
            }
        }

        internal IDictionary<TraceEnum, IMarkerDisplayControl> DisplayControls { get; private set; }

        public IDictionary<TraceEnum, IMarkerCollection> MrkList { get { return _mrkList; } set { _mrkList = value; } }

        public event EventHandler<OneParamEventArg<bool>> DisplayMarkerAndReadoutChangeEvent;

        public event EventHandler<MarkerEventArgs<MarkerReadoutFormat>> MarkerFormatEvent;

        private bool _displayMrkAndReadout = true;

        public bool DisplayMarkerAndReadout
        {
            get
            {
                return _displayMrkAndReadout;
            }
            set
            {
                _displayMrkAndReadout = value;
                if (DisplayMarkerAndReadoutChangeEvent != null)
                {
                    DisplayMarkerAndReadoutChangeEvent(this, new OneParamEventArg<bool>(_displayMrkAndReadout));
                }
            }
        }

        public MarkerReadoutFormat ReadoutFormat
        {
            // Reads Tr1 only, so a Tr1 display must exist.
            get { return DisplayControls[TraceEnum.Tr1].ReadoutFormat; }
            set
            {
                try
                {
                    foreach (var display in DisplayControls)
                    {
                        display.Value.ReadoutFormat = value;
                    }
                }
                finally
                {
                    // Because this runs in the finally block, the event fires even if a display
                    // throws partway through. It reports Tr1's format, which may not be the new
                    // value in that case.
                    if (MarkerFormatEvent != null)
                    {
						MarkerFormatEvent (this, new MarkerEventArgs<MarkerReadoutFormat> (DisplayControls [TraceEnum.Tr1].ReadoutFormat));
                    }
                }
            }
        }

        public IMarkerCollection this[TraceEnum key]
        {
            get
            {
				// A missing key throws KeyNotFoundException rather than returning null.
				return _mrkList[key];
            }
        }

        /// <summary>
        /// Gets an enumerator to enumerate the configured marker collections <see cref="IMarkerCollection"/>.
        /// </summary>
        public IEnumerator<IMarkerCollection> GetEnumerator()
        {
            return MrkList.Values.GetEnumerator();
        }

        public void SetAllMarkerOnOrOff (bool on)
        {
            // Each collection must be a MarkerCollection, or the cast throws InvalidCastException.
            foreach (var item in _mrkList)
            {
                ((MarkerCollection)item.Value).SetAllMarkerOnOrOff(on);
            }
        }
    }
}
