using System;
using System.Collections;
using System.ComponentModel;

namespace EvreRex.Common.Drawing
{
    /// <summary>
    /// GraphicsElementCollection is a CollectionBase derived collection
    /// to hold instances of GraphicsElements.
    /// </summary>
    public class GraphicsElementCollection : CollectionBase, INotifyPropertyChanged
    {
        private bool m_bIsDisposed;

        #region Events

        private PropertyChangedEventHandler propertyChangedHandler;
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks on this instance, so handler add and remove calls from different
            // threads do not race.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                propertyChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                propertyChangedHandler -= value;
            }
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.propertyChangedHandler != null)
                this.propertyChangedHandler(this, e);
        }
        #endregion Events

        #region Constructor
        /// <summary>
        /// Initializes a new empty instance of the GraphicsElementCollection class
        /// </summary>
        public GraphicsElementCollection()
        {
            m_bIsDisposed = false;
        }
        #endregion Constructor

        #region Public Methods and Properties
        /// <summary>
        /// Adds an IGraphicsElement to the collection.
        /// </summary>
        /// <param name="value">The IGraphicsElement to add to the collection.</param>
        /// <returns>The position into which the new element was inserted.</returns>
        public int Add(IGraphicsElement value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// Determines the index of a specific IGraphicsElement in the GraphicsElementCollection.
        /// </summary>
        /// <param name="value">The IGraphicsElement for which the index is returned.</param>
        /// <returns>The index of the specified IGraphicsElement. If the IGraphicsElement is
        /// not found, the return value is -1.</returns>
        public int IndexOf(IGraphicsElement value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// Inserts a GraphicsElement into the GraphicsElementCollection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The IGraphicsElement to insert.</param>
        public void Insert(int index, IGraphicsElement value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// Returns true if the collection contains the specified IGraphicsElement
        /// </summary>
        /// <param name="value">The IGraphicsElement to check for.</param>
        public bool Contains(IGraphicsElement value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Gets or sets the IGraphicsElement at the specified index.
        /// </summary>
        /// <value>
        /// <para>
        /// The <see cref="GraphicsElementCollection"/> 
        /// indicates the value of the <see cref="IGraphicsElement"/> instance stored in the collection at the specified index.
        /// </para>
        /// </value>
        public IGraphicsElement this[int index]
        {
            get
            {
                if (index >= 0 && index < List.Count)
                    return (IGraphicsElement)List[index];
                else
                    throw new ArgumentOutOfRangeException();
            }
            set 
            {
                if (index >= 0 && index < List.Count)
                {
                    IGraphicsElement old = List[index] as IGraphicsElement;
                    List[index] = value;
                    if (!ReferenceEquals(old, value))
                    {
                        if (old != null)
                        {
                            old.Changed -= new EventHandler(GraphicsElement_OnChanged);
                            if (old is IDisposable)
                                (old as IDisposable).Dispose();
                        }
                        if (value != null)
                            value.Changed += new EventHandler(GraphicsElement_OnChanged);
                    }
                }
                else
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion Public Methods and Properties

        #region Overridden Methods of CollectionBase

        /// <summary>
        /// Called before a clear operation, while the elements are still in the list
        /// </summary>
        protected override void OnClear()
        {
            base.OnClear();
            IGraphicsElement element;

            foreach (Object o in List)
            {
                element = o as IGraphicsElement;

                if (element != null)
                {
                    element.Changed -= new EventHandler(GraphicsElement_OnChanged);
                    if (element is IDisposable)
                        (element as IDisposable).Dispose();
                    element = null;
                }
            }
        }

        /// <summary>
        /// Called upon completion of a clear operation
        /// </summary>
        protected override void OnClearComplete()
        {
            // Listeners receive the operation name ("Clear", "Insert", "Remove", "Changed") as
            // PropertyName, not the name of a property of this class.
            PropertyChangedEventArgs ev = new PropertyChangedEventArgs("Clear");
            OnPropertyChanged(ev);
            base.OnClearComplete();
        }

        /// <summary>
        /// Called upon completion of an insert operation
        /// </summary>
        /// <param name="index">The index at which the item was inserted.</param>
        /// <param name="value">the inserted item</param>
        protected override void OnInsertComplete(int index, object value)
        {
            // Subscribing forwards each element's Changed event as a "Changed" notification from
            // the collection. Values that are not IGraphicsElement get no subscription and raise
            // no "Insert".
            IGraphicsElement element = value as IGraphicsElement;
            if (element != null)
            {
                element.Changed += new EventHandler(GraphicsElement_OnChanged);
                PropertyChangedEventArgs ev = new PropertyChangedEventArgs("Insert");
                OnPropertyChanged(ev);
            }

            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Called upon completion of an remove operation
        /// </summary>
        /// <param name="index">The index from which the item was removed.</param>
        /// <param name="value">The removed item. value can be null.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // The collection owns its elements. A removed element is unsubscribed and then
            // disposed if it is IDisposable, so callers must not use it after Remove or RemoveAt.
            // Unsubscribing first keeps Changed events raised during disposal from being
            // forwarded.
            IGraphicsElement element = value as IGraphicsElement;

            if (element != null)
            {
                // Unsubscribing works with a new delegate instance, because delegates with the
                // same target and method compare equal.
                element.Changed -= new EventHandler(GraphicsElement_OnChanged);
                if (element is IDisposable)
                    (element as IDisposable).Dispose();
                element = null;

                PropertyChangedEventArgs ev = new PropertyChangedEventArgs("Remove");
                OnPropertyChanged(ev);
            }

            base.OnRemoveComplete(index, value);
        }
        #endregion Overridden Methods of CollectionBase

        #region IDispose Implementation
        public void Dispose()
        {
            // Call overloaded Dispose methods with bDisposing = true.
            Dispose(true);

            // This object will be cleaned up by the Dispose method
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (!m_bIsDisposed)
            {
                if (bDisposing)
                {
                    // Every element must implement IDisposable here, because the foreach casts
                    // each item and throws InvalidCastException otherwise. A second call does
                    // nothing because of the flag.
                    foreach (IDisposable element in this)
                    {
                        element.Dispose();
                    }
                }
                m_bIsDisposed = true;
            }
        }

        /// <summary>
        /// Passes false so elements are not touched from the finalizer thread, where they may
        /// already have been finalized.
        /// </summary>
        ~GraphicsElementCollection()
        {
            Dispose(false);
        }
        #endregion IDispose Implementation

        #region GraphicsElement Helper Methods and Properties
        private void GraphicsElement_OnChanged(Object sender, EventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Changed"));
        }

        public void Draw(System.Drawing.Graphics gfx, System.Drawing.Point parentOffset)
        {
            // Elements paint in list order, so later ones cover earlier ones. Each one receives
            // the same parentOffset.
            foreach (IGraphicsElement ge in List)
            {
                ge.Draw(gfx, parentOffset);
            }
        }
        #endregion GraphicsElement Helper Methods and Properties
    }
}
