/*
 * Base for the item styles a TouchList draws in each row. It keeps an item's layout (bounds,
 * anchor, optional row margins), its border and its back color, and raises PropertyChanged when
 * most of these change. Bounds are stored unscaled and converted through
 * HardwareParameters.ScaleFactor on every read and write, so the same stored rectangle gives
 * different pixel bounds as the scale factor changes. Draw and DrawInDesigner paint the border,
 * and subclasses add background and content through FillItemBackground and the
 * StoreAndSetClipping/RestoreClipping pair. ShouldSerializeX and ResetX methods follow the Windows
 * Forms designer naming convention, which decides which values are written and how defaults are
 * restored.
 */
namespace EvreRex {
    using EvreRex.Common;
    using EvreRex.Common.Layout;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using HardwareParameters = EvreRex.Common.HardwareParameters;
    
    
    public abstract class ItemStyle : INotifyPropertyChanged, ICloneable, IDisposable {
        
        /// <summary>
        /// The static constructor assigns nothing, so this holds the enum's default value. New
        /// instances start with it, and ShouldSerializeAlignment and ResetAlignment compare against
        /// it.
        /// </summary>
        private static EvreRex.Common.Layout.Alignment defaultAlignment;
        
        /// <summary>
        /// Backing delegate for PropertyChanged; the event accessors below lock on this instance
        /// while they combine or remove handlers.
        /// </summary>
        private PropertyChangedEventHandler propertyChanged;
        
        /// <summary>
        /// Bounds in unscaled units: each value is divided by the current ScaleDimensions on write
        /// and multiplied back on read. With ScaleDimensions of 2 x 2, setting Bounds to (10, 4,
        /// 80, 20) stores (5, 2, 40, 10).
        /// </summary>
        private System.Drawing.RectangleF unscaledBounds;
        
        private string name;
        
        private AnchorStyles anchor;
        
        /// <summary>
        /// Only read and never assigned in this class, so it stays false and new items start with
        /// the border hidden.
        /// </summary>
        private bool defaultBorderVisible;
        
        private bool borderVisible;
        
        private float borderWidth;
        
        private System.Drawing.Color borderColor;
        
        private DashStyle borderDashStyle;
        
        private bool disposed;
        
        /// <summary>
        /// Holds the Graphics clip that StoreAndSetClipping replaced, so that RestoreClipping can
        /// put it back. itemClip below is the region installed in between; this class owns it and
        /// disposes it on restore.
        /// </summary>
        private Region savedClip;
        
        private Region itemClip;
        
        private string displayMember = string.Empty;
        
        /// <summary>
        /// Null until a margin is set. While set, the item fills its row less these margins
        /// (FitToRow) instead of keeping its own Bounds.
        /// </summary>
        private Margins margins;
        
        /// <summary>
        /// Default position and size in scaled pixels. ResetBounds stores it divided by the scale
        /// factor, and FitToRow treats an item whose Bounds still equal it as never placed.
        /// </summary>
        private System.Drawing.Rectangle defaultBounds = new System.Drawing.Rectangle(2, 2, 80, 20);
        
        private System.Drawing.Color backColor = System.Drawing.Color.Transparent;
        
        private EvreRex.Common.Layout.Alignment alignment = defaultAlignment;
        
        private float defaultBorderWidth = 1F;
        
        private System.Drawing.Color defaultBorderColor = System.Drawing.Color.Black;
        
        private DashStyle defaultBorderDashStyle = DashStyle.Dash;
        
        /// <summary>
        /// Each Reset goes through the property setter, so PropertyChanged is raised, but no
        /// handler can be attached yet. Alignment and back color come from the field initializers,
        /// and margins stay null, so the item keeps its own Bounds until a margin is set or
        /// FitToRow finds it unplaced.
        /// </summary>
        public ItemStyle() {
            this.ResetBorderColor();
            this.ResetBorderDashStyle();
            this.ResetBorderVisible();
            this.ResetBorderWidth();
            this.ResetBounds();
            this.ResetAnchor();
        }
        
        /// <summary>
        /// Copies through the public properties, so each value passes the same change checks.
        /// Bounds is read as truncated pixels and stored again, so fractions left by an earlier
        /// Scale or Resize are not carried over. Margins are copied into a new object so the two
        /// styles never share one, and a null stays null, which keeps the copy out of margin mode.
        /// </summary>
        public ItemStyle(ItemStyle original) {
            this.Alignment = original.Alignment;
            this.BackColor = original.BackColor;
            this.Bounds = original.Bounds;
            this.DisplayMember = original.DisplayMember;
            this.Name = original.Name;
            this.BorderColor = original.BorderColor;
            this.BorderDashStyle = original.BorderDashStyle;
            this.BorderVisible = original.BorderVisible;
            this.BorderWidth = original.BorderWidth;
            this.Bounds = original.Bounds;
            this.Anchor = original.Anchor;
            if (original.margins != null) this.margins = new Margins(original.margins);
        }
        
        static ItemStyle() {
        }
        
        /// <summary>
        /// The accessors are marked Synchronized, so adding and removing handlers lock on the
        /// instance.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.propertyChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.propertyChanged -= value;
            }
        }
        
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if ((this.propertyChanged != null)) {
                this.propertyChanged(this, e);
            }
        }
        
        /// <summary>
        /// Multiplies each stored coordinate by the current ScaleDimensions. Nothing is cached, so
        /// a change of the scale factor shows up in the next read.
        /// </summary>
        private System.Drawing.RectangleF GetScaledBounds() {
            return new System.Drawing.RectangleF((HardwareParameters.ScaleFactor.ScaleDimensions.Width * this.unscaledBounds.X), (HardwareParameters.ScaleFactor.ScaleDimensions.Height * this.unscaledBounds.Y), (HardwareParameters.ScaleFactor.ScaleDimensions.Width * this.unscaledBounds.Width), (HardwareParameters.ScaleFactor.ScaleDimensions.Height * this.unscaledBounds.Height));
        }
        
        /// <summary>
        /// Inverse of GetScaledBounds. A ScaleDimensions width or height of 0 makes the float
        /// division yield infinity or NaN rather than throw.
        /// </summary>
        private void SetScaledBounds(System.Drawing.RectangleF e) {
            this.unscaledBounds = new System.Drawing.RectangleF((e.X / HardwareParameters.ScaleFactor.ScaleDimensions.Width), (e.Y / HardwareParameters.ScaleFactor.ScaleDimensions.Height), (e.Width / HardwareParameters.ScaleFactor.ScaleDimensions.Width), (e.Height / HardwareParameters.ScaleFactor.ScaleDimensions.Height));
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Specifies the position and size of the ItemStyle.")]
        public virtual System.Drawing.Rectangle Bounds {
            get {
                // Truncates toward zero after scaling: with ScaleDimensions of 1.5 and a stored X
                // of 3.5, the scaled X is 5.25 and Bounds.X is 5.
                return new System.Drawing.Rectangle(((int)(this.GetScaledBounds().X)), ((int)(this.GetScaledBounds().Y)), ((int)(this.GetScaledBounds().Width)), ((int)(this.GetScaledBounds().Height)));
            }
            set {
                // The event fires only when the truncated scaled rectangle differs, so setting
                // back the value just read raises nothing.
                if ((this.BoundsEqual(value, this.GetScaledBounds()) == false)) {
                    this.SetScaledBounds(new System.Drawing.RectangleF(value.X, value.Y, value.Width, value.Height));
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894605)));
                }
            }
        }
        
        /// <summary>
        /// Compares scaled pixels, so whether the default counts as changed can depend on the scale
        /// factor in effect at the time.
        /// </summary>
        protected virtual bool ShouldSerializeBounds() {
            return (this.Bounds != this.defaultBounds);
        }
        
        protected virtual void ResetBounds() {
            this.Bounds = this.defaultBounds;
        }
        
        private bool BoundsEqual(System.Drawing.Rectangle e, System.Drawing.RectangleF x) {
            return ((((e.X == ((int)(x.X))) 
                        && (e.Y == ((int)(x.Y)))) 
                        && (e.Width == ((int)(x.Width)))) 
                        && (e.Height == ((int)(x.Height))));
        }
        
        [System.ComponentModel.Category("Data Binding")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("The name of the property in DataSource to bind the ItemStyle.")]
        public virtual string DisplayMember {
            get {
                return this.displayMember;
            }
            // Raises no PropertyChanged, unlike Bounds and the appearance setters.
            set {
                this.displayMember = value;
            }
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("Gets or sets the back color.")]
        public virtual System.Drawing.Color BackColor {
            get {
                return this.backColor;
            }
            set {
                // BackColor and Alignment raise PropertyChanged on every set, even when the value
                // is unchanged.
                this.backColor = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894840)));
            }
        }
        
        /// <summary>
        /// Uses Color.Equals, which also compares known-color identity. A color built from ARGB
        /// values with zero alpha is therefore not treated as Transparent, either here or in
        /// FillItemBackground.
        /// </summary>
        protected virtual bool ShouldSerializeBackColor() {
            return System.Drawing.Color.Transparent.Equals(this.backColor) == false;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Specifies the ItemStyle anchoring properties.")]
        public AnchorStyles Anchor {
            get {
                return this.anchor;
            }
            set {
                if ((this.anchor != value)) {
                    this.anchor = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894824)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeAnchor() {
            // Left is the value the constructor sets through ResetAnchor, so only other
            // combinations are serialized.
            return (this.Anchor != AnchorStyles.Left);
        }
        
        protected virtual void ResetAnchor() {
            this.Anchor = AnchorStyles.Left;
        }
        
        [System.ComponentModel.Category("Border")]
        [System.ComponentModel.Description("Gets or set, whether the border should be visible.")]
        [System.ComponentModel.Browsable(true)]
        public bool BorderVisible {
            get {
                return this.borderVisible;
            }
            set {
                if ((this.borderVisible != value)) {
                    this.borderVisible = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894807)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeBorderVisible() {
            return (this.borderVisible != this.defaultBorderVisible);
        }
        
        protected virtual void ResetBorderVisible() {
            this.BorderVisible = this.defaultBorderVisible;
        }
        
        [System.ComponentModel.Description("Gets or sets the thickness of the border line.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Border")]
        public float BorderWidth {
            get {
                return this.borderWidth;
            }
            set {
                if ((this.borderWidth != value)) {
                    this.borderWidth = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894795)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeBorderWidth() {
            return (this.borderWidth != this.defaultBorderWidth);
        }
        
        protected virtual void ResetBorderWidth() {
            this.BorderWidth = this.defaultBorderWidth;
        }
        
        [System.ComponentModel.Description("Gets or sets the color of the border.")]
        [System.ComponentModel.Category("Border")]
        [System.ComponentModel.Browsable(true)]
        public System.Drawing.Color BorderColor {
            get {
                return this.borderColor;
            }
            set {
                if ((this.borderColor != value)) {
                    this.borderColor = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894781)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeBorderColor() {
            return (this.BorderColor != this.defaultBorderColor);
        }
        
        protected virtual void ResetBorderColor() {
            this.BorderColor = this.defaultBorderColor;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Border")]
        [System.ComponentModel.Description("Gets or sets the DashStyle for the border line.")]
        public DashStyle BorderDashStyle {
            get {
                return this.borderDashStyle;
            }
            set {
                if ((this.borderDashStyle != value)) {
                    this.borderDashStyle = value;
                    this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894767)));
                }
            }
        }
        
        protected virtual bool ShouldSerializeBorderDashStyle() {
            return (this.borderDashStyle != this.defaultBorderDashStyle);
        }
        
        protected virtual void ResetBorderDashStyle() {
            this.BorderDashStyle = this.defaultBorderDashStyle;
        }
        
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Editor("EvreRex.AlignmentEditor, EvreRex.TouchList.Designer.NET35, Version=3.5.0.9" +
            ", Culture=neutral, PublicKeyToken=d07520d8a3e7b282", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, Pu" +
            "blicKeyToken=b03f5f7f11d50a3a")]
        [System.ComponentModel.Description("Gets or sets the item\'s alignment.")]
        [System.ComponentModel.Category("Appearance")]
        public EvreRex.Common.Layout.Alignment Alignment {
            get {
                return this.alignment;
            }
            set {
                this.alignment = value;
                this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(StringResources.LookupString(146894725)));
            }
        }
        
        protected virtual bool ShouldSerializeAlignment() {
            return (this.Alignment != ItemStyle.defaultAlignment);
        }
        
        protected virtual void ResetAlignment() {
            this.Alignment = ItemStyle.defaultAlignment;
        }
        
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Distance of the item from the left edge of its row.")]
        public int MarginLeft {
            // Reads 0 while no margins exist, so a zero here does not show whether margin mode is
            // on.
            get { return (this.margins == null) ? 0 : this.margins.Left; }
            // Any set, even to 0, goes through RowMargins, which creates the Margins object and so
            // switches the item to filling its row. The margin setters raise no PropertyChanged.
            set { this.RowMargins.Left = value; }
        }
        
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Distance of the item from the top edge of its row.")]
        public int MarginTop {
            get { return (this.margins == null) ? 0 : this.margins.Top; }
            set { this.RowMargins.Top = value; }
        }
        
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Distance of the item from the right edge of its row.")]
        public int MarginRight {
            get { return (this.margins == null) ? 0 : this.margins.Right; }
            set { this.RowMargins.Right = value; }
        }
        
        [System.ComponentModel.Category("Layout")]
        [System.ComponentModel.Description("Distance of the item from the bottom edge of its row.")]
        public int MarginBottom {
            get { return (this.margins == null) ? 0 : this.margins.Bottom; }
            set { this.RowMargins.Bottom = value; }
        }
        
        /// <summary>
        /// Creates the Margins object on first access, which is what turns margin mode on; only the
        /// margin setters call it.
        /// </summary>
        private Margins RowMargins {
            get {
                if ((this.margins == null)) {
                    this.margins = new Margins();
                }
                return this.margins;
            }
        }
        
        /// <summary>
        /// Called by the TouchList before it draws the item in a row of the given size: an item
        /// with margins, or given neither margins nor bounds, takes the row's rectangle less its
        /// margins. Raises no PropertyChanged, since it runs while the list paints.
        /// </summary>
        internal void FitToRow(int rowWidth, int rowHeight) {
            // An item whose Bounds still match defaultBounds is taken as never placed and gets a
            // fresh Margins. From then on it keeps filling its row, even if Bounds is set later.
            if ((this.margins == null) && (this.Bounds == this.defaultBounds)) {
                this.margins = new Margins();
            }
            if ((this.margins != null)) {
                // Example: a 200 x 40 row with margins 5, 2, 5, 2 gives (5, 2, 190, 36). The
                // rectangle is divided by the scale factor before it is stored, so Bounds, which
                // multiplies back, reports these pixels up to float rounding. Margins wider than
                // the row give a negative width, which is stored as it is.
                this.SetScaledBounds(new System.Drawing.RectangleF(this.margins.Left, this.margins.Top, (rowWidth - this.margins.Left - this.margins.Right), (rowHeight - this.margins.Top - this.margins.Bottom)));
            }
        }
        
        [System.ComponentModel.Description("Specifies the name of the ItemStyle.")]
        [System.ComponentModel.Category("Design")]
        [System.ComponentModel.Browsable(true)]
        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
            }
        }
        
        protected virtual bool ShouldSerializeName() {
            // Always true, so the name is written out even when it is empty or null.
            return true;
        }
        
        protected virtual void ResetName() {
            this.Name = string.Empty;
        }
        
        public void Dispose() {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        
        protected virtual void Dispose(bool bDisposing) {
            // Only records disposal; a second call changes nothing.
            if ((this.disposed == false)) {
                this.disposed = true;
            }
        }
        
        /// <summary>
        /// Runs only if Dispose() was not called, because that call suppresses finalization.
        /// </summary>
        ~ItemStyle() {
            this.Dispose(false);
        }
        
        /// <summary>
        /// Must be paired with RestoreClipping on the same Graphics; a second call before restoring
        /// overwrites savedClip. The item rectangle, shifted by offset, is intersected with the
        /// bounding box of the current clip truncated to ints. A non-rectangular clip is therefore
        /// widened to its bounds, and an item that lies outside it gets an empty clip, so nothing
        /// draws.
        /// </summary>
        protected virtual void StoreAndSetClipping(System.Drawing.Graphics gr, System.Drawing.Point offset) {
            this.savedClip = gr.Clip;
            this.itemClip = new Region(System.Drawing.Rectangle.Intersect(new System.Drawing.Rectangle((offset.X + this.Bounds.X), (offset.Y + this.Bounds.Y), this.Bounds.Width, this.Bounds.Height), new System.Drawing.Rectangle(((int)(gr.ClipBounds.X)), ((int)(gr.ClipBounds.Y)), ((int)(gr.ClipBounds.Width)), ((int)(gr.ClipBounds.Height)))));
            gr.Clip = this.itemClip;
        }
        
        /// <summary>
        /// Restores the saved clip first and only then disposes the item region, so the Graphics no
        /// longer uses that region when it is freed.
        /// </summary>
        protected virtual void RestoreClipping(System.Drawing.Graphics gr) {
            gr.Clip = this.savedClip;
            if ((this.itemClip != null)) {
                this.itemClip.Dispose();
                this.itemClip = null;
            }
        }
        
        /// <summary>
        /// The base paints only the border, and only when BorderVisible is set. Both subclasses
        /// draw their content first and call this last, so the border ends up on top.
        /// </summary>
        public virtual void Draw(System.Drawing.Graphics gr, RowItem rowItem, System.Drawing.Point offset, bool pressed) {
            if (this.BorderVisible) {
                this.DrawBorder(gr, offset);
            }
        }
        
        public virtual void DrawInDesigner(System.Drawing.Graphics gr, System.Drawing.Point offset) {
            // Draws the border whether or not BorderVisible is set, so the item's outline shows at
            // design time.
            this.DrawBorder(gr, offset);
        }
        
        /// <summary>
        /// offset moves the item from row coordinates to Graphics coordinates. The brush is
        /// disposed even if filling throws.
        /// </summary>
        protected void FillItemBackground(System.Drawing.Graphics gr, System.Drawing.Point offset) {
            if ((this.BackColor.Equals(System.Drawing.Color.Transparent) == false)) {
                SolidBrush backBrush = new SolidBrush(this.BackColor);
                try {
                    gr.FillRectangle(backBrush, new System.Drawing.Rectangle((this.Bounds.X + offset.X), (this.Bounds.Y + offset.Y), this.Bounds.Width, this.Bounds.Height));
                }
                finally {
                    ((System.IDisposable)(backBrush)).Dispose();
                }
            }
        }
        
        protected virtual void DrawBorder(System.Drawing.Graphics gr, System.Drawing.Point offset) {
            // Skips drawing for Color.Empty or a negative width; a width of 0 is still passed to
            // the Pen.
            if (((this.BorderColor == System.Drawing.Color.Empty) 
                        || (this.BorderWidth < 0))) {
                return;
            }
            Pen borderPen = new Pen(this.BorderColor, this.BorderWidth);
            try {
                borderPen.DashStyle = this.BorderDashStyle;
                gr.DrawRectangle(borderPen, new System.Drawing.Rectangle((this.Bounds.X + offset.X), (this.Bounds.Y + offset.Y), this.Bounds.Width, this.Bounds.Height));
            }
            finally {
                ((System.IDisposable)(borderPen)).Dispose();
            }
        }
        
        /// <summary>
        /// The default mouse hooks return false, which reports the event as not handled;
        /// ItemStyleCheckBox.OnClick overrides its hook to return true.
        /// </summary>
        public virtual bool OnMouseDown() {
            return false;
        }
        
        public virtual bool OnMouseMove() {
            return false;
        }
        
        public virtual bool OnMouseUp() {
            return false;
        }
        
        public virtual bool OnClick(RowItem rowItem) {
            return false;
        }
        
        public virtual bool OnDrag() {
            return false;
        }
        
        /// <summary>
        /// Multiplies the current pixel bounds and stores the result unscaled, with no truncation
        /// and no PropertyChanged. Bounds (10, 4, 80, 20) with a factor of 1.5 x 2 become (15, 8,
        /// 120, 40).
        /// </summary>
        public void Scale(System.Drawing.SizeF scaleFactor) {
            this.SetScaledBounds(new System.Drawing.RectangleF((this.GetScaledBounds().X * scaleFactor.Width), (this.GetScaledBounds().Y * scaleFactor.Height), (this.GetScaledBounds().Width * scaleFactor.Width), (this.GetScaledBounds().Height * scaleFactor.Height)));
        }
        
        /// <summary>
        /// Applies a row size change of dW and dH according to Anchor. Anchored to both sides, the
        /// size grows. Anchored to neither, the item moves by half the change. Anchored only to
        /// Right or Bottom, it moves by the whole change. Anchored only to Left or Top, it stays.
        /// With the default Anchor of Left, dW = 20 and dH = 10, X and Width stay the same and Y
        /// moves by 5, because neither Top nor Bottom is set. No PropertyChanged is raised.
        /// </summary>
        public void Resize(float dW, float dH) {
            float tX = this.GetScaledBounds().X;
            float tY = this.GetScaledBounds().Y;
            float tWidth = this.GetScaledBounds().Width;
            float tHeight = this.GetScaledBounds().Height;
            if ((((this.Anchor & AnchorStyles.Left) == AnchorStyles.Left) 
                        && ((this.Anchor & AnchorStyles.Right) == AnchorStyles.Right))) {
                tWidth = (this.GetScaledBounds().Width + dW);
            }
            if ((((this.Anchor & AnchorStyles.Left) != AnchorStyles.Left) 
                        && ((this.Anchor & AnchorStyles.Right) != AnchorStyles.Right))) {
                tX = (this.GetScaledBounds().X + (dW / 2));
            }
            if ((((this.Anchor & AnchorStyles.Left) != AnchorStyles.Left) 
                        && ((this.Anchor & AnchorStyles.Right) == AnchorStyles.Right))) {
                tX = (this.GetScaledBounds().X + dW);
            }
            if ((((this.Anchor & AnchorStyles.Top) == AnchorStyles.Top) 
                        && ((this.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom))) {
                tHeight = (this.GetScaledBounds().Height + dH);
            }
            if ((((this.Anchor & AnchorStyles.Top) != AnchorStyles.Top) 
                        && ((this.Anchor & AnchorStyles.Bottom) != AnchorStyles.Bottom))) {
                tY = (this.GetScaledBounds().Y + (dH / 2));
            }
            if ((((this.Anchor & AnchorStyles.Top) != AnchorStyles.Top) 
                        && ((this.Anchor & AnchorStyles.Bottom) == AnchorStyles.Bottom))) {
                tY = (this.GetScaledBounds().Y + dH);
            }
            this.SetScaledBounds(new System.Drawing.RectangleF(tX, tY, tWidth, tHeight));
        }
        
        public virtual object Clone() {
            // The base returns null; ItemStyleCheckBox and ItemStyleImage override this with their
            // copy constructors.
            return null;
        }
    }
}
