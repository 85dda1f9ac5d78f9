/*
 * Pairs an entry's full name with its explorer type, as returned for browser selections.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class SelectedFileItem:IFileItem
    {
        public SelectedFileItem(string name, ExplorerFileType type)
        {
            FullName = name;
            FileType = type;
        }

        public string FullName { get; set; }
        public ExplorerFileType FileType { get; set; }
    }
}
