/*
 * Keeps ratio data buffers keyed by SparamBufferEnum with one shared point count, and copies data
 * between two keyed buffers. Setting NumPoints pushes the count to every buffer held at that
 * moment. Buffers added afterwards keep their own size until the count changes again.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    internal class RatioDataCollection : ObjectCollection<SparamBufferEnum, IRatioData>, IRatioDataCollection
    {
        internal RatioDataCollection()
            : base()
        { }

        int numPoints;
        public int NumPoints
        {
            get { return numPoints; }
            set
            {
                // Skipping an equal value matters because each buffer's NumPoints setter zeroes
                // its start and stop indices.
                if (numPoints == value)
                    return;

                numPoints = value;
                foreach (var kvp in this.Objects)
                {
                    kvp.Value.NumPoints = value;
                }
            }
        }

        public void CopyBuffer(SparamBufferEnum from, SparamBufferEnum to)
        {
            var fromBuf = this[from].DataBuffer;
            var toBuf = this[to].DataBuffer;

            // The buffer keyed by 'to' is passed first and the one keyed by 'from' second.
            Helper.CopyList<FloatComplex>(toBuf, fromBuf);
        }

        public void CopyBuffer(SparamBufferEnum from, SparamBufferEnum to, int startIndex, int stopIndex)
        {
            var fromBuf = this[from].DataBuffer;
            var toBuf = this[to].DataBuffer;

            // The range goes to Helper.CopyList unchanged, so whether stopIndex is inclusive
            // depends on that helper.
            Helper.CopyList<FloatComplex>(toBuf, fromBuf, startIndex, stopIndex);
        }
    }
}
