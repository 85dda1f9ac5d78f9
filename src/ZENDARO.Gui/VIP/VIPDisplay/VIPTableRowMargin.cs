
/*
 * Holds a row's style together with its left and right margins and width; the constructor sets
 * only the style, and the three integers start at zero.
 */
namespace ZENDARO.Gui.VIP.VIPDisplay
{
    public class VIPTableRowMargin
    {
        #region Constructors
        public VIPTableRowMargin(VIPItemStyle style)
        {
            Style = style;
        }
        #endregion // Constructors

        #region Properties
        public VIPItemStyle Style { get; set; }
        public int MarginRight { get; set; }
        public int MarginLeft { get; set; }
        public int Width { get; set; }
        #endregion // Properties
    }
}
