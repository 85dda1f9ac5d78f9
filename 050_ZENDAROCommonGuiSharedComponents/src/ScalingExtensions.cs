#region using

using System.Drawing;
using ZENDARO.CommonGui.SharedComponents;

#endregion


namespace ZENDARO.CommonGui.SharedComponents
{
    /// <summary>
    /// Abstract with only static methods; Draw renders an ICursor.
    /// </summary>
    public abstract class ScalingExtensions
    {
        public static void Draw(ICursor cursor, Graphics g)
        {
        }
    }
}
