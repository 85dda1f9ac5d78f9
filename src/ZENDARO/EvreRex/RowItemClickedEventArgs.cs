/*
 * Event data for a click on a row item: the item's name and its row index, both set once by the
 * constructor and exposed read-only.
 */
using System;

namespace EvreRex
{
    public class RowItemClickedEventArgs : EventArgs
    {
        #region Attributes
        private string mName = String.Empty;
        private int mRowIndex = -1;
        #endregion Attributes

        #region Methods
        public RowItemClickedEventArgs(string aName, int aRowIndex)
        {
            mName = aName;
            mRowIndex = aRowIndex;
        }
        #endregion Methods

        #region Properties
        public string Name
        {
            get { return mName; }
        }

        public int RowIndex
        {
            get { return mRowIndex; }
        }
        #endregion Properties
    }
}
