/*
 * Static holder for one horizontal shift margin, which callers can only read.
 */
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class SystemInformation2
    {
        #region Public Properties - 1 Item

        public static int XShiftMargin { get;
        }

        #endregion

    }
}
