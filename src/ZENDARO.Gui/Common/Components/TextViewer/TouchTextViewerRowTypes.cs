/*
 * Row template kinds for the touch text viewer. They combine normal or error style, size, column
 * layout, red or image variants and font weight, and their values run from zero in declared order.
 */
namespace ZENDARO.Gui.Common.Components.TextViewer
{
    public enum TouchTextViewerRowTypes
    {
        NormalSmall = 0,
        NormalMedium,
        NormalLarge,
        ErrorSmall,
        ErrorMedium,
        ErrorLarge,
        ColumnNormalMedium,
        ColumnNormalMediumRed,
        ColumnNormalMediumRedImage,
        ColumnNormalMediumImage,
        ColumnNormalSmall,
        ParagraphMedium,
        NormalSmallRegFont,
        ColumnNormalSmallRegFont,
        NormalMediumBoldItalicCenter
    }
}
