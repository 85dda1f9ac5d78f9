namespace EvreRex
{
#region REF

using System;
using System.Drawing;
using System.ComponentModel;
using EvreRex.Common.Drawing;
using EvreRex.Common.Layout;
using EvreRex.Common;
using HardwareParameters = EvreRex.Common.HardwareParameters;

#endregion

#region item style rectangle

	/// <summary>
	/// Provides item style, which displays a rectangle
	/// </summary>
	public class ItemStyleRectangle : ItemStyle
	{
		private float m_radius;
		private InkColor m_gradientBackground;
		private bool m_useGradient = false;
		private GradientFillDirection m_dir = GradientFillDirection.None;
		private Color m_FillColor = Color.Transparent;
		/// <summary>
		/// Static, so ShouldSerializeRectangleBorderColor and ResetRectangleBorderColor compare
		/// against the same value every instance starts with.
		/// </summary>
		private static Color DefaultBorder = Color.FromArgb( 57, 57, 57 );
		private Color m_Border = DefaultBorder;

		/// <summary>
		/// Default item rectangle name
		/// </summary>
		internal static string KDefaultItemRectangleName = "Background";
		private bool m_isDisposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleRectangle"/> class
		/// </summary>
		public ItemStyleRectangle()
		{
			// Only the first and last colors are set and the middle two are Color.Empty, the same
			// layout PaintBox uses for a solid fill.
			this.m_gradientBackground = new InkColor(	
				Color.FromArgb( 74, 77  , 74 ), 
				Color.Empty, 
				Color.Empty, 
				Color.FromArgb( 33, 33, 33 ) );
			
			// Edits made inside the InkColor are re-raised as a GradientBackground change of this
			// style.
			this.m_gradientBackground.PropertyChanged += new PropertyChangedEventHandler( OnInkPropertychanged );
			// Must stay in step with ShouldSerializeName and ResetName, which treat this name as
			// the default.
			this.Name	   = KDefaultItemRectangleName;

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleRectangle"/> class
		/// </summary>
		/// <param name="original">original object used to initialize this one</param>
		public ItemStyleRectangle( ItemStyleRectangle original ) : base( original )
		{
			// copy the rest
			this.RectangleBorderColor = original.RectangleBorderColor;
			// The parameterless constructor does not run here, so the gradient field is still null
			// when GradientBackground is first set below. The null check in the setter covers that
			// case.
			this.DisplayMember        = original.DisplayMember;
			this.FillColor       = original.FillColor;
			// A new InkColor with the same four colors, so the copy and the original never share
			// one gradient object or its subscriptions.
			this.GradientBackground = new InkColor( original.GradientBackground.Color1,
				original.GradientBackground.Color2, 
				original.GradientBackground.Color3,
				original.GradientBackground.Color4 );
			this.Radius          = original.m_radius;
			this.UseGradient     = original.UseGradient;
			this.GradientDirection = original.GradientDirection;
		}

		#region ui properties - inherited
        
		/// <summary>
		/// Gets the BackColor property.
		/// This is hide default BackColor, because we only need a single background color.
		/// Object's color should be set using FillColor property.
		/// </summary>
		[Category("Appearance")]
		[Browsable(false)]
		[Description("Gets or sets the text's back color.")]
		public override Color BackColor
		{
		    // BackColor and FillColor are one value. Setting either one raises a FillColor change.
		    get{return this.FillColor;}
		    set{this.FillColor = value;}
		}

		#endregion

		/// <summary>
		/// Gets or sets the fill color for this box, when it's shown non-pressed
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("Gets or sets the fill color.")]
		public Color FillColor
		{
			get{return this.m_FillColor;}
			set
			{
				// Raises PropertyChanged on every assignment, even when the value does not change,
				// as do RectangleBorderColor and UseGradient.
				this.m_FillColor = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("FillColor") );
			}
		}

		/// <summary>
		/// Gets a value indicating whether the FillColor property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeFillColor()
		{
			return this.FillColor != Color.Transparent;
		}

		/// <summary>
		/// Resets the FillColor property to its default value
		/// </summary>
		protected virtual void ResetFillColor()
		{
			this.FillColor = Color.Transparent;
		}

		/// <summary>
		/// Gets or sets gradient fill direction
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("Specifies the direction of the gradient fill.")]
		public GradientFillDirection GradientDirection
		{
			get { return m_dir; }
			set 
			{
				if (m_dir != value)
				{
					m_dir = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("GradientDirection") );
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the GradientDirection property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeGradientDirection()
		{
			return this.GradientDirection != GradientFillDirection.None;
		}
	
		/// <summary>
		/// Resets the GradientDirection property to its default value
		/// </summary>
		protected virtual void ResetGradientDirection()
		{
			this.GradientDirection = GradientFillDirection.None;
		}

		/// <summary>
		/// Gets a value indicating whether the Name property should be persisted
		/// </summary>
		protected override bool ShouldSerializeName()
		{
			return this.Name != KDefaultItemRectangleName;
		}

		/// <summary>
		/// Resets the Name property to its default value
		/// </summary>
		protected override void ResetName()
		{
			this.Name = KDefaultItemRectangleName;
		}

		/// <summary>
		/// Gets or sets the color of the rectangle border
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("Gets or sets the border's color.")]
		public Color RectangleBorderColor
		{
			get{return this.m_Border;}
			set
			{
				this.m_Border = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("RectangleBorderColor") );
			}
		}

		/// <summary>
		/// Gets a value indicating whether the RectangleBorderColor property should be persisted.
		/// </summary>
		protected virtual bool ShouldSerializeRectangleBorderColor()
		{
			return this.RectangleBorderColor != DefaultBorder;
		}

		/// <summary>
		/// Resets the RectangleBorderColor property to its default value
		/// </summary>
		protected virtual void ResetRectangleBorderColor()
		{
			this.RectangleBorderColor = ItemStyleRectangle.DefaultBorder;
		}

		/// <summary>
		/// Gets or sets the radius of the corner
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("Specifies the radius of corner.")]
		public float Radius
		{
			get
			{
				// Stored unscaled and scaled on every read. With m_radius 6 and a height factor of
				// 2, this returns 12. The setter stores the value as given, so writing back a
				// value read here applies the factor again.
				return this.m_radius * HardwareParameters.ScaleFactor.ScaleDimensions.Height;
			}
			set 
			{
				this.m_radius = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("Radius") );
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the Radius property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeRadius()
		{
			// Compares the scaled value returned by the getter.
			return this.Radius != 6;
		}
	
		/// <summary>
		/// Resets the Radius property to its default value
		/// </summary>
		protected virtual void ResetRadius()
		{
			this.Radius = 6;
		}

		/// <summary>
		/// Gets or sets the gradient description object
		/// </summary>
		[Category("Background")]
		[Editor("EvreRex.InkColorEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Description("Gets or sets the gradient background template.")]
		[TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public InkColor GradientBackground
		{
			get{return this.m_gradientBackground;}
			set{
				// Removing with a new delegate of the same method and target detaches the earlier
				// subscription.
				if ( this.m_gradientBackground != null )
					this.m_gradientBackground.PropertyChanged -= 
						new PropertyChangedEventHandler( OnInkPropertychanged );

				this.m_gradientBackground = value;
				// The value is subscribed to at once, so it must not be null.
				this.m_gradientBackground.PropertyChanged += new PropertyChangedEventHandler( OnInkPropertychanged );
				this.OnPropertyChanged( new PropertyChangedEventArgs("GradientBackground") );

			}
		}

		/// <summary>
		/// Any property change of the InkColor is reported under the single name
		/// GradientBackground.
		/// </summary>
		private void OnInkPropertychanged( object sender, PropertyChangedEventArgs args )
		{
			this.OnPropertyChanged( new PropertyChangedEventArgs("GradientBackground") );
		}

		/// <summary>
		/// Enables or disables the gradient background
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("Enables or disables the gradient cursor.")]
		public bool UseGradient
		{
			get { return this.m_useGradient; }
			set
			{
				this.m_useGradient = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("UseGradient") );
			}
		}

		/// <summary>
		/// Gets a value indicating whether the UseGradient property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeUseGradient()
		{
			return this.UseGradient;
		}

		/// <summary>
		/// Resets the UseGradient property to its default value
		/// </summary>
		protected virtual void ResetUseGradient()
		{
			this.UseGradient = false;
		}

		public override void DrawInDesigner( Graphics gr, Point anOffset )
		{
			base.DrawInDesigner( gr,  anOffset );
			
			// draw border and background
			this.PaintBox( gr, anOffset );
		}

		/// <summary>
		/// Pain the item style.
		/// </summary>
		/// <param name="gr">A <see cref="Graphics"/> object, where it should paint</param>
		/// <param name="rowItem">The <see cref="RowItem"/>, where this item style is associata</param>
		/// <param name="anOffset">Offset to be used in drawing</param>
		/// <param name="pressed">Indicates, if drawing is pressed</param>
		public override void Draw( Graphics gr, RowItem rowItem, Point anOffset, bool pressed )
		{
			// draw border and background
			PaintBox( gr, anOffset );
			
			// and then call the base, because they're supposed to draw a descriptive string
			base.Draw( gr, rowItem, anOffset, pressed );
		}

		/// <summary>
		/// For a solid fill, an InkColor is built with FillColor at both ends, so one
		/// FillRoundedRect call covers both solid and gradient fills. GradientDirection is passed
		/// in either case, and Radius here is the scaled value.
		/// </summary>
		private void PaintBox( Graphics gr, Point anOffset )
		{
			InkColor ink;
			if ( this.m_useGradient )
				ink = this.GradientBackground;
			else
			{
				ink = new InkColor( 
					this.FillColor,
					Color.Empty,
					Color.Empty, 
					this.FillColor );
			}

			DrawingHelper.FillRoundedRect( 
				gr, 
				new Rectangle(Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height), 
				this.Radius, 
				ink, 
				this.RectangleBorderColor, 
				this.BorderWidth,
				this.GradientDirection );
		}

		/// <summary>
		/// Makes the object to clone itself.
		/// </summary>
		public override object Clone()
		{
			return new ItemStyleRectangle( this );
		}

		#region dispose

		/// <summary>
		/// Releases resources used by the itemstyle.
		/// </summary>
		/// <param name="bDisposing">true if managed AND native resources should be released</param>
		protected override void Dispose( bool bDisposing )
		{
			if( !m_isDisposed )
			{
				// Holds no resources of its own. Only the flag is set, and the base class does the
				// release.
				m_isDisposed = true;
			}

			base.Dispose( bDisposing );
		}

		#endregion
	}

#endregion
}
