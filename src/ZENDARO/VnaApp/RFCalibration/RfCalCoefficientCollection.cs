/*
 * Holds one channel's RF calibration error-term coefficients, keyed by error term, together with
 * the frequency list and point count they share. Coefficients come from a binary blob parsed in
 * the byte-array constructor, from CreateFreqList and CreateCoefficientTable, or from
 * CopyRFCalCollection, which drives those two on a target and then copies every point. The parser
 * walks a fixed layout of collection header, frequencies, and per-term headers with float pairs,
 * checking point counts and delimiter words at each block edge. CalInfo is set only when every
 * check passes. Resize pushes a new point count to every coefficient and to the frequency list.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Diagnostics;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFCalCoefficientCollection : IRFCalCoefficientCollection
    {
        #region Constants

        /// <summary>
        /// Marker int that must follow the frequency block and each term's data. The same four
        /// bytes are read as the sentinel field that starts each term header.
        /// </summary>
        private const int Delimiter = unchecked((int)0xDEADBEEF);

        #endregion

        #region Variables

        /// <summary>
        /// Null until the byte constructor or CreateCoefficientTable sets it. Count tolerates null;
        /// the indexer does not.
        /// </summary>
        private Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient> _coefficients;
        /// <summary>
        /// Null after the non-byte constructors; each CreateFreqList method replaces it before
        /// appending.
        /// </summary>
        private List<double> _freqList;
        private int _numPoints;
        private ZENDARO.Core.MTEnum.ChannelEnum _chanNum;
        /// <summary>
        /// Readonly, so only constructors assign it; the byte constructor leaves it null unless
        /// parsing fully succeeds.
        /// </summary>
        private readonly IExistingCalInfo _calInfo = null;

        public ZENDARO.Core.MTEnum.ChannelEnum ChanNum
        {
            get { return _chanNum; }
            set { _chanNum = value; }
        }

        #endregion

        #region Constructors

        public RFCalCoefficientCollection()
        {
            _calInfo = new ExistingCalInfo();
        }

        public RFCalCoefficientCollection(ZENDARO.Core.MTEnum.ChannelEnum cNum)
        {
            ChanNum = cNum;
            _calInfo = new ExistingCalInfo();
        }

        public RFCalCoefficientCollection(DateTime dateTime, VnaEnum.CalStatus calStatus)
        {
            _calInfo = new ExistingCalInfo(dateTime, calStatus);
        }

        /// <summary>
        /// Expects a collection header whose first int is zero, then numPoints doubles, then
        /// termCount blocks of a term header followed by pointCount real/imaginary float pairs,
        /// with Delimiter opening every term header. The bounds checks use numCalDataBytes, not the
        /// array length.
        /// </summary>
        public RFCalCoefficientCollection(byte[] rawCalDataBytes, int numCalDataBytes)
        {
            _calInfo = null;
            _freqList = new List<double>();
            _coefficients = new Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient>();

            var terms = 0;
            var idx = 0;
            var pass = true;

            try
            {
               
               
                // Empty input returns with empty lists and a null CalInfo.
                if (numCalDataBytes <= 0)
                {
                    return;
                }


                // This int is the header's structVersion; any nonzero value rejects the blob
                // before the header is read.
                var delim = BitConverter.ToInt32(rawCalDataBytes, 0);
                if (delim != 0)
                {
                    return;
                }


                var rcc =
                    RFCalCoefficientCollectionHeaderRaw.Default;
                var headerRaw = RFCalCoefficientHeaderRaw.Default;


                // Default only supplies an instance for SizeOf and the runtime type; its values
                // are replaced by the copied bytes. The bytes go through unmanaged memory because
                // PtrToStructure applies the marshalling layout from a pointer.
                var rfccHeaderRawSize = Marshal.SizeOf(rcc);
                var ptrRfccRaw = Marshal.AllocHGlobal(rfccHeaderRawSize);
                Marshal.Copy(rawCalDataBytes, idx, ptrRfccRaw, rfccHeaderRawSize);
                rcc = (RFCalCoefficientCollectionHeaderRaw)
                    Marshal.PtrToStructure(ptrRfccRaw, rcc.GetType());
                idx += rfccHeaderRawSize;

                Marshal.FreeHGlobal(ptrRfccRaw);

                _numPoints = rcc.numPoints;
                _chanNum = (ZENDARO.Core.MTEnum.ChannelEnum)rcc.chanNum;

                // dateTime holds year, month, day, hour, minute and second. An out-of-range entry,
                // such as a zero year, makes DateTime throw, and the catch turns that into a null
                // CalInfo.
                var timeStamp =
                    new DateTime(
                        rcc.dateTime[0],
                        rcc.dateTime[1],
                        rcc.dateTime[2],
                        rcc.dateTime[3],
                        rcc.dateTime[4],
                        rcc.dateTime[5]);

                var freqBytes = 8*rcc.numPoints;
                var fEndIdx = idx + freqBytes;

                // Example: with numPoints 3, the frequencies take 24 bytes after the header. The
                // int right after them must equal Delimiter, and the input must extend past those
                // four bytes.
                pass = (fEndIdx + sizeof(int)
                       < numCalDataBytes) &&
                       BitConverter.ToInt32(rawCalDataBytes, fEndIdx) == Delimiter;

                if (pass)
                {
                    double[] freqs = new double[rcc.numPoints];
                    freqBytes = 8*rcc.numPoints;
                    Buffer.BlockCopy(rawCalDataBytes, idx, freqs, 0,
                                     freqBytes);
                    _freqList.Clear();
                    _freqList.AddRange(freqs);

                    // idx now points at the delimiter, which the loop reads again as the first
                    // term header's sentinel.
                    idx += freqBytes;

                    pass = _freqList.Count == _numPoints;

                    Coefficients.Clear();
                }
                /*
                 * Transfer the Data for each error term
                 * */
                for (int j = 0; j < rcc.termCount && pass != false; ++j)
                {
                    // pass carries across iterations, so the first failed check stops the loop and
                    // later terms stay unread. terms is the header's pointCount field, four bytes
                    // after the sentinel, and must equal the collection's point count.
                    pass = (numCalDataBytes > idx + 4);
                    if (pass)
                    {
                        terms = BitConverter.ToInt32(rawCalDataBytes, idx + 4);
                        pass = terms == NumPoints;
                        rfccHeaderRawSize = Marshal.SizeOf(headerRaw);
                        pass &= idx + rfccHeaderRawSize < numCalDataBytes;
                    }

                    if (pass)
                    {
                        ptrRfccRaw = Marshal.AllocHGlobal(rfccHeaderRawSize);
                        Marshal.Copy(rawCalDataBytes, idx, ptrRfccRaw, rfccHeaderRawSize);
                        headerRaw = (RFCalCoefficientHeaderRaw)
                            Marshal.PtrToStructure(ptrRfccRaw, headerRaw.GetType());
                        idx += rfccHeaderRawSize;

                        Marshal.FreeHGlobal(ptrRfccRaw);

                        // The float pairs end at fEndIdx. If bytes remain, the next int must be
                        // Delimiter, the next term's sentinel. Ending exactly at numCalDataBytes
                        // is accepted, so the last term needs no trailing marker. Running past the
                        // end fails.
                        fEndIdx = idx + sizeof(float)*2*terms;

                        if (fEndIdx < numCalDataBytes)
                        {
                            int id = BitConverter.ToInt32(rawCalDataBytes, fEndIdx);
                            pass = id == Delimiter;
                        }
                        else if ((fEndIdx > numCalDataBytes))
                        {
                            pass = false;
                        }
                    }

                    if (pass)
                    {
                        // Stored IDs are offset by 255, so a termID of 256 maps to enum value 1.
                        VnaEnum.ErrorTerms term = (VnaEnum.ErrorTerms)(headerRaw.termID - 255);

                        // The coefficient is built with the header's point count and default
                        // value, then its data list is cleared and refilled from the blob.
                        var co = new RFCalCoefficient(headerRaw.pointCount, new FloatComplex(headerRaw.dflt.Real, headerRaw.dflt.Imag), term);

                        var values = new float[terms * 2];
                        freqBytes = sizeof(float)*2*terms;
                        Buffer.BlockCopy(rawCalDataBytes, idx, values, 0, freqBytes);
                        idx += freqBytes;
                        co.DataValue.Clear();
                        // Floats come in real, imaginary order: values [a, b, c, d] give the
                        // points (a, b) and (c, d).
                        for (int i = 0; i < terms * 2; i += 2)
                        {
                            var elm = new FloatComplex(values[i], values[i + 1]);
                            co.DataValue.Add(elm);
                        }

                        pass = co.DataValue.Count == _numPoints;

                        if (pass)
                        {
                            // A repeated term ID makes Add throw ArgumentException; the catch then
                            // leaves CalInfo null.
                            _coefficients.Add(term, co);
                        }
                    }
                }

                // Also reached with termCount zero, where pass is just the result of the
                // frequency-block checks.
                if (pass)
                {
                    _calInfo = new ExistingCalInfo(timeStamp, VnaEnum.CalStatus.CalGood);
                }
            }
            catch (Exception)
            {
                // Any exception from conversion, marshalling or DateTime leaves CalInfo null, and
                // the lists keep whatever was parsed before the failure.
                _calInfo = null;
            }

        }
        #endregion
        #region MemberFunctions

        /// <summary>
        /// Copies up to pointCount frequencies. If the source is shorter, the gap is padded with the
        /// second-to-last source value and the last slot is set to -1, so at least two source
        /// values are needed in that case.
        /// </summary>
        internal void CreateFreqList(int pointCount, List<double> freq)
        {
            // The property setter assigns _freqList, so the appends below fill this new list.
            FrequencyList = new List<double>(pointCount);
            var sizeofCopy = pointCount;
            if (pointCount > freq.Count)
            {
                sizeofCopy = freq.Count;
            }

            for (var i = 0; i < sizeofCopy; i++)
            {
                _freqList.Add(freq[i]);
            }

            if (sizeofCopy >= pointCount)
            {
                return;
            }

            // Example: pointCount 5 with source [10, 20, 30] gives [10, 20, 30, 20, -1].
            for (var i = sizeofCopy; i < pointCount; i++)
            {
                _freqList.Add(freq[sizeofCopy - 2]);
            }
            _freqList[pointCount - 1] = -1.0f;
        }

        /// <summary>
        /// Same new-list pattern, filled with pointCount zeros.
        /// </summary>
        internal void CreateFreqList(int pointCount)
        {
            FrequencyList = new List<double>(pointCount);
            for (var i = 0; i < pointCount; i++)
            {
                _freqList.Add(0.0);
            }
        }

        /// <summary>
        /// Fills 0, 1, 2 up to pointCount - 1.
        /// </summary>
        internal void CreateFreqListWithIncreasingValue(int pointCount)
        {
            FrequencyList = new List<double>(pointCount);
            for (var i = 0; i < pointCount; i++)
            {
                _freqList.Add(i);
            }
        }

        /// <summary>
        /// Replaces any existing table; a term listed twice makes Add throw ArgumentException.
        /// </summary>
        internal void CreateCoefficientTable(List<ZENDARO.VnaApp.VnaEnum.ErrorTerms> errorTerms, int numOfPoints)
        {
            NumPoints = numOfPoints;
            Coefficients = new Dictionary<ZENDARO.VnaApp.VnaEnum.ErrorTerms, IRFCalCoefficient>(errorTerms.Count);
            foreach (var t in errorTerms)
            {
                RFCalCoefficient c;
                switch (t)
                {
                    // The tracking terms start at one, all other terms at zero, so an empty table
                    // leaves the data as it is.
                    case ZENDARO.VnaApp.VnaEnum.ErrorTerms.ET11:
                    case ZENDARO.VnaApp.VnaEnum.ErrorTerms.ET22:
                    case ZENDARO.VnaApp.VnaEnum.ErrorTerms.ET21:
                    case ZENDARO.VnaApp.VnaEnum.ErrorTerms.ET12:

                        c = new RFCalCoefficient(numOfPoints, ZENDARO.VnaApp.IntMTConstants.OneComplex, t);
                        break;
                    default:
                        c = new RFCalCoefficient(numOfPoints, ZENDARO.VnaApp.IntMTConstants.ZeroComplex, t);
                        break;
                }
                Coefficients.Add(t, c);
            }
        }

        #endregion

        #region Properties and Indexers

        public Dictionary<VnaEnum.ErrorTerms, IRFCalCoefficient> Coefficients
        {
            get { return _coefficients; }
            set { _coefficients = value; }
        }

        public int Count
        {
            get
            {
                // A null table counts as empty instead of throwing.
                if (Coefficients == null)
                {
                    return 0;
                }
                return Coefficients.Count;
            }
        }

        public int NumPoints
        {
            get { return _numPoints; }
            set { _numPoints = value; }
        }

        public IRFCalCoefficient this[VnaEnum.ErrorTerms key]
        {
            // A missing key throws KeyNotFoundException from the dictionary; the setter adds or
            // replaces an entry.
            get
            {
                return Coefficients[key];
            }
            set
            {
                Coefficients[key] = value;
            }
        }

        public List<double> FrequencyList
        {
            get { return _freqList; }
            internal set { _freqList = value; }
        }

        /// <summary>
        /// Updates the collection count first, then each coefficient's own NumPoints, then the
        /// frequency list through Helper. A null table or list is skipped.
        /// </summary>
        public void Resize(int numPoint)
        {
            this.NumPoints = numPoint;

            if (Coefficients != null)
                foreach (var keyValuePair in Coefficients)
                {
                    keyValuePair.Value.NumPoints = numPoint;
                }
            if (_freqList != null)
                Helper.ComputeNewFreqListSize(numPoint, FrequencyList);
        }

        /// <summary>
        /// Retruns Backing field of Calinfo, Getter only
        /// calinfo 
        /// </summary>
        public IExistingCalInfo CalInfo
        {
            get { return _calInfo; }
        }

        #endregion

        #region Util Functions

        /// <summary>
        /// Rebuilds toirf from fromirf: frequencies via CreateFreqList, then a default table with
        /// the same term IDs taken from each coefficient's TermId, then the data point by point.
        /// toirf must be an RFCalCoefficientCollection or the cast throws InvalidCastException.
        /// </summary>
        public static void CopyRFCalCollection(IRFCalCoefficientCollection toirf, IRFCalCoefficientCollection fromirf)
        {
            var pointCount = fromirf.NumPoints;

            var tfrfevt = (RFCalCoefficientCollection)toirf;
            tfrfevt.CreateFreqList(pointCount, fromirf.FrequencyList);

            var termids = new List<ZENDARO.VnaApp.VnaEnum.ErrorTerms>(fromirf.Count);
            foreach (var kvp in fromirf.Coefficients)
            {
                termids.Add(kvp.Value.TermId);
            }

            tfrfevt.CreateCoefficientTable(termids, pointCount);

            foreach (var term in termids)
            {
                var fromval = fromirf[term];
                var toval = toirf[term];
                // Copies each point by index, so the target's DataValue must already hold
                // pointCount entries.
                for (int j = 0; j < pointCount; ++j)
                {
                    toval.DataValue[j] = fromval.DataValue[j];
                }
            }

            // Cal info is copied last, and any exception is swallowed, such as a null or
            // non-ExistingCalInfo target CalInfo, so the data copy stands without it.
            try
            {
                if (fromirf.CalInfo != null)
                {
                    var existinginfo = (ExistingCalInfo) toirf.CalInfo;
                    existinginfo.InitializeFromClone(fromirf.CalInfo);
                }
            }
            catch (Exception)
            {

            }

        }

        #endregion



        /// <summary>
        /// Must match the blob byte for byte: sequential layout with 4-byte packing, six ints for
        /// the timestamp and two fixed 32-character strings.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct RFCalCoefficientCollectionHeaderRaw
        {
            public int structVersion;
            public int numPoints;
            public int chanNum;
            public int termCount;
            public float performedTemp;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] dateTime;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string serialNum;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string serialNumK2;

            /// <summary>
            /// Allocates dateTime with six entries to match its SizeConst so the struct can be
            /// sized and marshalled.
            /// </summary>
            public static RFCalCoefficientCollectionHeaderRaw
                Default
            {
                get
                {
                    var val =
                        new RFCalCoefficientCollectionHeaderRaw();

                    val.structVersion = 0;
                    val.numPoints = 1601;
                    val.chanNum = 0;
                    val.termCount = 0;
                    val.performedTemp = 0.0F;
                    val.dateTime = new int[6];
                    for (var i = 0; i < 6; i++)
                    {
                        val.dateTime[i] = 0;
                    }
                    val.serialNum = string.Empty;
                    val.serialNumK2 = string.Empty;

                    return val;
                }
            }
        }



        /// <summary>
        /// Per-term header. sentinel holds the Delimiter that opens each term, and pointCount is
        /// checked against the collection's point count before this struct is read.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        internal struct RFCalCoefficientHeaderRaw
        {
            public int sentinel;
            public int pointCount;
            public int termID;
            public FloatComplexBits dflt;

            public static RFCalCoefficientHeaderRaw Default
            {
                get
                {
                    var val = new RFCalCoefficientHeaderRaw();
                    val.sentinel = Delimiter;
                    val.termID = 0;
                    var fcb = new FloatComplexBits();
                    fcb.Real = 1.0F;
                    fcb.Imag = 0.0F;
                    val.dflt = fcb;
                    val.pointCount = 1601;

                    return val;
                }
            }

        }

        /// <summary>
        /// Two floats, real then imaginary, which the parser turns into a FloatComplex as the
        /// term's default value.
        /// </summary>
        internal struct FloatComplexBits
        {
            public float Real;
            public float Imag;

        }
    }
}
