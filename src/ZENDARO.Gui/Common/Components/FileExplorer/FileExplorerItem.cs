using System;
using System.IO;
using ZENDARO.PublicInterfaces;
using OpenNETCF.IO;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    /// <summary>
    /// Row model for one file explorer entry. The constructor sets only the name, checked state and
    /// row types. FullName, Type, Extension and Node stay null and IsSelectable stays false until
    /// filled in.
    /// </summary>
    public class FileExplorerItem : IFileItem
    {
        public FileExplorerItem(string name)
        {
            Name = name;
            IsChecked = false;
            // Both row types start as Normal, so a selected row looks like an unselected one until
            // SelectedRowType is set.
            RowType = TouchListViewRowTypes.Normal;
            SelectedRowType = TouchListViewRowTypes.Normal;
        }

        /// <summary>
        /// FileName
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// File fullname
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// File Type
        /// </summary>
        public ExplorerFileType FileType { get; set; }

        /// <summary>
        /// File length
        /// </summary>
        public long Length { get; set; }

        /// <summary>
        /// File type string
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// File's last modified date
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// File Extension
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Pathnode
        /// </summary>
        public Pathnode Node { get; set; }

        /// <summary>
        /// Row Type
        /// </summary>
        public TouchListViewRowTypes RowType { get; set; }

        /// <summary>
        /// Selected row type
        /// </summary>
        public TouchListViewRowTypes SelectedRowType { get; set; }

        /// <summary>
        /// item is selectable
        /// </summary>
        public bool IsSelectable { get; set; }

        /// <summary>
        /// Image index
        /// </summary>
        public int ImageIndex { get; set; }

        /// <summary>
        /// Checkbox
        /// </summary>
        public bool IsChecked { get; set; }
    }
}
