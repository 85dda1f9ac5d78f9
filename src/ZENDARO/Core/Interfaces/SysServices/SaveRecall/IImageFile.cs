/*
 * Describes an image to save: the bitmap, its ImageFormat, normal or inverted colors, and an
 * optional note placed as a header or footer.
 */
using System.Drawing.Imaging;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public enum ImageColorSchemeEnum
    {
        Normal,
        Inverted
    }

    public interface IImageFile
    {
        ImageNoteTypeEnum ImageNoteType { get; set; }  

        ImageColorSchemeEnum ColorScheme { get; set; }

        IImageNote ImageNote { get; set; }

        ImageFormat ImageType { get; set; }

        System.Drawing.Bitmap Image { get; set; }

   }
}
