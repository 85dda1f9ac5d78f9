using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    /// <summary>
    /// Allow user to specify the label of save/recall dialog file explorer. 
    /// </summary>
    public struct SaveRecallInfo
    {
        /// <summary>
        /// A struct, so entries taken from a list are copies and edits do not reach the list.
        /// ExtensionList is still one array shared by all copies.
        /// </summary>
        public string Description;

        public string SuggestedFilename;

        public string FileExtension;

        public bool SavePermitted;

        public bool RecallPermitted;

        public bool FileManagementPermitted;

        public bool FullScreen;

        public FileType FileType;
        
        /// <summary>
        /// Only one file type is supported.
        /// </summary>
        public FileExtensionEnum ViewExtEnum;

        public string[] ExtensionList;
    }
}
