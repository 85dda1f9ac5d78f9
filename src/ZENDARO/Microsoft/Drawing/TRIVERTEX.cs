/*
 * Structs named after Win32 gradient-fill types: a vertex built from a position and a Color or
 * four 16-bit channels, and a rectangle given by two uint vertex indices.
 */
using System.Drawing;

namespace Microsoft.Drawing
{
    public struct TRIVERTEX
    {
        public TRIVERTEX(int x, int y, Color color) { }
        public TRIVERTEX(int x, int y, ushort red, ushort green, ushort blue, ushort alpha) { }
    }

    public struct GRADIENT_RECT
    {
        public GRADIENT_RECT(uint ul, uint lr) { }
    }

    public sealed class Win32Helper
    {
        public Win32Helper() { }
    }
}
