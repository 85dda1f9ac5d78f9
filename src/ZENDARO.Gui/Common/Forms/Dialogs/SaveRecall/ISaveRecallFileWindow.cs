/*
 * Contract for the save and recall file window. Callers inject the file and system views, the
 * theme and two capture bitmaps, and they can read back or replace the default setup.
 */
using System.Drawing;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public interface ISaveRecallFileWindow
    {

        IFile FileView { set; }

        ISystemControl SystemCtrlView { set; }

        FileHandleThemeEnum FileTheme { set; }

        Bitmap ImageGraphOnly { set; }

        Bitmap ImageFull { set; }

        SaveItemInfo DefaultSetup { get; set; }

        bool HasDefaultSetup { get; set; }
    }
}
