/*
 * Holds a panel's list of drawable items and computes the layout of its top and bottom text strips
 * from the domain text labels it watches. When labels are toggled or the color scheme changes,
 * margins, fonts and brushes are rebuilt. Resizing or a layout change sends a LayoutArgs snapshot
 * through LayoutChangedEvent. In that snapshot, assigning the strip-visibility properties first
 * recomputes each strip rectangle, and then its height is read as the strip size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.DisplayControl;
using ZENDARO.VnaGui.View;
using PostSharp.Aspects.Internals;
using TextStrip = ZENDARO.CommonGui.DisplayControl.TextStrip;


namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Snapshot of a window's layout sent with LayoutChangedEvent: the graph layout, both text
    /// strips, the client size, the location and the index parsed from the active window's name.
    /// </summary>
    public class LayoutArgs: EventArgs
    {
        public WindowLayoutEnum GraphLayout { get; set; }
        
         public TextStrip TopText { get; set; }

        public TextStrip BottomText { get; set; }

        public Size Size { get; set; }

        public Point Location { get; set; }

      public int WindowIndex { get; set; }
    }

  /// <summary>
  /// Collection of IDrawable items plus the text-strip geometry shared by derived display windows,
  /// which can override the OnTextUpdate, OnTextOnOff and OnTextRectangleUpdate hooks.
  /// </summary>
  public class DisplayWindow : Panel, ILayout, IEnumerable, IDisplayWindow 
    {
      protected readonly List<IDrawable> DrawableRepository = new List<IDrawable>();
        protected DisplayWindow()
        {
            InitializeComponent();
        }


      public event EventHandler<ChannelCallBackInfo> Touched;

        public event EventHandler<LayoutArgs> LayoutChangedEvent;


        internal List<IDomainTextLabel> DomainTextLabels
        {
            get { return _domainTextLabels; }
            // Handlers are removed from the old labels before new ones are added, so a label kept
            // across assignments is not subscribed twice and replaced labels stop calling back
            // into this window.
            set
            {
                if (_domainTextLabels != null)
                    foreach (var l in _domainTextLabels)
                    {
                        l.TextUpdatedEvent -= LabelTextUpdatedEvent;
                        l.TextOnOffEvent -= LabelTextOnOffEvent;

                    }

                _domainTextLabels = value;
                foreach (var l in _domainTextLabels)
                {

                    l.TextUpdatedEvent += LabelTextUpdatedEvent;
                    l.TextOnOffEvent += LabelTextOnOffEvent;
                }
            }
        }

        private void LabelTextOnOffEvent(object sender, EventArgs e)
        {
            OnTextOnOff();
        }

        private void LabelTextUpdatedEvent(object sender, EventArgs e)
        {

            OnTextUpdate();
        }

        protected virtual void OnTextUpdate()
        {
        }
        

        /// <summary>
        /// Margins follow the largest font size among the top or bottom labels, for example a
        /// largest top size of 10 gives a top margin of 16.
        /// </summary>
        protected virtual void OnTextOnOff()
        {
            TopTextMargin = FontSizeToPointSize(GetTopFontSize());
            BottomTextMargin = FontSizeToPointSize(GetBottomFontSize());
            

        }

        protected void SignalTouched(ChannelCallBackInfo context)
        {
            if (Touched != null)
                Touched(this, context);
        }
        

        public virtual void Add(IDrawable item)
        {
            DrawableRepository.Add(item);
        }

        public void Clear()
        {
            DrawableRepository.Clear();
        }

        public int Count
        {
            get { return DrawableRepository.Count; }
        }

        public IEnumerator<IDrawable> GetEnumerator()
        {
            return DrawableRepository.GetEnumerator();
        }


        /// <summary>
        /// Get Numerator without specific type
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return DrawableRepository.GetEnumerator();
        }
        public virtual bool DrawMaxSign { get; set; }


        protected TraceDisplayWindow ActiveWindow;
        public WindowLayoutEnum WindowLayout
      {
          get { return _layout; }
          // An equal value returns early, so no layout event is sent when nothing changed.
          set
          {
              if(value == _layout)
                  return;

              _layout = value;
              NotifyLayoutChanged(GetLayoutContrains());
          }
      }

        public IColorScheme ColorScheme 
        {
            get { return _colorScheme; }
            // The handler is moved from the old scheme to the new one, so only the current
            // scheme's changes restyle this window.
            set
            {  
                if(value == _colorScheme)
                    return;

                if(_colorScheme != null)
                    _colorScheme.ColorSchemeChanged -= ColorSchemeColorSchemeChanged;

                _colorScheme = value;
                _colorScheme.ColorSchemeChanged += ColorSchemeColorSchemeChanged;
       
            }
        }

        private bool _isActive;
        private List<IDomainTextLabel> _domainTextLabels;
        private WindowLayoutEnum _layout;
        private IColorScheme _colorScheme;
        private bool _isTopTextStripVisible;
        private bool _isBottomTextStripVisible;
        private Rectangle _textRectangle;
        private IContainer components;

        /// <summary>
        /// For each color entry in the scheme, the label with that placement gets a new Arial font,
        /// bold only in the Daytime scheme, and a new brush in that color. The old font and brush
        /// are disposed first because each call replaces them.
        /// </summary>
        protected virtual void ColorSchemeColorSchemeChanged(object sender, EventArgs e)
        {
            var colorScheme = (IColorScheme)sender;

            //set display window background color

            this.BackColor = colorScheme.BasicColorSchemeEntries[ColorSchemEnum.BackgroundColor];
            //set domain text anchors colors
            if(DomainTextLabels == null) return;

            colorScheme.DomainTextColors.ForEach(kp =>
                {
                    var label = GetDomainTextLabel(this,kp.Key);

                    var fs = FontStyle.Regular;
                    if(colorScheme.CurrenColorScheme == GuiEnum.ColorScheme.Daytime)
                        fs = FontStyle.Bold;

                    if (label.Font != null)
                        label.Font.Dispose();

                    label.Font = new Font("Arial", label.FontSize , fs);

                    if (label.Brush != null)
                        label.Brush.Dispose();

                    label.Brush = new SolidBrush(kp.Value);  
                    label.Foreground = kp.Value;
                });


        }

      /// <summary>
      /// Throws NullReferenceException when the window has no labels, and First throws
      /// InvalidOperationException when no label has the requested placement.
      /// </summary>
      public   IDomainTextLabel GetDomainTextLabel  (DisplayWindow window, PlacementEnum placement)
      {
          if(!window.DomainTextLabels.Any())throw new NullReferenceException("no DomainText available");
            

          var label = window.DomainTextLabels.First(l=> l.Placement == placement);

          return label;
      }


        [CrossThreadMethod]
        protected void NotifyLayoutChanged(LayoutArgs layout)
        {
            var handler = this.LayoutChangedEvent;
            handler.Fire(this, layout);
        }

        protected void NotifyTouchedEvent(ChannelCallBackInfo e)
        {

            EventHandler<ChannelCallBackInfo> eh = this.Touched;
            eh.Fire(this, e);
            
        }

        /// <summary>
        /// Every resize both announces the new layout and repaints the panel.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            NotifyLayoutChanged(GetLayoutContrains());


            Invalidate();
        }

        [CrossThreadMethod]
        internal virtual void OnLayoutUpdate()
        {

           
        }

        /// <summary>
        /// The active window's Name must parse as an integer or int.Parse throws; with no active
        /// window the index is 0. Each strip is visible when at least one shown label sits on its
        /// side. The initializer assigns the visibility property before reading the rectangle
        /// height, so Size reflects the rectangle that was just recomputed.
        /// </summary>
        protected virtual LayoutArgs GetLayoutContrains()
        {

          var win = ActiveWindow;
			 int i = 0;        
          if (win != null)
            i = int.Parse(win.Name);

            return new LayoutArgs()
            {
                GraphLayout = WindowLayout,
                TopText = new TextStrip()
                {
                  Visible = IsTopTextStripVisible = 
                        DomainTextLabels != null && DomainTextLabels.Any(label => IsTop(label) && label.Show),
                  Size = TopTextRectangle.Height,
				     
                },
                BottomText = new TextStrip()
                {
                  Visible = IsBottomTextStripVisible = 
                        DomainTextLabels != null && DomainTextLabels.Any(label => !IsTop(label) && label.Show),
                  Size = BottomTextRectangle.Height
                },

                Size = GetCurrrentSize(),
                Location = GetCurrrentLocation(),
				    WindowIndex = i

            };
        }

        [CrossThreadMethod]
        private  Size GetCurrrentSize()
        {
          return new Size(ClientRectangle.Width,
            ClientRectangle.Height);
        }
      [CrossThreadMethod]
      private Point GetCurrrentLocation()
      {
        return new Point(Location.X, Location.Y);
      }
      /// <summary>
      /// Top means one of the four Top placements, and every other placement counts as bottom.
      /// </summary>
      private bool IsTop(IDomainTextLabel label)
        {
          return label.Placement == PlacementEnum.TopRight2 || label.Placement == PlacementEnum.TopLeft ||
                 label.Placement == PlacementEnum.TopCenter || label.Placement == PlacementEnum.TopRight;
        }


        protected bool IsTopTextStripVisible
        {
            get { return _isTopTextStripVisible; }
            // Besides storing the flag, the setter rebuilds TopTextRectangle at the text
            // rectangle's origin, with height = TopTextMargin + height/64, for example 16 + 640/64
            // = 26.
            private set
            {

                _isTopTextStripVisible = value;

                TopTextRectangle = new Rectangle(TextRectangle.X, TextRectangle.Y,
                        TextRectangle.Width, (int)(TopTextMargin + TextRectangle.Height / 64f));

            }
        }

        protected bool IsBottomTextStripVisible
        {
            get { return _isBottomTextStripVisible; }
            // The bottom strip starts BottomTextMargin above the text rectangle's bottom and is
            // BottomTextMargin + height/120 tall, for example a margin of 14 and a height of 600
            // give y = Bottom - 14 and a height of 19.
            private set
            {

                _isBottomTextStripVisible = value;
                
                BottomTextRectangle = new Rectangle(TextRectangle.X, TextRectangle.Bottom- (int)BottomTextMargin,
                        TextRectangle.Width, (int)(BottomTextMargin +  TextRectangle.Height/ 120f));

            }
        }

        protected Rectangle TopTextRectangle { get; set; }

        protected Rectangle BottomTextRectangle { get; set; }

       

        public Rectangle TextRectangle
        {
            get { return _textRectangle; }
            set {

                _textRectangle = value;

                OnTextRectangleUpdate();
     }
        } 


        protected virtual void OnTextRectangleUpdate()
        {
        }

        protected float GetTopFontSize()
        {
            // Appending a single 0 keeps Max from throwing when there are no top labels, so the
            // result is 0 in that case and is never below 0. For example, sizes 8 and 12 give 12.
            return DomainTextLabels == null ? 0 : DomainTextLabels.Where(label => IsTop(label)).Select(label => label.FontSize).Concat(new float[1]).Max();
        }

        protected float GetBottomFontSize()
        {
            return DomainTextLabels == null ? 0 : DomainTextLabels.Where(label => !IsTop(label)).Select(label => label.FontSize).Concat(new float[1]).Max() ; 
        }

        /// <summary>
        /// Works out to fontSize + 6, for example 10 gives 16 and 8 gives 14.
        /// </summary>
        protected float FontSizeToPointSize(float fontSize)
        {
            return 16- 1*(10- fontSize);
        }

        public IEnumerable<IDomainTextLabel> DomainTexts
        {
            get { return DomainTextLabels; }
            // Copies any sequence into a list before it goes through the DomainTextLabels setter,
            // which rewires the label events.
            set { DomainTextLabels = value == null ? null : value.ToList(); }
        }

        public float TopTextMargin { get; private set; }

        public float BottomTextMargin { get; private set; }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
            }
        }

        public virtual bool RenderingOff { get; set; }
      public bool IsMinLayout { get; set; }
      #region IDisposable Members

        /// <summary>
        /// Disposes the component container created in InitializeComponent before the panel itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
