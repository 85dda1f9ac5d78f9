using System;
using System.Collections.Generic;
using System.IO;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Core;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;
using static ZENDARO.Core.Ham.DspConst;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.VnaApp.DataQueues
{
    /// <summary>
    /// This class manages Data Queues(FIFO) to safely handle data among multiple unsafe threads.
    /// </summary>
    internal class VnaRawTraceDataQueue : AbstractRawTraceDataQueue<IRawMeasurementData>
    {
        /// <summary>
        /// Enqueue passes the measurement data through unchanged. Dequeue parses the packet into
        /// the context's application data, creating a new context when none is given.
        /// </summary>
        internal VnaRawTraceDataQueue()
        {
            OnPreEnqueueData = c =>
            {
                return (IRawMeasurementData)c;
            };
            OnPostDequeueData = (u, c) =>
            {
                if (c == null)
                    c = new ApplicationContext();

                ParseApplicationData((IApplicationData)c.Context, (PCMSG)u.Data);

                return c;
            };
        }

        /// <summary>
        /// Parse raw data for TRACE_POINTs
        /// </summary>
        private static unsafe void ParseApplicationData(IApplicationData appData, PCMSG rawData)
        {
            // Pins the segment array so the header and point structs can be read in place. The
            // packet is a TRACE_HEAD followed directly by one TRACE_PER_POINT per index.
            fixed(uint* pFirstRawDataAddress = rawData.m_Segment)
            {
                var pTraceHead = (TRACE_HEAD*)pFirstRawDataAddress;

                var startIndex = (int)pTraceHead->TraceStartIndex;
                var stopIndex = (int)pTraceHead->TraceStopIndex;
                // Resolved before the properties are parsed because it selects which DspParams and
                // TracePoints entry gets written. An unknown channel throws before anything is
                // written.
                var port = ParsePortNumber(pTraceHead);

                // Throws when TraceStopIndex is at or beyond NumPoints, so such packets never
                // reach the copy loop.
                ParseApplicationDataProperties(appData, pTraceHead, port);

                // move pointer to raw data of TRACE_POINTs
                pTraceHead++;
                var pTracePoints = (TRACE_PER_POINT*)pTraceHead;

                // macro define for performance
                var pTracePointsMacro = pTracePoints;
                var appTracePoints = appData.TracePoints[port];

                // Clamps to the buffer so the copy cannot write past the end. Points beyond the
                // clamp are dropped.
                var maxIndex = appTracePoints.Count - 1;
                if (stopIndex > maxIndex)
                {
                    DebugOutput.WriteLine("Stop " + stopIndex + " > TracePointBuffer " + appTracePoints.Count + "(Start " + startIndex + ")", CategoryEnum.System);
                    stopIndex = maxIndex;
                }
                var dataSyncObject = appData.DataSyncObject;
                // Readers of TracePoints share this lock, so they never see a partly written sweep
                // segment.
                lock (dataSyncObject)
                {
                    for (var i = startIndex; i <= stopIndex; i++)
                    {
                        var trace = new TracePoint(pTracePointsMacro->a1, pTracePointsMacro->a2, pTracePointsMacro->b1, pTracePointsMacro->b2,
                                                            pTracePointsMacro->pm);
                        appTracePoints[i] = trace;
                        // The raw pointer advances once per index, so raw point 0 lands at
                        // startIndex.
                        pTracePointsMacro++;
                    }
                }
            }
        }

        /// <summary>
        /// Parse raw data for application data properties
        /// </summary>
        private static unsafe void ParseApplicationDataProperties(IApplicationData appData, TRACE_HEAD* pTraceHead, PortNumberEnum refChan)
        {
            // Port1(0) <=> Reference Channel(1) , Port2(1) <=> Reference Channel(2)
            appData.RefChannel = refChan;
            if (pTraceHead->Synchronize_Display > 0)
                appData.DspParams[refChan].SynchronizeDisplay = true;
            else
                appData.DspParams[refChan].SynchronizeDisplay = false;

            appData.DspParams[refChan].TraceStartIndex = pTraceHead->TraceStartIndex;
            appData.DspParams[refChan].TraceStopIndex = pTraceHead->TraceStopIndex;
            appData.DspParams[refChan].PwrSwp_FreqIndex = pTraceHead->PwrSwp_FreqIdx;
            // PointCount is taken from the header's spare1 field.
            appData.DspParams[refChan].PointCount = pTraceHead->spare1;

            if (pTraceHead->TraceStopIndex >= appData.NumPoints)
            {
                DebugOutput.WriteLine("raw trace stop index > current num points", CategoryEnum.System);
                throw new InvalidOperationException("raw trace stop index > current num points");
            }
        }

        /// <summary>
        /// Parse port number
        /// </summary>
        private static unsafe PortNumberEnum ParsePortNumber(TRACE_HEAD* pTraceHead)
        {
            // Only Port1 and Port2 are accepted; they map to indexes 0 and 1 of the per-port
            // lists.
            switch (pTraceHead->Refchannel)
            {
                // The hardware numbers the reference channels from 1 (PORT_1 = 1, PORT_2 = 2).
                case PORT_NUM_TYPE.PORT_1:
                    return PortNumberEnum.Port1; // VNA chanel 1
                case PORT_NUM_TYPE.PORT_2:
                    return PortNumberEnum.Port2; // VNA chanel 2
                default:
                    throw new InvalidDataException("Port number out of range error");
            }
        }

        /// <summary>
        /// Only used by diagnostics
        ///   Except diagnostics always use the IApplicationContext from the Raw interface.
        ///   to be provided from the IRawMeasurementData, which is provided by the 
        ///   MT Driver and not VnaApp. VnaApp must construct the IApplicationContext object
        ///   using the same interface type (even when there is no data).
        /// </summary>
        protected override IEnumerable<IApplicationContext> RawDataStream()
        {
            // Returns a single context that wraps the current application data.
            var context = (IApplicationData)ApplicationContext.Context;
            var appCtx = new ApplicationContext {Context = context};
            return new List<IApplicationContext>(1) {appCtx};
        }
    }
}
