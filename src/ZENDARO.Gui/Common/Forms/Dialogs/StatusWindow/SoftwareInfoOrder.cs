/*
 * Software version rows in declared order; MaxItem, value 6, equals the number of rows above it.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.StatusWindow
{
    public enum SoftwareInfoOrder
    {
        PackageVersion = 0,
        ApplicationVersion,
        BspVersion,
        MbFpgaVersion,
        KeypadControllerVersion,
        CPLVersion,


        MaxItem
    }
}
