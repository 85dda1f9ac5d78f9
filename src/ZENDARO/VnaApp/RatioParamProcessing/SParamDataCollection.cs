/*
 * Holds ratio data collections keyed by response and pushes one shared point count into every
 * entry.
 */
using ZENDARO.Common.Generic;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    internal class SParamDataCollection : ObjectCollection<ResponseEnum, IRatioDataCollection>, ISParamDataCollection
    {
        int numPoints;

        /// <summary>
        /// Explicit interface member that forwards to the base collection's ContainsKey.
        /// </summary>
        bool ISParamDataCollection.ContainsKey(ResponseEnum key)
        {
            return ContainsKey(key);
        }

        internal SParamDataCollection()
        {
        }

        public int NumPoints
        {
            get { return numPoints; }
            set
            {
                // An unchanged value returns early, so the entries are not revisited.
                if (numPoints == value)
                    return;

                numPoints = value;
                foreach (var item in Objects)
                {
                    item.Value.NumPoints = value;
                }
            }
        }
    }
}
