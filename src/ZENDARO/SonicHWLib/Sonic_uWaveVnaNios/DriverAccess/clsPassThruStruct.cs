/*
 * Packs a pass-through request into one byte buffer: three 32-bit little-endian header fields
 * (operation, address, data length) followed by the payload. The constructor builds the buffer
 * once, PassThruInfoByteArray hands out that same array, and InternalByteData copies payload bytes
 * back out of it.
 */
namespace SonicHWLib.Sonic_uWaveVnaNios.DriverAccess
{
    public class clsPassThruStruct
    {
        private NiosPassThruInfo _passThruInfo;

        private byte[] _passThruInfoBytes;
        private int _structSize;
        /// <summary>
        /// The header is three 4-byte ints, so the payload begins at byte 12.
        /// </summary>
        private const int dataStartOffset = 12;

        public clsPassThruStruct(int requestedOperation, int address, int dataLength, ref byte[] byteDataIn)
        {
            _passThruInfo.requestedOperation = requestedOperation;
            _passThruInfo.address = address;
            _passThruInfo.dataLength = dataLength;

            if (dataLength > 0)
            {
                _passThruInfo.pData = new byte[dataLength];
            }
            // For example, a dataLength of 4 gives a 16-byte buffer.
            _structSize = dataLength + dataStartOffset;
            _passThruInfoBytes = new byte[StructSize];

            // Lowest byte first, so 0x01020304 is stored as 04 03 02 01.
            _passThruInfoBytes[0] = (byte)(requestedOperation & 0xFF);
            _passThruInfoBytes[1] = (byte)((requestedOperation >> 8) & 0xFF);
            _passThruInfoBytes[2] = (byte)((requestedOperation >> 16) & 0xFF);
            _passThruInfoBytes[3] = (byte)((requestedOperation >> 24) & 0xFF);

            _passThruInfoBytes[4] = (byte)(address & 0xFF);
            _passThruInfoBytes[5] = (byte)((address >> 8) & 0xFF);
            _passThruInfoBytes[6] = (byte)((address >> 16) & 0xFF);
            _passThruInfoBytes[7] = (byte)((address >> 24) & 0xFF);

            _passThruInfoBytes[8] = (byte)(dataLength & 0xFF);
            _passThruInfoBytes[9] = (byte)((dataLength >> 8) & 0xFF);
            _passThruInfoBytes[10] = (byte)((dataLength >> 16) & 0xFF);
            _passThruInfoBytes[11] = (byte)((dataLength >> 24) & 0xFF);

            int dataByte = dataStartOffset;

            // With null input the payload bytes stay zero; otherwise byteDataIn needs at least
            // dataLength bytes or indexing throws.
            if (byteDataIn != null)
            {
                for (int i = 0; i < dataLength; i++)
                {
                    _passThruInfo.pData[i] = byteDataIn[i];
                    _passThruInfoBytes[i + dataByte] = byteDataIn[i];
                }
            }
        }

        public int StructSize
        {
            get
            {
                return _structSize;
            }
        }

        /// <summary>
        /// Hands out the internal array itself, so the caller's writes show up in later
        /// InternalByteData reads.
        /// </summary>
        public void PassThruInfoByteArray(out byte[] byteStructData)
        {
            byteStructData = _passThruInfoBytes;
        }

        /// <summary>
        /// numBytes must not exceed the payload length or the room in byteDataOut, or indexing
        /// throws.
        /// </summary>
        public void InternalByteData(ref byte[] byteDataOut, int numBytes)
        {
            for (int i = 0; i < numBytes; i++)
            {
                byteDataOut[i] = _passThruInfoBytes[i + dataStartOffset];
            }
        }

        public int DataStartAddress
        {
            get
            {
                return dataStartOffset;
            }
        }

        private struct NiosPassThruInfo
        {
            public int requestedOperation;
            public int address;
            public int dataLength;
            public byte[] pData;
        }
    }
}
