/*
 * A plain holder for a saved file's type, path and name. Only this assembly can set them.
 */
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public class SaveItemInfo
    {
        public FileType FileType { get; internal set; }
        public string FilePath { get; internal set; }
        public string FileName { get; internal set; }
    }
}
