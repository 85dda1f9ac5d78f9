/*
 * Represents a marker that turns one graph point into text, and it has no reference marker of its
 * own: RefMarker and AvailRefMarkers always read null and ignore assignments. ValueReadout is
 * computed on each read. It sends the point's stored real and imaginary pair through
 * MarkerFormatDelegate, then through ValueReadoutDelegate with the graph's Y axis unit.
 * PositionReadout is different, because it only changes when UpdatePositionReadout runs.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.GraphTypeConversions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Markers
{
    using static ZENDARO.Common.Terminator;

    internal class ReferenceMarker : IRefDeltaMarker
    {
        /// <summary>
        /// Cached text from the last UpdatePositionReadout call; it stays null until that method
        /// first runs.
        /// </summary>
        private string _positionReadout;

        internal ReferenceMarker(IMarkerPoint markerPoint)
        {
            this.MarkerPoint = markerPoint;
            this.ValueReadoutDelegate = MarkerHelper.GetValueRealReadout;
            // The default format wraps the raw pair unchanged, so readouts show the values exactly
            // as stored on the marker point.
            this.MarkerFormatDelegate = (r, i) => new FloatComplex(r, i);
        }

        public IGraphType GraphObject
        {
            get;
            set;
        }

        public IMarkerPoint MarkerPoint
        {
            get;
            set;
        }

        public string PositionReadout 
        { 
            get { return _positionReadout; }
        }

        public Func<float, float, TerminatorType, string> ValueReadoutDelegate
        {
            get;
            set;
        }

        public Func<float, float, FloatComplex> MarkerFormatDelegate
        {
            get;
            set;
        }

        public string ValueReadout
        {
            get
            {
                // Any other state returns the placeholder without reading GraphObject, so a graph
                // is only needed once the point is marked.
                if (this.MarkerPoint.ValidState == MarkerValidState.MarkState)
                {
                    var cc = this.MarkerFormatDelegate(this.MarkerPoint.MarkerRealValue, this.MarkerPoint.MarkerImagValue);
                    return this.ValueReadoutDelegate(cc.Real, cc.Imag, this.GraphObject.YAxisUnit);
                }
                else
                    return "--";
            }
        }

        public IMarker RefMarker 
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public List<IMarker> AvailRefMarkers
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public void UpdatePositionReadout()
        {
            // Reads GraphObject.XAxisUnit, so GraphObject must be assigned before this is called.
            _positionReadout = MarkerHelper.GetPositionReadout(this.MarkerPoint.MarkerPosition, this.GraphObject.XAxisUnit);
        }
    }
}
