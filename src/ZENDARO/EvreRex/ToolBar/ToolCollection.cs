using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// A collection that stores <see cref='Tool'/> objects.
    /// </summary>
    /// <seealso cref='Tool'/>
    [DesignTimeVisible(true)]
    public class ToolCollection : CollectionBase, INotifyPropertyChanged, IDisposable
    {
        #region NOTIFY
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Nothing is raised when there are no subscribers.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        #region Construct - Dispose

        public ToolCollection() : base()
        {
            isDisposed = false;
        }

        private bool isDisposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            // After the first call, further calls do nothing.
            if (!isDisposed)
            {
                if (bDisposing)
                {
                    // Clearing detaches the handlers from every tool; the tools themselves are not
                    // disposed here.
                    this.Clear();
                }
                isDisposed = true;
            }
        }

        ~ToolCollection()
        {
            // From the finalizer, only the disposed flag is set; the list is left alone.
            Dispose(false);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Adds a <see cref='Tool'/> with the specified value to the 
        /// <see cref='ToolCollection' /> . 
        /// </summary>
        /// <param name='value'>The <see cref='Tool'/> to add.</param>
        /// <returns>The index at which the new element was inserted.</returns>
        public int Add(Tool value)
        {
            return List.Add(value);
        }

        private void OnItemsChanged(object e, PropertyChangedEventArgs ev)
        {
            // A tool property named "Text" is reported as "Item.Text".
            OnPropertyChanged(new PropertyChangedEventArgs("Item." + ev.PropertyName));
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);

            // Each inserted tool's changes are passed on through OnItemsChanged. OnRemove and
            // OnClear detach this handler again, so removed tools stop reporting.
            this[index].PropertyChanged += new PropertyChangedEventHandler(OnItemsChanged);
            OnPropertyChanged(new PropertyChangedEventArgs("Items"));
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        }

        /// <summary>
        /// Returns the index of a <see cref='Tool'/> in 
        /// the <see cref='ToolCollection' /> .
        /// </summary>
        /// <param name='value'>The <see cref='Tool'/> to locate.</param>
        /// <returns>
        /// The index of the <see cref='Tool'/> of <paramref name='value'/> in the 
        /// <see cref='ToolCollection' />, if found; otherwise, -1.
        /// </returns>
        /// <seealso cref='ToolCollection.Contains'/>
        public int IndexOf(Tool value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a <see cref='Tool'/> into the <see cref='ToolCollection' /> at the specified index.
        /// </summary>
        /// <param name=' index'>The zero-based index where <paramref name='value'/> should be inserted.</param>
        /// <param name=' value'>The <see cref='Tool'/> to insert.</param>
        /// <seealso cref='ToolCollection.Add'/>
        public void Insert(int index, Tool value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Removes a specific <see cref='Tool'/> from the 
        /// <see cref='ToolCollection' /> .
        /// </summary>
        /// <param name='value'>The <see cref='Tool'/> to remove from the <see cref='ToolCollection' /> .</param>
        /// <exception cref='ArgumentException'><paramref name='value'/> is not found in the Collection. </exception>
        public void Remove(Tool value)
        {
            List.Remove(value);
        }

        public void RemoveAt(int index)
        {
            // This removes by value, so if the same tool is stored twice, its first occurrence is
            // removed, which may sit before index.
            Remove(this[index]);
        }

        protected override void OnClear()
        {
            base.OnClear();

            // OnClear runs before the list is emptied, so every tool is still here to be detached.
            foreach (Tool i in this.List)
            {
                i.PropertyChanged -= new PropertyChangedEventHandler(OnItemsChanged);
            }
        }
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
        }

        protected override void OnRemove(int index, object value)
        {
            ((Tool)value).PropertyChanged -= new PropertyChangedEventHandler(OnItemsChanged);
            base.OnRemove(index, value);
        }

        /// <summary>
        /// Determines if a specific <see cref='Tool'/> is in the 
        /// <see cref='ToolCollection' /> .
        /// </summary>
        /// <param name='value'>The <see cref='Tool'/> to locate.</param>
        /// <returns>
        /// <see langword='true'/> if the <see cref='Tool'/> is contained in the collection; 
        /// otherwise, <see langword='false'/>.
        /// </returns>
        /// <seealso cref='ToolCollection.IndexOf'/>
        public bool Contains(Tool value)
        {
            return List.Contains(value);
        }

        public Tool this[int index]
        {
            get
            {
                // A negative index, or one at or past Count, throws ArgumentOutOfRangeException.
                if (index >= 0 && index < List.Count)
                    return (Tool)(List[index]);
                else
                    throw new ArgumentOutOfRangeException();
            }
            set
            {
                if (index >= 0 && index < List.Count)
                {
                    ((Tool)List[index]).PropertyChanged -= new PropertyChangedEventHandler(OnItemsChanged);
                    ((Tool)List[index]).Dispose();
                    List[index] = value;
                    value.PropertyChanged += new PropertyChangedEventHandler(OnItemsChanged);
                }
                else
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
