/*
 * Holds a float data buffer plus start and stop indices into it.
 */
using System.Collections.Generic;

namespace Sonic.PublicInterfaces.Channels.Application
{
    public class FinalData
    {
        public List<float> dataBuffer;
        public int StartIndx;
        public int StopIndex;
    }
}
