/*
 * Buffer of FloatComplex points, built with a point count and IntMTConstants.PointOneComplex
 * passed to the generic base, whose length SetNumPoint changes through the base Size property.
 */
using ZENDARO.Common;
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.CMath;

namespace ZENDARO.VnaApp.Datas
{
    internal class DataBuffer: DataBuffer<FloatComplex>, IIDataBuffer
    {
        public DataBuffer(int points)
            : base(points, IntMTConstants.PointOneComplex)
        {
        }

        public void SetNumPoint(int points)
        {
            Size = points;
        }
    }
}
