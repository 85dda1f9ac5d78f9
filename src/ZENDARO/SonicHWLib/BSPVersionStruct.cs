/*
 * Holds five 16-bit version fields; Size returns 10, their combined width (5 × 2 bytes).
 */
namespace SonicHWLib
{
    public struct BSPVersionStruct
    {
        public ushort vMajor;
        public ushort vMinor;
        public ushort vIncremental;
        public ushort vDevBuild;
        public ushort vDevBuildMinor;
        public int Size()
        {
            return 10;
        }
    }
}
