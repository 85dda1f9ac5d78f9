using System;
using System.Collections;
using System.ComponentModel;
using EvreRex.ToolBar;

namespace EvreRex.ToolBar
{
    /// <summary>
    /// Represents a collection of TImage objects to be used mostly on a TabButton or TabPage background image
    /// </summary>
    public class TImageCollection : CollectionBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Constructor for the TImageCollection
        /// </summary>
        public TImageCollection()
        {
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Method to add a TImage object to the collection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int Add(TImage value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// Method to find an index of an object in the collection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int IndexOf(TImage value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Method to insert a TImage object at a specific index
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void Insert(int index, TImage value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Method to remove a TImage object from the collection
        /// </summary>
        /// <param name="value"></param>
        public void Remove(TImage value)
        {
            // Remove always disposes the image, even when it was not in the list.
            value.Dispose();
            List.Remove(value);
        }

        /// <summary>
        /// Method to remove a TImage object from the collection at a specific index
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        /// <summary>
        /// Method to clear/remove all TImage objects in the collection
        /// </summary>
        public void Clear()
        {
            // Runs from the end so removals do not shift the indexes still to be visited. Each
            // image is disposed through Remove.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                this.RemoveAt(i);
            }
        }

        /// <summary>
        /// Method to check if a TImage object is contained in the TImageCollection
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Contains(TImage value)
        {
            return (List.Contains(value));
        }

        /// <summary>
        /// Array indexer for getting items with an index
        /// </summary>
        public TImage this[int index]
        {
            get
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException();
                return ((TImage)List[index]);
            }
            set
            {
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException();

                // A replaced item is not disposed or unsubscribed, and the new item gets no
                // handler.
                List[index] = value;
            }
        }

        /// <summary>
        /// Event taking action when this CollectionBase is being cleared
        /// </summary>
        protected override void OnClear()
        {
            foreach (TImage image in List)
            {
                if (image != null)
                {
                    // The handler must come off before base.OnClear, because the items are gone
                    // afterwards.
                    image.PropertyChanged -= new PropertyChangedEventHandler(OnTImagePropertyChanged);
                }
            }
            base.OnClear();
            PropertyChangedEventArgs e2 = new PropertyChangedEventArgs("ImageCollectionCleared");
            // Raised with the collection as sender, through the same path used for item changes.
            OnTImagePropertyChanged(this, e2);
        }

        /// <summary>
        /// Event taking action when a new item is inserted to this CollectionBase
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, Object value)
        {
            TImage image = value as TImage;
            if (image != null)
            {
                // Subscribes so that item changes are forwarded with the image itself as sender.
                image.PropertyChanged += new PropertyChangedEventHandler(OnTImagePropertyChanged);
                PropertyChangedEventArgs e2 = new PropertyChangedEventArgs("ImageCollectionSet");
                OnTImagePropertyChanged(this, e2);
            }
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Event taking action when an item is removed from this CollectionBase
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemoveComplete(int index, Object value)
        {
            TImage image = value as TImage;
            if (image != null)
            {
                image.PropertyChanged -= new PropertyChangedEventHandler(OnTImagePropertyChanged);
                PropertyChangedEventArgs e2 = new PropertyChangedEventArgs("ImageCollectionSet");
                OnTImagePropertyChanged(this, e2);
            }
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Method catching a TImage property change event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTImagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                // Forwards the original sender, so listeners can tell which TImage changed, or the
                // collection for structural events.
                PropertyChanged(sender, e);
            }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
