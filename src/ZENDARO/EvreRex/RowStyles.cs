using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex
{
	#region RowStyles class

	/// <summary>
	/// RowStyles class. This is a collection of the rows' RowStyle objects.
	/// </summary>
	public class RowStyles :
		CollectionBase,
		IDisposable
	{
		#region Attributes

		// event tha is dispatched when changes occured
		private RowItemChangedEventHandler mChanged = null;

		// Dispose flag
		private bool mDisposed = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an empty task list.
		/// </summary>
		public RowStyles() 
			: base() 
		{
		} 

		/// <summary>
		/// Creates an empty task list with size specified by capacity.
		/// </summary>
		public RowStyles(int capacity) 
			: base( capacity ) 
		{
		} 

		/// <summary>
		/// Creates an empty task list with the parent.
		/// </summary>
		public RowStyles(TouchList aParent)
		{		
		}
		
		#endregion	

		#region TouchList Interface

		/// <summary>
		/// This internal event handler implementation for the Changed event.
		/// It is used for communication between TouchList and RowStyles clases.
		/// </summary>
		internal event RowItemChangedEventHandler Changed
		{
			add
			{
				// remember that we should lock here..
				lock( this )	//threadA locks X
				{
					// Same effect as += on the delegate field, under the same lock on the
					// instance.
					mChanged = (RowItemChangedEventHandler)Delegate.Combine(mChanged, value);
				}
			}
			remove
			{
				lock( this )	//threadA locks X
				{
					mChanged = (RowItemChangedEventHandler)Delegate.Remove(mChanged, value);
				}
			}
		}

		/// <summary>
		/// This method raises the Changed event.
		/// </summary>
		/// <param name="e">ItemChangedEventArgs.</param>
		internal void OnChanged( ItemChangedEventArgs e )
		{
			// If the delegate hasn't been instantiated, return cause there is no listener.
			if( mChanged != null )
			{
				// call it
				mChanged( this, e );
			} //end if
			
		} //end OnChanged(..)

		#endregion
		
		#region Properties

		/// <summary>
		/// Gets the values of the items.
		/// </summary>
		public RowStyle this[ int  index ] 
		{
			get
			{
				// An index out of range reads as null instead of throwing. The setter does no such
				// check.
				if( index >= 0 && index < this.List.Count )
					return (RowStyle)List[index];
				else
					return null;
			} 
			set
			{ 
				// Replacing an item raises no Changed event, because only insert, remove and clear
				// are handled below. The replaced style's handler moves to the new one.
				((RowStyle)List[index]).Changed -= new RowItemChangedEventHandler( OnRowItemChanged );
				List[index] = value; 
				value.Changed += new RowItemChangedEventHandler( OnRowItemChanged );
			} 
		} 
    
		#endregion 

		#region Methods

		/// <summary>
		/// Adds the item at the end of the RowStyle collection.
		/// </summary>
		/// <param name="anItem">An item to add.</param>
		/// <returns>Index of item' position.</returns>
		public int Add( RowStyle anItem )
		{
			// CollectionBase rejects null with ArgumentNullException. A successful add runs
			// OnInsertComplete, which subscribes to the item and raises RowItemInserted.
			return List.Add( anItem );
		}

		/// <summary>
		/// It checks whether the specified item contains in the RowStyle collection.
		/// </summary>
		/// <param name="anItem">AN item to check.</param>
		/// <returns>Returns true is the item exists in the collection.</returns>
		public virtual bool Contains(RowStyle anItem)
		{
			return List.Contains(anItem);
		}

		/// <summary>
		/// Returns the index of the RowStyle item.
		/// </summary>
		/// <param name="anItem">An item to search for.</param>
		/// <returns></returns>
		public virtual int IndexOf(RowStyle anItem)
		{
			return List.IndexOf( anItem );
		}

		/// <summary>
		/// Inserts the specified RowStyle at the specified index position.
		/// </summary>
		/// <param name="index">An index lacation to insert the item to.</param>
		/// <param name="anItem">An item to insert.</param>
		public virtual void Insert(int index, RowStyle anItem)
		{
			List.Insert(index, anItem);
		}

		/// <summary>
		/// Removes the specified RowStyle from the RowStyle collection.
		/// </summary>
		/// <param name="anItem">An item to remove.</param>
		public virtual void Remove(RowStyle anItem) 
		{
			List.Remove(anItem);
		} 

		/// <summary>
		/// Scales all items according to the scale factor.
		/// </summary>
		/// <param name="scaleFactor">A SizeF to scale the items.</param>
		public void ScaleItems( SizeF scaleFactor )
		{
			// Scaling raises no Changed event, so listeners are not told about the new sizes.
			foreach( RowStyle rowStyle in List ) 
				rowStyle.Scale( scaleFactor );
		}

		/// <summary>
		/// It handles the OnClear event.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear ();
			
			RowStyle rowStyle = null;
			foreach( object item in List )
			{
				rowStyle = item as RowStyle;
				if ( rowStyle != null )
				{
					rowStyle.Changed -= new RowItemChangedEventHandler( OnRowItemChanged );
					rowStyle.Clear();
				}	
			}
		}

		/// <summary>
		/// It handles the OnClearComplete event.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			
			// A whole clear produces one AllRowItemsRemoved event, with the collection as the
			// sender.
			OnRowItemChanged( this, new ItemChangedEventArgs( ItemChangeType.AllRowItemsRemoved ) );
		}

		/// <summary>
		/// It handles the onInsertComplete event.
		/// </summary>
		/// <param name="index">An index position where the item have to be inserted.</param>
		/// <param name="value">An item to insert.</param>
		protected override void OnInsertComplete(int index, object value) 
		{
			base.OnInsertComplete (index, value);
			
			// See if it is a row item
			RowStyle rowStyle = value as RowStyle;
			if ( rowStyle != null )
			{
				// Each row style's changes are forwarded to this collection's listeners. If the
				// same instance is inserted twice, it is subscribed twice and each change arrives
				// twice.
				rowStyle.Changed += new RowItemChangedEventHandler( OnRowItemChanged );
			}
			// Raised after subscribing, so the event reports an item that is already wired up.
			OnRowItemChanged( this, new ItemChangedEventArgs( ItemChangeType.RowItemInserted ) );
		}

		/// <summary>
		/// It handles OnRemoveComplete event.
		/// </summary>
		/// <param name="index">An index position where the item have to be removed.</param>
		/// <param name="value">An item to remove.</param>
		protected override void OnRemoveComplete(int index, object value) 
		{
			base.OnRemoveComplete (index, value);
			
			// See if it is a row item
			RowStyle rowStyle = value as RowStyle;
			if ( rowStyle != null )
			{
				// A new delegate instance can remove the handler because delegates compare equal
				// by target and method. Only one subscription is removed per call.
				rowStyle.Changed -= new RowItemChangedEventHandler( OnRowItemChanged );
			}
			// Raised after the item has left the list and been unsubscribed.
			OnRowItemChanged( this, new ItemChangedEventArgs( ItemChangeType.OneRowItemRemoved ) );
		}

		#endregion

		#region RowStyle Event Handler

		/// <summary>
		/// It handles the ChangedEvent. It must be send if at the end of the transaction in initiator class,
		/// because it causes repainting.
		/// </summary>
		/// <param name="sender">A sender of the event.</param>
		/// <param name="e">It contains the ChangeType info (ItemChangeTypeEventArgs).</param>
		private void OnRowItemChanged( object sender, ItemChangedEventArgs e ) 
		{
			// its goes directly the listener
			if ( mChanged != null )
				mChanged( sender, e );
		}

		#endregion

		#region IDisposable Interface

		/// <summary>
		/// This is implementation of IDisposable interface. It checks whether object is already
		/// disposed and if is not it frees all managed resources and sets the disposed flag to true
		/// and leaves out from destructor. Second case is when Dispose method is called by
		/// system... then it does just the same except it passes false as parameter indicating free
		/// just unmanaged ones. After the call is object marked as suppressed from finalization to
		/// avoid double calling of Dispose.
		/// </summary>
		protected virtual void Dispose( bool bDisposing )
		{
			if(!mDisposed)
			{
				if(bDisposing)
				{
					// Clearing still raises AllRowItemsRemoved to any listeners. The contained
					// RowStyle objects are not disposed here.
					this.Clear();
				}//end if(bDisposing)
				
				mDisposed = true; // set flag
			}//end if
		}

		/// <summary>
		/// Call the Dispose method of this class 
		/// </summary>
		public void Dispose()
		{
			this.Dispose( true );			
			// Prevent finalize from being called, since we already cleaned up
			GC.SuppressFinalize( this );
		} 

		/// <summary>
		/// Destructor.
		/// </summary>
		~RowStyles()
		{
			// Only sets the flag. The contained items are left alone during finalization.
			Dispose(false);		
		}

		#endregion
	}
	#endregion
}
