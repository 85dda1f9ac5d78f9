using System;
using System.ComponentModel;


namespace EvreRex.ToolBar
{
	/// <summary>
	/// Helper class containing KeyNavigation settings
	/// </summary>
	public class KeyNavigationSettings: INotifyPropertyChanged
	{
		/// <summary>
		/// KeyNavigationSettings constructor
		/// </summary>
		/// <param name="parent">ToolBar</param>
		public KeyNavigationSettings(ToolBar parent)
		{
			this.keyNavigationHighlightingCursor = new CursorSettings();
			this.keyNavigationHighlightingCursor.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(keyNavigationHighlightingCursor_PropertyChanged);
			this.keyNavigation = false;
			this.keyNavigationHighlightedToolIndex = -1;
			this.parentToolBar = parent;
		}
		#region Private data members
		private	bool					keyNavigation;
		private CursorSettings			keyNavigationHighlightingCursor;
		private int						keyNavigationHighlightedToolIndex;
		private ToolBar					parentToolBar;	
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// Event that indicates that value of any property has been changed.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Fires PropertyChanged event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{ 
			#if !COMPACT_FRAMEWORK
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, e);
			#else
			if (PropertyChanged != null)
				PropertyChanged(this, e);
			#endif
		}
		#endregion
		#region INotifyPropertyChanging Members
		/// <summary>
		/// Represents the method that handles the PropertyChanging event.
		/// </summary>
		public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

		/// <summary>
		/// Event that indicates that value of any property is changing.
		/// </summary>
		public event PropertyChangingEventHandler PropertyChanging;
	
		/// <summary>
		/// Fires the PropertyChanging event
		/// </summary>
		/// <param name="e">PropertyChaningEventArgs</param>
		protected virtual void OnPropertyChanging(PropertyChangingEventArgs e)
		{
			if (this.PropertyChanging != null)
				this.PropertyChanging(this, e);
		}
		/// <summary>
		/// Turns the hardware keyboard navigation on and off.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[Description ("Turns the hardware keyboard navigation on and off.")]
		#endif
		public bool KeyNavigation  { 
			get
			{
				return this.keyNavigation;
			}
			set
			{
				if (value != this.keyNavigation)
				{
					this.keyNavigation = value;
					OnPropertyChanged(new PropertyChangedEventArgs("KeyNavigation"));
				}
			}
		}

		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeKeyNavigation() 
		{
			return this.KeyNavigation;
		}
		/// <summary>
		/// Reset KeyNavigation property
		/// </summary>
		protected virtual void ResetKeyNavigation()
		{
			this.KeyNavigation = false;
		}


		/// <summary>
		/// Gets the cursor settings which should be used when highlighting the tools.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[TypeConverter("System.ComponentModel.ExpandableObjectConverter"),Description ("Contains settings which determine how the highlighting cursor should be drawn.")]
		[DesignerSerializationVisibility (System.ComponentModel.DesignerSerializationVisibility.Content)]
		#endif
		public CursorSettings HighlightingCursor 
		{
			get 
			{
				return this.keyNavigationHighlightingCursor;
			}
		}

		/// <summary>
		/// Reset HighlightingCursor property
		/// </summary>
		protected virtual void ResetHighlightingCursor()
		{
			this.HighlightingCursor.ResetCursorSettings();
		}
		/// <summary>
		/// Gets/Sets a value wich highlighted tool.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[Description ("Index of the currently highlighted tool.")]
		#endif
		public int HighlightedToolIndex 
		{
			get {
				return this.keyNavigationHighlightedToolIndex;
			}
			set {
				if (this.keyNavigationHighlightedToolIndex != value && value >= -1 && value < this.parentToolBar.Tools.Count)
				{
					PropertyChangingEventArgs args = new PropertyChangingEventArgs("HighlightedToolIndex");
					args.OldValue = this.keyNavigationHighlightedToolIndex;
					args.NewValue = value;
					this.OnPropertyChanging(args);
					if (!args.Cancel)
					{
						this.keyNavigationHighlightedToolIndex = value;
						if (this.HighlightedToolIndex>=0 && (this.HighlightedToolIndex>(parentToolBar.ActivePage+1)*parentToolBar.ToolsPerPage-1
							||this.HighlightedToolIndex<parentToolBar.ActivePage*parentToolBar.ToolsPerPage))
						{
							parentToolBar.ActivePage = this.HighlightedToolIndex/parentToolBar.ToolsPerPage;
						}
							
						OnPropertyChanged(new PropertyChangedEventArgs("HighlightedToolIndex"));
					}
				}
			}
		}
		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeHighlightedToolIndex() 
		{
			return this.HighlightedToolIndex != -1;
		}
		/// <summary>
		/// Reset HighlightedToolIndex property
		/// </summary>
		protected virtual void ResetHighlightedToolIndex()
		{
			this.HighlightedToolIndex = -1;
		}
		/// <summary>
		/// Helper function to display current Indexes in property window
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "KeyNavigation:"+(this.KeyNavigation?"Yes":"No");
		}
		/// <summary>
		/// Resets settings to those values that will be compatible with previous versions
		/// </summary>
		public virtual void ResetToDefault()
		{
			this.ResetHighlightedToolIndex();
			this.ResetKeyNavigation();
			this.HighlightingCursor.ResetCursorSettings();
		}
		#endregion

		private void keyNavigationHighlightingCursor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged (new PropertyChangedEventArgs("HighlightingCursor."+e.PropertyName));
		}
	}
}
