/*
 * A plain holder for a note's text, font and color.
 */
using System.Drawing;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class ImageNotes : IImageNote
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }
    }
}
