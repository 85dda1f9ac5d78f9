namespace EvreRex
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using EvreRex.Common;
	using EvreRex.Common.Drawing;

	/// <summary>
	/// Provides image button <see cref="ItemStyle"/> capability
	/// </summary>
	public class ItemStyleImageButton : ItemStyle 
	{
		/// <summary>
		/// Default 1 pairs with ShouldSerializeImageIndexPressed and ResetImageIndexPressed. Change
		/// all three together.
		/// </summary>
		int m_ImageIndexPressed = 1;

		PngImageList m_imageList;

		/// <summary>
		/// Defaults to 0, which ShouldSerializeImageIndexNormal and ResetImageIndexNormal treat as
		/// the unset value.
		/// </summary>
		int m_normalIndex;

		bool m_stretchImage = false;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleImageButton"/> class
		/// </summary>
		public ItemStyleImageButton()
		{}

		// copy constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ItemStyleImageButton"/> class
		/// </summary>
		/// <param name="original">original object used to initialize this one</param>
		public ItemStyleImageButton( ItemStyleImageButton original ) : base( original )
		{
			// copy the rest
			this.DisplayMember = original.DisplayMember;
			this.ImageIndexNormal  = original.ImageIndexNormal;
			this.ImageIndexPressed = original.ImageIndexPressed;
			this.StretchImage      = original.StretchImage;
			
			// and let's assign this last
			this.ImageList = original.ImageList;
		}

		/// <summary>
		/// Gets or sets the associated with this item style image list object
		/// </summary>
		[Category("Images")]
		[Browsable(true)]
		[Description("Associate the transparent Image list with the TouchListLite.")]
		public PngImageList ImageList
		{
			get { return m_imageList; }
			set 
			{
				// Only a different reference raises PropertyChanged. Assigning the same list again
				// is silent.
				if (!ReferenceEquals(this.m_imageList, value))
				{
					this.m_imageList = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("ImageList") );
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the ImageList property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeImageList()
		{
			// An empty list is not persisted, the same as a null one.
			return (this.ImageList != null) && (this.ImageList.Images.Count > 0);
		}
	
		/// <summary>
		/// Resets the ImageList property to its default value
		/// </summary>
		protected virtual void ResetImageList()
		{
			this.ImageList = null;
		}

		/// <summary>
		/// Gets or sets the normal image index
		/// </summary>
		[Category("Images")]
		[Browsable(true)]
		[Description("Gets or sets the index for normal image.")]
		public int ImageIndexNormal
		{
			get{return this.m_normalIndex;}			
			set {
				if (this.m_normalIndex != value)
				{
					this.m_normalIndex = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("ImageIndexNormal") );
				}
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the ImageIndexNormal property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeImageIndexNormal()
		{
			return (this.ImageIndexNormal != 0);
		}
	
		/// <summary>
		/// Resets the ImageIndexNormal property to its default value
		/// </summary>
		protected virtual void ResetImageIndexNormal()
		{
			this.ImageIndexNormal = 0;
		}

		/// <summary>
		/// Gets or sets the image index for pressed the button
		/// </summary>
		[Category("Images")]
		[Browsable(true)]
		[Description("Gets or sets the index for pressed image.")]
		public int ImageIndexPressed
		{
			get{return this.m_ImageIndexPressed;}			
			set {
				if (this.m_ImageIndexPressed != value)
				{
					this.m_ImageIndexPressed = value;
					this.OnPropertyChanged( new PropertyChangedEventArgs("ImageIndexPressed") );
				}
			} 
		}

		/// <summary>
		/// Gets a value indicating whether the ImageIndexPressed property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeImageIndexPressed()
		{
			return (this.ImageIndexPressed != 1);
		}
	
		/// <summary>
		/// Resets the ImageIndexPressed property to its default value
		/// </summary>
		protected virtual void ResetImageIndexPressed()
		{
			this.ImageIndexPressed = 1;
		}
		
		/// <summary>
		/// Enables or disables image stretch
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Enables or disables stretching image.")]
		public bool StretchImage
		{
			get { return this.m_stretchImage; }
			set
			{
				// Unlike the index setters, this raises PropertyChanged on every assignment, even
				// when the value does not change.
				this.m_stretchImage = value;
				this.OnPropertyChanged( new PropertyChangedEventArgs("StretchImage") );
			}
		}

		/// <summary>
		/// Gets a value indicating whether the StretchImage property should be persisted
		/// </summary>
		protected virtual bool ShouldSerializeStretchImage()
		{
			return StretchImage;
		}

		/// <summary>
		/// Resets the StretchImage property to its default value
		/// </summary>
		protected virtual void ResetStretchImage()
		{
			this.StretchImage = false;
		}

		/// <summary>
		/// Returns where an image of the given size lands inside bounds. With StretchImage the
		/// image size is ignored and the whole bounds are used. Otherwise the image keeps its size
		/// and is placed by Alignment. Example: bounds 100 wide, image 40 wide, TopCenter gives a
		/// horizontal offset of (100-40)/2 = 30. An image larger than the bounds gives negative
		/// offsets, so it extends past the left or top edge.
		/// </summary>
		internal virtual Rectangle GetImageDestRect(Rectangle bounds, int imageWidth, int imageHeight)
		{
			Rectangle result;
			if ( this.StretchImage )
			{
				result = new Rectangle(bounds.X, bounds.Y,bounds.Width, bounds.Height);
				return result;
			}

			int horizontalOffset = 0;
			int verticalOffset   = 0;

			// None, and any value without a case, leaves both offsets at 0, so the image sits at
			// the top-left corner.
			switch (this.Alignment)
			{
				case Common.Layout.Alignment.TopCenter:
					horizontalOffset = (bounds.Width - imageWidth) / 2;
					break;
				case Common.Layout.Alignment.TopRight:
					horizontalOffset = bounds.Width - imageWidth;
					break;
				case Common.Layout.Alignment.MiddleLeft:
					verticalOffset = (bounds.Height - imageHeight) / 2;
					break;
				case Common.Layout.Alignment.MiddleCenter:
					horizontalOffset = (bounds.Width - imageWidth) / 2;
					verticalOffset   = (bounds.Height - imageHeight) / 2;
					break;
				case Common.Layout.Alignment.MiddleRight:
					horizontalOffset = bounds.Width - imageWidth;
					verticalOffset   = (bounds.Height - imageHeight) / 2;
					break;
				case Common.Layout.Alignment.BottomLeft:
					verticalOffset = bounds.Height - imageHeight;
					break;
				case Common.Layout.Alignment.BottomCenter:
					horizontalOffset = (bounds.Width - imageWidth) / 2;
					verticalOffset   = bounds.Height - imageHeight;
					break;
				case Common.Layout.Alignment.BottomRight:
					horizontalOffset = bounds.Width - imageWidth;
					verticalOffset   = bounds.Height - imageHeight;
					break;
				case Common.Layout.Alignment.None:
					break;
			}

			result = new Rectangle(bounds.X + horizontalOffset, bounds.Y + verticalOffset, imageWidth, imageHeight);
			return result;
		}

		public override void DrawInDesigner( Graphics gr, Point anOffset )
		{
			base.DrawInDesigner( gr, anOffset );

			// The designer preview always shows the normal image, never the pressed one.
			int imageIndex = ImageIndexNormal;

			// if don't have image index, then exit
			if (imageIndex == -1)
				return;

			// The background is filled as soon as there is an index, before the image list checks.
			// A missing image still leaves the filled background.
			this.FillItemBackground(gr, anOffset);

			// and at last, get image from image list and draw it.
			if (ImageList == null) return;
			if (imageIndex >= ImageList.Images.Count)
				return;

			if (ImageList.Images[imageIndex] == null)
				return;
		
			// The destination rectangle is expanded to the full bounds of the item
			// image size is adjusted appropriately
			Rectangle rect = GetImageDestRect( 
				new Rectangle( Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height ), 
				ImageList.Images[imageIndex].Size.Width, ImageList.Images[imageIndex].Size.Height );

			// but let PngImage do the actual drawing
			ImageList.Images[imageIndex].Draw( gr, rect );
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
			// if don't have image index, then exit
			int imageIndex = pressed ? ImageIndexPressed : ImageIndexNormal;

			// An ImageIndexPressed of -1 means there is no pressed image. Pressing then shows the
			// normal image instead of nothing.
			if ( pressed && this.ImageIndexPressed == -1 )
				imageIndex = ImageIndexNormal;

			// A resolved index of -1 draws nothing at all: no background, no image and no base
			// drawing.
			if (imageIndex == -1) return;

			this.FillItemBackground(gr, anOffset);

			// and at last, get image from image list and draw it.
			if (ImageList == null) return;
			// Indexes at or past Images.Count draw only the background. base.Draw is skipped too
			// because of the early return.
			if (imageIndex >= ImageList.Images.Count)
				return;

			if (ImageList.Images[imageIndex] == null)
				return;

			// The destination rectangle is expanded to the full bounds of the item
			// image size is adjusted appropriately
			Rectangle imageRect = GetImageDestRect( 
				new Rectangle( Bounds.X + anOffset.X, Bounds.Y + anOffset.Y, Bounds.Width, Bounds.Height ), 
				ImageList.Images[imageIndex].Size.Width, ImageList.Images[imageIndex].Size.Height );

			// but let PngImage do the actual drawing
			ImageList.Images[imageIndex].Draw( gr, imageRect );

			// and then inherited
			base.Draw( gr, rowItem, anOffset, pressed );
		}

		/// <summary>
		/// Makes the item style handle the mouse down event in the row.
		/// </summary>
		/// <returns>TRUE - this instance will handle the event</returns>
		public override bool OnMouseDown()
		{
			// Returning true claims the press for this button, as OnMouseUp and OnClick do.
			return true;
		}


		/// <summary>
		/// Handles the mouse up event when it's happened in associated row
		/// </summary>
		/// <returns>TRUE - this instance will handle the event</returns>
		public override bool OnMouseUp()
		{
			return true;
		}

		/// <summary>
		/// Handles the left mouse button click event.
		/// </summary>
		/// <param name="rowItem">RowItem this event occured on</param>
		/// <returns>Whether this item handled the event. If TRUE is returned, no furher processing will happen</returns>
		public override bool OnClick(RowItem rowItem)
		{
			return true;
		}

		/// <summary>
		/// Handles the OnDrag event
		/// </summary>
		/// <returns>TRUE if that event shuld be processed.</returns>
		public override bool OnDrag()
		{
			// Returns false, so this style does not process drags, unlike presses and clicks.
			return false;
		}

		/// <summary>
		/// Makes the object to clone itself.
		/// </summary>
		public override object Clone()
		{
			// The copy holds the same ImageList reference, so the images are shared and not
			// duplicated.
			return new ItemStyleImageButton( this );
		}
	}
}
