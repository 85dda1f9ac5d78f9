namespace EvreRex.ToolBar
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
   using EvreRex.Common.Layout;
	using EvreRex.Common;

   [Designer("EvreRex.ToolBar.TabPageDesigner,  EvreRex.ToolBar.Designer.NET35, Version=3.5.0.8, Culture=neutral, PublicKeyToken=d07520d8a3e7b282")]
   [DefaultBindingProperty("Title")]
   [DesignTimeVisibleAttribute(false)]
   public class TabPage : DoubleBufferingControl, INotifyPropertyChanged
   {
      private Bitmap m_Image;
      private bool m_bStretchBackground;
      private Tool m_Tab;
      /// <summary>
      /// These static colours are shared by every page and serve only as serialization baselines.
      /// </summary>
      private static Color m_TitleNormalColor = Color.White;
      private static Color m_TitleNormalSelectedColor = Color.White;
      private static Color m_TitleNormalColorSelected = Color.Black;
      private bool m_bDisposed;
      private PropertyChangedEventHandler m_PropertyChangedDelegateList;
      private Dictionary <Control, AnchorStyles> m_aHighlightedControls = new Dictionary<Control,AnchorStyles>();

      public TabPage()
      {
         // These defaults are the baselines the ShouldSerialize methods compare against:
         // stretching on, Verdana 8 regular, and opacity 70. The two fonts are separate instances,
         // so each can be changed or disposed on its own.
         m_bStretchBackground = true;
         m_Tab = new Tool();
         m_Tab.Font = new Font("Verdana", 8, FontStyle.Regular);
         m_Tab.FontSelected = new Font("Verdana", 8, FontStyle.Regular);
         m_bDisposed = false;
         BackgroundOpacityPercent = 70;
      }
      
      public override Color BackColor
      {
         get
         {
            return base.BackColor;
         }
         set
         {
            // The background is rebuilt only on an actual change.
            if(base.BackColor != value)
            {
               base.BackColor = value;
               RedrawBackground();
            }
         }
      }

      internal Tool GetTool()
      {
         return m_Tab;
      }
      internal void SetTool( Tool t )
      {
         // Every delegating property reads the Tool set here, so replacing it changes all of them
         // at once.
         m_Tab = t;
      }

      /// <summary> Starts a batch of layout changes that EndInit applies at once. </summary>
      public void BeginInit()
      {
         SuspendLayout();
      }

      /// <summary> Applies the layout changes made since BeginInit. </summary>
      public void EndInit()
      {
         ResumeLayout();
      }
 
      /// <summary> Sets or gets whether Tool is enabled. </summary>
      public bool Enabled
      {
         // This member hides Control.Enabled rather than overriding it. Code that holds the page
         // as a Control reaches the base property instead, not the Tool.
         get
         {
            return m_Tab.Enabled;
         }
         set
         {
            m_Tab.Enabled = value;
         }
      }

      /// <summary> Gets or sets the imagelist index value of the icon image displayed on the control. This property will raise the PropertyChanged Event.</summary>
      [Category("Image")]
      [Description("Specifies index for image from ImageCollection.")]
      [Browsable(true)]
      public int ImageIndex
      {
         get { return m_Tab.ImageIndex; }
         set { m_Tab.ImageIndex = value; }
      }

      /// <summary> Resets the iamge index to it's default value. </summary>
      protected virtual void ResetImageIndex()
      {
         ImageIndex = 0;
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeImageIndex()
      {
         return ImageIndex != 0;
      }

      /// <summary> Gets or sets the imagelist index value of the icon image displayed on the control if it is selected.</summary>
      [Category("Image")]
      [Description("Specifiec which image from TImageCollection should by painted if Tool is selected.")]
      [Browsable(true)]
      public int ImageSelectedIndex
      {
         get { return m_Tab.ImageSelectedIndex; }
         set { m_Tab.ImageSelectedIndex = value; }
      }
      
      /// <summary> Resets the image selected index to it's default value. </summary>
      protected virtual void ResetImageSelectedIndex()
      {
         ImageSelectedIndex = 0;
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeImageSelectedIndex()
      {
         return ImageSelectedIndex != 0;
      }

      protected override bool ShouldSerializeBackgroundOpacityPercent()
      {
         return BackgroundOpacityPercent != 70;
      }

      /// <summary> Gets or sets, whether image should be resized to size of area for image. </summary>
      [Category("Image")]
      [Description("Specifies if image should be resized to size of area for image.")]
      [Browsable(true)]
      public bool StretchImage
      {
         get { return m_Tab.StretchImage; }
         set { m_Tab.StretchImage = value; }
      }

      /// <summary> Resets the stretch image property to it's default value. </summary>
      protected virtual void ResetStretchImage()
      {
         StretchImage = true;
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeStretchImage()
      {
         return !StretchImage;
      }

      [Category("Title")]
      [Description("Specifies text position in Text area.")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public Margins TitleMargins
      {
         get { return m_Tab.TextMargins; }
         set { m_Tab.TextMargins = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleMargins()
      {
         // Margins are serialized unless all four sides are 3.
         return TitleMargins.Left != 3 || TitleMargins.Right != 3 || TitleMargins.Top != 3 || TitleMargins.Bottom != 3;
      }

      /// <summary> Resets the TitleMargins to it's default value. </summary>
      protected virtual void ResetTitleMargins()
      {
         m_Tab.ResetTextMargins();
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Obsolete("This property is obsolete. Use Title property instead.")]
      public override string Text
      {
         get { return this.Title; }
         set { this.Title = value; }
      }

      /// <summary> Gets or sets the contained text associated with the control. </summary>
      [Category("Title")]
      [Description("Specifies the Text.")]
      [Browsable(true)]
      public string Title
      {
         get { return m_Tab.Text; }
         set 
         {
            // PropertyChanged is raised only when the text actually changes.
            if (m_Tab.Text != value)
            {
               m_Tab.Text = value;
               OnPropertyChanged(new PropertyChangedEventArgs("Title"));
            }
         }
      }
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitle()
      {
         return this.Title != string.Empty;
      }
      [Category("Image")]
      [Description("Defines Image alignment within its area.")]
      [Browsable(true)]
      public Alignment ImageAlignment
      {
         get { return m_Tab.ImageAlignment; }
         set { m_Tab.ImageAlignment = value; }
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeImageAlignment()
      {
         return ImageAlignment != Alignment.MiddleLeft;
      }

      [Category("Image")]
      [Description("Specifies image position within Tool's client area.")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Browsable(true)]
      public Margins ImageMargins
      {
         // The getter creates a Tool when none is set. The setter silently ignores the value in
         // that case.
         get { if (m_Tab == null) m_Tab = new Tool(); 
                       return m_Tab.ImageMargins; }
         set { if (m_Tab != null) m_Tab.ImageMargins = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeImageMargins()
      {
         return ImageMargins.Left != 3 || ImageMargins.Right != 3 || ImageMargins.Top != 3 || ImageMargins.Bottom != 3;
      }

      /// <summary> Resets the image margins to it's default values. </summary>
      protected virtual void ResetImageMargins()
      {
         m_Tab.ResetImageMargins();
      }
      
      /// <summary> Gets or sets the alignment of the information on the control. </summary>
      [Category("Title")]
      [Description("Define Text alignment in area for text.")]
      [Browsable(true)]
      public Alignment TitleAlignment
      {
         get { return m_Tab.TextAlignment; }
         set { m_Tab.TextAlignment = value; }
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleAlignment()
      {
         return TitleAlignment != Alignment.MiddleCenter;
      }

      /// <summary> Font property will not be visible in PropertyGrid of designer. </summary>
      [Browsable(false)]
      [Obsolete("Font property is obsolete. Use TitleFont property instead.")]
      public override Font Font
      {
         // Base control font...we don't use it, so make it unbrowsable
         get { return m_Tab.Font; }
         // This writes the same Tool font as TitleFont.
         set { m_Tab.Font = value; }
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeFont()
      {
         return Font.Name != "Verdana" || Font.Size != 8 || Font.Style != FontStyle.Regular;
      }

      [Category("Title")]
      [Description("Define font style used for drawing Text.")]
      [Browsable(true)]
      public Font TitleFont
      {
         get { return m_Tab.Font; }
         set { m_Tab.Font = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleFont()
      {
         // TitleFont and Font read the same Tool font, so both share one test.
         return ShouldSerializeFont();
      }

      [Category("Title")]
      [Description("Define font style used for drawing Text when tool is selected.")]
      [Browsable(true)]
      public Font TitleFontSelected
      {
         get { return m_Tab.FontSelected; }
         set { m_Tab.FontSelected = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleFontSelected()
      {
         return TitleFontSelected.Name != "Verdana" || TitleFontSelected.Size != 8 || TitleFontSelected.Style != FontStyle.Regular;
      }

      /// <summary>ForeColor property will not be visible in PropertyGrid of designer. </summary>
      [Browsable(false)]
      [Obsolete("This property is obsolete. Use TitleColor instead.")]
      public override Color ForeColor
      {
         get { return m_Tab.ForeColor; }
         // This writes the same Tool colour as TitleColor.
         set { m_Tab.ForeColor = value; }
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeForeColor()
      {
         return ForeColor != m_TitleNormalColor;
      }

      [Category("Title")]
      [Description("Define color used for drawing Title.")]
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
      public Color TitleColor
      {
         get { return m_Tab.ForeColor; }
         set { m_Tab.ForeColor = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleColor()
      {
         return TitleColor != m_TitleNormalSelectedColor;
      }

      [Category("Title")]
      [Description("Define color used for drawing Title when it is selected.")]
      [Browsable(true)]
      public Color TitleColorSelected
      {
         get { return m_Tab.ForeColorSelected; }
         set { m_Tab.ForeColorSelected = value; }
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeTitleColorSelected()
      {
         return TitleColorSelected != m_TitleNormalColorSelected;
      }
      
      [Category("Appearance")]
      [Description("Enables or disables the background image stretching.")]
      [Browsable(true)]
      public bool StretchBackground
      {
         get { return m_bStretchBackground; }
         set 
         {
            // Both the redraw and the notification are skipped when the value is unchanged.
            if(m_bStretchBackground != value)
            {
               m_bStretchBackground = value;
               RedrawBackground();
               OnPropertyChanged(new PropertyChangedEventArgs("StretchBackground"));
            }
         }
      }

      /// <summary> Resets the stretch background property to it's default value. </summary>
      protected virtual void ResetStretchBackground()
      {
         StretchBackground = true;
      }

      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeStretchBackground()
      {
         return !StretchBackground;
      }
      
      [Browsable(false)]
      [Obsolete("This property is no longer used. DoubleBuffering is turned on by default.")]
      public bool EnableDoubleBuffering
      {
         // The getter always returns true and the setter ignores its value. The property is never
         // serialized.
         get {return true;}
         set {;}
      }

      protected virtual bool ShouldSerializeEnableDoubleBuffering()
      {
         return false;
      }

      [Category("Appearance")]
      [Description("Specifies the background image.")]
      [Browsable(true)]
      public Bitmap BackgroundImage
      {
         get { return m_Image; }
         set
         {
            // The page owns the bitmap it holds. The previous bitmap is disposed on replacement,
            // and the current one is disposed in Dispose, so callers must not keep using a bitmap
            // once it has been handed over.
            if(m_Image != null && m_Image != value)
            {
               m_Image.Dispose();
            }
            m_Image = value;
            RedrawBackground();
            OnPropertyChanged(new PropertyChangedEventArgs("BackgroundImage"));
         }
      }

      /// <summary> Resets the background image to it's default value. </summary>
      protected virtual void ResetBackgroundImage()
      {
         BackgroundImage = null;
      }
      
      /// <summary> Determines if this property should be serialized. </summary>
      protected virtual bool ShouldSerializeBackgroundImage()
      {
         return this.BackgroundImage != null;
      }

      [Obsolete("This property is obsolete. Use GetMyBackground method instead and provide a Graphics object which should be used to paint the background image on.")]
      [Browsable(false)]
      public Bitmap OffscreenImage
      {
         get { return m_BmpControlBitmap; }
      }

#region INotifyPropertyChanged Members
      
      public event PropertyChangedEventHandler PropertyChanged
      {
         // Synchronized add and remove lock on this instance.
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         add { m_PropertyChangedDelegateList += value; }
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         remove { m_PropertyChangedDelegateList -= value; }
      }

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if(m_PropertyChangedDelegateList != null)
         {
            m_PropertyChangedDelegateList(this, e);
         }
      }
#endregion

/// <summary> Forces the control to redraw the background. </summary>
      public virtual void RefreshBackground()
      {
         // This calls the base method directly, so an override of RedrawBackground in this class
         // or a descendant is bypassed.
         base.RedrawBackground();
      }

      /// <summary> Overriden in it's decendents. </summary>
      protected override void Draw(Graphics gxOff)
      {
      }

      /// <summary> Draws the background for this control. </summary>
      protected override void DrawBackGround(Graphics gxBack)
      {
         Rectangle rect;

         //Fill it with the back color.  
         gxBack.Clear( BackColor );

         // A page's own image takes precedence over the bitmap shared through TabControl. If
         // neither is set, only the BackColor fill remains.
         Bitmap img = m_Image != null ? m_Image : TabControl.staticBackgroundBitmap != null ? TabControl.staticBackgroundBitmap : null;
         if (img != null)
         {
            // The source is always the whole image. With stretching on, a 100x50 image fills a
            // 200x100 page at twice its size. With stretching off, it is drawn at its natural size
            // from the top-left and clipped by the control.
            rect = new Rectangle(0, 0, img.Width, img.Height);

            //Or just paint a bitmap if you have one. You should specify BackColor for TabPage in that case.
            if(m_bStretchBackground)
               gxBack.DrawImage(img, this.ClientRectangle, rect, GraphicsUnit.Pixel);
            else
               gxBack.DrawImage(img, rect, rect, GraphicsUnit.Pixel);
         }
      }

      /// <summary> Cleanup outstanding resources before shutting down. </summary>
      protected override void Dispose(bool disposing)
      {
         // The m_bDisposed guard means a second call skips the image disposal even though
         // base.Dispose still runs.
         base.Dispose(disposing);

         if(!m_bDisposed)
         {
            if(disposing)
            {
               if(m_Image != null)
               {
                  m_Image.Dispose();
                  m_Image = null;
               }
            }
            m_bDisposed = true;
         }
      }

      internal void SetControlsAnchorTopLeft()
      {
         
         foreach (Control child in this.Controls)
         {
            // Dictionary.Add throws ArgumentException on a duplicate key. Each call must therefore
            // be paired with RestoreControlAnchors before the next call.
            m_aHighlightedControls.Add(child, child.Anchor);
            child.Anchor = AnchorStyles.Left | AnchorStyles.Top;
         }
      }

      internal void RestoreControlAnchors()
      {
         // Only children present both when the anchors were saved and now are restored. Children
         // added since then keep whatever anchor they have.
         foreach (Control child in this.Controls)
         {
            if (m_aHighlightedControls.ContainsKey(child))
            {
               child.Anchor = m_aHighlightedControls[child];
            }
         }
         // Clearing the saved anchors lets the next SetControlsAnchorTopLeft start without
         // duplicate keys.
         m_aHighlightedControls.Clear();
      }
   }
   
	/// <summary>TabPageCollection name and methods should be unchanged as in some way implement IList. Designers looks for these names.</summary>
   [DesignTimeVisibleAttribute(true)]
   public class TabPageCollection : CollectionBase, INotifyPropertyChanged, IDisposable
   {
      private TabControl m_tabControl;
      private bool m_bDisposed;
      private TabPageCollectionChangedEventHandler m_InsertCompleteDelegateList;
      private TabPageCollectionChangedEventHandler m_RemoveCompleteDelegateList;
      private TabPageCollectionChangedEventHandler m_RemoveDelegateList;
      private PropertyChangedEventHandler m_PropertyChangedDelegateList;
      public TabPageCollection(TabControl parent)
      {
         m_tabControl = parent;
         m_bDisposed = false;
      }

      public int Add(TabPage value)
      {
         return this.List.Add(value);
      }

      public event TabPageCollectionChangedEventHandler InsertComplete
      {
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         add { m_InsertCompleteDelegateList += value; }
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         remove { m_InsertCompleteDelegateList -= value; }
      }
      protected override void OnInsertComplete(int index, object value)
      {
         base.OnInsertComplete(index, value);
         // Each inserted page is subscribed so that its own PropertyChanged events bubble up
         // through the collection. OnRemove and OnClear undo this subscription.
         this[index].PropertyChanged += new PropertyChangedEventHandler(Tab_PropertyChanged);
         OnPropertyChanged(new PropertyChangedEventArgs("Count"));
         if (m_InsertCompleteDelegateList != null) m_InsertCompleteDelegateList(this, new TabPageCollectionEventArgs(index, value as TabPage));
      }

      public event TabPageCollectionChangedEventHandler RemoveComplete
      {
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         add { m_RemoveCompleteDelegateList += value; }
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         remove { m_RemoveCompleteDelegateList -= value; }
      }
      protected override void OnRemoveComplete(int index, object value)
      {
         base.OnRemoveComplete(index, value);
         OnPropertyChanged(new PropertyChangedEventArgs("Count"));
         if (m_RemoveCompleteDelegateList != null) m_RemoveCompleteDelegateList(this, new TabPageCollectionEventArgs(index, value as TabPage));
      }


      void Tab_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // A change on any page is forwarded as a collection change whose name is "Tabs[" followed
         // by the page's property name; a Title change on a page arrives as "Tabs[Title".
         OnPropertyChanged(new PropertyChangedEventArgs("Tabs[" + e.PropertyName));
      }

      public int IndexOf(TabPage value)
      {
         return this.List.IndexOf(value);
      }

      public void Insert(int index, TabPage value)
      {
         this.List.Insert(index, value);
      }

      public void Remove(TabPage value)
      {
         this.List.Remove(value);
      }

      public void RemoveAt(int index)
      {
         // Going through Remove routes the removal through OnRemove and OnRemoveComplete, so the
         // unsubscription and both removal events still happen.
         this.Remove(this[index]);
      }

      protected override void OnClear()
      {
         base.OnClear();
         // OnClear runs before the inner list is emptied, so every page is still present and
         // IndexOf returns its current index. A clear raises RemoveEvent for each page and never
         // raises RemoveComplete.
         foreach(TabPage tab in this.List)
         {
            tab.PropertyChanged -= Tab_PropertyChanged;
            if (m_RemoveDelegateList != null) m_RemoveDelegateList(this, new TabPageCollectionEventArgs(this.IndexOf(tab), tab));
         }
      }
      protected override void OnClearComplete()
      {
         base.OnClearComplete();
         // Count is reported only once, after the whole clear, not once per page.
         OnPropertyChanged(new PropertyChangedEventArgs("Count"));
      }

      public event TabPageCollectionChangedEventHandler RemoveEvent
      {
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         add { m_RemoveDelegateList += value; }
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         remove { m_RemoveDelegateList -= value; }
      }
      protected override void OnRemove(int index, object value)
      {
         base.OnRemove(index, value);

         // RemoveEvent fires while the page is still in the list and still subscribed.
         // RemoveComplete fires later, from OnRemoveComplete.
         if (m_RemoveDelegateList != null) m_RemoveDelegateList(this,new TabPageCollectionEventArgs(index, value as TabPage));

         TabPage tab = value as TabPage;
         if (tab != null) tab.PropertyChanged -= Tab_PropertyChanged;
      }

      public bool Contains(TabPage value)
      {
         return this.List.Contains(value);
      }

      public TabPage this[int index]
      {
         get
         {
            if(index < 0 || index >= List.Count)
               throw new ArgumentOutOfRangeException();

            return (TabPage)List[index];
         }
         set
         {
            // Indexes below zero or at or past Count throw ArgumentOutOfRangeException. The page
            // being replaced is disposed before the new one is stored, so the caller must not
            // reuse the old page.
            if(index < 0 || index >= List.Count)
               throw new ArgumentOutOfRangeException();

            ((TabPage)List[index]).PropertyChanged -= Tab_PropertyChanged;
            ((TabPage)List[index]).Dispose();
            List[index] = value;
            if (value != null) value.PropertyChanged += new PropertyChangedEventHandler(Tab_PropertyChanged);
         }
      }

      #region INotifyPropertyChanged Members
      public event PropertyChangedEventHandler PropertyChanged
      {
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         add { m_PropertyChangedDelegateList += value; }
         [MethodImplAttribute(MethodImplOptions.Synchronized)]
         remove { m_PropertyChangedDelegateList -= value; }
      }

      protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
      {
         if(m_PropertyChangedDelegateList != null)
         {
            m_PropertyChangedDelegateList(this, e);
         }
      }
      #endregion
      #region IDisposable Members
      ///<summary>Dispose and GC.SupressFinalize to clean up memory.</summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary> Dispose(bool disposing) executes in two distinct scenarios.
      ///    If disposing equals true, the method has been called directly or indirectly by a user's
      ///    code. Managed and unmanaged resources can be disposed.	
      ///    If disposing equals false, the method has been called by the
      ///    runtime from inside the finalizer and you should not reference other objects.
      ///    Only unmanaged resources can be disposed.
      ///</summary>
      protected virtual void Dispose(bool bDisposing)
      {
         // The flag makes repeat calls no-ops. Pages are disposed but left in the list. On the
         // finalizer path they are not touched, because they may already have been finalized.
         if(!m_bDisposed)
         {
            if(bDisposing)
            {
               foreach(TabPage page in this)
               {
                  page.Dispose();
               }
            }
            m_bDisposed = true;         
         }
      }
      #endregion
      #region IDestructable Members
      ~TabPageCollection()
      {
         Dispose(false);
      }
      #endregion
   }

   /// <summary> Notifies about Collection change. </summary>
   public class TabPageCollectionEventArgs : EventArgs
   {
      private int m_nIndex;
      private TabPage m_TabPage;
      
      /// <summary>	Creates a new event arguments object. </summary>
      /// <param name="nIndex"> Index of inserted/removed page</param>
      /// <param name="aTabPage"> Collection changed.</param>
      public TabPageCollectionEventArgs(int nIndex, TabPage aTabPage)
      {
         m_nIndex = nIndex;
         m_TabPage = aTabPage;
      }

      /// <summary>	Index of inserted /removed tabpage. </summary>
      public int Index
      {
         get
         {
            return m_nIndex;
         }
      }
      
      /// <summary>	TabPage which was inserted or removed. </summary>
      public TabPage TabPage
      {
         get
         {
            return m_TabPage;
         }
      }
   }
}
