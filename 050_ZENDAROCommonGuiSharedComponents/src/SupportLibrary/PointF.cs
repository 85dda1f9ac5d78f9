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
        }
        #endregion

        #region Properties - 3 Items
        /// <summary>
        /// The setter is private, so callers cannot set IsEmpty directly.
        /// </summary>
        public bool IsEmpty { get; private set; }
        /// <summary>
        /// X and Y have private getters, so code outside this class can set the coordinates but
        /// cannot read them back.
        /// </summary>
        public float X { set; private get; }
        public float Y { set; private get; }
        #endregion
    }
}
