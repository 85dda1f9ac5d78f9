/*
 * Carries the details of a click on an item: the ItemStyle that was hit, the index and RowItem of
 * its row, and a point given as the row's offset. The constructor fixes all four values and the
 * properties only read them, so a handler can inspect the click but not change it.
 */
namespace EvreRex {
    using System;
    
    
    public class ItemClickedEventArgs : EventArgs {
        
        private ItemStyle itemStyle;
        
        private RowItem rowItem;
        
        private System.Drawing.Point rowOffset;
        
        private int rowIndex = -1;
        
        /// <summary>
        /// No argument is checked, so a null style or row item is passed through as given.
        /// </summary>
        public ItemClickedEventArgs(ItemStyle anItemStyle, int aRowIndex, RowItem aRowItem, System.Drawing.Point aRowOffset) {
            this.itemStyle = anItemStyle;
            this.rowIndex = aRowIndex;
            this.rowItem = aRowItem;
            this.rowOffset = aRowOffset;
        }
        
        public RowItem RowItem {
            get {
                return this.rowItem;
            }
        }
        
        public ItemStyle ItemStyle {
            get {
                return this.itemStyle;
            }
        }
        
        public int RowIndex {
            get {
                return this.rowIndex;
            }
        }
        
        public System.Drawing.Point RowOffset {
            get {
                return this.rowOffset;
            }
        }
    }
}
