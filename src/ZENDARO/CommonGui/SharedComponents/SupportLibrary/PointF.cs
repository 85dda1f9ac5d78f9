#region using


#endregion

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    /// <summary>
    /// A class, unlike the System.Drawing.PointF struct, so assigning one variable to another
    /// shares a single instance instead of copying it.
    /// </summary>
    public class PointF
    {
        #region Constructors - 2 Items
        public PointF()
        {
        }

        /// <summary>
        /// Takes the two coordinates as floats.
        /// </summary>
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }
        #endregion

        #region Properties - 3 Items
        /// <summary>
        /// A point at the origin counts as empty; there is no setter.
        /// </summary>
        public bool IsEmpty { get { return X == 0f && Y == 0f; } }
        public float X { get; set; }
        public float Y { get; set; }
        #endregion
    }
}
