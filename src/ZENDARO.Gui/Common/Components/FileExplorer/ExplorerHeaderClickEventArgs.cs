/*
 * Event data for a click on an ExplorerColumnHeader. SortOrder and ColumnNumber are read from the
 * header on each access, so they reflect its state when read, not when the event was raised.
 */
using System;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class ExplorerHeaderClickEventArgs : EventArgs
    {
        private readonly ExplorerColumnHeader _columnHeader;

        public ExplorerHeaderClickEventArgs(ExplorerColumnHeader sender)
        {
            _columnHeader = sender;
        }

        public ExplorerColumnHeader ColumnHeader
        {
            get { return _columnHeader; }
        }

        public SortOrder SortOrder
        {
            get { return _columnHeader.SortOrder; }
        }

        public int ColumnNumber
        {
            get { return _columnHeader.ColumnNumber; }
        }
    }
}
