/*
 * Preview source: a measurement, value 0, or a screen image.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum PreviewTypeEnum
    {
        Measurement = 0,
        Screen,
    }
}
