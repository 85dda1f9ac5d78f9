/*
 * Keeps a TouchList's rows in a CollectionBase and keeps the parent's m_AllRowsCount in step with
 * it. Add and Insert pad the list with empty Row objects when the target position lies past the
 * end, mark the added row as not empty and update the count. Removal and Clear have the parent
 * disable the row's event handlers and lower the count or set it to zero. Constructing with a
 * parent resets that parent's count to 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace EvreRex
{
    public class Rows : CollectionBase
    {
        #region Methods
        public Rows()
        {
        }

        public Rows(TouchList aParent)
        {
            mParent = aParent;
            if (mParent != null)
            {
                mParent.m_AllRowsCount = 0;
            }

        }

        public Rows(TouchList aParent, int capacity)
            : base(capacity)
        {
            mParent = aParent;
            if (mParent != null)
            {
                mParent.m_AllRowsCount = 0;
            }
        }

        #endregion Methods

        #region Indexers
        
        public Row this[int index]
        {
            get
            {
                
                // An index out of range returns null instead of throwing. The setter passes the
                // index straight to List, which throws when the index is out of range.
                if ((index >= 0) && (index < List.Count))
                {
                    return List[index] as Row;
                }
                return null;
            }
            set
            {
                this.List[index] = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public TouchList Parent
        {
            get { return mParent; }
        }

     
        #endregion Indexers

        #region Methods

        /// <summary>
        /// Needs a parent, because the parent's count is read and written. If that count is above
        /// Count, empty rows fill the gap first: with a count of 5 and 3 stored rows, two empty
        /// rows are added and the new row lands at index 5. Afterwards the count equals Count, here
        /// 6.
        /// </summary>
        public int Add(Row anItem)
        {
            int index =  mParent.m_AllRowsCount;
            if (index > Count)
            {
                Row r;
                for (int i = Count; i < index;i++)
                {
                    r = new Row();
                    this.List.Add(r);
                }               

            }
            anItem.IsEmpty = false;
            // It is a bit weird in Collection editor, when you add items in parent by one
            // and in child by two, so this little hack reflects item to the Rows collection
            // when it is added to TouchList, no matter if the Rows collection has been edited
            // before.
            int returnValue = List.Add(anItem);
            mParent.m_AllRowsCount = Count;
            return returnValue;
        }

        /// <summary>
        /// Appends without padding, without clearing IsEmpty and without changing the parent's
        /// count.
        /// </summary>
        internal int AddEmptyRow(Row aRow)
        {
            return List.Add(aRow);
        }

        public virtual bool Contains(Row anItem)
        {
            return List.Contains(anItem);
        }

        public virtual int IndexOf(Row anItem)
        {
            return List.IndexOf(anItem);
        }

        /// <summary>
        /// Ignores any index more than one past the parent's count. For an index past the end of
        /// the list, empty rows are appended up to that index so the row lands exactly there. The
        /// parent's count rises by one only; padding rows are not counted.
        /// </summary>
        public virtual void Insert(int index, Row anItem)
        {
            if (index > mParent.m_AllRowsCount + 1)
            {
                return;
            }

            if (index > Count)
            {
                Row r;
                for (int i = (int)this.Count; i < index; i++)
                {
                    r = new Row();
                    this.List.Add(r);
                }             

            }
            mParent.m_AllRowsCount++;
            anItem.IsEmpty = false;
            List.Insert(index, anItem);
        }

        public virtual void Remove(Row anItem)
        {
            List.Remove(anItem);
        }


        #endregion Methods

        #region Protected Methods

        /// <summary>
        /// Runs before the list is emptied, so each row is still present when the parent disables
        /// its event handlers.
        /// </summary>
        protected override void OnClear()
        {
            foreach (object obj in List)
            {
                Row r = obj as Row;
                if (r != null && this.Parent != null)
                {
                    this.Parent.DisableEventHandlers(r);
                }
            }
			if (mParent != null)
			{
				mParent.m_AllRowsCount = 0;
			}
            base.OnClear();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            Row r = value as Row;
            if (r != null && this.Parent != null)
            {
                this.Parent.DisableEventHandlers(r);
            }
            // The count never drops below zero, so removing a row while the count is already 0
            // leaves it at 0.
            if (mParent != null && mParent.m_AllRowsCount > 0)
	        {
                mParent.m_AllRowsCount--;
	        }
            base.OnRemoveComplete(index, value);
            
        }

        private void OnChanged(ItemChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }

        /// <summary>
        /// Forwards the original sender rather than this collection.
        /// </summary>
        private void OnRowItemChanged(object sender, ItemChangedEventArgs e)
        {
            if (Changed != null)
            {
                Changed(sender, e);
            }
        }

		internal void SetParent(TouchList aParent)
		{
			mParent = aParent;
		}

		/// <summary>
		/// After this, Add and Insert cannot be used, because both read the parent's count.
		/// </summary>
		internal void RemoveParent()
		{
			mParent = null;
		}
        #endregion Protected Methods

        #region Data Member

        internal event RowItemChangedEventHandler Changed;
        private TouchList mParent;

        #endregion Data Member
    }
}
