using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvreRex
{
	#region RowStyle class

	/// <summary>
	/// This class represents a style of the row.
	/// </summary>	
	public class RowStyle :
		ICloneable,
		IDisposable	
	{
		#region Attributes

		// event tha is dispatched when changes occured
		private RowItemChangedEventHandler mChanged = null;

		// name of the RowStyle object
		private string mName = null;

		// the collection of the row items
		private ItemStyles mItemStyles = null;

		// cursor's visibility in the designer
		private bool mShowCursorInDesigner = false;
		/// <summary>
		/// Default row height. Scale changes this field directly, so scaling skips the equality
		/// check, item repositioning and the Changed event that the RowHeight setter applies.
		/// </summary>
		private int mRowHeight = 32;

		// Reposition the item styles when the height of the row changes
		private bool mRepositionItemStylesOnHeightChange = false;

		// Dispose flag
		private bool mDisposed = false;

		#endregion
		#region Constructors

		/// <summary>
		/// Creates an empty RowStyle instance.
		/// </summary>
		public RowStyle()
		{
			// the collection of the row items
			mItemStyles = new ItemStyles();
			// Changes inside the item style collection are forwarded through this row style's
			// Changed event. Dispose removes this same handler.
			mItemStyles.Changed += new RowItemChangedEventHandler( hItemStyles_Changed );
		}

		/// <summary>
		/// Creates a copy of the original 
		/// </summary>
		/// <param name="original">An original RowStyles instance.</param>
		public RowStyle( RowStyle original ) : this()
		{
			// These setters raise Changed, but a new instance has no listeners yet.
			// RepositionItemStylesOnHeightChange is still false here, so setting the height never
			// resizes the item styles. Name is not copied.
			this.ShowCursorInDesigner = original.ShowCursorInDesigner;
			this.RowHeight = original.RowHeight;
			
			// copy the item styles too
			if ( original.ItemStyles != null && original.ItemStyles.Count > 0 )
			{
				// Each item style is cloned, so the copy and the original never share item style
				// instances.
				foreach( ItemStyle itemStyle in original.ItemStyles )	
					this.ItemStyles.Add( (ItemStyle)itemStyle.Clone());
			}
		}

		#endregion		

		#region Properties

		/// <summary>
		/// Repositions the item styles on height change. It will be processed
		/// when RowHeight property's value will change.
		/// </summary>
		[
		Browsable( false ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool RepositionItemStylesOnHeightChange
		{
			// Only later RowHeight assignments read this flag. Setting it raises no Changed event
			// and moves nothing.
			get
			{
				return mRepositionItemStylesOnHeightChange;
			}

			set
			{
				mRepositionItemStylesOnHeightChange = value;
			}
		}
		
		/// <summary>
		/// It has to be overrided in the deried class to return true, when
		/// RepositionItemStylesOnHeightChange property's shouldn't be serialized.
		/// </summary>
		/// <returns>False is default value.</returns>
		protected virtual bool ShouldSerializeRepositionItemStylesOnHeightChange()
		{
			// Always false, so the designer never writes this property. It is also hidden from
			// serialization by its attribute.
			return false;
		}

		/// <summary>
		/// Gets or sets unique for task name.
		/// </summary>
		[
		Description( "Specifies the name." ),
		Category( "Design" ),
		Browsable(true)
		]
		public virtual string Name
		{
			get{ return mName; }
			set{ mName = value; }
		}
		
		/// <summary>
		/// Indicates whether the Name should be serialized.
		/// </summary>
		/// <returns>Value: default - true.</returns>
		protected virtual bool ShouldSerializeName()
		{
			// A null or empty name is left out of serialized code.
			return ( Name != null && Name.Length > 0 );
		}
		
		/// <summary>
		/// Gets or sets the height of the Row.
		/// </summary>
		[
		Browsable(true),
		Description( "Gets or sets the row's height."),
		Category("Appearance")
		]
		public int RowHeight
		{
			get{ return mRowHeight; }
			set
			{
				// Assigning the current height does nothing: items are not resized and no event is
				// raised.
				if ( mRowHeight != value )
				{
					// Resize the item styles if needed
					if ( RepositionItemStylesOnHeightChange == true )
					{
						// The delta must be taken before the field is updated. For example, going
						// from 32 to 40 gives deltaY 8, so items change by 8 vertically and 0
						// horizontally.
						int deltaY = value - mRowHeight;
						this.ItemStyles.ResizeItems( 0, deltaY );
					}
				
					mRowHeight = value;
					// The event is raised after the field is stored, so listeners read the new
					// height.
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// Provides the collection of the row's item styles.
		/// </summary>
		[
		Description( "ItemStyles collection associated with the control." ),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category( "Item Styles" ),
		Editor( "EvreRex.TouchList.ItemStylesEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"),
		Editor( "EvreRex.TouchList.ItemStylesEditor", "System.Drawing.Design.UITypeEditor" ),
		Browsable( true )
		]
		public virtual ItemStyles ItemStyles
		{
			get
			{
				return this.mItemStyles;
			}
		}

		/// <summary>
		/// Provides the cursor's visibility in the designer.
		/// </summary>
		[
		Browsable(true),
		Description( "Shows or hides the cursor in designer."), 
		Category("Appearance")
		]
		public bool ShowCursorInDesigner
		{
			get{ return mShowCursorInDesigner; }
			set
			{
				// Unlike RowHeight, this raises Changed even when the value is the same.
				mShowCursorInDesigner = value;
				OnChanged();
			} 
		} 

		#endregion		

		#region Methods

		/// <summary>
		/// Scales the row style according to the scale factor.
		/// </summary>
		/// <param name="scaleFactor">A float to scale the row style.</param>
		public void Scale(SizeF scaleFactor)
		{
			// Only the height factor is used, and the result is truncated. For example, 32 * 1.5 =
			// 48, while 32 * 1.3 = 41.6 becomes 41. No Changed event is raised.
			this.mRowHeight = (int)(this.mRowHeight * scaleFactor.Height);
			this.ItemStyles.ScaleItems(scaleFactor);
		}

		#region IClonable Interface

		/// <summary>
		/// Provides the clone of the RowStyle method.
		/// </summary>
		/// <returns>Object - clone.</returns>
		public object Clone()
		{
			// A deep copy of the item styles. The clone starts with no Changed subscribers.
			return new RowStyle(this);
		}
		
		#endregion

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
			// Guarded so that repeated Dispose calls do nothing.
			if(!mDisposed)
			{
				if(bDisposing)
				{
					// The collection is cleared while this handler is still attached, so any
					// notification it raises still reaches this row style's listeners.
					this.mItemStyles.Clear();
					this.mItemStyles.Changed -= new RowItemChangedEventHandler(hItemStyles_Changed); 
					this.mItemStyles.Dispose();	
					// After disposal, ItemStyles returns null. Members that use it, such as Clear,
					// Scale or a resizing RowHeight set, must not be called.
					this.mItemStyles = null; 
				}//end if(bDisposing)
				
				// On the finalizer path, only the flag is set and the item styles are not touched.
				this.mDisposed = true; // set flag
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
		/// RowStyle's destructor.
		/// </summary>
		~RowStyle()
		{
			// False means that other managed objects are never touched from the finalizer.
			Dispose(false);		
		}
		
		#endregion

		#region TouchList Interface

		/// <summary>
		/// This internal event handler implementation for the Changed event.
		/// It is used for communication between TouchList and RowStyle class
		/// clases.
		/// </summary>
		internal event RowItemChangedEventHandler Changed
		{
			add
			{
				// remember that we should lock here..
				lock( this )	//threadA locks X
				{
					// Subscribing is serialized on this instance. Raising the event takes no lock.
					mChanged += value;
				}
			}
			remove
			{
				lock( this )	//threadA locks X
				{
					mChanged -= value;
				}
			}
		}

		/// <summary>
		/// This internal method raises the event when a item's change is occured.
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

		/// <summary>
		/// This internal method raises the changed event when a key property's changed.
		/// </summary>
		internal void OnChanged()
		{
			// Create an event.. Our task collection will catch the event and raise the event.
			ItemChangedEventArgs e = new ItemChangedEventArgs( ItemChangeType.ContentChanged );

			// If the delegate hasn't been instantiated, return cause there is no listener.
			if( mChanged != null )
			{
				// call it
				mChanged( this, e );
			} //end if
			
		} //end OnChanged()

		#endregion

		#region Row Style methods

		/// <summary>
		/// Clears the RowStyle. This implementation clears all items.
		/// </summary>
		public virtual void Clear()
		{
			// Clears only the item styles. RowHeight and the other settings keep their values.
			this.mItemStyles.Clear();
		}

		#endregion

		#region ItemStyles' event handler

		/// <summary>
		/// It handles the Changed event of the ItemStyles collection.
		/// </summary>
		/// <param name="sender">A sender of the event.</param>
		/// <param name="e">An event argument - ItemChangeEventArgs.</param>
		private void hItemStyles_Changed( object sender, ItemChangedEventArgs e )
		{
			// Item style notifications are re-raised unchanged, but with this row style as the
			// sender.
			this.OnChanged(e);
		}

		#endregion
	}
	#endregion
}
