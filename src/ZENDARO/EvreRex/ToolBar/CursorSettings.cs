using System;
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;

namespace EvreRex.ToolBar
{
	#if !(COMPACT_FRAMEWORK || LINUX)
	/// <summary>
	/// Helper class containing cursor settings
	/// </summary>
	[DesignTimeVisibleAttribute(true)]
	#endif
	public class CursorSettings: INotifyPropertyChanged
	{ 
		/// <summary>
		/// CursorSettings constructor
		/// </summary>
		public CursorSettings()
		{
			this.cursorMargins = new Margins (this.cursorDefaultMargins);
			this.cursorMargins.PropertyChanged += new PropertyChangedEventHandler (CursorSettings_PropertyChanged);
			this.cursorBackground = new InkColor (this.cursorDefaultBackground.Color1,
				this.cursorDefaultBackground.Color2,
				this.cursorDefaultBackground.Color3,
				this.cursorDefaultBackground.Color4);
			this.cursorBackground.PropertyChanged += new PropertyChangedEventHandler (CursorSettings_InkColor_PropertyChanged);
			this.cursorBackground.SetDefaultValues (Color.White, Color.Empty, Color.Empty, Color.Gray);
			this.CursorRadius = cursorDefaultRadius;
			this.BorderColor = cursorDefaultBorderColor;
			this.UseGradient = cursorDefaultUseGradient;
			this.CursorColor = cursorDefaultColor;
		}

		

		
		/// <summary>
		/// Sets default values
		/// </summary>
		public void SetDefaultValues (Color aBorderColor, InkColor aCursorBackground, Color aCursorColor, 
			int nCursorRadius, Margins aMargins, bool bUseGradient)
		{
			this.cursorDefaultBorderColor= aBorderColor;
			this.cursorDefaultBackground = new InkColor (aCursorBackground.Color1, aCursorBackground.Color2,
				aCursorBackground.Color3, aCursorBackground.Color4);
			this.cursorDefaultColor = aCursorColor;
			this.cursorDefaultRadius = nCursorRadius;
			this.cursorDefaultMargins = new Margins (aMargins);
			this.cursorDefaultUseGradient = bUseGradient;
		}
		#if !(COMPACT_FRAMEWORK || LINUX)
		/// <summary>
		/// Access to Cursor Margins
		/// </summary>
		[Browsable(true),Category("Cursor"),Description ("Specifies cursor position in Tool area.")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		#endif
		public Margins Margins { 
			get {
				return this.cursorMargins;
			}
			set {
				if (this.cursorMargins != null) {
					this.cursorMargins.PropertyChanged -= new PropertyChangedEventHandler (CursorSettings_PropertyChanged);
				}
				this.cursorMargins = value;
				if (value != null) {
					this.cursorMargins.PropertyChanged += new PropertyChangedEventHandler (CursorSettings_PropertyChanged);
				}
				OnPropertyChanged (new PropertyChangedEventArgs ("Margins"));
			}
		}
		/// <summary>
		/// Resets Margins property
		/// </summary>
		protected virtual void ResetMargins()
		{
			this.Margins = new Margins(this.cursorDefaultMargins);
		}
		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeMargins() 
		{ 
			return (this.Margins.Left != this.cursorDefaultMargins.Left ||
				this.Margins.Right != this.cursorDefaultMargins.Right ||
				this.Margins.Top != this.cursorDefaultMargins.Top ||
				this.Margins.Bottom != this.cursorDefaultMargins.Bottom);

		}

		#if !(COMPACT_FRAMEWORK || LINUX)
		/// <summary>
		/// Gets or sets a value that defines Cursor radius.
		/// </summary>
		[Category("Cursor"),Browsable(true),Description("Defines radius for rectangle vertex.")]
		#endif
		public int CursorRadius 
		{
			get
			{
				return this.cursorRadius;
			}
			set
			{
				cursorRadius = value;
				OnPropertyChanged (new PropertyChangedEventArgs ("CursorRadius"));
			}
		}

		/// <summary>
		/// Reset CursorRadius property
		/// </summary>
		protected virtual void ResetCursorRadius ()
		{
			this.CursorRadius = cursorDefaultRadius;
		}

		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeCursorRadius() 
		{ 
			return this.CursorRadius != this.cursorDefaultRadius; 
		}

		/// <summary>
		/// Gets or sets colors of the cursor background.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[Browsable(true),Category("Cursor"),Description ("Defines colors which are used to paint Cursor.")]
		#endif
		public InkColor CursorBackground
		{
			get
			{
				return this.cursorBackground;
			}
		}

		/// <summary>
		/// Reset CursorBackground property
		/// </summary>
		protected virtual void ResetCursorBackground ()
		{
			this.CursorBackground.Color1= this.cursorDefaultBackground.Color1;
			this.CursorBackground.Color2 = this.cursorDefaultBackground.Color2;
			this.CursorBackground.Color3 = this.cursorDefaultBackground.Color3;
			this.CursorBackground.Color4 = this.cursorDefaultBackground.Color4;
		}

		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeCursorBackground() 
		{ 
			return (this.CursorBackground.Color1 != this.cursorDefaultBackground.Color1) ||
				(this.CursorBackground.Color2 != this.cursorDefaultBackground.Color2) ||
				(this.CursorBackground.Color3 != this.cursorDefaultBackground.Color3) ||
				(this.CursorBackground.Color4 != this.cursorDefaultBackground.Color4);
		}

		/// <summary>
		/// Gets or sets the border color for the cursor.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[Browsable(true),Category("Cursor"),Description ("Gets or sets the border color for the cursor.")]
		#endif
		public Color BorderColor 
		{
			get
			{
				return this.cursorBorderColor;
			}
			set
			{
				if (this.BorderColor != value)
				{
					this.cursorBorderColor = value;
					this.OnPropertyChanged(new  PropertyChangedEventArgs ("BorderColor"));
				}
			}
		}

		/// <summary>
		/// Reset BorderColor property
		/// </summary>
		protected virtual void ResetBorderColor()
		{
			this.BorderColor = this.cursorDefaultBorderColor;
		}
		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeBorderColor() 
		{ 
			return this.BorderColor != this.cursorDefaultBorderColor;
		}
		/// <summary>
		/// Gets or sets Cursor gradient usage
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[Description ("If true Cursor is draw by gradient."),Browsable(true),Category ("Cursor")]
		#endif
		public bool UseGradient 
		{ 
			get
			{
				return this.cursorUseGradient;
			}
			set
			{
				this.cursorUseGradient = value;
				this.OnPropertyChanged(new  PropertyChangedEventArgs ("UseGradient"));
			}
		}

		/// <summary>
		/// Reset UseGradient property
		/// </summary>
		protected virtual void ResetUseGradient()
		{
			this.UseGradient = cursorDefaultUseGradient;
		}
		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeUseGradient() 
		{ 
			return this.UseGradient != cursorDefaultUseGradient;
		}
		/// <summary>
		/// Gets or sets the cursor color.
		/// </summary>
		#if !(COMPACT_FRAMEWORK || LINUX)
		[Description ("Defines background color for cursor."),Category ("Cursor"),Browsable(true)]
		#endif
		public Color CursorColor 
		{ 
			get
			{
				return this.cursorColor;
			}
			set
			{
				if (this.CursorColor != value)
				{
					this.cursorColor = value;
					this.OnPropertyChanged(new  PropertyChangedEventArgs ("CursorColor"));
				}
			}
		}

		/// <summary>
		/// Reset CursorColor property
		/// </summary>
		protected virtual void ResetCursorColor()
		{
			this.CursorColor = this.cursorDefaultColor;
		}
		/// <summary>
		/// Provides design-time support for persistence
		/// </summary>
		/// <returns></returns>
		protected virtual bool ShouldSerializeCursorColor() 
		{ 
			return this.CursorColor != this.cursorDefaultColor;
		}
		/// <summary>
		/// Helper function for displaying value in property window
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return "";
		}
		/// <summary>
		/// Resets Cursor Settings to their default values
		/// </summary>
		public virtual void ResetCursorSettings()
		{
			this.ResetBorderColor();
			this.ResetCursorBackground();
			this.ResetCursorColor();
			this.ResetCursorRadius();
			this.ResetMargins();
			this.ResetUseGradient();
		}
		#region Private data members
		private			bool			cursorUseGradient = true;
		private			Color			cursorBorderColor										= Color.White;
		private			Color			cursorColor											= Color.White;
		private			int				cursorRadius	= 5;
		

		private			Margins				cursorDefaultMargins					= new Margins (3, 3, 3, 3);
		private			Margins				cursorMargins;


		private Color cursorDefaultBorderColor =  Color.White;
		private InkColor cursorDefaultBackground = new InkColor (Color.White, Color.Empty, Color.Empty, Color.Gray);

		private Color cursorDefaultColor = Color.White;		
		private int cursorDefaultRadius =5;
		private bool cursorDefaultUseGradient = true;
		private InkColor		cursorBackground;
		#endregion
		#region INotifyPropertyChanged Members

		/// <summary>
		/// Event that indicates that value of any property has been changed.
		/// </summary>
		#if !(LINUX || COMPACT_FRAMEWORK)
		[Browsable(false)]
		#endif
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

		private void CursorSettings_PropertyChanged(object sender, EventArgs e)
		{
			this.OnPropertyChanged (new PropertyChangedEventArgs("Margins"));
		}
		private void CursorSettings_InkColor_PropertyChanged(object sender, EventArgs e)
		{
			this.OnPropertyChanged (new PropertyChangedEventArgs("CursorBackground"));
		}
		#endregion

		

		

	
	}
}
