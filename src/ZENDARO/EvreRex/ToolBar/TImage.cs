namespace EvreRex.ToolBar
{
   /// <summary>
   /// The ToolBar library's name for a transparent png image: EvreRex.Common's PngImage.
   /// </summary>
   public class TImage : EvreRex.Common.PngImage
   {
   }
}
