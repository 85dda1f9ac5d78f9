/*
 * Holds a buffer of complex points plus a start and stop index. DataBuffer and NumPoints pass
 * straight through to the base Data and Size. Any write to NumPoints resets both indices to zero.
 * The parameterless constructor starts from the configured default point count; the other hands
 * its count and IntMTConstants.OneComplex to the base constructor.
 */
using System.Collections.Generic;
using ZENDARO.Common.Generic;
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    internal class RatioData : DataBuffer<FloatComplex>, IRatioData
    {
        int startIndex;
        int stopIndex;

        public RatioData() 
        {
            // Capacity is only reserved here and the list starts empty; the count is then applied
            // through NumPoints, which also zeroes the indices.
            this.DataBuffer = new List<FloatComplex>(VnaConfigurable.DfltNumPoints);
            this.NumPoints = VnaConfigurable.DfltNumPoints;
        }

        public RatioData(int points) : base(points, IntMTConstants.OneComplex)
        { }

        public List<FloatComplex> DataBuffer
        {
            get
            {
                return base.Data;
            }
            set
            {
                base.Data = value;
            }
        }
        public int NumPoints
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                // The range is reset on every write, even when the new size equals the old one.
                this.startIndex = 0;
                this.StopIndex = 0;
            }
        }

        public int StartIndex
        {
            get { return startIndex; }
            set
            {
                startIndex = value;
            }
        }

        public int StopIndex
        {
            get
            {
                return stopIndex;
            }
            set
            {
                stopIndex = value;
            }
        }
    }
}
