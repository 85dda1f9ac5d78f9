/*
 * Emulates sweep hardware by replaying stored trace data. Complex a1, a2, b1 and b2 samples come
 * from embedded resource files or from interleaved float arrays, and are copied into a per-port
 * buffer of TRACE_PER_POINT records. Once Start enables it, a one-shot timer callback takes the
 * current channel's block of points, packs it into a PCMSG and raises OnRawTraceData to the
 * handlers added for each channel. The callback then advances the block, cycling through ports and
 * then active channels, and rearms itself. Stop passes a request to the callback through two
 * AutoResetEvents and waits for it to be acknowledged, while sweep settings are kept in the shared
 * FakeSweepConfigStruct singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.VnaHam.ManagedDspTypes;
using System.IO;
using ZENDARO.Core.Ham;
using OpenNETCF.Timers;
using System.Reflection;
using System.Runtime.InteropServices;
using ZENDARO.Configurable;
using System.Threading;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Implement IsweepController for auto DUT emulation.
    /// Robot read RAW file and replace it to TRACE_PER_POINT and enable sweep info
    /// then send TRACE_DATA message to the measurement
    /// </summary>
    internal class FakeHamSweepController : ISweepController, IFakeSweepController
    {
        /// <summary>
        /// Selects which of the a1, a2, b1 or b2 arrays ParseRawDataFile fills.
        /// </summary>
        private enum TRs
        {
            TRs_a1,
            TRs_a2,
            TRs_b1,
            TRs_b2
        }

        /// <summary>
        /// Complex samples parsed from resource files, one per point; ImportTraceData copies them
        /// into a port buffer.
        /// </summary>
        DspConst.CMPLX[] a1 = null;
        DspConst.CMPLX[] a2 = null;
        DspConst.CMPLX[] b1 = null;
        DspConst.CMPLX[] b2 = null;

        /// <summary>
        /// Set through ChannelCollection; OnTimedEvent indexes it with channelIndex, so it needs an
        /// entry for every index GetNextActiveChannel can return.
        /// </summary>
        List<IHamChannel> channelCollection;
        /// <summary>
        /// Channel whose block the next timer tick sends; it starts at 0 and moves only after the
        /// port sequence wraps back to PORT_1.
        /// </summary>
        int channelIndex = 0;
        FakeCircularPorts circularPorts;

        /// <summary>
        /// Port whose buffer feeds the next message; it comes from circularPorts and is set back to
        /// PORT_1 when that sequence reaches 3 or more.
        /// </summary>
        DspConst.PORT_NUM_TYPE drivingPort;

        /// <summary>
        /// Sixteen flags, one per channel; a nonzero flag makes that channel eligible in
        /// GetNextActiveChannel.
        /// </summary>
        DspConst.ACTIVE_CHANNEL_CONFIG g_ActiveChannel = new DspConst.ACTIVE_CHANNEL_CONFIG();


        private bool first = true;

        /// <summary>
        /// Record count from the most recent successful file parse; CreateMessage wraps its reads
        /// and OnTimedEvent resets TracePointOffset at this count. InputFowardData and
        /// InputReverseData do not change it.
        /// </summary>
        long fileNumPoints = 0;

        /// <summary>
        /// Reused for every message; its m_Segment array is allocated once in Init and overwritten
        /// by each CreateMessage call.
        /// </summary>
        ZENDARO.Core.Ham.DspConst.PCMSG pcMsg;

        /// <summary>
        /// Replay buffers for PORT_1 and PORT_2, replaced by CreatePortBuffer and read through
        /// GetPortBuffer; each stays null until filled.
        /// </summary>
        DspConst.TRACE_PER_POINT[] port1Data = null;
        DspConst.TRACE_PER_POINT[] port2Data = null;
        /// <summary>
        /// Set by PendingStop to ask the timer callback not to rearm.
        /// </summary>
        AutoResetEvent peningStopEvent = new AutoResetEvent(false);

        /// <summary>
        /// Set by IsPendingStop once it has consumed a stop request, releasing the thread waiting
        /// in PendingStop.
        /// </summary>
        AutoResetEvent ackPendingStopEvent = new AutoResetEvent(false);

        Timer2 timer;

        /// <summary>
        /// Written into the next message's trace header: 1 when that block starts at index 0,
        /// otherwise 0.
        /// </summary>
        uint syncDisplay;

        public FakeHamSweepController()
        {
            fileNumPoints = 0;
            // Init must run before any setter or Start, since both use the timer it creates.
            Init();
        }

        /// <summary>
        /// Each of the write-only A1, A2, B1 and B2 setters parses the named resource into its
        /// array, replaces fileNumPoints with that file's record count and disables the timer; if
        /// the parse throws, fileNumPoints is left unchanged.
        /// </summary>
        public string A1
        {
            set
            {
                fileNumPoints = ParseRawDataFile(value, TRs.TRs_a1);
            }
        }

        public string A2
        {
            set
            {
                fileNumPoints = ParseRawDataFile(value, TRs.TRs_a2);
            }
        }

        public string B1
        {
            set
            {
                fileNumPoints = ParseRawDataFile(value, TRs.TRs_b1);
            }
        }

        public string B2
        {
            set
            {
                fileNumPoints = ParseRawDataFile(value, TRs.TRs_b2);
            }
        }

        /// <summary>
        /// All hardware channel available to this sweep controller
        /// </summary>
        public List<IHamChannel> ChannelCollection
        {
            set
            {
                channelCollection = value;
                // Each assignment adds handlers without removing those added by an earlier one;
                // the cast throws InvalidCastException for any channel that is not a
                // FakedHamChannel.
                foreach (IHamChannel c in channelCollection)
                {
                    FakedHamChannel fc = (FakedHamChannel)c;
                    OnRawTraceData += fc.NotifyRawMeasurementData;
                }
            }
        }

        /// <summary>
        /// Create empty PC MSG with sweep trace header
        /// </summary>
        /// <param name="StartIndex"></param>
        /// <param name="StopIndex"></param>
        /// <param name="SweepCount"></param>
        /// <param name="TracePointOffset"></param>
        /// <param name="channelIndex"></param>
        /// <param name="drivingPort"></param>
        /// <param name="PortBuffer"></param>
        /// <param name="fileNumPoints"></param>
        /// <param name="SyncDisplay"></param>
        /// <returns></returns>
        unsafe private ZENDARO.Core.Ham.DspConst.PCMSG CreateMessage(long StartIndex, long StopIndex, UInt32 SweepCount, long TracePointOffset, int channelIndex, uint drivingPort, DspConst.TRACE_PER_POINT[] PortBuffer, long fileNumPoints, uint SyncDisplay)
        {
            // Create ZENDARO message structure

            // Header
            pcMsg.pcmsg_header.m_channel_Num = (uint)channelIndex;
            // Apart from the channel number and the segment size, the header fields are fixed
            // values.
            pcMsg.pcmsg_header.m_Id = 0;
            pcMsg.pcmsg_header.m_Type = 4;
            pcMsg.pcmsg_header.m_Start_Segment = 0;
            pcMsg.pcmsg_header.m_Status = 3;
            pcMsg.pcmsg_header.m_SubStatus = 4;
            pcMsg.pcmsg_header.m_Value = 12.34;
            pcMsg.pcmsg_header.m_Value_Type = 0;
            pcMsg.pcmsg_header.m_Remain_Segment_Words = 0;

            //Sweep Size
            Int32 NumberOfPoints = (int)StopIndex - (int)StartIndex + 1;
            int NumberOfBytes = Marshal.SizeOf(typeof(DspConst.TRACE_PER_POINT)) * NumberOfPoints;
            // The segment size counts 32-bit words of point data only: StartIndex 10 and StopIndex
            // 19 give 10 points, so m_Segment_Words is ten records' bytes divided by 4, and the
            // TRACE_HEAD written before them is not counted.
            pcMsg.pcmsg_header.m_Segment_Words = (uint)(NumberOfBytes / Marshal.SizeOf(typeof(uint)));

            //Fill up traces
            fixed (uint* FreqList = pcMsg.m_Segment)
            {
                // The trace header is laid over the start of m_Segment; pointer writes are not
                // bounds-checked, so TRACE_HEAD plus NumberOfPoints records must fit in its 2223
                // words.
                DspConst.TRACE_HEAD* pSwpHeader = (DspConst.TRACE_HEAD*)FreqList;
                //Populate Sweep Header

                (*pSwpHeader).SweepCount = SweepCount;
                (*pSwpHeader).Refchannel = (DspConst.PORT_NUM_TYPE)drivingPort;
                (*pSwpHeader).TraceStartIndex = (UInt32)StartIndex;
                (*pSwpHeader).TraceStopIndex = (UInt32)StopIndex;
                (*pSwpHeader).Synchronize_Display = SyncDisplay;

                // Point records begin directly after the header.
                pSwpHeader++;


                //Convert from uint to uInt16_t*
                DspConst.TRACE_PER_POINT* pDSP = (DspConst.TRACE_PER_POINT*)pSwpHeader;

                fixed (DspConst.TRACE_PER_POINT* pTrace = PortBuffer)

                {
                    // Copying starts at the channel's TracePointOffset, not at StartIndex;
                    // StartIndex and StopIndex only set the point count and the header fields.
                    DspConst.TRACE_PER_POINT* ptrStart = (pTrace + TracePointOffset);
                    for (int i = 0; i < NumberOfPoints; i++)
                    {

                        (*pDSP).a1.real = (*ptrStart).a1.real;
                        (*pDSP).a1.imag = (*ptrStart).a1.imag;
                        (*pDSP).a2.real = (*ptrStart).a2.real;
                        (*pDSP).a2.imag = (*ptrStart).a2.imag;
                        (*pDSP).b1.real = (*ptrStart).b1.real;
                        (*pDSP).b1.imag = (*ptrStart).b1.imag;
                        (*pDSP).b2.real = (*ptrStart).b2.real;
                        (*pDSP).b2.imag = (*ptrStart).b2.imag;

                        (*pDSP).pm = (*ptrStart).pm;

                        ++pDSP;
                        ++ptrStart;

                        // Wraps to the start of the buffer after fileNumPoints records (or at the
                        // end of a shorter buffer), so a
                        // request longer than the loaded data repeats it cyclically.
                        if (ptrStart >= pTrace + fileNumPoints || ptrStart >= pTrace + PortBuffer.Length) 
                        {
                            ptrStart = pTrace;
                        }
                    }
                }
            }
            // Returns the shared pcMsg field, which OnTimedEvent assigns back to that same field.
            return pcMsg;
        }

        /// <summary>
        /// Allocates a fresh zero-filled buffer for PORT_1 or PORT_2, stores it in place of the old
        /// one and returns it; any other port throws.
        /// </summary>
        DspConst.TRACE_PER_POINT[] CreatePortBuffer(DspConst.PORT_NUM_TYPE drivingPort, int numPoints)
        {
            switch (drivingPort)
            {
                case VnaHam.ManagedDspTypes.DspConst.PORT_NUM_TYPE.PORT_1:

                    port1Data = new DspConst.TRACE_PER_POINT[numPoints];
                    return port1Data;

                case VnaHam.ManagedDspTypes.DspConst.PORT_NUM_TYPE.PORT_2:

                    port2Data = new DspConst.TRACE_PER_POINT[numPoints];
                    return port2Data;
            }
            throw new Exception();
        }

        /// <summary>
        /// Sets channels 0 and 1 active on the first call only. The flag is per instance, so this
        /// happens once per instance.
        /// </summary>
        long GetNextActiveChannel(long currentIndex)
        {

            if (first)
            {
                first = false;
                for (int i = 0; i < 2; i++)
                {
                    g_ActiveChannel.ActiveChannel[i] = 1;
                }
            }

            // Scans forward from the slot after currentIndex, wrapping at 16: with only channels 0
            // and 1 flagged, 0 gives 1, and 1 gives 0 after skipping slots 2 to 15. The loop ends
            // because the first call has set at least one flag.
            long tempIndex = currentIndex;
            do
            {
                ++tempIndex;
                if (tempIndex >= g_ActiveChannel.ActiveChannel.Length) { tempIndex = 0; }

            }
            while (g_ActiveChannel.ActiveChannel[tempIndex] == 0);
            return tempIndex;
        }

        /// <summary>
        /// Returns the stored buffer without allocating, so it is null for a port that has not been
        /// filled; any other port throws.
        /// </summary>
        DspConst.TRACE_PER_POINT[] GetPortBuffer(DspConst.PORT_NUM_TYPE drivingPort)
        {
            DspConst.TRACE_PER_POINT[] port = null;
            switch (drivingPort)
            {
                case VnaHam.ManagedDspTypes.DspConst.PORT_NUM_TYPE.PORT_1:
                    port = port1Data;
                    break;

                case VnaHam.ManagedDspTypes.DspConst.PORT_NUM_TYPE.PORT_2:
                    port = port2Data;
                    break;
                default:
                    throw new Exception("Driving port not found");

            }
            return port;
        }

        /// <summary>
        /// Setup initial condition for robot DUT
        /// 
        /// </summary>
        private void Init()
        {

            // All sixteen flags start at zero until GetNextActiveChannel's first call sets two of
            // them.
            g_ActiveChannel.ActiveChannel = new uint[16];
            channelIndex = 0;
            timer = new Timer2();
            timer.AutoReset = true;

            timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
            timer.Interval = 5;
            // AutoReset ends up false, so Start or a rearm yields a single tick, and OnTimedEvent
            // restarts the timer itself after each message.
            timer.AutoReset = false;

            circularPorts = new FakeCircularPorts();
            // The first driving port is taken here; later ports are taken in OnTimedEvent.
            drivingPort = circularPorts.GetNexPort();
            pcMsg = new ZENDARO.Core.Ham.DspConst.PCMSG();
            // Fixed capacity in 32-bit words for one message's trace header plus its point
            // records.
            pcMsg.m_Segment = new uint[2223];
        }

        /// <summary>
        /// Samples arrive interleaved as real and imaginary pairs, so point i reads elements 2i and
        /// 2i+1. The port-2 buffer is reallocated when the count differs from the loaded file
        /// length or from the buffer's own length.
        /// </summary>
        private void InputReverseData(float[] A2, float[] B1, float[] B2, int numPoints)
        {
            // Only a2, b1 and b2 are written, so a1 and pm keep earlier values in a reused buffer
            // or stay zero in a new one; each input array needs at least 2 * numPoints elements.
            if (fileNumPoints != numPoints || this.port2Data == null || this.port2Data.Length != numPoints)
                CreatePortBuffer(DspConst.PORT_NUM_TYPE.PORT_2, numPoints);
            try
            {
                int RawIndex = 0;
                DspConst.TRACE_PER_POINT[] port2Data = GetPortBuffer(DspConst.PORT_NUM_TYPE.PORT_2);

                for (int i = 0; i < numPoints; i++)
                {
                    port2Data[i].a2.real = A2[RawIndex];
                    port2Data[i].a2.imag = A2[RawIndex + 1];

                    port2Data[i].b1.real = B1[RawIndex];
                    port2Data[i].b1.imag = B1[RawIndex + 1];


                    port2Data[i].b2.real = B2[RawIndex];
                    port2Data[i].b2.imag = B2[RawIndex + 1];

                    RawIndex += 2;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Logged, then rethrown to the caller.
                throw;
            }
        }

        private void OnTraceData(ZENDARO.Core.Ham.DspConst.PCMSG rawData)
        {
            // Wraps the message for subscribers; with no handler attached the message is dropped.
            RawDataImp rdi = new RawDataImp(rawData);
            GenericEventArgs agrs = new GenericEventArgs();
            agrs.RawData = rdi;
            if (OnRawTraceData != null) { this.OnRawTraceData(this, agrs); }
        }

        private void ParseForwardReverse(List<string> dataString, DspConst.CMPLX[] parseData, int count)
        {
            int index = 0;
            // Tokens come in groups of three and the first of each group is skipped: tokens x, 0.5
            // and -0.2 give real 0.5 and imaginary -0.2. float.Parse uses the current culture and
            // throws FormatException on a token that is not a number.
            for (int i = 0; i < count * 3; i += 3)
            {

                float realPart = float.Parse(dataString[i + 1]);
                float ImagPart = float.Parse(dataString[i + 2]);
                parseData[index].imag = ImagPart;
                parseData[index].real = realPart;
                index++;
            }
        }

        private int ParseRawDataFile(String value, TRs tr)
        {
            var assembly = Assembly.GetExecutingAssembly();
            string[] filenames = assembly.GetManifestResourceNames();
            List<string> fileList = filenames.ToList();
            // Takes the first embedded resource whose name contains value; with no match, indexing
            // [0] throws ArgumentOutOfRangeException, and a null value throws inside Contains.
            string strFilePath = fileList.FindAll(c => c.Contains(value))[0];
            Stream fileStream = assembly.GetManifestResourceStream(strFilePath);
            // The timer is disabled before parsing, so timed messages stay off until Start is
            // called again.
            timer.Enabled = false;
            string[] lines;
            using (StreamReader objReader = new StreamReader(fileStream))
            {
                string sLine = objReader.ReadToEnd();
                string separator = "    ";
                char[] ch = separator.ToCharArray();
                // Every character of the separator is a space, so each single space splits; runs
                // of spaces produce empty tokens, which the loop below drops.
                lines = sLine.Split(ch);
                List<string> dataList = new List<string>(lines.Length);
                int validCount = 0;
                for (int i = 0; i < lines.Length; i++)
                {
                    string token = lines[i];
                    if (token.Length == 0) continue;
                    dataList.Add(token);
                    validCount++;

                }
                // Integer division into three-token records: 10 tokens make 3 records and the
                // tenth token is ignored.
                validCount = validCount / 3;

                switch (tr)
                {
                    case TRs.TRs_a1:
                        a1 = new DspConst.CMPLX[validCount];
                        ParseForwardReverse(dataList, a1, validCount);
                        break;
                    case TRs.TRs_a2:
                        a2 = new DspConst.CMPLX[validCount];
                        ParseForwardReverse(dataList, a2, validCount);

                        break;
                    case TRs.TRs_b1:
                        b1 = new DspConst.CMPLX[validCount];
                        ParseForwardReverse(dataList, b1, validCount);

                        break;
                    case TRs.TRs_b2:
                        b2 = new DspConst.CMPLX[validCount];
                        ParseForwardReverse(dataList, b2, validCount);

                        break;

                }
                // The calling setter stores this count in fileNumPoints.
                return validCount;
            }
        }

        /// <summary>
        /// Import data from raw file for robot to emulate sweep
        /// </summary>
        /// <param name="a1"></param>
        /// <param name="a2"></param>
        /// <param name="b1"></param>
        /// <param name="b2"></param>
        /// <param name="drivingPort"></param>
        public void ImportTraceData(string a1, string a2, string b1, string b2, DspConst.PORT_NUM_TYPE drivingPort)
        {
          

            // A file that fails to load is logged and its component is filled with zeros, and the
            // import carries on.
            bool DataA1Available = true;
            bool DataA2Available = true;
            bool DataB1Available = true;
            bool DataB2Available = true;


            try
            {
                A1 = a1;

            }
            catch (Exception e)
            {
                DataA1Available = false;
                Console.WriteLine(e + "Fail to load A1 file");
            }

            try
            {
                A2 = a2;

            }
            catch (Exception e)
            {
                DataA2Available = false;
                Console.WriteLine(e + "Fail to load A2 file");
            }

            try
            {
                B1 = b1;
            }
            catch (Exception e)
            {
                DataB1Available = false;
                Console.WriteLine(e + "Fail to load B1 file");
            }

            try
            {
                B2 = b2;
            }
            catch (Exception e)
            {
                DataB2Available = false;
                Console.WriteLine(e + "Fail to load B2 file");
            }



            try
            {
                // fileNumPoints comes from the last file that loaded; if the files differ in
                // length, indexing a shorter array throws IndexOutOfRangeException, which is
                // logged and rethrown. The drivingPort parameter chooses the buffer but leaves the
                // field of the same name unchanged, and pm stays zero.
                DspConst.TRACE_PER_POINT[] PortData = CreatePortBuffer(drivingPort, (int)fileNumPoints);

                for (int i = 0; i < fileNumPoints; i++)
                {
                    if (DataA1Available)
                    {
                        PortData[i].a1.real = this.a1[i].real;
                        PortData[i].a1.imag = this.a1[i].imag;
                    }
                    else
                    {
                        PortData[i].a1.real = 0f;
                        PortData[i].a1.imag = 0f;
                    }


                    if (DataA2Available)
                    {
                        PortData[i].a2.real = this.a2[i].real;
                        PortData[i].a2.imag = this.a2[i].imag;
                    }
                    else
                    {
                        PortData[i].a2.real = 0f;
                        PortData[i].a2.imag = 0f;
                    }


                    if (DataB1Available)
                    {
                        PortData[i].b1.real = this.b1[i].real;
                        PortData[i].b1.imag = this.b1[i].imag;
                    }
                    else
                    {
                        PortData[i].b1.real = 0f;
                        PortData[i].b1.imag = 0f;
                    }


                    if (DataB2Available)
                    {
                        PortData[i].b2.real = this.b2[i].real;
                        PortData[i].b2.imag = this.b2[i].imag;
                    }
                    else
                    {
                        PortData[i].b2.real = 0f;
                        PortData[i].b2.imag = 0f;
                    }

                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Input Forward data and overwrite circular buffer data
        /// </summary>
        /// <param name="A1"></param>
        /// <param name="B1"></param>
        /// <param name="B2"></param>
        /// <param name="numPoints">Number of point</param>
        public void InputFowardData(float[] A1, float[] B1, float[] B2, int numPoints)
        {
            // The buffer is replaced when numPoints differs from fileNumPoints or from the
            // buffer's length, and a2 and pm are not written. Values are interleaved real and
            // imaginary, so each array needs 2 * numPoints elements.
            if (fileNumPoints != numPoints || this.port1Data == null || this.port1Data.Length != numPoints)
                CreatePortBuffer(DspConst.PORT_NUM_TYPE.PORT_1, numPoints);
            try
            {
                int RawIndex = 0;
                DspConst.TRACE_PER_POINT[] port1Data = GetPortBuffer(DspConst.PORT_NUM_TYPE.PORT_1);
                for (int i = 0; i < numPoints; i++)
                {
                    port1Data[i].a1.real = A1[RawIndex];
                    port1Data[i].a1.imag = A1[RawIndex + 1];

                    port1Data[i].b1.real = B1[RawIndex];
                    port1Data[i].b1.imag = B1[RawIndex + 1];

                    port1Data[i].b2.real = B2[RawIndex];
                    port1Data[i].b2.imag = B2[RawIndex + 1];

                    RawIndex += 2;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        public void Start()
        {
            try
            {
                // Clears any stop request left by a PendingStop made while the timer was off, so
                // that the first tick does not end the run at once.
                peningStopEvent.Reset();
                ackPendingStopEvent.Reset();
                timer.Enabled = true;
            }
            catch (Exception e)
            {

                Console.WriteLine(e.Message);
            }
        }
        /// <summary>
        /// Blocks the caller until the timer callback sees the request and acknowledges it. Returns
        /// at once if the timer is off, leaving the request set for a callback that may still run.
        /// </summary>
        private void PendingStop()
        {
            if (timer.Enabled == false) { peningStopEvent.Set(); return; }
            peningStopEvent.Set();
            ackPendingStopEvent.WaitOne();
        }

        internal bool IsPendingStop()
        {
            bool bRtn = false;
            // Waits up to 5 ms, so every tick without a stop request adds that delay; a successful
            // wait also resets the AutoResetEvent.
            if (peningStopEvent.WaitOne(5, false))
            {
                
                ackPendingStopEvent.Set();
                return bRtn = true;
            }
            return bRtn;
        }

        public void Stop()
        {
            try
            {
                // Blocks until the callback acknowledges the request; exceptions are only logged.
                PendingStop();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Save the configuration which app sent
        /// </summary>
        /// <param name="config"></param>
        public void SetConfiguration(DspConst.SWEEP_CONFIG config)
        {
            FakeSweepConfigStruct.GetInstance().StartFrequency = config.StartFrequency;
            FakeSweepConfigStruct.GetInstance().StopFrequency = config.StopFrequency;
            FakeSweepConfigStruct.GetInstance().NumberOfPoints = config.NumberOfPoints;
            // Rounds to the nearest value with Floor(x + 0.5): start 0, stop 10 and 4 points give
            // 10/3 = 3.33, and 3.83 floors to 3. With one point the divisor is 0, which in double
            // arithmetic gives infinity or NaN.
            FakeSweepConfigStruct.GetInstance().FrequencyStep = System.Math.Floor(((FakeSweepConfigStruct.GetInstance().StopFrequency - FakeSweepConfigStruct.GetInstance().StartFrequency) / (FakeSweepConfigStruct.GetInstance().NumberOfPoints - 1d)) + .5);
            FakeSweepConfigStruct.GetInstance().DitherEnable = (byte)config.DitherEnable;
            // DitherTableSize and SamplesPerPoint are set to constants, not taken from config.
            FakeSweepConfigStruct.GetInstance().DitherTableSize = 200;
            FakeSweepConfigStruct.GetInstance().DoIfCal = (byte)config.DoIfCal;
            FakeSweepConfigStruct.GetInstance().HiResolutionEnable = (byte)config.HiResolutionEnable;
            FakeSweepConfigStruct.GetInstance().IncdIFGainOverride = (byte)config.IncdIFGainOverride;
            FakeSweepConfigStruct.GetInstance().SamplesPerPoint = 6;
            FakeSweepConfigStruct.GetInstance().SingleSweep = (byte)config.SweepType;
            FakeSweepConfigStruct.GetInstance().SweepFactoryFrequencies = (byte)config.SweepFactoryFrequencies;
        }

        public void EnterApplication()
        {

        }

        public void ExitApplication()
        {

        }

        public event EventHandler OnRawTraceData;

        /// <summary>
        /// Create raw PC MSG and reset robot state
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // The timer is stopped so no tick overlaps this one; it is restarted at the end unless
            // a stop has been requested.
            timer.Stop();

            // synchronize with measurement
            FakedHamChannel channel = (FakedHamChannel)channelCollection[channelIndex];
            // ChannelLock is held for the whole update so the channel's indices and offset change
            // together; the inner lock on the same object re-enters it.
            lock (channel.ChannelLock)
            {
                //Create ZENDARO message
                try
                {
                    lock (channel.ChannelLock)
                    {
                        pcMsg = CreateMessage(channel.StartIndex,
                            channel.StopIndex, (uint)channel.SweepCount,
                            channel.TracePointOffset,
                            channelIndex,
                            (uint)drivingPort,
                            GetPortBuffer(this.drivingPort),
                            fileNumPoints,
                            syncDisplay);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
                // The check runs after the message is built and before it is sent; throwing here
                // leaves the method before timer.Start, so no further ticks follow.
                if (channel.StopIndex >= channel.NumPoints)
                {
                    throw new InvalidOperationException("numpoint and stop index doesn't  not match");
                }
                // Handlers run while ChannelLock is still held.
                OnTraceData(pcMsg);

                channel.TracePointOffset += channel.NumProcessPoints;

                // The offset resets to 0 instead of carrying the remainder: with fileNumPoints 201
                // and NumProcessPoints 50 it goes 0, 50, 100, 150, 200, then back to 0.
                if (channel.TracePointOffset >= fileNumPoints ) { channel.TracePointOffset = 0; }

                try
                {
                    int numPoints = channel.NumPoints;
                    // The next block is the current one shifted by NumProcessPoints. With
                    // NumPoints 201 and NumProcessPoints 50, blocks run 0-49, 50-99, 100-149 and
                    // 150-199, then 200-249 clipped to 200-200; after that start and stop are both
                    // 250, so the block restarts at 0-49 and the port advances.
                    long startPoint = channel.StartIndex + channel.NumProcessPoints;
                    long stopPoint = channel.StopIndex + channel.NumProcessPoints;
                    if (stopPoint >= numPoints && startPoint < numPoints)
                    {
                        stopPoint = numPoints - 1;
                    }
                    else if (stopPoint >= numPoints && startPoint >= numPoints)
                    {
                        startPoint = 0;
                        stopPoint = channel.NumProcessPoints - 1;
                        drivingPort = circularPorts.GetNexPort();
                        // When circularPorts yields 3 or more, it is advanced one more step, the
                        // port goes back to PORT_1 and the next active channel is chosen.
                        if ((int)drivingPort >= 3)
                        {
                            circularPorts.GetNexPort();
                            drivingPort = VnaHam.ManagedDspTypes.DspConst.PORT_NUM_TYPE.PORT_1;
                            channelIndex = (int)GetNextActiveChannel(channelIndex);

                        }
                    }
                    // The new indices are stored on the channel just sent even when channelIndex
                    // has moved on; the next channel keeps its own stored indices.
                    channel.StartIndex = (int)startPoint;
                    channel.StopIndex = (int)stopPoint;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    throw;
                }
                // A block starting at 0 begins a new pass, so SweepCount goes up and the next
                // message carries Synchronize_Display 1.
                if (channel.StartIndex == 0)
                {
                    channel.SweepCount++;
                    syncDisplay = 1;

                }
                else
                {
                    syncDisplay = 0;
                }
            }
                
            // Rearms for one more tick unless a stop request was found; finding one also releases
            // the thread waiting in Stop.
            if (!IsPendingStop()) 
            timer.Start();
        }

        public bool IsAlive()
        {
            // Always reports alive.
            return true;
        }
    }
}
