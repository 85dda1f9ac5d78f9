/*
 * Exposes a container's painted background bitmap and its offscreen bitmap to child controls.
 */
using System.Drawing;
using System.Drawing.Design;

 namespace EvreRex.TransparentControls
 {
   public interface IControlBackground
   {
      Bitmap BackgroundImage{ get; }

      Bitmap OffscreenImage{ get; }
   }
}
