/*
 * Event data carrying the number of lines for a marker table.
 */
using System;

namespace ZENDARO.CommonGui.DisplayControl
{
    #region using
    #endregion

    public class MarkertableSizeArgs : EventArgs
    {
        public int NumberOfLines { get; set; }
    }
}
