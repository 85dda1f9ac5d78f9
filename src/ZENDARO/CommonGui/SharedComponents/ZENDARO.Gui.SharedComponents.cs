/*
 * Holds several small GUI helpers. MokViewFinalData keeps two float buffers and an inclusive index
 * range in memory, GuiChannel stores channel settings and hands Render to its trace display, and
 * NumericEntryBox is a small form that shows a value scaled by a unit prefix and exchanges it with
 * a bound property through Format and Parse handlers. The label extensions work out where text
 * goes inside or around a frame, and the measuring overload caches the text size that the maxWidth
 * overload reads. PointFP does point arithmetic on integers that shifts by 16 treat as fixed point
 * with 16 fraction bits, and it keeps a PointF copy in step after each change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    using System.ComponentModel;
    using System.Drawing;

    using ZENDARO.Common;
    using ZENDARO.Common.Events;
    using ZENDARO.Common.Utilities;
    using ZENDARO.VnaApp;
    using static ZENDARO.VnaApp.VnaEnum;
    using ZENDARO.VnaGui.View;

    /// <summary>
    /// Implements IFinalData purely from in-memory lists; it raises no data-ready events, and its
    /// wait and fire members are unsupported.
    /// </summary>
    public class MokViewFinalData : IFinalData
    {
        #region Constants and Fields

        /// <summary>
        /// Fill value handed to PopulateValues; only the float constructor replaces the 50.0
        /// default.
        /// </summary>
        private readonly float _defaultValue = 50.0F;

        /// <summary>
        /// Defaults to 501 points, so the inclusive range set by the float constructor is 0..500.
        /// </summary>
        private int _numPoints = 501;

        /// <summary>
        /// Lock object exposed through SyncObject for callers; nothing in this class locks on it.
        /// </summary>
        private readonly object _synObject = new object();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Sets the index range before filling the buffers, so the range matches the point count
        /// used by PopulateBuffers.
        /// </summary>
        public MokViewFinalData(float defaultValue)
        {
            this._defaultValue = defaultValue;
            this.StartIndex = 0;
            this.StopIndex = this._numPoints - 1;

            this.PopulateBuffers();
        }

        /// <summary>
        /// The point count comes from the sequence length; for 3 values StopIndex becomes 2.
        /// </summary>
        public MokViewFinalData(IEnumerable<float> defaultValue)
        {
            this._numPoints = defaultValue.Count();
            this.StartIndex = 0;
            this.StopIndex = this._numPoints - 1;

            List<float> value = new List<float>(defaultValue);
            // RealValues and ImagValues refer to the same list instance, so a change through one
            // is seen through the other.
            this.RealValues = value;
            this.ImagValues = value;
            // Only this constructor creates FinalDataQueue; the float constructor leaves it null.
            this.FinalDataQueue = new Queue<IFinalData>();
        }

        #endregion

        #region Events

        /// <summary>
        /// Both accessors are empty, so handlers added here are dropped and never called.
        /// </summary>
        public event EventHandler<OneParamEventArg<TraceEnum>> DataReadyEvent
        {
            add { }
            remove { }
        }

        #endregion

        #region Public Properties

        public Queue<IFinalData> FinalDataQueue { get; set; }

        public List<float> ImagValues { get; set; }

        public int NumPoints
        {
            get
            {
                return this._numPoints;
            }
            // Refills both buffers only when the count actually changes; StartIndex and StopIndex
            // are not adjusted to the new count.
            set
            {
                if (this._numPoints != value)
                {
                    this._numPoints = value;
                    this.PopulateBuffers();
                }
            }
        }

        public List<float> RealValues { get; set; }

        public int StartIndex { get; set; }

        public int StopIndex { get; set; }

        public int PointsToProcess { get; set; }

        public bool UsingDefaultData { get; set; }

        public object SyncObject
        {
            get
            {
                return this._synObject;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces each buffer with whatever PopulateValues returns for the current point count
        /// and fill value.
        /// </summary>
        private void PopulateBuffers()
        {
            RealValues = this.RealValues.PopulateValues(this._numPoints, this._defaultValue);
            ImagValues = ImagValues.PopulateValues(this._numPoints, this._defaultValue);
        }

        /// <summary>
        /// Callers must not route update events through this type; it always throws.
        /// </summary>
        public void FireUpdateEvent(ZENDARO.VnaGui.View.ITrace trace)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws, so nothing can block waiting on this data.
        /// </summary>
        public bool WaitFinalDataUpdate(int timeOut)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Immutable pair of endpoints; both are fixed by the constructor and exposed read-only.
    /// </summary>
    class LineT<T>
    {
        private T _p1;
        private T _p2;
        public LineT(T p1, T p2) { _p1 = p1; _p2 = p2; }
        public T P1 { get { return _p1; } }
        public T P2 { get { return _p2; } }
    }
}

namespace ZENDARO.CommonGui.SharedComponents
{
    using System;

    using ZENDARO.VnaGui;

    /// <summary>
    /// Plain holder for one channel's button groups, id, name, theme and trace display; only Render
    /// does more than store values.
    /// </summary>
    public class GuiChannel : IGuiChannel
    {
        // Fields
        private ControlContainer buttonArrayGroups;

        private string channelName;

        private IGuiTraceDisplay graphicWindow;

        private ChannelEnum id;

        private GuiChannelThemeEnum layout;

        // Methods
        public GuiChannel()
        {
        }

        #region IGuiChannel Members

        public ControlContainer ButtonArrayGroups
        {
            get
            {
                return buttonArrayGroups;
            }
            set
            {
                buttonArrayGroups = value;
            }
        }

        public ChannelEnum ChannelId
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string ChannelName
        {
            get
            {
                return this.channelName;
            }
            set
            {
                this.channelName = value;
            }
        }

        public GuiChannelThemeEnum ChannelTheme
        {
            get
            {
                return this.layout;
            }
            set
            {
                this.layout = value;
                GuiChannelThemeEnum layout = value;
                switch (layout)
                {
                    case GuiChannelThemeEnum.BUTTON_RIGHT_THEME:
                        break;

                    case GuiChannelThemeEnum.BUTTON_LEFT_THEME:
                        break;
                }
            }
        }

        public IGuiTraceDisplay TraceDisplay
        {
            get
            {
                return this.graphicWindow;
            }
            set
            {
                // A null assignment is ignored, so once a display is set this property cannot
                // clear it and Render keeps drawing it.
                if (value == null)
                {
                    return;
                }
                this.graphicWindow = value;
            }
        }

        #endregion

        #region IDraw Members

        /// <summary>
        /// Does nothing until a trace display has been assigned.
        /// </summary>
        public void Render()
        {
            if (this.graphicWindow != null)
            {
                this.graphicWindow.Render();
            }
        }

        #endregion
    }
}

namespace ZENDARO.CommonGui.SharedComponents
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    using ZENDARO.Common;
    using ZENDARO.Common.Utilities;

    using TerminatorPrefix = ZENDARO.Common.Terminator.TerminatorPrefix;
    using TerminatorType = ZENDARO.Common.Terminator.TerminatorType;

    /// <summary>
    /// Topmost form with a label, a NumericUpDown and an Enter button; the value shown is the
    /// caller's value divided by the multiplier of the chosen prefix.
    /// </summary>
    public class NumericEntryBox : Form, INotifyPropertyChanged
    {
        #region Constructors and Destructors

        /// <summary>
        /// Set by the two scale constructors; the value conversions below read the prefix table
        /// instead.
        /// </summary>
        private double conversionScale = 1.0;

        /// <summary>
        /// Builds the unit from the prefix string followed by the type string, trimmed, and shows
        /// the label as "label (unit)" before loading the scaled initial value.
        /// </summary>
        public NumericEntryBox(string label, TerminatorType tm, TerminatorPrefix tmPrefix, double initialValue)
        {
            this.InitializeComponent();

            this.TerminatorType = tm;
            this.TerminatorPrefix = tmPrefix;
            try
            {
                string unitstr = Terminator.TerminatorPrefixString[(int)tmPrefix] + Terminator.TerminatorTypeString[(int)tm];
                this.UnitString = unitstr.Trim();
                this.Label = label + " (" + this.UnitString + ")";
                this.entryLabel.Text = this.Label;

                this.numericEntry.Value = this.convertMSKtoDisplayValue(initialValue);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// TerminatorPrefix keeps its default enum value here, so conversions use the table entry
        /// at index 0, and UnitString stays null, so Format appends no unit.
        /// </summary>
        public NumericEntryBox(string label, double initialValue, int conversionScale)
        {
            this.InitializeComponent();
            this.conversionScale = conversionScale;
            try
            {
                this.entryLabel.Text = label;
                this.Label = label;
                this.numericEntry.Value = this.convertMSKtoDisplayValue(initialValue);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as the int overload except that the scale is stored without conversion.
        /// </summary>
        public NumericEntryBox(string label, double initialValue, double conversionScale)
        {
            this.InitializeComponent();
            this.conversionScale = conversionScale;
            try
            {
                this.entryLabel.Text = label;
                this.Label = label;
                this.numericEntry.Value = this.convertMSKtoDisplayValue(initialValue);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Synchronized accessors lock on the form instance while the handler list is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.propertyChanged += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.propertyChanged -= value;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Publicly write-only; RemoveBinding reads it back through the private getter.
        /// </summary>
        public Binding DataBinding
        {
            private get
            {
                return this.numericEntryBinding;
            }

            set
            {
                this.numericEntryBinding = value;
            }
        }

        public bool EnterClicked { get; set; }

        public string Label { get; set; }

        public TerminatorPrefix TerminatorPrefix { get; set; }

        public TerminatorType TerminatorType { get; set; }

        #endregion

        #region Properties

        internal string UnitString { get; set; }

        #endregion

        #region Public Methods
        /// <summary>
        /// Runs from Load, so a binding must be assigned before the form loads; OnPropertyChanged
        /// pushes control changes to the source as they happen rather than on validation.
        /// </summary>
        internal void AddBinding()
        {
            if (null != this.numericEntryBinding)
            {
                this.numericEntryBinding.Format +=
                    new ConvertEventHandler(this.numericEntrybinding_Format);
                this.numericEntryBinding.Parse +=
                    new ConvertEventHandler(this.numericEntryBinding_Parse);
                this.numericEntryBinding.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                this.DataBindings.Add(this.numericEntryBinding);
            }
        }

        /// <summary>
        /// Runs from Closed; the freshly built delegates unsubscribe the earlier ones because
        /// delegate equality compares target and method.
        /// </summary>
        internal void RemoveBinding()
        {
            if (null != this.numericEntryBinding)
            {
                this.numericEntryBinding.Format -=
                    new ConvertEventHandler(this.numericEntrybinding_Format);
                this.numericEntryBinding.Parse -=
                    new ConvertEventHandler(this.numericEntryBinding_Parse);
                this.DataBindings.Remove(this.DataBinding);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Turns a displayed value back into base units, for example 20 shown with a multiplier of
        /// 1000 gives 20000.
        /// </summary>
        private double convertDisplayToMSKvalue(decimal val)
        {
            return (double)val * Terminator.TerminatorPrefixValue[(int)this.TerminatorPrefix];
        }

        /// <summary>
        /// Inverse of convertDisplayToMSKvalue; the decimal cast throws OverflowException when the
        /// quotient is NaN, infinite or beyond decimal range.
        /// </summary>
        private decimal convertMSKtoDisplayValue(double val)
        {
            return (decimal)(val / Terminator.TerminatorPrefixValue[(int)this.TerminatorPrefix]);
        }

        /// <summary>
        /// Rescales from another prefix to this box's prefix, for example 2 with a view multiplier
        /// of 1e6 and a box multiplier of 1e3 gives 2000.
        /// </summary>
        private decimal convertViewToDisplayValue(double val, TerminatorPrefix viewPrefix)
        {
            return
                (decimal)
                (val * Terminator.TerminatorPrefixValue[(int)viewPrefix] / Terminator.TerminatorPrefixValue[(int)this.TerminatorPrefix]);
        }

        /// <summary>
        /// Notifies listeners under the name "EnterClicked"; the EnterClicked property itself is
        /// not changed here.
        /// </summary>
        private void enterButton_Click(object sender, EventArgs e)
        {
            this.propertyChanged.Fire(this, "EnterClicked");
        }

        /// <summary>
        /// Produces "value,unit", for example 20 with unit "kHz" gives "20,kHz"; the number uses
        /// the current culture's formatting.
        /// </summary>
        private string Format(double val)
        {
            return val.ToString() + ',' + this.UnitString;
        }

        /// <summary>
        /// Runs when the binding pushes the source value to the form, and acts only for a bool
        /// target. It parses the source text, which reports the prefix it found through the ref
        /// argument, then rescales that number into this box's prefix. Setting a value outside the
        /// spin box's minimum and maximum throws ArgumentOutOfRangeException.
        /// </summary>
        private void numericEntrybinding_Format(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(bool))
            {
                TerminatorPrefix prefix = TerminatorPrefix.none;
                double result;
                result = TmUtilities.Parse(e.Value.ToString(), this.TerminatorType, ref prefix);
                this.numericEntry.Value = this.convertViewToDisplayValue(result, prefix);
                e.Value = true;
            }
        }

        /// <summary>
        /// Runs when the binding writes back to a string source; it sends the spin box value in
        /// display units, not base units.
        /// </summary>
        private void numericEntryBinding_Parse(object sender, ConvertEventArgs e)
        {
            if (e.DesiredType == typeof(string))
            {
                e.Value = this.Format((double)this.numericEntry.Value);
            }
        }

        private void NumericEntryBox_Closed(object sender, EventArgs e)
        {
            this.RemoveBinding();
        }

        private void NumericEntryBox_Load(object sender, EventArgs e)
        {
            this.AddBinding();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The spin box range is -70,000,000 to 70,000,000, built from the decimal bits constructor
        /// where the last element's sign bit marks the minimum as negative. The designer's start
        /// value and label text are overwritten by the constructors, and the Load and Closed hooks
        /// attach and detach the binding.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.numericEntry = new System.Windows.Forms.NumericUpDown();
            this.entryLabel = new System.Windows.Forms.Label();
            this.enterButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // numericEntry
            // 
            this.numericEntry.Font = new System.Drawing.Font("Tahoma", 24F, System.Drawing.FontStyle.Regular);
            this.numericEntry.Location = new System.Drawing.Point(130, 18);
            this.numericEntry.Maximum = new decimal(new int[] { 70000000, 0, 0, 0 });
            this.numericEntry.Minimum = new decimal(new int[] { 70000000, 0, 0, -2147483648 });
            this.numericEntry.Name = "numericEntry";
            this.numericEntry.Size = new System.Drawing.Size(204, 46);
            this.numericEntry.TabIndex = 0;
            this.numericEntry.Value = new decimal(new int[] { 20000000, 0, 0, 0 });
            // 
            // entryLabel
            // 
            this.entryLabel.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.entryLabel.Location = new System.Drawing.Point(19, 35);
            this.entryLabel.Name = "entryLabel";
            this.entryLabel.Size = new System.Drawing.Size(105, 29);
            this.entryLabel.Text = "Start (kHz)";
            // 
            // enterButton
            // 
            this.enterButton.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
            this.enterButton.Location = new System.Drawing.Point(340, 18);
            this.enterButton.Name = "enterButton";
            this.enterButton.Size = new System.Drawing.Size(72, 46);
            this.enterButton.TabIndex = 2;
            this.enterButton.Text = "Enter";
            this.enterButton.Click += new System.EventHandler(this.enterButton_Click);
            // 
            // NumericEntryBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(433, 79);
            this.Controls.Add(this.enterButton);
            this.Controls.Add(this.entryLabel);
            this.Controls.Add(this.numericEntry);
            this.Menu = this.mainMenu1;
            this.Name = "NumericEntryBox";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.NumericEntryBox_Load);
            this.Closed += new System.EventHandler(this.NumericEntryBox_Closed);
            this.ResumeLayout(false);
        }

        #endregion

        // Fields
        private Binding numericEntryBinding;

        private PropertyChangedEventHandler propertyChanged;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.MainMenu mainMenu1;

        private System.Windows.Forms.NumericUpDown numericEntry;

        private System.Windows.Forms.Label entryLabel;

        private System.Windows.Forms.Button enterButton;
    }
}

namespace ZENDARO.CommonGui.SharedComponents
{
    #region Using Directives

    using System.Drawing;

    using ZENDARO.VnaGui.View;

    #endregion

    /// <summary>
    /// Positions label text relative to a rectangle; the first Draw overload measures the text and
    /// caches its size for the second.
    /// </summary>
    public static class DomainTexLabelExtension
    {
        #region Public Methods

        /// <summary>
        /// Insets scale with the frame: for an 800x600 frame at left 0 and a 100x20 string, the
        /// margins are 10 and 5 pixels, and BottomCenter lands at x = 400 - 50 = 350, y = 600 - 20
        /// - 5 = 575. Centre positions use half the frame width without adding frame.Left. Any
        /// placement not handled below draws at 0,0.
        /// </summary>
        public static void Draw(this IDomainTextLabel source, Graphics graphics, Rectangle frame)
        {
            int x = 0;
            int y = 0;
            Font font = source.Font;
            Brush brush = source.Brush;

            SizeF stringSize = graphics.MeasureString(source.Text, font);
            // Cached so the maxWidth overload can place text without measuring again.
            source.TextWidth = stringSize.Width;
            source.TextHeight = stringSize.Height;

            int middleCore = (frame.Right - frame.Left) / 2;
            float middleText = stringSize.Width / 2f;
            int moveTextX = frame.Width / 80;
            int moveTextY = frame.Height / 120;

            switch (source.Placement)
            {
                case PlacementEnum.BottomCenter:
                    x = (int)(middleCore - middleText);
                    y = frame.Bottom - (int)stringSize.Height - moveTextY;
                    break;

                case PlacementEnum.BottomLeft:
                    x = frame.Left + moveTextX;
                    y = frame.Bottom - (int)stringSize.Height - moveTextY;
                    break;

                case PlacementEnum.BottomRight:
                    x = frame.Right - (int)stringSize.Width - moveTextX;
                    y = frame.Bottom - (int)stringSize.Height - moveTextY;
                    break;

                case PlacementEnum.TopCenter:
                    x = (int)(middleCore - middleText);
                    y = frame.Top + moveTextY;
                    break;

                case PlacementEnum.TopLeft:
                    x = frame.Left + moveTextX;
                    y = frame.Top + moveTextY;
                    break;

                case PlacementEnum.TopRight:
                    x = frame.Right - (int)stringSize.Width - moveTextX;
                    y = frame.Top + moveTextY;
                    break;

                // Same column as TopRight, moved down by one text height plus 4 pixels so it sits
                // on a second line.
                case PlacementEnum.TopRight2:
                    x = frame.Right - (int)stringSize.Width - moveTextX;
                    y = frame.Top + moveTextY + (int)(stringSize.Height + 4f);
                    break;
            }

            graphics.DrawString(source.Text, font, brush, x, y);
        }

        /// <summary>
        /// Depends on TextWidth and TextHeight cached by the measuring overload, and takes its
        /// frame from Scaling cast to IScaling. The text is placed just outside the frame, below
        /// Bottom or above Top. TopRight2 is not handled, so it draws at 0,0.
        /// </summary>
        public static void Draw(this IDomainTextLabel source, Graphics graphics, float maxWidth)
        {
            Rectangle frame = (source.Scaling as IScaling).GetGradiculeFrame();
            int x = 0;
            int y = 0;
            Font font = source.Font;
            Brush brush = source.Brush;
            string text = source.Text;
            int middleCore = (frame.Right - frame.Left) / 2;
            float middleText = source.TextWidth / 2f;

            switch (source.Placement)
            {
                case PlacementEnum.BottomCenter:
                    if (source.TextWidth > maxWidth)
                    {
                        // Keeps a share of characters equal to maxWidth over TextWidth, minus
                        // three for the dots; for 40 characters, 200 pixels wide and a 100-pixel
                        // limit, that keeps 17 characters. A negative count makes Substring throw.
                        float approxChars = (source.Text.Length * (maxWidth / source.TextWidth)) - 3f;

                            // Take off extra for "..."
                        text = text.Substring(0, (int)approxChars) + "...";
                        // Measures the shortened text again so the centring uses its real width.
                        middleText = graphics.MeasureString(text, source.Font).Width / 2f;
                    }

                    x = (int)(middleCore - middleText + frame.Left);
                    y = frame.Bottom;
                    break;

                case PlacementEnum.BottomLeft:
                    x = frame.Left;
                    y = frame.Bottom;
                    break;

                case PlacementEnum.BottomRight:
                    x = frame.Right - (int)source.TextWidth;
                    y = frame.Bottom;
                    break;

                case PlacementEnum.TopCenter:
                    x = (int)(middleCore - middleText);
                    y = frame.Top;
                    break;

                case PlacementEnum.TopLeft:
                    x = frame.Left;
                    y = frame.Top - (int)source.TextHeight;
                    break;

                case PlacementEnum.TopRight:
                    x = frame.Right - (int)source.TextWidth;
                    y = frame.Top - (int)source.TextHeight;
                    break;
            }

            graphics.DrawString(text, font, brush, x, y);
        }

        public static Rectangle GetGradiculeFrame(this IScaling scaling)
        {
            return scaling.GradiculeFrame;
        }

        #endregion
    }
}

namespace ZENDARO.CommonGui.SharedComponents.SupportLibrary
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Point with X and Y as fixed-point integers; PlotPoint is refreshed by the constructors and
    /// each mutating method, but not by direct writes to X or Y.
    /// </summary>
    public class PointFP
    {
        #region Constants and Fields

        /// <summary>
        /// Sentinel built from -2147483647 in both coordinates; IsEmpty matches it by coordinate
        /// equality rather than by reference.
        /// </summary>
        public static readonly PointFP Empty;

        public static readonly PointFP Origin;

        public PointF PlotPoint = new PointF();

        public int X;

        public int Y;

        #endregion

        #region Constructors and Destructors

        static PointFP()
        {
            Empty = new PointFP(-2147483647, -2147483647);
            Origin = new PointFP(0, 0);
            Empty = new PointFP(-2147483647, -2147483647);
        }

        public PointFP()
        {
        }

        /// <summary>
        /// Copies the raw fixed-point coordinates unchanged.
        /// </summary>
        public PointFP(PointFP p)
        {
            this.X = p.X;
            this.Y = p.Y;
            PlotPoint = Utils.ToPointF(this);
        }

        /// <summary>
        /// Both coordinates go through SingleFP.FromFloat, just as in the float overload.
        /// </summary>
        public PointFP(int ff_x, int ff_y)
        {
            this.X = SingleFP.FromFloat(ff_x);
            this.Y = SingleFP.FromFloat(ff_y);
            PlotPoint = Utils.ToPointF(this);
        }

        public PointFP(float fl_x, float fl_y)
        {
            this.X = SingleFP.FromFloat(fl_x);
            this.Y = SingleFP.FromFloat(fl_y);

            PlotPoint = Utils.ToPointF(this);
        }
        #endregion

        #region Public Methods and Operators

        public static int Distance(PointFP p1, PointFP p2)
        {
            return Distance(p1.X - p2.X, p1.Y - p2.Y);
        }

        /// <summary>
        /// Approximates the length of (dx, dy) in fixed point. The squares are shifted by 16 to
        /// keep the scale, the first guess is dx + dy - min/2, and each of two Newton steps
        /// averages d with sum/d. For dx = 3.0 (196608) and dy = 4.0 (262144), the sum is 1638400
        /// (25.0), the guess is 360448, and the steps give 329169 and then 327683, about 5.00005.
        /// </summary>
        public static int Distance(int dx, int dy)
        {
            dx = MathFP.Abs(dx);
            dy = MathFP.Abs(dy);
            if (dx == 0)
            {
                return dy;
            }

            if (dy == 0)
            {
                return dx;
            }

            long sum_sq = ((long)dx * dx >> 16) + ((long)dy * dy >> 16);
            long d = dx + dy - (MathFP.Min(dx, dy) >> 1);
            // The addition binds tighter than the shift, so this computes (d + q) >> 1. The long
            // arithmetic keeps sum_sq << 16 from overflowing.
            d = d + ((sum_sq << 16) / d) >> 1;
            d = d + ((sum_sq << 16) / d) >> 1;
            return (int)d;
        }

        public static bool IsEmpty(PointFP p)
        {
            return Empty.Equals(p);
        }

        /// <summary>
        /// Changes this instance in place and returns it, so calls can be chained.
        /// </summary>
        public virtual PointFP Add(PointFP p)
        {
            this.X += p.X;
            this.Y += p.Y;
            PlotPoint = Utils.ToPointF(this);
            return this;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A null argument gives false, but any object that is not a PointFP throws
        /// InvalidCastException.
        /// </summary>
        public override bool Equals(object obj)
        {
            PointFP d = (PointFP)obj;

            return (d != null) && (this.X == d.X && this.Y == d.Y);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public virtual PointFP Reset(PointFP p)
        {
            this.X = p.X;
            this.Y = p.Y;
            PlotPoint = Utils.ToPointF(this);
            return this;
        }

        public virtual PointFP Reset(int ff_x, int ff_y)
        {
            this.X = SingleFP.FromFloat(ff_x);
            this.Y = SingleFP.FromFloat(ff_y);
            PlotPoint = Utils.ToPointF(this);
            return this;
        }

        /// <summary>
        /// Subtracts the raw coordinates and passes the differences to Reset(int, int).
        /// </summary>
        public virtual PointFP Sub(PointFP p)
        {
            this.Reset(this.X - p.X, this.Y - p.Y);
            return this;
        }

        public override string ToString()
        {
            return "Point(" + new SingleFP(this.X) + "," + new SingleFP(this.Y) + ")";
        }

        /// <summary>
        /// Applies the affine matrix in place: x' = (x*Sx + y*Ry &gt;&gt; 16) + Tx and y' = (y*Sy +
        /// x*Rx &gt;&gt; 16) + Ty. The products are taken in long before the shift, and temporaries
        /// let the new Y use the old X. An identity matrix with Sx = Sy = 65536 and the other
        /// entries 0 leaves the point unchanged.
        /// </summary>
        public virtual PointFP Transform(MatrixFP m)
        {
            int tmp_x = (int)(((long)this.X * m.Sx + (long)this.Y * m.Ry >> 16) + m.Tx);
            int tmp_y = (int)(((long)this.Y * m.Sy + (long)this.X * m.Rx >> 16) + m.Ty);

            this.X = tmp_x;
            this.Y = tmp_y;
            PlotPoint = Utils.ToPointF(this);
            return this;
        }
        #endregion

    }
}
