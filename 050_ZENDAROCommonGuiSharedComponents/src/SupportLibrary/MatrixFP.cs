namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// Fixed-point 2x3 affine matrix (m11, m12, m21, m22, dx, dy) with integer entries.
    /// </summary>
    public class MatrixFP
    {
        public MatrixFP() { }
        public MatrixFP(int m11, int m12, int m21, int m22, int dx, int dy) { }
        public MatrixFP(MatrixFP mtrx) { }
        /// <summary>
        /// Check IsInvertible before any inversion.
        /// </summary>
        public bool IsIdentity { get; }
        public bool IsInvertible { get; }
        public void Reset() { }
        public void Reset(int m11, int m12, int m21, int m22, int dx, int dy) { }
    }
}
