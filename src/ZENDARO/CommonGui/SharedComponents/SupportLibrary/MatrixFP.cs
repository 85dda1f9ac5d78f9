namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// Fixed-point 2x3 affine matrix (m11, m12, m21, m22, dx, dy) with integer entries: Sx = m11,
    /// Rx = m12, Ry = m21, Sy = m22, Tx = dx, Ty = dy, each in 16.16 fixed point.
    /// </summary>
    public class MatrixFP
    {
        public int Sx;
        public int Sy;
        public int Rx;
        public int Ry;
        public int Tx;
        public int Ty;

        public MatrixFP() { Reset(); }
        public MatrixFP(int m11, int m12, int m21, int m22, int dx, int dy) { Reset(m11, m12, m21, m22, dx, dy); }
        public MatrixFP(MatrixFP mtrx) { Reset(mtrx.Sx, mtrx.Rx, mtrx.Ry, mtrx.Sy, mtrx.Tx, mtrx.Ty); }
        /// <summary>
        /// Check IsInvertible before any inversion.
        /// </summary>
        public bool IsIdentity { get { return Sx == SingleFP.One && Sy == SingleFP.One && Rx == 0 && Ry == 0 && Tx == 0 && Ty == 0; } }
        public bool IsInvertible { get { return ((long)Sx * Sy >> 16) - ((long)Rx * Ry >> 16) != 0; } }
        public void Reset() { Reset(SingleFP.One, 0, 0, SingleFP.One, 0, 0); }
        public void Reset(int m11, int m12, int m21, int m22, int dx, int dy)
        {
            Sx = m11;
            Rx = m12;
            Ry = m21;
            Sy = m22;
            Tx = dx;
            Ty = dy;
        }
    }
}
