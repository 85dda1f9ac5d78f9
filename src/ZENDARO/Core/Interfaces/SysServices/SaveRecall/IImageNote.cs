/*
 * Gives the text, font and color of an image note, and ImageNoteTypeEnum chooses none, footer or
 * header.
 */
using System;
using System.Drawing;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public enum ImageNoteTypeEnum
    {
        None,
        Footer,
        Header
    }

    public interface IImageNote
    {
        System.String Text { get; set; }
        System.Drawing.Font Font { get; set; }
        System.Drawing.Color Color { get; set; }
    }
}
