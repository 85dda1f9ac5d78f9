namespace EvreRex
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;

	/// <summary>
	/// Represents zero or more item styles
	/// </summary>
	[
		Editor( "EvreRex.TouchList.ItemStylesEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.1.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282",
			"System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")
	]
	public class ItemStyles : CollectionBase, IDisposable
	{
		/// <summary>
		/// A single backing delegate for Changed. Add and remove lock on this collection.
		/// </summary>
		private RowItemChangedEventHandler m_EventHandler;
		private bool m_disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyles"/> class
		/// </summary>
		public ItemStyles() : base()
		{}

        public ItemStyles(int capacity) : base(capacity)
        {
            
        }

        internal event RowItemChangedEventHandler Changed 
        {
            add { lock(this) m_EventHandler += value; }
            remove { lock(this) m_EventHandler -= value; }
        }

        public ItemStyle this[int index] 
        {
            get 
            {
                // Out-of-range reads return null instead of throwing, unlike the setter.
                if ((index >= 0) && (index < this.List.Count))
                    return this.List[index] as ItemStyle;
                else
                    return null;
            }
            set
            {
                // The replaced item's handler moves to the new one.
                ((ItemStyle)this.List[index]).PropertyChanged -= new PropertyChangedEventHandler( OnItemPropertyChanged );
                this.List[index] = value;
                value.PropertyChanged += new PropertyChangedEventHandler( OnItemPropertyChanged );
            }
        }

		/// <summary>
		/// Adds the <paramref name="anItem"/> to the <see cref="ItemStyles"/> collection.
		/// </summary>
		/// <param name="anItem">A <see cref="ItemStyle"/> object</param>
		/// <returns>The position of the new <paramref name="anItem"/> element</returns>
		public int Add(ItemStyle anItem)
		{
			return this.List.Add(anItem);
		}

        public virtual bool Contains(ItemStyle anItem) 
        {
            return List.Contains(anItem);
        }

        public virtual int IndexOf(ItemStyle anItem) 
        {
            return List.IndexOf(anItem);
        }

		/// <summary>
		/// Inserts the <paramref name="anItem"/> to the <see cref="ItemStyles"/> collection at the desired <paramref name="index"/>.
		/// </summary>
		/// <param name="index">The index, where the item should be inserted</param>
		/// <param name="anItem">The <see cref="ItemStyle"/> to insert</param>
		public virtual void Insert(int index, ItemStyle anItem)
		{
			this.List.Insert(index, anItem);
		}

		/// <summary>
		/// Removes the given <paramref name="anItem"/> from the <see cref="ItemStyles"/> collection
		/// </summary>
		/// <param name="anItem">The <see cref="ItemStyle"/> object to remove</param>
		public virtual void Remove(ItemStyle anItem) 
		{
			this.List.Remove(anItem);
		}

		/// <summary>
		/// Before the collection is cleared, this method is called
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();

			foreach( object aValue in this.List)
			{
				ItemStyle item = aValue as ItemStyle;

				if (item != null)
				{
					item.PropertyChanged -= new PropertyChangedEventHandler( OnItemPropertyChanged );
					item.Dispose();
				}
			}
		}

		/// <summary>
		/// After the collection is cleared, this method is called
		/// </summary>
		protected override void OnClearComplete() 
		{
			base.OnClearComplete();

			// Listeners get one AllRowItemsRemoved for the whole clear, not one event per item.
			this.DoChangeEvent( this, new ItemChangedEventArgs( ItemChangeType.AllRowItemsRemoved ) );
		}

		/// <summary>
		/// After an element is inserted into the collection, this method is called
		/// </summary>
		protected override void OnInsertComplete(int index, object value) 
		{
			// Subscribing before raising the event means a listener reacting to RowItemInserted
			// already receives later property changes of the new item.
			ItemStyle item = value as ItemStyle;
			if ( item != null )
				item.PropertyChanged += new PropertyChangedEventHandler( OnItemPropertyChanged );

			base.OnInsertComplete(index, value);
			this.DoChangeEvent( this, new ItemChangedEventArgs( ItemChangeType.RowItemInserted ) );
		}

		/// <summary>
		/// Every property change of any item, whatever its name, reaches listeners as
		/// ContentChanged with the collection as sender.
		/// </summary>
		private void OnItemPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if (m_EventHandler != null)
				m_EventHandler( this, new ItemChangedEventArgs( ItemChangeType.ContentChanged ) );
		}

		/// <summary>
		/// After an element is removed from the collection, this method is called
		/// </summary>
		protected override void OnRemoveComplete(int index, object value) 
		{
			// Detaching first stops a removed item from raising changes through this collection.
			ItemStyle item = value as ItemStyle;
			if ( item != null )
				item.PropertyChanged -= new PropertyChangedEventHandler( OnItemPropertyChanged );

			base.OnRemoveComplete(index, value);
			this.DoChangeEvent( this, new ItemChangedEventArgs( ItemChangeType.OneRowItemRemoved ) );
		}

		private void DoChangeEvent( object sender, ItemChangedEventArgs e)
		{
			if (m_EventHandler != null)
				m_EventHandler( sender, e );
		}

		#region dispose

		/// <summary>
		/// Releases resources used by the collection
		/// </summary>
		/// <param name="bDisposing">True if desposed by user code, False if by Garbage collector</param>
		protected virtual void Dispose( bool bDisposing )
		{
			// Check to see if Dispose has already been called.
			if( !this.m_disposed )
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if( bDisposing )
				{
					// Items are cleared only on an explicit Dispose. The finalizer path leaves
					// them alone, because they may already have been finalized.
					this.Clear();
				}
				this.m_disposed = true;
			}
		}

		/// <summary>
		/// This object will be cleaned up by the Dispose method. 
		/// Therefore, you should call GC.SupressFinalize to
		/// take this object off the finalization queue 
		/// and prevent finalization code for this object
		/// from executing a second time.
		/// </summary>
		public void Dispose() 
		{
			// Dispose of the object.
			this.Dispose( true );
			GC.SuppressFinalize(this);      
		}

		/// <summary>
		/// Finalizes the collection.
		/// </summary>
		~ItemStyles()     
		{
			// Put cleanup code in Dispose( bool bDisposing) above.
			this.Dispose( false );
		}

		#endregion

		#region resize engine

		/// <summary>
		/// Scales the items in the collection.
		/// </summary>
		/// <param name="scaleFactor">a <see cref="SizeF"/> object to scale it with.</param>
		public void ScaleItems(SizeF scaleFactor) 
		{
			// The foreach casts each element to ItemStyle, and Scale and Resize are applied to
			// each item in list order.
			foreach( ItemStyle anItem in List )
				anItem.Scale( scaleFactor  );
		}

		/// <summary>
		/// Adjusts the bounds of the items in collection 
		/// </summary>
		/// <param name="dW">A horizontal.offset</param>
		/// <param name="dH">A vertical offset</param>
		public void ResizeItems(float dW, float dH) 
		{
			foreach( ItemStyle anItem in List )
				anItem.Resize( dW, dH );
		}

		#endregion
	}
}
