/*
 * Describes one file browser request: captions, starting directory, extension filter, browsing
 * mode and a key that is echoed back with the result.
 */
namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class BrowserSetupItem
    {
        public string Title { get; set; }
        public string DirectoryPath { get; set; }
        public string Description { get; 
            set; }
        public int Key { get; set; }
        public string ButtonName { get; set; }
        public BrowserType Type { get; set; }
        public string[] FilterExtensionList;
        public  BrowserSetupItem()
        {
            // Defaults give a checkbox list whose button reads Set Location.
            ButtonName = "Set Location";
            Type = BrowserType.FileList;
        }
        
    }
}
