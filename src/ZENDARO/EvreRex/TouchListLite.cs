namespace EvreRex
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using EvreRex.Common;
	using EvreRex.Common.Drawing;
	using EvreRex.Common.Layout;

	/// <summary>
	/// The TouchListLite allows the user to select a particular item from a list of items. It is the simplest version of the TouchList.
	/// </summary>
	[DefaultProperty("Items")]
	[DefaultEvent("SelectedItemChanged")]
	[Designer("EvreRex.TouchList.Designer.TouchListLiteDesigner, EvreRex.TouchList.Designer.NET35,  Version=3.5.1.0, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
	[ToolboxBitmap("EvreRex.TouchList.TouchListLite.bmp")]
	public class TouchListLite : UserControl, IControlBitmap, ISupportInitialize
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Inner list that does all drawing and input. This control only forwards properties to it
		/// and re-raises its events.
		/// </summary>
		private TouchList m_touchListLite;

		private PngImageList m_imageList = new PngImageList();

		private string[] m_items;

		private object[] m_tags;

		private GatheringManager m_GatheringManager = new GatheringManager();

		private RowStyle m_RowStyle1;

		private RowStyle m_RowStyle2;

		private ScrollbarAnimationType m_ScrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;

		private EventHandler m_enteredCalls;

		private SelectedItemChangingHandler m_changingCalls;

		private EventHandler m_changedCalls;

		private EventHandler m_selctedItemPressedCalls;

		private Boolean m_wrapping;

		private Control m_parent;
		private GraphicsChangedEventHandler m_GraphicsChanged;

		/// <summary>
		/// Order matters here. The item arrays must exist before InitializeTouchList hands them to
		/// the gathering manager. The Reset*ForeColor calls must come after it, because their
		/// setters reach into RowStyles[0] and RowStyles[1], which only exist once
		/// InitializeRowStyle has run.
		/// </summary>
		public TouchListLite()
		{
			this.InitializeComponent();

			this.m_items = new string[] {};
			this.m_tags = new object[] {};

			this.InitializeTouchList();

			// These resets write the same defaults that InitializeRowStyle already set for the
			// normal row. They also give the selected row's text its own White default, which the
			// copied style would otherwise take from the normal row.
			this.ResetText1ForeColor();
			this.ResetText1ForeColorSelected();
			this.ResetText2ForeColor();
			this.ResetText2ForeColorSelected();

			// The inner list fills this control through DockStyle.Fill and is also resized in
			// OnResize, so this control paints nothing of its own.
			this.Controls.Add(this.m_touchListLite);
			this.m_touchListLite.Parent = this;
			this.m_touchListLite.BringToFront();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			// Detaches the forwarding handlers from the inner list so it no longer holds
			// references back to this control once disposed.
			if (disposing)
			{
				this.RemoveTouchListEventHandlers();
			}

			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		}

		#region Properties

		/// <summary>
		/// Specifies the animation type of the Scrollbar.
		/// </summary>
		[Description("Specifies the animation type of the Scrollbar.")]
		[Category("Appearance")]
		[Browsable(true)]
		public ScrollbarAnimationType ScrollbarAnimation
		{
			get
			{
				return this.m_ScrollbarAnimation;
			}

			set
			{
				if (this.m_ScrollbarAnimation != value)
				{
					this.m_ScrollbarAnimation = value;

					if (this.m_touchListLite != null)
					{
						this.m_touchListLite.ScrollbarAnimation = this.m_ScrollbarAnimation;
					}
				}
			}
		}

		/// <summary>
		/// Returns whether [scrollbar animation] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeScrollbarAnimation()
		{
			return this.ScrollbarAnimation != ScrollbarAnimationType.VisibleDuringScrolling;
		}

		/// <summary>
		/// Resets the Scrollbar animation to the default system value.
		/// </summary>
		protected virtual void ResetScrollbarAnimation()
		{
			this.ScrollbarAnimation = ScrollbarAnimationType.VisibleDuringScrolling;
		}

		/// <summary>
		/// Gets or sets the opacity of the TouchListLite.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Gets or sets the opacity of the TouchListLite.")]
		public Byte OpacityPercent
		{
			get
			{
				return this.m_touchListLite.OpacityPercent;
			}

			set
			{
				this.m_touchListLite.OpacityPercent = value;
			}
		}

		/// <summary>
		/// Returns whether [opacity percent] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeOpacityPercent()
		{
			return this.m_touchListLite.OpacityPercent != 100;
		}

		/// <summary>
		/// Resets the Opacity percent to the default system value.
		/// </summary>
		protected virtual void ResetOpacityPercent()
		{
			this.m_touchListLite.OpacityPercent = 100;
		}

		/// <summary>
		/// Gets or sets the option for the separator line visibility.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the option for the separator line visibility.")]
		[Category("Separator")]
		public SeparatorVisibilityOption SeparatorVisibility
		{
			get
			{
				return this.m_touchListLite.SeparatorVisibility;
			}

			set
			{
				if (this.m_touchListLite.SeparatorVisibility != value)
				{
					this.m_touchListLite.SeparatorVisibility = value;
					this.m_touchListLite.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or Sets if the seprator visibility value saved by the designer or not.
		/// </summary>
		protected virtual Boolean ShouldSerializeSeparatorVisibility()
		{
			return SeparatorVisibility != SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
		}

		/// <summary>
		/// Resets the separator line visibility to NotVisibleAroundSelectedRow.
		/// </summary>
		protected virtual void ResetSeparatorVisibility()
		{
			SeparatorVisibility = SeparatorVisibilityOption.NotVisibleAroundSelectedRow;
		}

		/// <summary>
		/// Specifies the thickness of the separator line.
		/// </summary>
		[Description("Specifies the thickness of the separator line.")]
		[Browsable(true)]
		[Category("Separator")]
		public Single SeparatorWidth
		{
			get
			{
				return this.m_touchListLite.SeparatorWidth;
			}

			set
			{
				if (value != this.m_touchListLite.SeparatorWidth)
				{
					this.m_touchListLite.SeparatorWidth = value;
					this.m_touchListLite.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns whether [separator width] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected Boolean ShouldSerializeSeparatorWidth()
		{
			return this.m_touchListLite.SeparatorWidth != 1f;
		}

		/// <summary>
		/// Resets the Separator width to the default system value.
		/// </summary>
		protected virtual void ResetSeparatorWidth()
		{
			this.SeparatorWidth = 1f;
		}

		/// <summary>
		/// No data text will be displayed when the list is empty.
		/// </summary>
		[Category("Background")]
		[Browsable(true)]
		[Description("No data text will be displayed when the list is empty.")]
		public String NoDataText
		{
			get
			{
				return this.m_touchListLite.NoDataText;
			}

			set
			{
				this.m_touchListLite.NoDataText = value;
			}
		}

		/// <summary>
		/// Returns whether [no data text] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeNoDataText()
		{
			return this.NoDataText.Equals(" ") == false;
		}

		/// <summary>
		/// Resets the NO data text to the default system value.
		/// </summary>
		protected virtual void ResetNoDataText()
		{
			this.NoDataText = " ";
		}

    /// <summary>
    /// Gets or sets the context menu of the inner list.
    /// </summary>
    public override ContextMenu ContextMenu
    {
      get { return this.m_touchListLite.ContextMenu; }

      set { this.m_touchListLite.ContextMenu = value; }
    }

		/// <summary>
		/// Gets or sets the scrollbar's color.
		/// </summary>
		[Category("Appearance")]
		[Browsable(true)]
		[Description("Gets or sets the scrollbar's color.")]
		public Color ScrollBarColor
		{
			get
			{
				return this.m_touchListLite.ScrollBarColor;
			}

			set
			{
				this.m_touchListLite.ScrollBarColor = value;
			}
		}

		/// <summary>
		/// Returns whether [scroll bar color] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeScrollBarColor()
		{
			Color scrollBarColor = this.ScrollBarColor;

			return scrollBarColor.ToArgb() != Color.FromArgb(64, 64, 64).ToArgb();
		}

		/// <summary>
		/// Resets the ScrollBar Color to the default system value.
		/// </summary>
		protected virtual void ResetScrollBarColor()
		{
			this.ScrollBarColor = Color.FromArgb(64, 64, 64);
		}

		/// <summary>
		/// Enables or disables the gradient background.
		/// </summary>
		[Browsable(true)]
		[Description("Enables or disables the gradient background.")]
		[Category("Behavior")]
		public Boolean UseGradientBackground
		{
			get
			{
				return this.m_touchListLite.UseGradientBackground;
			}

			set
			{
				this.m_touchListLite.UseGradientBackground = value;
			}
		}

		/// <summary>
		/// Returns whether [use gradient background] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeUseGradientBackground()
		{
			return this.UseGradientBackground == false;
		}

		/// <summary>
		/// Resets the Gradient background to the default system value.
		/// </summary>
		protected virtual void ResetUseGradientBackground()
		{
			this.UseGradientBackground = true;
		}

		/// <summary>
		/// Specifies the direction in which the gradient background is filled.
		/// </summary>
		[Browsable(true)]
		[Category("Background")]
		[Description("Specifies the direction in which the gradient background is filled.")]
		public GradientFill.FillDirection BackgroundFillDirection
		{
			get
			{
				return this.m_touchListLite.BackgroundFillDirection;
			}

			set
			{
				this.m_touchListLite.BackgroundFillDirection = value;
			}
		}

		/// <summary>
		/// Returns whether [background fill direction] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected Boolean ShouldSerializeBackgroundFillDirection()
		{
			return this.BackgroundFillDirection != GradientFill.FillDirection.LeftToRight;
		}

		/// <summary>
		/// Resets the Background fill direction to the default system value.
		/// </summary>
		protected virtual void ResetBackgroundFillDirection()
		{
			this.BackgroundFillDirection = GradientFill.FillDirection.LeftToRight;
		}

		/// <summary>
		/// Gets or sets the background color for the control.
		/// </summary>
		[Description("Gets or sets the background color for the control.")]
		[Category("Appearance")]
		[Browsable(true)]
		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				this.m_touchListLite.BackColor = value;
			}
		}

		/// <summary>
		/// The start color for the GradientFill.
		/// </summary>
		[Browsable(true)]
		[Description("The start color for the GradientFill.")]
		[Category("Background")]
		public Color BackgroundStartColor
		{
			get
			{
				return this.m_touchListLite.BackgroundStartColor;
			}

			set
			{
				this.m_touchListLite.BackgroundStartColor = value;
			}
		}

		/// <summary>
		/// The end color for the GradientFill.
		/// </summary>
		[Browsable(true)]
		[Category("Background")]
		[Description("The end color for the GradientFill.")]
		public Color BackgroundEndColor
		{
			get
			{
				return this.m_touchListLite.BackgroundEndColor;
			}

			set
			{
				this.m_touchListLite.BackgroundEndColor = value;
			}
		}

		/// <summary>
		/// Gets or sets the gradient background template for the Cursor.
		/// </summary>
		[Browsable(true)]
		[Editor("EvreRex.InkColorEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Description("Gets or sets the gradient background template for the Cursor.")]
		[Category("Cursor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public InkColor CursorGradientBackground
		{
			get
			{
				return this.m_touchListLite.CursorGradientBackground;
			}
			set
			{
				this.m_touchListLite.CursorGradientBackground = value;
				this.m_touchListLite.Invalidate();
			}
		}

		/// <summary>
		/// Returns whether [cursor gradient background] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeCursorGradientBackground()
		{
			return this.m_touchListLite.CursorGradientBackground != null;
		}

		/// <summary>
		/// Enables or disables the gradient cursor.
		/// </summary>
		[Category("Cursor")]
		[Description("Enables or disables the gradient cursor.")]
		[Browsable(true)]
		public Boolean UseGradientCursor
		{
			get
			{
				return this.m_touchListLite.UseGradientCursor;
			}

			set
			{
				this.m_touchListLite.UseGradientCursor = value;
			}
		}

		/// <summary>
		/// Returns whether [use gradient cursor] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeUseGradientCursor()
		{
			return this.UseGradientCursor != true;
		}

		/// <summary>
		/// Resets the Gradient cursor to the default system value.
		/// </summary>
		protected virtual void ResetUseGradientCursor()
		{
			this.UseGradientCursor = true;
		}

		/// <summary>
		/// Specifies the radius of Cursor's corner.
		/// </summary>
		[Description("Specifies the radius of Cursor's corner.")]
		[Browsable(true)]
		[Category("Cursor")]
		public Int32 CursorRadius
		{
			get
			{
				return this.m_touchListLite.CursorRadius;
			}

			set
			{
				this.m_touchListLite.CursorRadius = value;
				this.m_touchListLite.RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Returns whether [cursor radius] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeCursorRadius()
		{
			return this.CursorRadius != 0;
		}

		/// <summary>
		/// Resets the cursor radius to the default system value.
		/// </summary>
		protected virtual void ResetCursorRadius()
		{
			this.CursorRadius = 0;
		}

		/// <summary>
		/// Enables or disables separator lines.
		/// </summary>
		[Description("Enables or disables separator lines.")]
		[Category("Separator")]
		[Browsable(true)]
		public Boolean SeparatorEnabled
		{
			get
			{
				return this.m_touchListLite.SeparatorEnabled;
			}

			set
			{
				this.m_touchListLite.SeparatorEnabled = value;
				this.m_touchListLite.Invalidate();
			}
		}

		/// <summary>
		/// Returns whether [separation enabled] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeSeparatorEnabled()
		{
			return this.SeparatorEnabled != true;
		}

		/// <summary>
		/// Resets the separator to the default system value.
		/// </summary>
		protected virtual void ResetSeparatorEnabled()
		{
			this.SeparatorEnabled = true;
		}

		/// <summary>
		/// Gets or sets the separator line's color.
		/// </summary>
		[Browsable(true)]
		[Category("Separator")]
		[Description("Gets or sets the separator line's color.")]
		public Color SeparatorColor
		{
			get
			{
				return this.m_touchListLite.SeparatorColor;
			}

			set
			{
				this.m_touchListLite.SeparatorColor = value;
				this.m_touchListLite.Invalidate();
			}
		}

		/// <summary>
		/// Returns whether [separator color] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected Boolean ShouldSerializeSeparatorColor()
		{
			// Color.Equals compares the name as well as the value. A color with LightGray's ARGB
			// numbers but built some other way counts as non-default and is serialized.
			return this.SeparatorColor.Equals(Color.LightGray) != true;
		}

		/// <summary>
		/// Resets the separator color to the default system value.
		/// </summary>
		protected virtual void ResetSeparatorColor()
		{
			this.SeparatorColor = Color.LightGray;
		}

		/// <summary>
		/// Specifies whether show the cursor on first touch or not.
		/// </summary>
		[Description("Specifies whether show the cursor on first touch or not.")]
		[Browsable(true)]
		[Category("Behavior")]
		public Boolean ShowCursorOnFirstTouch
		{
			get
			{
				return this.m_touchListLite.ShowCursorOnFirstTouch;
			}

			set
			{
				this.m_touchListLite.ShowCursorOnFirstTouch = value;
			}
		}

		/// <summary>
		/// Returns whether [show cursor on first_touch] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeShowCursorOnFirstTouch()
		{
			return this.ShowCursorOnFirstTouch;
		}

		/// <summary>
		/// Resets the show cursor on first touch to the default system value.
		/// </summary>
		protected virtual void ResetShowCursorOnFirstTouch()
		{
			this.ShowCursorOnFirstTouch = false;
		}

		/// <summary>
		/// Specifies the background image.
		/// </summary>
		[Browsable(true)]
		[Description("Specifies the background image.")]
		[Category("Background")]
		public Bitmap BackgroundImage
		{
			get
			{
				return this.m_touchListLite.BackgroundImage;
			}

			set
			{
				this.m_touchListLite.BackgroundImage = value;
				this.m_touchListLite.Invalidate();
			}
		}

		/// <summary>
		/// Enables or disables the overscrolling effect.
		/// </summary>
		[Category("Behavior")]
		[Description("Enables or disables the overscrolling effect.")]
		[Browsable(true)]
		public Boolean OverScrollingEnabled
		{
			// The getter is derived from TouchConfig, so any positive overdrag distance, including
			// one set directly on the inner list, reads as enabled.
			get
			{
				return this.m_touchListLite.TouchConfig.MaxOverdragDistance > 0;
			}

			set
			{
				// Enabling always writes a distance of 20, whatever positive value was there
				// before.
				if (value)
				{
					this.m_touchListLite.TouchConfig.MaxOverdragDistance = 20;
				}
				else
				{
					this.m_touchListLite.TouchConfig.MaxOverdragDistance = 0;
				}
			}
		}

		/// <summary>
		/// Returns whether [over scrolling enabled] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeOverScrollingEnabled()
		{
			return this.OverScrollingEnabled != true;
		}

		/// <summary>
		/// Resets the over scrolling to the default system value.
		/// </summary>
		protected virtual void ResetOverScrollingEnabled()
		{
			this.OverScrollingEnabled = true;
		}

		/// <summary>
		/// Gets or sets the row's height.
		/// </summary>
		[Description("Gets or sets the row's height.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Int32 RowHeight
		{
			// Reads m_RowStyle1, which is the same object as RowStyles[0] written by the setter.
			// RowStyles[1] is kept equal to it, so either can be read.
			get
			{
				return this.m_RowStyle1.RowHeight;
			}

			set
			{
				// Both styles get the same height so a selected row does not change size. Item
				// bounds are not rescaled here. The Text1 and Text2 rectangles keep the 18-pixel
				// halves of the 36-pixel default until set through the bounds properties.
				this.m_touchListLite.RowStyles[0].RowHeight = value;
				this.m_touchListLite.RowStyles[1].RowHeight = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [row height] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeRowHeight()
		{
			// Must match the rowHeight constant in InitializeRowStyle.
			return this.RowHeight != 36;
		}

		/// <summary>
		/// Resets the Row height to the default system value.
		/// </summary>
		protected virtual void ResetRowHeight()
		{
			this.RowHeight = 36;
		}

		/// <summary>
		/// Individual string items shown in TouchListLite. Row format is: [int| string| string| int], which represents the left image's index| Text1| Text2| Right image's index.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		[Description("Individual string items shown in TouchListLite. Row format is: [int| string| string| int], which represents the left image's index| Text1| Text2| Right image's index.")]
		[Browsable(true)]
		public String[] Items
		{
			get
			{
				return this.m_items;
			}

			// The value must not be null, since its Length is read straight away.
			set
			{
				this.m_items = value;

				// Clears the selection before the row count shrinks. For example, with index 7
				// selected and a new array of 5 items, the index drops to -1. ResetSelectedIndex
				// passes the count check because -1 is below any count. A cancelling
				// SelectedItemChanging handler can keep the old index.
				if (this.SelectedIndex >= this.m_items.Length)
				{
					this.ResetSelectedIndex();
				}

				// The gathering manager holds the array reference itself. Replacing the array
				// means passing it on again here.
				this.m_GatheringManager.Items = this.m_items;

				// Cached rows are dropped so they are rebuilt from the new strings rather than
				// shown from the old ones.
				this.m_touchListLite.Rows.Clear();

				this.m_touchListLite.AllRowsCount = this.m_items.Length;

				this.m_touchListLite.RecalculateDocumentHeight();
				// Uses the inner list's current index, which may have just become -1.
				this.m_touchListLite.EnsureVisible(this.m_touchListLite.SelectedIndex, false, SelectionType.ByDeveloper);
				this.m_touchListLite.RefreshEntireForeground();
			}
		}

		/// <summary>
		/// Returns whether [items] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeItems()
		{
			return this.m_items.Length > 0;
		}

		/// <summary>
		/// Stores additional information for each row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Browsable(false)]
		[Category("Data")]
		[Description("Stores additional information for each row.")]
		public Object[] Tags
		{
			get
			{
				return this.m_tags;
			}

			// Tags are stored as given. Nothing here checks that their length matches Items.
			set
			{
				this.m_tags = value;
			}
		}

		/// <summary>
		/// Returns whether [tags] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeTags()
		{
			return this.m_tags.Length > 0;
		}

		/// <summary>
		/// Associate the transparent Image list with the TouchListLite.
		/// </summary>
		[Browsable(true)]
		[Category("Data")]
		[Description("Associate the transparent Image list with the TouchListLite.")]
		public PngImageList ImageList
		{
			get
			{
				return this.m_imageList;
			}

			set
			{
				// Unsubscribes from the outgoing list first so a replaced image list no longer
				// repaints this control.
				if (this.m_imageList != null)
				{
					this.m_imageList.PropertyChanged -= this.OnImageListPropertyChanged;
				}

				this.m_imageList = value;
				// Image style references are refreshed in both row styles so normal and selected
				// rows draw from the same list.
				this.m_GatheringManager.m_ImageList = this.m_imageList;
				this.AssociateImageWithItemStyle();

				if (this.m_imageList != null)
				{
					this.m_imageList.PropertyChanged += this.OnImageListPropertyChanged;
				}

				// This repaints the outer control. Repaints of the inner list caused by changes
				// inside the image list come through OnImageListPropertyChanged.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Returns whether [image list] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeImageList()
		{
			return this.ImageList != null;
		}

		/// <summary>
		/// Resets the image list to the default system value.
		/// </summary>
		protected virtual void ResetImageList()
		{
			this.ImageList = null;
		}

		private void OnImageListPropertyChanged(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.m_touchListLite.Invalidate();
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised when the item was entered by Enter key.
		/// </summary>
		[Description("Raised when the item was entered by Enter key.")]
		[Category("Action")]
		[Browsable(true)]
		public event EventHandler ItemEnteredEvent
		{
			add
			{
				m_enteredCalls += value;
			}

			remove
			{
				m_enteredCalls -= value;
			}
		}

		/// <summary>
		/// Raises the ItemEnteredEvent.
		/// </summary>
		private void OnItemEntered()
		{
			if (this.m_enteredCalls != null)
			{
				this.m_enteredCalls(this, EventArgs.Empty);
			}
		}

		private event SelectedItemChangingHandler SelectedItemChangingEvent
		{
			add
			{
				m_changingCalls += value;
			}

			remove
			{
				m_changingCalls -= value;
			}
		}

		/// <summary>
		/// Raised whenever the selected item changes.
		/// </summary>
		[Browsable(true)]
		[Description("Raised whenever the selected item changes.")]
		[Category("Action")]
		public event EventHandler SelectedItemChanged
		{
			add
			{
				m_changedCalls += value;
			}

			remove
			{
				m_changedCalls -= value;
			}
		}

		/// <summary>
		/// Raised when the user clicked once again on the selected item in the list.
		/// </summary>
		[Browsable(true)]
		[Description("Raised when the user clicked once again on the selected item in the list.")]
		[Category("Action")]
		public event EventHandler SelectedItemPressed
		{
			add
			{
				m_selctedItemPressedCalls += value;
			}

			remove
			{
				m_selctedItemPressedCalls -= value;
			}
		}

		/// <summary>
		/// Raises the SelectedItemPressed event.
		/// </summary>
		protected virtual void OnSelectedItemPressed()
		{
			if (this.m_selctedItemPressedCalls != null)
			{
				this.m_selctedItemPressedCalls(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// Reload the items.
		/// </summary>
		public void ReloadItems()
		{
			// Assigning the same array runs the full Items setter again: selection check, row
			// cache clear, count and height. Use this after editing array elements in place.
			this.Items = this.m_items;
		}

		private void InitializeTouchList()
		{
			// Row style index 0 is the normal row and index 1 is the selected row. This must match
			// the order in which InitializeRowStyle adds m_RowStyle1 and m_RowStyle2 to RowStyles.
			Row.DefaultNormalRowStyle = 0;
			Row.DefaultSelectedRowStyle = 1;

			this.m_touchListLite = new TouchList();

			// The new TouchList's default overdrag distance decides this check, because the getter
			// reads it back from TouchConfig.
			if (this.OverScrollingEnabled == false)
			{
				this.m_touchListLite.TouchConfig.MaxOverdragDistance = 0;
			}

			this.m_touchListLite.TouchConfig.AnimationFrameInterval = 34;

			this.m_touchListLite.Dock = DockStyle.Fill;
			this.m_GatheringManager.Items = this.m_items;
			this.m_touchListLite.GatheringManager = this.m_GatheringManager;

			this.m_touchListLite.UseGradientCursor = true;
			// The cursor starts with its own InkColor instance.
			// ShouldSerializeCursorGradientBackground therefore reports true unless it is later
			// set to null.
			this.m_touchListLite.CursorGradientBackground = new InkColor();
			this.m_touchListLite.CursorGradientBackground.SetDefaultValues(Color.FromArgb(74, 77, 74), Color.Empty, Color.Empty, Color.FromArgb(33, 33, 33));

			this.m_touchListLite.CursorRadius = 0;
			this.m_touchListLite.ScrollBarMaxOpacity = 128;
			this.m_touchListLite.ScrollbarAnimation = this.ScrollbarAnimation;

			this.m_touchListLite.UseGradientBackground = true;

			// Each subscription here has a matching removal in RemoveTouchListEventHandlers. Keep
			// the two lists in step when adding or removing an event.
			this.m_touchListLite.SelectedIndexChanged += this.m_touchList_SelectedIndexChanged;
			this.m_touchListLite.SelectedItemPressed += this.m_touchList_SelectedItemPressed;
			this.m_touchListLite.EnterKeyPressed += this.m_touchList_EnterPressed;
			this.m_touchListLite.MouseDown += this.m_touchList_MouseDown;
			this.m_touchListLite.MouseMove += this.m_touchList_MouseMove;
			this.m_touchListLite.MouseUp += this.m_touchList_MouseUp;
			this.m_touchListLite.KeyDown += this.m_touchList_KeyDown;
			this.m_touchListLite.KeyPress += this.m_touchList_KeyPress;
			this.m_touchListLite.KeyUp += this.m_touchList_KeyUp;
			// Starts with zero rows. The Items setter later sets the real count from the array
			// length.
			this.m_touchListLite.AllRowsCount = 0;
			this.m_touchListLite.ShowDataInDesigner = true;
			// Row styles must exist before the document height is computed, since height depends
			// on RowHeight.
			this.InitializeRowStyle();
			this.m_touchListLite.RecalculateDocumentHeight();
		}

		/// <summary>
		/// Safe to call more than once. Removing a handler that is not attached has no effect.
		/// </summary>
		private void RemoveTouchListEventHandlers()
		{
			if(this.m_touchListLite == null)
			{
				return;
			}

			this.m_touchListLite.SelectedIndexChanged -= this.m_touchList_SelectedIndexChanged;
			this.m_touchListLite.SelectedItemPressed -= this.m_touchList_SelectedItemPressed;
			this.m_touchListLite.EnterKeyPressed -= this.m_touchList_EnterPressed;
			this.m_touchListLite.MouseDown -= this.m_touchList_MouseDown;
			this.m_touchListLite.MouseMove -= this.m_touchList_MouseMove;
			this.m_touchListLite.MouseUp -= this.m_touchList_MouseUp;
			this.m_touchListLite.KeyDown -= this.m_touchList_KeyDown;
			this.m_touchListLite.KeyPress -= this.m_touchList_KeyPress;
			this.m_touchListLite.KeyUp -= this.m_touchList_KeyUp;
		}

		/// <summary>
		/// The mouse and key handlers re-raise the inner list's input events as this control's own.
		/// Handlers attached to the TouchListLite therefore see input that actually lands on the
		/// docked inner list.
		/// </summary>
		private void m_touchList_KeyPress(Object sender, KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		private void m_touchList_KeyUp(Object sender, KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		private void m_touchList_KeyDown(Object sender, KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}

		private void m_touchList_MouseDown(Object sender, MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		private void m_touchList_MouseMove(Object sender, MouseEventArgs e)
		{
			base.OnMouseMove(e);
		}

		private void m_touchList_MouseUp(Object sender, MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		/// <summary>
		/// These accessors rely on the add order in InitializeRowStyle: item 0 is the left image, 1
		/// is Text1, 2 is Text2 and 3 is the right image. Reordering the adds breaks every property
		/// below. The "as" cast then yields null and the caller throws.
		/// </summary>
		private ItemStyleImage GetImageItemRowTop()
		{
			return this.m_touchListLite.RowStyles[0].ItemStyles[0] as ItemStyleImage;
		}

		private ItemStyleImage GetImageItemRowSelected()
		{
			return this.m_touchListLite.RowStyles[1].ItemStyles[0] as ItemStyleImage;
		}

		private ItemStyleText GetText1ItemRowTop()
		{
			return this.m_touchListLite.RowStyles[0].ItemStyles[1] as ItemStyleText;
		}

		private ItemStyleText GetText1ItemRowSelected()
		{
			return this.m_touchListLite.RowStyles[1].ItemStyles[1] as ItemStyleText;
		}

		private ItemStyleText GetText2ItemRowTop()
		{
			return this.m_touchListLite.RowStyles[0].ItemStyles[2] as ItemStyleText;
		}

		private ItemStyleText GetText2ItemRowSelected()
		{
			return this.m_touchListLite.RowStyles[1].ItemStyles[2] as ItemStyleText;
		}

		private ItemStyleImage GetRightImageItemRowTop()
		{
			return this.m_touchListLite.RowStyles[0].ItemStyles[3] as ItemStyleImage;
		}

		private ItemStyleImage GetRightImageItemRowSelected()
		{
			return this.m_touchListLite.RowStyles[1].ItemStyles[3] as ItemStyleImage;
		}

		/// <summary>
		/// Gets or sets the text font associated with this row item.
		/// </summary>
		[Browsable(true)]
		[Category("Item - Text1")]
		[Description("Gets or sets the text font associated with this row item.")]
		public Font Text1Font
		{
			// The getter returns the normal row's font instance, and the setter gives each row
			// style its own clone. Changing the returned Font object does not reach the selected
			// row.
			get
			{
				return this.GetText1ItemRowTop().Font;
			}

			set
			{
				this.GetText1ItemRowTop().Font = (Font)value.Clone();
				this.GetText1ItemRowSelected().Font = (Font)value.Clone();

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text1 font] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText1Font()
		{
			// Serialization compares name, size and style against the values set in
			// InitializeRowStyle and ResetText1Font. Keep all three places in agreement.
			return this.Text1Font.Name.Equals("Microsoft Sans Serif") == false || this.Text1Font.Size != 8.0F || this.Text1Font.Style != FontStyle.Regular;
		}

		/// <summary>
		/// Resets the Text1 font to the default system value.
		/// </summary>
		protected virtual void ResetText1Font()
		{
			this.Text1Font = new Font("Microsoft Sans Serif", 8.0F, FontStyle.Regular);
		}

		/// <summary>
		/// Gets or sets the text's fore color.
		/// </summary>
		[Description("Gets or sets the text's fore color.")]
		[Browsable(true)]
		[Category("Item - Text1")]
		public Color Text1ForeColor
		{
			get
			{
				return this.GetText1ItemRowTop().ForeColor;
			}

			set
			{
				// Only the normal row changes. The selected row's color is set separately through
				// Text1ForeColorSelected.
				this.GetText1ItemRowTop().ForeColor = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text1 fore color] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText1ForeColor()
		{
			Color color = this.Text1ForeColor;

			// ToArgb compares the color value alone. A color built from the same ARGB numbers as
			// DimGray counts as the default and is not serialized.
			return color.ToArgb() != Color.DimGray.ToArgb();
		}

		/// <summary>
		/// Resets the Text1 fore color to the default system value.
		/// </summary>
		protected virtual void ResetText1ForeColor()
		{
			this.Text1ForeColor = Color.DimGray;
		}

		/// <summary>
		/// Gets or sets the text's fore color on selected row.
		/// </summary>
		[Browsable(true)]
		[Description("Gets or sets the text's fore color on selected row.")]
		[Category("Item - Text1")]
		public Color Text1ForeColorSelected
		{
			get
			{
				return this.GetText1ItemRowSelected().ForeColor;
			}

			set
			{
				this.GetText1ItemRowSelected().ForeColor = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text1 fore color selected] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText1ForeColorSelected()
		{
			Color color = this.Text1ForeColorSelected;

			return color.ToArgb() != Color.White.ToArgb();
		}

		/// <summary>
		/// Resets the Text1 fore color Selected to the default system value.
		/// </summary>
		protected virtual void ResetText1ForeColorSelected()
		{
			this.Text1ForeColorSelected = Color.White;
		}

		/// <summary>
		/// Gets or sets the text font associated with this row item. The font is cloned and disposed after setting.
		/// </summary>
		[Category("Item - Text2")]
		[Description("Gets or sets the text font associated with this row item. The font is cloned and disposed after setting.")]
		[Browsable(true)]
		public Font Text2Font
		{
			get
			{
				return this.GetText2ItemRowTop().Font;
			}

			// The caller's Font is disposed once both clones are made. It must not be used again
			// after assignment. ResetText2Font passes a fresh Font for that reason.
			set
			{
				this.GetText2ItemRowTop().Font = (Font)value.Clone();
				this.GetText2ItemRowSelected().Font = (Font)value.Clone();
				value.Dispose();
				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text2 font] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText2Font()
		{
			return this.Text2Font.Name.Equals("Microsoft Sans Serif") == false || this.Text2Font.Size != 8.0F || this.Text2Font.Style != FontStyle.Regular;
		}

		/// <summary>
		/// Resets the Text2 Font to the default system value.
		/// </summary>
		protected virtual void ResetText2Font()
		{
			this.Text2Font = new Font("Microsoft Sans Serif", 8.0F, FontStyle.Regular);
		}

		/// <summary>
		/// Gets or sets the text's fore color.
		/// </summary>
		[Browsable(true)]
		[Category("Item - Text2")]
		[Description("Gets or sets the text's fore color.")]
		public Color Text2ForeColor
		{
			get
			{
				return this.GetText2ItemRowTop().ForeColor;
			}

			set
			{
				this.GetText2ItemRowTop().ForeColor = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text2 fore color] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText2ForeColor()
		{
			Color color = this.Text2ForeColor;

			return color.ToArgb() != Color.DimGray.ToArgb();
		}

		/// <summary>
		/// Resets the Text2 fore color to the default system value.
		/// </summary>
		protected virtual void ResetText2ForeColor()
		{
			this.Text2ForeColor = Color.DimGray;
		}

		/// <summary>
		/// Gets or sets the text's fore color on selected row.
		/// </summary>
		[Browsable(true)]
		[Category("Item - Text2")]
		[Description("Gets or sets the text's fore color on selected row.")]
		public Color Text2ForeColorSelected
		{
			get
			{
				return this.GetText2ItemRowSelected().ForeColor;
			}

			set
			{
				this.GetText2ItemRowSelected().ForeColor = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text2 fore color selected] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText2ForeColorSelected()
		{
			Color color = this.Text2ForeColorSelected;

			return color.ToArgb() != Color.White.ToArgb();
		}

		/// <summary>
		/// Resets the Text2 fore color Selected to the default system value.
		/// </summary>
		protected virtual void ResetText2ForeColorSelected()
		{
			this.Text2ForeColorSelected = Color.White;
		}

		/// <summary>
		/// Enables or disables stretching image.
		/// </summary>
		[Description("Enables or disables stretching image.")]
		[Browsable(true)]
		[Category("Item - Left Image")]
		public Boolean LeftImageStretchImage
		{
			get
			{
				return this.GetImageItemRowTop().StretchImage;
			}

			set
			{
				// Image, bounds and alignment settings are written to both the normal and selected
				// row styles. A row keeps the same layout whether selected or not.
				this.GetImageItemRowTop().StretchImage = value;
				this.GetImageItemRowSelected().StretchImage = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Enables or disables stretching image.
		/// </summary>
		[Browsable(true)]
		[Description("Enables or disables stretching image.")]
		[Category("Item - Right Image")]
		public Boolean RightImageStretchImage
		{
			get
			{
				return this.GetRightImageItemRowTop().StretchImage;
			}

			set
			{
				this.GetRightImageItemRowTop().StretchImage = value;
				this.GetRightImageItemRowSelected().StretchImage = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Specifies the Bounds of the ItemStyle inside the row.
		/// </summary>
		[Browsable(true)]
		[Description("Specifies the Bounds of the ItemStyle inside the row.")]
		[Category("Item - Left Image")]
		public Rectangle LeftImageBounds
		{
			get
			{
				return this.GetImageItemRowTop().Bounds;
			}
			set
			{
				this.GetImageItemRowTop().Bounds = value;
				this.GetImageItemRowSelected().Bounds = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Specifies the Bounds of the ItemStyle inside the row.
		/// </summary>
		[Description("Specifies the Bounds of the ItemStyle inside the row.")]
		[Browsable(true)]
		[Category("Item - Right Image")]
		public Rectangle RightImageBounds
		{
			get
			{
				return this.GetRightImageItemRowTop().Bounds;
			}
			set
			{
				this.GetRightImageItemRowTop().Bounds = value;
				this.GetRightImageItemRowSelected().Bounds = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Specifies the Bounds of the ItemStyle inside the row.
		/// </summary>
		[Browsable(true)]
		[Description("Specifies the Bounds of the ItemStyle inside the row.")]
		[Category("Item - Text1")]
		public Rectangle Text1Bounds
		{
			get
			{
				return this.GetText1ItemRowTop().Bounds;
			}
			set
			{
				this.GetText1ItemRowTop().Bounds = value;
				this.GetText1ItemRowSelected().Bounds = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Specifies the Bounds of the ItemStyle inside the row.
		/// </summary>
		[Browsable(true)]
		[Description("Specifies the Bounds of the ItemStyle inside the row.")]
		[Category("Item - Text2")]
		public Rectangle Text2Bounds
		{
			get
			{
				return this.GetText2ItemRowTop().Bounds;
			}
			set
			{
				this.GetText2ItemRowTop().Bounds = value;
				this.GetText2ItemRowSelected().Bounds = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Gets or sets the item's alignment.
		/// </summary>
		[Editor("EvreRex.AlignmentEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Browsable(true)]
		[Description("Gets or sets the item's alignment.")]
		[Category("Item - LeftImage")]
		public Alignment LeftImageAlignment
		{
			get
			{
				return this.GetImageItemRowTop().Alignment;
			}
			set
			{
				this.GetImageItemRowTop().Alignment = value;
				this.GetImageItemRowSelected().Alignment = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [left image alignment] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeLeftImageAlignment()
		{
			return this.LeftImageAlignment != Alignment.MiddleLeft;
		}

		/// <summary>
		/// Resets the Image's alignment to the default system value.
		/// </summary>
		protected virtual void ResetLeftImageAlignment()
		{
			this.LeftImageAlignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Gets or sets the item's alignment.
		/// </summary>
		[Editor("EvreRex.AlignmentEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Category("Item - Text1")]
		[Browsable(true)]
		[Description("Gets or sets the item's alignment.")]
		public Alignment Text1Alignment
		{
			get
			{
				return this.GetText1ItemRowTop().Alignment;
			}
			set
			{
				this.GetText1ItemRowTop().Alignment = value;
				this.GetText1ItemRowSelected().Alignment = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text1 alignment] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText1Alignment()
		{
			return this.Text1Alignment != Alignment.MiddleLeft;
		}

		/// <summary>
		/// Resets the Text1 alignment to the default system value.
		/// </summary>
		protected virtual void ResetText1Alignment()
		{
			this.Text1Alignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Gets or sets whether the text of the items in the list should be wrapped.
		/// </summary>
		[Description("Gets or sets whether the text of the items in the list should be wrapped.")]
		[Browsable(true)]
		[Category("Appearance")]
		public Boolean ItemTextWrapping
		{
			get
			{
				return m_wrapping;
			}

			set
			{
				// The flag is stored even if the inner list or its styles are missing.
				// InitializeRowStyle reads it when it builds the text items.
				if (m_wrapping != value)
				{
					m_wrapping = value;

					if ((this.m_touchListLite != null) && (this.m_touchListLite.RowStyles != null) && (this.m_touchListLite.RowStyles.Count > 0))
					{
						// Walks every row style and every text item rather than using the fixed
						// indices. Any extra text item added later gets wrapping too.
						foreach (RowStyle m_RowStyle in this.m_touchListLite.RowStyles)
						{
							if ((m_RowStyle.ItemStyles != null) && (m_RowStyle.ItemStyles.Count > 0))
							{
								foreach (ItemStyle itemStyle in m_RowStyle.ItemStyles)
								{
									if (itemStyle is ItemStyleText)
									{
										(itemStyle as ItemStyleText).TextWrapEnabled = m_wrapping;
									}
								}
							}
						}
					}

					this.InvalidateTouchList();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether [item text wrapping should be serialized].
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeItemTextWrapping()
		{
			return this.ItemTextWrapping;
		}

		protected virtual void ResetItemTextWrapping()
		{
			this.ItemTextWrapping = false;
		}

		/// <summary>
		/// Gets or sets the item's alignment.
		/// </summary>
		[Browsable(true)]
		[Category("Item - Text2")]
		[Description("Gets or sets the item's alignment.")]
		[Editor("EvreRex.AlignmentEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public Alignment Text2Alignment
		{
			get
			{
				return this.GetText2ItemRowTop().Alignment;
			}
			set
			{
				this.GetText2ItemRowTop().Alignment = value;
				this.GetText2ItemRowSelected().Alignment = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [text2 alignment] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeText2Alignment()
		{
			return this.Text2Alignment != Alignment.MiddleLeft;
		}

		/// <summary>
		/// Resets the Text2 alignment to the default system value.
		/// </summary>
		protected virtual void ResetText2Alignment()
		{
			this.Text2Alignment = Alignment.MiddleLeft;
		}

		/// <summary>
		/// Gets or sets the item's alignment.
		/// </summary>
		[Category("Item - Right Image")]
		[Editor("EvreRex.AlignmentEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9, Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		[Browsable(true)]
		[Description("Gets or sets the item's alignment.")]
		public Alignment RightImageAlignment
		{
			get
			{
				return this.GetRightImageItemRowTop().Alignment;
			}
			set
			{
				this.GetRightImageItemRowTop().Alignment = value;
				this.GetRightImageItemRowSelected().Alignment = value;

				this.InvalidateTouchList();
			}
		}

		/// <summary>
		/// Returns whether [right image alignment] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeRightImageAlignment()
		{
			return this.RightImageAlignment != Alignment.MiddleRight;
		}

		/// <summary>
		/// Resets the Right image alignment to the default system value.
		/// </summary>
		protected virtual void ResetRightImageAlignment()
		{
			this.RightImageAlignment = Alignment.MiddleRight;
		}

		private void InvalidateTouchList()
		{
			this.m_touchListLite.UpdateControl();
		}

		/// <summary>
		/// The default layout for a row 36 pixels high is as follows. The left image spans x 4 to
		/// 36. Text1 and Text2 share x 40 to 106, with Text1 in the top half (y 0, height 18) and
		/// Text2 in the bottom half (y 18, height 18). The right image spans x 110 to 142.
		/// </summary>
		private void InitializeRowStyle()
		{
			const Int32 rowHeight = 36;

			this.m_RowStyle1 = new RowStyle();
			this.m_RowStyle1.RowHeight = rowHeight;

			var rectImage = new Rectangle(4, 0, 32, this.m_RowStyle1.RowHeight);
			var rectText1 = new Rectangle(40, 0, 66, this.m_RowStyle1.RowHeight / 2);
			var rectText2 = new Rectangle(40, this.m_RowStyle1.RowHeight / 2, 66, this.m_RowStyle1.RowHeight / 2);
			var rectRightImage = new Rectangle(110, 0, 32, this.m_RowStyle1.RowHeight);

			var imageItem = new ItemStyleImage();

			imageItem.Alignment = Alignment.MiddleLeft;
			imageItem.Bounds = rectImage;
			// Anchors keep the images at their edges and let the text items stretch between them
			// when the control is wider than the default layout.
			imageItem.Anchor = AnchorStyles.Left;
			imageItem.Name = "ItemStyleImage1";
			// DisplayMember names select which part of each delimited item string the style shows.
			// They follow the documented order: left image index, Text1, Text2, right image index.
			imageItem.DisplayMember = "LeftImageIndex";
			this.m_RowStyle1.ItemStyles.Add(imageItem);

			var mTextItemTop = new ItemStyleText();

			mTextItemTop.Alignment = Alignment.MiddleLeft;
			mTextItemTop.Bounds = rectText1;
			mTextItemTop.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			mTextItemTop.Font = new Font("Microsoft Sans Serif", 8.0F, FontStyle.Regular);
			mTextItemTop.ForeColor = Color.DimGray;
			mTextItemTop.Name = "Text1";
			mTextItemTop.DisplayMember = "Text1";
			mTextItemTop.TextWrapEnabled = this.ItemTextWrapping;
			this.m_RowStyle1.ItemStyles.Add(mTextItemTop);

			var mTextItemBottom = new ItemStyleText();

			mTextItemBottom.Alignment = Alignment.MiddleLeft;
			mTextItemBottom.Bounds = rectText2;
			mTextItemBottom.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			mTextItemBottom.Font = new Font("Microsoft Sans Serif", 8.0F, FontStyle.Regular);
			mTextItemBottom.ForeColor = Color.DimGray;
			mTextItemBottom.Name = "Text2";
			mTextItemBottom.DisplayMember = "Text2";
			mTextItemBottom.TextWrapEnabled = this.ItemTextWrapping;
			this.m_RowStyle1.ItemStyles.Add(mTextItemBottom);

			var RightImageItem = new ItemStyleImage();

			RightImageItem.Alignment = Alignment.MiddleRight;
			RightImageItem.Bounds = rectRightImage;
			RightImageItem.Anchor = AnchorStyles.Right;
			RightImageItem.Name = "ItemStyleImage2";
			RightImageItem.DisplayMember = "RightImageIndex";
			this.m_RowStyle1.ItemStyles.Add(RightImageItem);

			this.m_RowStyle1.Name = "NormalRow";

			// The selected style is built as a copy after all items are added to the normal style.
			// Anything added to m_RowStyle1 after this line does not reach the selected row.
			this.m_RowStyle2 = new RowStyle(this.m_RowStyle1);
			this.m_RowStyle2.Name = "SelectedRow";
			this.m_RowStyle2.ShowCursorInDesigner = true;

			// Add order fixes the indices 0 and 1 used by Row.DefaultNormalRowStyle,
			// Row.DefaultSelectedRowStyle and every RowStyles[n] lookup in this class.
			this.m_touchListLite.RowStyles.Add(this.m_RowStyle1);
			this.m_touchListLite.RowStyles.Add(this.m_RowStyle2);
		}

		private void m_touchList_EnterPressed(Object sender, EventArgs e)
		{
			this.OnItemEntered();
		}

		/// <summary>
		/// Selection changes made inside the inner list are re-raised as SelectedItemChanged here.
		/// Changes through the SelectedIndex setter raise it there as well.
		/// </summary>
		private void m_touchList_SelectedIndexChanged(Object sender, SelectedIndexChangedEventArgs e)
		{
			this.OnSelectedItemChanged();
		}

		private void m_touchList_SelectedItemPressed(Object sender, EventArgs e)
		{
			this.OnSelectedItemPressed();
		}

		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.ParentChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// The subscription moves from the old parent to the new one, so only the current
			// parent's GraphicsChanged events are forwarded.
			if ((m_parent != null) && (m_parent is IControlBitmap))
			{
				(m_parent as IControlBitmap).GraphicsChanged -= this.OnParentGraphicsChanged;
			}

			if (this.Parent is IControlBitmap)
			{
				(this.Parent as IControlBitmap).GraphicsChanged += this.OnParentGraphicsChanged;
			}

			// The parent is remembered so the handler can still be detached after this.Parent has
			// already changed.
			m_parent = this.Parent;

			base.OnParentChanged(e);
		}

		/// <summary>
		/// Re-raises the parent's bitmap change as this control's GraphicsChanged, with this
		/// control as sender and the parent's event args passed through.
		/// </summary>
		private void OnParentGraphicsChanged(Object sender, EventArgs e)
		{
			if (m_GraphicsChanged != null)
			{
				this.m_GraphicsChanged(this, e);
			}
		}

		/// <summary>
		/// Left empty because the docked inner list covers the whole client area and does its own
		/// drawing.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.SetTouchListBounds();
		}

		private void SetTouchListBounds()
		{
			if (this.m_touchListLite != null)
			{
				// The inner list is also docked to fill the control. Copying the size keeps it
				// matching even before docking layout has run.
				this.m_touchListLite.Size = this.Size;
			}
		}

		private Boolean IsInDesignMode()
		{
			String assemblyLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;

			// Decides design mode by whether the assembly's path contains "VisualStudio".
			return assemblyLocation.Contains("VisualStudio");
		}

		protected virtual void OnSelectedItemChanging(IndexEventArgs args)
		{
			if (m_changingCalls != null)
			{
				this.m_changingCalls(this, args);
			}
		}

		protected virtual void OnSelectedItemChanged()
		{
			if (m_changedCalls != null)
			{
				this.m_changedCalls(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the index of selected item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Category("Appearance")]
		[Description("Gets or sets the index of selected item.")]
		public Int32 SelectedIndex
		{
			get
			{
				return this.m_touchListLite.SelectedIndex;
			}

			set
			{
				// Setting the current value does nothing and raises no events.
				if (this.m_touchListLite.SelectedIndex != value)
				{
					// Indices at or beyond the row count are ignored without an exception.
					// Negative values are not rejected, and -1 clears the selection.
					if (value < this.m_touchListLite.AllRowsCount)
					{
						// The args carry the old and new index, and a SelectedItemChanging handler
						// can cancel the change by setting Cancel.
						IndexEventArgs e = new IndexEventArgs(this.m_touchListLite.SelectedIndex, value);
						this.OnSelectedItemChanging(e);

						if (e.Cancel == false)
						{
							this.m_touchListLite.SelectedIndex = value;
							// Scrolls the new row into view before repainting, so the paint shows
							// the final scroll position.
							this.m_touchListLite.EnsureVisible(this.m_touchListLite.SelectedIndex, false, SelectionType.ByDeveloper);

							this.m_touchListLite.RefreshForeground();

							this.OnSelectedItemChanged();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns whether [selected index] should be serialized in the Designer.
		/// </summary>
		/// <returns>
		/// true if it is not using the default value; otherwise, false.
		/// </returns>
		protected virtual Boolean ShouldSerializeSelectedIndex()
		{
			return this.SelectedIndex != -1;
		}

		/// <summary>
		/// Resets the selected index to the default system value.
		/// </summary>
		protected virtual void ResetSelectedIndex()
		{
			this.SelectedIndex = -1;
		}

		/// <summary>
		/// Please use SelectedIndex instead.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("Appearance")]
		[Description("Gets or sets the index of selected item.")]
		[Obsolete("Please use SelectedIndex instead.")]
		public Int32 SelectedItemIndex
		{
			get
			{
				return this.SelectedIndex;
			}

			set
			{
				this.SelectedIndex = value;
			}
		}

		/// <summary>
		/// Gets the selected item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Object SelectedItem
		{
			get
			{
				return this.m_touchListLite.SelectedItem;
			}
		}



		private void AssociateImageWithItemStyle()
		{
			foreach (ItemStyle itemStyle in this.m_RowStyle1.ItemStyles)
			{
				if (itemStyle is ItemStyleImage)
				{
					(itemStyle as ItemStyleImage).ImageList = this.m_imageList;
				}
			}

			// Both styles are updated separately because the selected style holds its own copies
			// of the image items.
			foreach (ItemStyle itemStyle in this.m_RowStyle2.ItemStyles)
			{
				if (itemStyle is ItemStyleImage)
				{
					(itemStyle as ItemStyleImage).ImageList = this.m_imageList;
				}
			}
		}

		public void BeginInit()
		{

		}

		public void EndInit()
		{

		}

		/// <summary>
		/// Gets the my background.
		/// </summary>
		/// <param name="gfx">The GFX.</param>
		/// <param name="anArea">An area. The area of the background image to draw.</param>
		public void GetMyBackground(Graphics gfx, Rectangle anArea)
		{
			if ((this.Parent == null) || (this.Parent == null))
			{
				return;
			}

			// Converts the area from this control's coordinates to the parent's by adding this
			// control's position. For example, Bounds at (10, 20) and an area of (0, 0, 50, 50)
			// ask the parent for (10, 20, 50, 50).
			if (this.Parent is IControlBitmap)
			{
				(this.Parent as IControlBitmap).GetMyBackground(gfx, new Rectangle(this.Bounds.X + anArea.X, this.Bounds.Y + anArea.Y, anArea.Width, anArea.Height));
			}
		}

		/// <summary>
		/// Occurs when the rendered bitmap of the control is changed.
		/// </summary>
		[Browsable(false)]
		[Description("Occurs, when the rendered bitmap of the control is changed.")]
		[Category("Action")]
		public event GraphicsChangedEventHandler GraphicsChanged
		{
			add
			{
				m_GraphicsChanged += value;
			}

			remove
			{
				m_GraphicsChanged -= value;
			}
		}
	}
}
