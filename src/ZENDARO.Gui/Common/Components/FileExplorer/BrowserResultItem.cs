/*
 * Carries a file browser's outcome: the current directory, the checked items and the single
 * selected item.
 */
using System.Collections.Generic;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class BrowserResultItem
    {
        public string DirectoryPath { get; set; } 
        public List<SelectedFileItem> SelectedList{ get; set; }
        public SelectedFileItem SelectedFileItem { get; set; }
    }
}
