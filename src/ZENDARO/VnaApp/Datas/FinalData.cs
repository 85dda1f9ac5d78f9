/*
 * Concrete trace data whose three lists are filled with the default real, imaginary and
 * conjugate-square values. This happens at construction for the starting point count and again
 * whenever NumPoints changes. Resizing also resets StartIndex and StopIndex to span the whole
 * list. Clone builds a new instance with the same buffer id, resizes it to match and copies every
 * point while holding this instance's lock.
 */
using System.Collections.Generic;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.Datas
{
    internal class FinalData : AbstractDataClass
    {
        public FinalData(VnaEnum.TraceBuffEnum type)
        {
            RealValues = new List<float>();
            ImagValues = new List<float>();
            ConjugateSquare = new List<float>();

            for (var i = 0; i < NumPoints; i++)
            {
                RealValues.Add(DefaultReal);
                ImagValues.Add(DefaultImag);
                ConjugateSquare.Add(DefaultConjugateSquare);
            }

            BuffId = type;
        }

        protected override void SetNumPoints(int points)
        {
            RealValues.Clear();
            ImagValues.Clear();
            ConjugateSquare.Clear();

            for (var i = 0; i < points; i++)
            {
                RealValues.Add(DefaultReal);
                ImagValues.Add(DefaultImag);
                ConjugateSquare.Add(DefaultConjugateSquare);
            }

            // When the CallTrimExcess extension returns true, spare capacity is released and each
            // list's capacity is set to the point count.
            if (RealValues.CallTrimExcess())
            {
                RealValues.TrimExcess();
                ImagValues.TrimExcess();
                ConjugateSquare.TrimExcess();

                RealValues.Capacity = points;
                ImagValues.Capacity = points;
                ConjugateSquare.Capacity = points;
            }

            StartIndex = 0;
            // For 201 points StopIndex is 200; for zero points it becomes -1.
            StopIndex = points - 1;
        }

        public override object Clone()
        {
            var finalData = new FinalData(BuffId);

            lock (SyncObject)
            {
                // Sizes the clone's lists to this instance's count, so the indexed writes below
                // stay in range.
                finalData.NumPoints = NumPoints;

                // ConjugateSquare is copied along with the real and imaginary values.
                for (int i = 0; i < RealValues.Count; i++)
                {
                    finalData.RealValues[i] = RealValues[i];
                    finalData.ImagValues[i] = ImagValues[i];
                    finalData.ConjugateSquare[i] = ConjugateSquare[i];
                }
            }

            return finalData;
        }
    }
}
