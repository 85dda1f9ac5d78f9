/*
 * Holds one row's plain data: two texts and a left and a right image index, each index defaulting
 * to -1. Only the four-argument constructor sets IsEmpty to false; the empty constructor leaves it
 * true.
 */
using System;

namespace EvreRex
{
    internal class LiteRowItem
    {
        #region Attributes
        public bool IsEmpty = true;
        public int LeftImageIndex = -1;
        public int RightImageIndex = -1;
        public string Text1 = String.Empty;
        public string Text2 = String.Empty;
        #endregion Attributes

        #region Methods
        public LiteRowItem()
        { }

        public LiteRowItem(int anImageIndex, string aText1, string aText2, int anImageIndex2)
        {
            LeftImageIndex = anImageIndex;
            Text1 = aText1;
            Text2 = aText2;
            RightImageIndex = anImageIndex2;
            IsEmpty = false;
        }
        #endregion Methods


    }
}
