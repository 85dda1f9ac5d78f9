/*
 * Draws an analog power gauge whose scale sweeps from StartAngle to EndAngle, and overlays the
 * live reading. Static layers are baked into a cached background bitmap: the black fill, the scale
 * ticks and labels, the red limit ticks, the blue sensor-bound ticks and the range annotation.
 * Each paint then copies that bitmap into a second buffer, adds the needle, the reading text, the
 * domain labels and the RUN/HOLD indicator, and blits the result to the screen. A reading takes
 * two steps: SetPowerValue stores it in PreProcessedValue, then Render pushes it through
 * ValueInDBM, which rounds and clamps it and repaints. Range, unit, limit and sensor-bound changes
 * call BuildBackgroundBitmap so the cached layers match the new state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.PwrGui.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Acts as the display channel, window and power-meter view at once. Trace-related interface
    /// members throw NotSupportedException, so only the gauge-specific members are usable.
    /// </summary>
    public class PowerMeter : Control, IDisplayChannel, IDrawable, IDisplayWindow, IDisplayPowerMeter
    {
        #region AnalogMeterStyle enum
        public enum AnalogMeterStyle
        {
            Circular
        }
        #endregion

        #region PowerSensorLimitImp class
        /// <summary>
        /// Holds the sensor's usable input range, which defaults to -40 to 20. Every assignment
        /// redraws the host's background, so the blue ticks drawn by DrawSensorLimitDivisionsImp
        /// follow the new bounds. AutoScaling also reads these bounds to decide whether rescaling
        /// is allowed.
        /// </summary>
        private class PowerSensorLimitImp : IPowerSensorLimit
        {
            #region constructors
            private PowerSensorLimitImp(PowerMeter host)
            {
                _host = host;
                _upperBound = 20;
                _lowerBound = -40;
            
            }
            #endregion

            #region public methods
            /// <summary>
            /// The instance is kept in a static field. The first call creates it bound to the host
            /// passed at that moment. Every later call returns that same object, whatever host it
            /// passes.
            /// </summary>
            public static PowerSensorLimitImp GetPowerSensorLimit(PowerMeter host)
            {
                if (_powerSensorLimit == null)
                {
                    _powerSensorLimit = new PowerSensorLimitImp(host);
                }

                return _powerSensorLimit;
            }
            #endregion

            #region IPowerSensorLimit Members
            [CrossThreadMethod]
            public float LowerBound
            {
                get
                {
                    return _lowerBound;
                }
                set
                {
                    _lowerBound = value;
                    // There is no equality check here, so assigning the same value still rebuilds
                    // the whole background bitmap.
                    _host.BuildBackgroundBitmap();
                }
                
            }

           
            [CrossThreadMethod]
            public float UpperBound
            {
                get
                {
                    return _upperBound;
                }
                set
                {
                    _upperBound = value;
                    _host.BuildBackgroundBitmap();
                }
            }
            #endregion

            #region private fields
            readonly private PowerMeter _host;
            /// <summary>
            /// Being static, this one instance is shared by every PowerMeter in the process.
            /// </summary>
            private static PowerSensorLimitImp _powerSensorLimit;
            private float _lowerBound;
            private float _upperBound;
            #endregion
        }
        #endregion

        #region SensorBound class
        /// <summary>
        /// Describes an extra marker for DrawSensorBound: the value where it points and the colour
        /// it uses while that value lies inside the limits.
        /// </summary>
        public class SensorBound
        {
            #region public property
            public Color BoundColor { get; set; }
            public float InputValue { get; set; }
            #endregion
        }
        #endregion

        #region constructors
        public PowerMeter()
        {
            // This must run before any BuildBackgroundBitmap call, because it installs
            // _drawSensorLimitDivisionsFunc, and DrawSensorLimitDivisions invokes that delegate
            // without a null check.
            ShowSensorLimitRange = true;
            _bodyColor = Color.Red;
           
            _scaleColor = Color.White;
            _viewGlass = false;
            // The sweep from 202.5 to 337.5 is 135 wide and centred on 270. Sin grows downward on
            // screen, so 270 points straight up from NeedleCenter, and the scale opens upward
            // symmetrically.
            _startAngle = 202.5f;
            _endAngle = 337.5f;
            // The starting range is 0 to 1. Callers normally replace it through MinAmplitude and
            // MaxAmplitude, which also rebuild the background.
            _minValue = 0.0;
            _maxValue = 1.0;
            _currValueInDBM = 0.0;
            // These give 10 labelled major ticks. Between each adjacent pair sit 11 minor steps
            // (ScaleSubDivisions + 1), so the default scale has 9 × 11 = 99 minor steps across the
            // sweep.
            _scaleDivisions = 10;
            _scaleSubDivisions = 10;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            // This runs with the default Size, which is enough to give the fields sane values
            // before the first resize. The real geometry is recomputed in BuildBackgroundBitmap.
            CalculateDimensions();
            // OnPaint renders only the entries whose Show is true: "Power Meter" at BottomRight,
            // and TopRight2, whose text OnPaint overwrites with SensorName on every paint. The
            // other entries stay hidden unless a caller flips Show through DomainTexts.
            _domainTextList = new List<IDomainTextLabel>
                {
                    new DomainTextLabel2 {Placement = PlacementEnum.TopLeft, Show = false, Text = "START 2.0 MHz"},
                    new DomainTextLabel2 {Placement = PlacementEnum.TopRight, Show = false, Text = "STOP 4.0 GHz"},
                    new DomainTextLabel2 {Placement = PlacementEnum.BottomLeft, Show = false, Text = "TopLeft"},
                    new DomainTextLabel2 {Placement = PlacementEnum.BottomRight, Show = true, Text = "Power Meter"},
                    new DomainTextLabel2 {Placement = PlacementEnum.BottomCenter, Show = false, Text = "TopCenter"},
                    new DomainTextLabel2 {Placement = PlacementEnum.TopCenter, Show = false, Text = "BottomCenter"},
                    new DomainTextLabel2 {Placement = PlacementEnum.TopRight2, Show = true, Text = ""},
                };
            // Display selects one of these layouts through SelectedLayout. A Display value missing
            // from this dictionary makes the indexer throw KeyNotFoundException during painting.
            // Box and TextColorSetter are lambdas, so the rectangles and colours are recomputed
            // from the current size and flags on every draw.
            _layoutDictionary = new Dictionary<TextDisplayEnum, ITextLayout>
                {
                    {
                        TextDisplayEnum.NoSensor, new TextLayout(new List<ILabel>
                            {
                                new DisplayLabel("No USB sensor detected", false, new Font("Ariel", 28, FontStyle.Regular))
                                    {
                                        // The text starts at 55% of the height, just above the
                                        // point where DrawNeedle's clip region, the top 60%, ends.
                                        // The needle and the message overlap only in that thin
                                        // band.
                                        Box = () => new RectangleF(_drawRect.X, (Height) * 0.55f, _drawRect.Width, _drawRect.Height),
                                        TextColorSetter = () => PlainTextColor
                                    },
                            })
                    },
                    {
                        TextDisplayEnum.NoSignal, new TextLayout(new List<ILabel>
                            {
                                new DisplayLabel("No Signal Detected", false, new Font("Ariel", 28, FontStyle.Regular))
                                    {
                                        Box = () => new RectangleF(_drawRect.X, (Height) * 0.55f, _drawRect.Width, _drawRect.Height),
                                        TextColorSetter = () => PlainTextColor
                                    },
                            })
                    },
                    {
                        TextDisplayEnum.Unsupported, new TextLayout(new List<ILabel>
                            {
                                new DisplayLabel("Unsupported USB sensor", false, new Font("Ariel", 28, FontStyle.Regular))
                                    {
                                        Box = () => new RectangleF(_drawRect.X, (Height) * 0.55f, _drawRect.Width, _drawRect.Height),
                                        TextColorSetter = () => PlainTextColor
                                    },
                            })
                    },
                    {
                        TextDisplayEnum.HiAccuracySensor, new TextLayout(new List<ILabel>
                            {
                                new DisplayLabel( true, new Font("Ariel", 42, FontStyle.Regular))
                                {
                                    // In the high-accuracy layout, the two large labels take green
                                    // or red from the primary pass flag while limits are enabled,
                                    // and white otherwise. The italic yellow line sits at 91.5% of
                                    // the height.
                                    Box = () => new RectangleF(_drawRect.X,(Height) * 0.55f,_drawRect.Width,_drawRect.Height),
                                    TextColorSetter = () => IsLimitsEnabled ? (IsPrimaryReadingPassedLimits ? PassColor : FailColor ) : PlainTextColor
                                },
                                new DisplayLabel( true, new Font("Ariel", 34, FontStyle.Regular) )
                                {
                                     Box = () => new RectangleF(_drawRect.X, (Height) * 0.55f, _drawRect.Width, (Height)  * 0.6f),
                                     TextColorSetter = () => IsLimitsEnabled ? (IsPrimaryReadingPassedLimits ? PassColor : FailColor) : PlainTextColor
                                              },
                                new DisplayLabel(true, new Font("Ariel", 14, FontStyle.Italic), StringAlignment.Center)
                                {
                                    Box = () => new RectangleF(_drawRect.X, (Height) * 0.915f, _drawRect.Width, (Height) * 0.1f),
                                    TextColorSetter = () => PlainRelativeTextColor
                                },
                            })
                    },
                    {
                        TextDisplayEnum.InlineSensor, new TextLayout(new List<ILabel>
                            {
                                new DisplayLabel(true, new Font("Ariel", 18, FontStyle.Regular), StringAlignment.Far)
                                {
                                    // The inline layout has two rows, at 55% and 77.5% of the
                                    // height, split at 58% of the width: a right-aligned caption
                                    // on the left and a left-aligned value on the right. The first
                                    // row's value uses the primary pass flag and the second row's
                                    // value the secondary one. The italic lines at 69% and 91.5%
                                    // start a quarter of the way across.
                                    Box = () => new RectangleF(0,(Height) * 0.55f,Width * 0.58F,Height * 0.225F),
                                    TextColorSetter = () => PlainTextColor
                                },
                                new DisplayLabel(true, new Font("Ariel", 30, FontStyle.Regular), StringAlignment.Near)
                                {
                                    Box = () => new RectangleF((Width)*0.58f, (Height)*0.55f, (Width) *0.42f,(Height)*0.225f),
                                    TextColorSetter = () => IsLimitsEnabled ? (IsPrimaryReadingPassedLimits ? PassColor : FailColor ) : PlainTextColor
                                },
                                new DisplayLabel(true, new Font("Ariel", 18, FontStyle.Regular), StringAlignment.Far)
                                {
                                    Box = () => new RectangleF(0,(Height) * 0.775f, Width * 0.58F, Height * 0.225F),
                                    TextColorSetter = () => PlainTextColor
                                },
                                new DisplayLabel(true, new Font("Ariel", 30, FontStyle.Regular), StringAlignment.Near)
                                {
                                    Box = () => new RectangleF((Width) * 0.58f, (Height) * 0.775f, Width * 0.42f, Height * 0.225f),
                                    TextColorSetter = () => IsLimitsEnabled ? (IsSecondaryReadingPassedLimits ?PassColor : FailColor) : PlainTextColor
                                },
                                new DisplayLabel(true, new Font("Ariel", 14, FontStyle.Italic), StringAlignment.Near)
                                {
                                    Box = () => new RectangleF((Width) * 0.25f, (Height) * 0.690f, (Width) * 0.75f, (Height) * 0.1f),
                                    TextColorSetter = () => PlainRelativeTextColor
                                },
                                new DisplayLabel(true, new Font("Ariel", 14, FontStyle.Italic), StringAlignment.Near)
                                {
                                    Box = () => new RectangleF((Width) * 0.25f, (Height) * 0.915f, (Width) * 0.75f, (Height) * 0.1f),
                                    TextColorSetter = () => PlainRelativeTextColor
                                },
                            })
                    }
                };
        }
        #endregion

        #region public properties
        public Color BodyColor
        {
            [CrossThreadMethod]
            get { return _bodyColor; }
            [CrossThreadMethod]
            set
            {
                _bodyColor = value;
                // Only a repaint is requested. The background bitmap is not rebuilt here.
                Invalidate();
            }
        }

        public float DrawRatio
        {
            get { return _drawRatio; }
        }


        public float EndAngle
        {
            get { return _endAngle; }
        }

      

        public double MaxValue
        {
            [CrossThreadMethod]
            get { return _maxValue; }
            [CrossThreadMethod]
            set
            {
                // Only a repaint is requested, so the baked scale labels keep the old range until
                // BuildBackgroundBitmap runs. The MaxAmplitude setter does both.
                if (_maxValue.EssentiallyEqual(value)) return;

                _maxValue = value;
               
                Invalidate();
            }
        }

        public double MinValue
        {
            [CrossThreadMethod]
            get { return _minValue; }
            [CrossThreadMethod]
            set
            {
                if (_minValue.EssentiallyEqual(value)) return;
                _minValue = value;
               
                Invalidate();
            }
        }

        public double MovingStep
        {
            get { return _movingStep; }
            set { _movingStep = value; }
        }

        public PointF NeedleCenter
        {
            get { return _needleCenter; }
        }

        /// <summary>
        /// Read on every needle draw. It is yellow while limits are disabled, red when the primary
        /// reading fails the limits, and green when it passes.
        /// </summary>
        public Color NeedleColor
        {
            get
            {
                if (!IsLimitsEnabled) return PlainNeedleColor;
                if (!IsPrimaryReadingPassedLimits) return FailColor;
                return PassColor;
            }
        }

        public Color ScaleColor
        {
            [CrossThreadMethod]
            get { return _scaleColor; }
            [CrossThreadMethod]
        
            set
            {
                _scaleColor = value;
               
                Invalidate();
            }
        }

        public int ScaleDivisions
        {
            [CrossThreadMethod]
            get { return _scaleDivisions; }
            [CrossThreadMethod]
            set
            {
                _scaleDivisions = value;
                CalculateDimensions();
                Invalidate();
            }
        }

        public int ScaleSubDivisions
        {
            [CrossThreadMethod]
            get { return _scaleSubDivisions; }
            [CrossThreadMethod]
            set
            {
                _scaleSubDivisions = value;
                CalculateDimensions();
                Invalidate();
            }
        }


        public float StartAngle
        {
            get { return _startAngle; }
        }

        private bool ShowLimit { get; set; }

        public double UpperLimit { get; set; }
        public double LowerLimit { get; set; }

     

        public double ValueInDBM
        {
            [CrossThreadMethod]
            get { return _currValueInDBM; }
            [CrossThreadMethod]
            set
            {

                // The value is rounded first and clamped second. With the default 0 to 1 range,
                // 3.14159 becomes 3.14 and is then stored as 1. NaN fails both comparisons and is
                // stored unchanged.
                var newVal = Math.Round(value, 2);

                if (newVal > _maxValue) newVal = _maxValue;
                if (newVal < _minValue) newVal = _minValue;
                _currValueInDBM = newVal;
                Invalidate();
            }
        }

        public bool ViewGlass
        {
            [CrossThreadMethod]
            get { return _viewGlass; }
            [CrossThreadMethod]
            set
            {
                _viewGlass = value;
                Invalidate();
            }
        }

        public IEnumerable<IDisplayTraceWindow> DisplayTraceWindows
        {
            // These trace-oriented members of the implemented interfaces have no meaning for a
            // gauge, so both accessors throw.
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public IDisplayTraceCollection LiveTrace
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public IDisplayTraceCollection MemoryTrace
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public IEnumerable<IDisplayTrace> DisplayTraces
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public IEnumerable<IDomainTextLabel> DomainTexts
        {
            // Returns the live list, not a copy, so callers can change Show or Text on the labels.
            // Replacing the list is not supported.
            get { return _domainTextList; }
            set { throw new NotSupportedException(); }
        }

        public List<int> DisplayTraceIndexes
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Holds the latest raw reading from SetPowerValue. It reaches the screen only when Render
        /// runs. AutoScaling also centres the new range on this value.
        /// </summary>
        protected double PreProcessedValue { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// Publishes the pending reading. The ValueInDBM setter rounds it to two decimals, clamps
        /// it to MinValue–MaxValue and invalidates the control.
        /// </summary>
        [CrossThreadMethod]
        public void Render()
        {
            ValueInDBM = PreProcessedValue;
            Invalidate();
        }

        #endregion

        #region required interface methods
        /// <summary>
        /// Has an empty body, so calls with any context leave the control unchanged.
        /// </summary>
        public void Update(object context)
        {

        }
        #endregion

        #region protected methods
        /// <summary>
        /// Derives all drawing geometry from Size: the scale rectangle, NeedleCenter and DrawRatio.
        /// For example, at 400×300 the ratio is 1.33, so division stays 1 and DrawRatio is 300/200
        /// = 1.5. The scale width becomes 300 + 298/4 = 374.5, X becomes 12.75, Y becomes 149 and
        /// Height becomes 74.5. NeedleCenter then lands at (200, 149 + 74.5×5/7 ≈ 202.2).
        /// </summary>
        protected virtual void CalculateDimensions()
        {
            float initW, initH, drawW, drawH;

            float ratio = (Size.Width / (float) Size.Height);
            float division = 1;
            // Square or tall controls (width/height ≤ 1.06) size the scale against only 1/1.2 of
            // the height, which leaves vertical room below for the text rows.
            if (ratio <= 1.06f) division = 1.2f;

            initW = Size.Width;
            initH = Size.Height/division;

            // A smaller side of 200 pixels gives a ratio of 1. Pen widths, tick label fonts and
            // the offsets of the needle cover and glossy rectangles all scale by this value.
            _drawRatio = Math.Min(initW, initH)/200;

            // The ratio is zero only when one side has zero length, for example before layout.
            // Falling back to 1 keeps later fonts and pens from getting a zero size, which Font
            // would reject with an exception.
            if (Math.Abs(_drawRatio - 0) < double.Epsilon) _drawRatio = 1;

            _drawRect.X = 0;
            _drawRect.Y = 0;
            _drawRect.Width = initW - 2;
            _drawRect.Height = initH - 2;

            // Portrait controls cap the height at the width. Landscape controls narrow the width
            // to the height plus a quarter of the rectangle height, so the gauge does not stretch
            // across wide controls.
            if (initW < initH)
            {
                _drawRect.Height = initW;
            }
            else
                if (initW > initH)
                {
                    _drawRect.Width = initH + _drawRect.Height/4;
                }

            // This floor of 10 pixels keeps the later radius arithmetic positive on tiny controls.
            if (_drawRect.Width < 10) _drawRect.Width = 10;
            if (_drawRect.Height < 10) _drawRect.Height = 10;

            drawW = _drawRect.Width;
            drawH = _drawRect.Height;


            // The scale is centred within the full control width. In the square case (300×300) the
            // computed width of 312 exceeds the control, so X becomes -6.
            _drawRect.X = (Width - drawW)/2;
            _drawRect.Width = drawW;

            // The rectangle's top is placed halfway down the computed height, and its height is a
            // quarter of it. The needle pivot sits 5/7 of the way down that band.
            _drawRect.Y = drawH/2;
            _drawRect.Height = drawH/4;

            _needleCenter.X = _drawRect.X + _drawRect.Width/2;
            _needleCenter.Y = _drawRect.Y + _drawRect.Height*5/7;

            // The needle cover is a 40×DrawRatio square centred on the pivot. At a ratio of 1.5 it
            // is 60 pixels wide, starting 30 pixels left of and above NeedleCenter.
            _needleCoverRect.X = _needleCenter.X - 20*_drawRatio;
            _needleCoverRect.Y = _needleCenter.Y - 20*_drawRatio;
            _needleCoverRect.Width = 40*_drawRatio;
            _needleCoverRect.Height = 40*_drawRatio;

            _glossyRect.X = _drawRect.X + 20*_drawRatio;
            _glossyRect.Y = _drawRect.Y + 10*_drawRatio;
            _glossyRect.Width = _drawRect.Width - 40*_drawRatio;
            _glossyRect.Height = _needleCenter.Y + 30*_drawRatio;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Nothing is drawn until BuildBackgroundBitmap has produced a background. That
            // requires Width to be at least 100 when a resize or a rebuilding setter runs.
            if (_backgroundBitmap == null) return;

            // Everything is composed into _middleBitamp and copied to the screen in one DrawImage
            // at the end. Together with the empty OnPaintBackground, no partially drawn frame
            // reaches the screen.
            var grx = Graphics.FromImage(_middleBitamp);
            grx.DrawImage(_backgroundBitmap, 0, 0);
            DrawNeedle(grx, _drawRect);
            DrawText(grx, _drawRect);

            // The sensor name appears at TopRight2 only in the two sensor display modes, and is
            // blanked otherwise. First throws if no TopRight2 label exists; the constructor adds
            // one.
            _domainTextList.First(t => t.Placement == PlacementEnum.TopRight2).Text = ((Display == TextDisplayEnum.HiAccuracySensor) || (Display == TextDisplayEnum.InlineSensor)) ? SensorName : string.Empty;
            var grxClosure = grx;

            // Each shown label must implement IRenderaAble, or the cast throws. The render width
            // is reduced by Width/64 in integer division, so a 400-pixel control renders labels
            // within 394 pixels.
            _domainTextList.Where(i => i.Show).ForEach(i => ((IRenderaAble)i).Render(grxClosure,new Rectangle(0,0,Width - (Width / 64),Height)));
            grx.DrawDebugString();
            // The LED text is drawn last, so it sits on top of the domain labels before the frame
            // is blitted.
            DrawLed(grx);
            e.Graphics.DrawImage(_middleBitamp, 0, 0);
            grx.Dispose();
        }

        /// <summary>
        /// Left empty, so the default background fill is skipped. OnPaint already covers the client
        /// area with the composed bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
        #endregion

        #region event overrides
        protected override void OnResize(EventArgs e)
        {
            // A size change invalidates the geometry and both bitmaps, so they are rebuilt at the
            // new size.
            BuildBackgroundBitmap();
        }
        #endregion

        #region private methods
        [CrossThreadMethod]
        private void BuildBackgroundBitmap()
        {
            // Below 100 pixels of width the method returns before touching anything. If no bitmap
            // has ever been built, OnPaint stays blank.
            if(Width < 100) return;

            // The geometry must be refreshed first, because every draw step below reads _drawRect,
            // NeedleCenter and DrawRatio.
            CalculateDimensions();

            if (_backgroundBitmap != null)
                _backgroundBitmap.Dispose();
            if (_middleBitamp != null)
                _middleBitamp.Dispose();

            // Both buffers match the control size, so OnPaint can copy one onto the other at the
            // origin. No Invalidate is issued here, so the new layers appear on the next paint.
            _middleBitamp = new Bitmap(Width,Height);
            _backgroundBitmap = new Bitmap(Width, Height);
            Graphics grx = Graphics.FromImage(_backgroundBitmap);
            // The layer order matters. DrawDivisions records the tick-end rectangles that
            // DrawAnnotations reads, so the annotation must come after the divisions.
            DrawBackground(grx, new RectangleF(0, 0, Width, Height));
            DrawDivisions(grx, _drawRect);
            DrawSensorLimitDivisions(grx, _drawRect);
            DrawAnnotations(grx, _drawRect);
            grx.Dispose();
        }
        #endregion

        #region IDisplayControl members
        public IColorScheme ColorScheme { get { throw new NotSupportedException(); } }
        public string SensorName { get; set; }

        public float TopTextMargin { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public float BottomTextMargin { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

        public Rectangle TextRectangle { get {  throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public bool IsActive { get; set; }

        /// <summary>
        /// Limits affect two things. Red ticks are baked into the background, so a change rebuilds
        /// it. The pass/fail colours of the needle and text are read per paint. The equality check
        /// avoids a needless rebuild.
        /// </summary>
        public bool IsLimitsEnabled
        {
            [CrossThreadMethod(true)]get { return ShowLimit; }
            [CrossThreadMethod(true)]set
            {
                if (ShowLimit == value) return;

                ShowLimit = value;
                BuildBackgroundBitmap();
            }
        }


        /// <summary>
        /// These flags are only read when painting. Setting them does not request a repaint.
        /// </summary>
        public bool IsPrimaryReadingPassedLimits { get; set; }
        public bool IsSecondaryReadingPassedLimits { get; set; }


        /// <summary>
        /// A float view of MaxValue. The setter assigns MaxValue, which invalidates, and then
        /// rebuilds the background so the tick labels and limit ticks reflect the new range.
        /// </summary>
        public float MaxAmplitude
        {
            [CrossThreadMethod(true)]get { return Convert.ToSingle(MaxValue); }
            [CrossThreadMethod(true)]set
            {
                if (MaxValue.EssentiallyEqual(value)) return;

                MaxValue = Convert.ToSingle(value);
                BuildBackgroundBitmap();

            }
        }

        /// <summary>
        /// The mirror of MaxAmplitude for the low end of the scale: MinValue is assigned and the
        /// background rebuilt.
        /// </summary>
        public float MinAmplitude
        {
            [CrossThreadMethod(true)]get { return Convert.ToSingle(MinValue); }
            [CrossThreadMethod(true)]set
            {
                if (MinValue.EssentiallyEqual(value)) return;

                MinValue = Convert.ToSingle(value);
                BuildBackgroundBitmap();

            }
        }

        public IPowerSensorLimit PowerSensorLimit
        {
            // Always hands out the process-wide shared bounds object. The setter ignores its
            // value.
            get { return PowerSensorLimitImp.GetPowerSensorLimit(this); }
            set { }
        }

        /// <summary>
        /// Changing this value does not repaint. It picks the text layout and decides whether the
        /// needle and the RUN/HOLD text are drawn.
        /// </summary>
        public TextDisplayEnum Display { get; set; }

        public ITextLayout SelectedLayout
        {
            get
            {
                return _layoutDictionary[Display];
            }
        }

        [CrossThreadMethod(true)]
        public void SetCalFrequencyDisplayString(string calFrequency)
        {
            // Only stores the string. No repaint or rebuild is requested.
            _calFactorFrequencyString = calFrequency;
            
        }

        /// <summary>
        /// LowerLimit sets where DrawDivisions starts painting ticks red. During the rebuild,
        /// DrawAnnotations calls UpdateMinMaxStrings, which reassigns both limit strings from the
        /// current scale range.
        /// </summary>
        [CrossThreadMethod(true)]
        public void SetLowerDisplayLimit(float lowerLimit, string lowerLimitFormattedString)
        {
           
            _lowerLimitString = lowerLimitFormattedString;
            LowerLimit = lowerLimit;
            BuildBackgroundBitmap();   
        }

        /// <summary>
        /// Only records the value. Render must be called to show it on the needle and in the
        /// rescaled range.
        /// </summary>
        public void SetPowerValue(float rawPowerValue)
        {
            PreProcessedValue = rawPowerValue;
        }

        [CrossThreadMethod(true)]
        public void SetUpperDisplayLimit(float upperLimit, string upperLimitFormattedString)
        {
            _uppLimitString = upperLimitFormattedString;
            UpperLimit = upperLimit;
            BuildBackgroundBitmap();   
        }

        /// <summary>
        /// True installs the real sensor-bound tick painter, and false installs a no-op that
        /// returns true. The choice takes effect at the next background rebuild.
        /// </summary>
        public bool ShowSensorLimitRange
        {
            set
            {
                _drawSensorLimitDivisionsFunc = value
                                                    ? _drawSensorLimitDivisionsFunc = DrawSensorLimitDivisionsImp
                                                    : ((_, _1) => true);
            }
        }


        /// <summary>
        /// While this is true, DrawLed keeps toggling RUN on and off. When it is false and no
        /// triggered blinks remain, HOLD is shown.
        /// </summary>
        public bool BlinkLED { get; set; }


        public AnalogMeterUnitEnum Unit
        {
            
            get
            {
                return _unit;
            }

            set
            {
                // A unit change rebuilds the background, because the tick labels, the limit
                // mapping and the annotation suffix all depend on the unit.
                if (_unit == value) return;

                _unit = value;
                BuildBackgroundBitmap();
            }
        }


#region delegates

        /// <summary>
        /// One major-division step of the scale. With the default 0 to 1 range and 10 divisions,
        /// this is 1/9 ≈ 0.111.
        /// </summary>
        Func<float> UnitValue
        {
            get
            {
                return () => Convert.ToSingle((MaxValue - MinValue) / (ScaleDivisions - 1));
            }
        }

        /// <summary>
        /// The major-division step multiplied by ScaleDivisions + 1. With the defaults this is
        /// (1/9) × 11 ≈ 1.222.
        /// </summary>
        Func<float> UnitValuePerDivision
        {
            get
            {
                return () => Convert.ToSingle((MaxValue - MinValue) / (ScaleDivisions - 1) * (ScaleDivisions + 1));
            }
        }

        /// <summary>
        /// Centres a new dBm range on the pending reading, padded by 1 plus 10% of its magnitude
        /// and rounded to one decimal. For example, a reading of -10 gives -12 to -8. Each
        /// amplitude setter rebuilds the background, so one autoscale rebuilds it twice.
        /// </summary>
        Action<IList<float>> AutoScaleInDbm
        {
            get
            {
                return (amp) =>
                {
                    var presenter = Convert.ToSingle(PreProcessedValue);
                    var currValue = Convert.ToSingle(PreProcessedValue);
                    var lowerLimitInDBm = MinAmplitude;
                    float lowerVal;
                    float upperVal;

                    // For negative readings the test subtracts 10% more. A reading of -38 against
                    // a minimum of -40 gives -41.8, which is not above -40, so the else branch
                    // runs. That branch sets the minimum before the maximum.
                    if (presenter + 0.1 * presenter > lowerLimitInDBm)
                    {
                        var val = presenter + 1 + 0.1F * Math.Abs(presenter);
                        upperVal = (float)Math.Round(val, 1);
                        val = currValue - 1 - 0.1F * Math.Abs(currValue);
                        lowerVal = (float)Math.Round(val, 1);
                        MaxAmplitude = upperVal;
                        MinAmplitude = lowerVal;
                    }
                    else
                    {
                        // This branch computes the same numbers as the first; only the order of
                        // the two setter calls differs. A reading of -50 gives -56 to -44.
                        var val = currValue - 1 - 0.1F * Math.Abs(currValue);
                        lowerVal = (float)Math.Round(val, 1);
                        val = presenter + 1 + 0.1F * Math.Abs(presenter);
                        upperVal = (float)Math.Round(val, 1);
                        MinAmplitude = lowerVal;
                        MaxAmplitude = upperVal;
                    }


                    amp.Add(lowerVal);
                    amp.Add(upperVal);
                };
            }
        }

        Action<IList<float>> AutoScaleInWatt
        {
            get
            {
                return (amp) =>
                {
                    // Works in the linear unit returned by ToWatt: the pending reading is widened
                    // by 10% each way, and each end is converted back with ToDBm before it is
                    // stored.
                    var presenter = Convert.ToSingle(PreProcessedValue).ToWatt();
                    var currValue = Convert.ToSingle(PreProcessedValue).ToWatt();
                    var lowerLimitInDBm = MinAmplitude.ToWatt();
                    float lowerVal;
                    float upperVal;

                    if (presenter + 0.1 * presenter > lowerLimitInDBm)
                    {
                        var val = presenter + 0.1F * Math.Abs(presenter);
                        upperVal = val.ToDBm();
                        val = currValue - 0.1F * Math.Abs(currValue);
                        lowerVal = val.ToDBm();
                        MaxAmplitude = upperVal;
                        MinAmplitude = lowerVal;
                    }
                    else
                    {
                        var val = currValue - 0.1F * Math.Abs(currValue);
                        lowerVal = val.ToDBm();
                        val = presenter + 0.1F * Math.Abs(presenter);
                        upperVal = val.ToDBm();
                        MinAmplitude = lowerVal;
                        MaxAmplitude = upperVal;
                    }


                    amp.Add(lowerVal);
                    amp.Add(upperVal);
                };
            }
        }

        Func<float, string> Formatter
        {
            get
            {
                // Builds and caches a formatter on first use from MaxValue and the unit.
                // UpdateFormatter overwrites the cache each time GetDivisionWords starts
                // enumerating, so the cache follows range changes.
                return _formatter ?? (_formatter = (Unit == AnalogMeterUnitEnum.Watts)
                                                       ? ((float)MaxValue).GetFormatter(1)
                                                       : ((float)MaxValue).GetFormatterWithNoPrefix(1));
            }
            set { _formatter = value; }
        }
#endregion

        public bool AutoScaling(ref float minVal,ref float maxVal)
        {
            // The current range is copied out first, so the caller has valid values even when this
            // method returns false.
            minVal = this.MinAmplitude;
            maxVal = this.MaxAmplitude;

            // A reading outside the sensor bounds (by default -40 to 20) leaves the range
            // untouched and returns false. For example, a pending 25 fails the check.
            if (PreProcessedValue < PowerSensorLimit.LowerBound || PreProcessedValue > PowerSensorLimit.UpperBound)
                return false;

            var amp = new List<float>(2);

            // Only the dBm and Watts units rescale. For any other unit the list stays empty, the
            // current range is returned unchanged, and the result is still true.
            switch (Unit)
            {
                case AnalogMeterUnitEnum.DecibelsPerMilliWatt:
                    AutoScaleInDbm(amp);
                    break;

                case AnalogMeterUnitEnum.Watts:
                    AutoScaleInWatt(amp);
                    break;
            }

            if (amp.Count == 2)
            {
                minVal = amp[0];
                maxVal = amp[1];
            }

            return true;
        }

        /// <summary>
        /// First refreshes the limit strings from the current range. It then centres the formatted
        /// maximum horizontally on the end of the last major tick, which DrawDivisions stored in
        /// _uppLimitRect, one text height below that point. The box width comes from measuring the
        /// fixed "Lower Limit" text, not the drawn string.
        /// </summary>
        public virtual bool DrawAnnotations(Graphics gr, RectangleF rc)
        {
            UpdateMinMaxStrings();
            const string lowerLimitString = "Lower Limit";
            using (var font = new Font("Ariel", 12, FontStyle.Regular))
            {
                using (var brush = new SolidBrush(Color.White))
                {
                    
                    var sf = new StringFormat
                                 {Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};

                    var size = gr.MeasureString(lowerLimitString, font);

                    var x = (float)(_uppLimitRect.X - size.Width * 0.5);
                    var y = (float)(_uppLimitRect.Y + size.Height);

                    var fLabelRect = new RectangleF(x, y, size.Width, size.Height);

                    gr.DrawString(_uppLimitString, font, brush, fLabelRect, sf);
                }
            }
            return true;
        }

        /// <summary>
        /// Fills the whole rectangle passed in with black and outlines the control in grey, two
        /// pixels narrower than its width.
        /// </summary>
        public bool DrawBackground(Graphics gr, RectangleF rc)
        {
            
            var backgroundColor = Color.Black;
            using (var brush = new SolidBrush(backgroundColor))
            {
                using (var greyPen = new Pen(Color.Gray))
                {
                    using (new Pen(backgroundColor))
                    {
                        var bRect = new Rectangle(0, 0, Width - 2, Height);
                        gr.FillRectangle(brush, rc);
                        gr.DrawRectangle(greyPen, bRect);
                    }
                }
            }
           
            return true;
        }

        /// <summary>
        /// Fills an ellipse over the given rectangle in BodyColor.
        /// </summary>
        public virtual bool DrawBody(Graphics gr,RectangleF rc)
        {
            var plateColor = BodyColor;
            using (var brush = new SolidBrush(plateColor))
            {
                gr.FillEllipse(brush, rc);
            }
            
           
            return true;
        }

        /// <summary>
        /// Draws ScaleDivisions major ticks pointing outward, each labelled, with the minor ticks
        /// pointing inward between them. Minor ticks at or beyond the limit angles turn red while
        /// ShowLimit is set. radius and radius2 hold NeedleCenter's X and Y, and every tick is
        /// placed at an angle around that point.
        /// </summary>
        public virtual bool DrawDivisions(Graphics gr, RectangleF rc)
        {
            PointF center = NeedleCenter;
            float angleStart = StartAngle;
            float angleEnd = EndAngle;
            float increments = ScaleDivisions;
            float incrementsWithoutTen = ScaleSubDivisions;
            float ratio = DrawRatio;
            double linearValueMin = MinValue;
            double linearValueMax = MaxValue;
            Color scaleColor = ScaleColor;

            var radius = center.X;
            var radius2 = center.Y;
            var width = rc.Width;
            // The angle step per minor tick is the sweep split into (divisions − 1) ×
            // (subdivisions + 1) steps. With the defaults that is 135 / 99 ≈ 1.36 per step, passed
            // through GetRadian.
            var inc = AnalogMeterExtension.GetRadian((angleEnd - angleStart)/((increments - 1)*(incrementsWithoutTen + 1)));

            var angle = AnalogMeterExtension.GetRadian(angleStart);

            // Ticks start 0.42 × the rectangle width from the pivot, which is about 157 pixels for
            // a 374.5-pixel-wide scale. Major ticks reach width/25 outward, and labels sit
            // width/15 out.
            float radiusSt = (float) (width/2 - width*0.08);

            float currVal = (float) linearValueMin;

            // In Watts mode the limits are converted like the scale ends, so GetAngle compares
            // values in the same linear unit it maps.
            double scaleMin = Unit == AnalogMeterUnitEnum.Watts ? Convert.ToSingle(LowerLimit).ToWatt() : LowerLimit;
            double scaleMax = Unit == AnalogMeterUnitEnum.Watts ? Convert.ToSingle(UpperLimit).ToWatt() : UpperLimit;

            float limitLowerRadian = GetAngle((float) scaleMin);
            float limitUpperRadian = GetAngle((float) scaleMax);


            using (var pen = new Pen(scaleColor, 1 * ratio))
            {
                using (var redPen = new Pen(Color.Red, 1))
                {

                    using (var brush = new SolidBrush(scaleColor))
                    {
                        PointF start = new PointF(0, 0);
                        PointF end = new PointF(0, 0);

                        var i = 0;
                        // Long labels get a smaller font: 7 × DrawRatio if any label exceeds 4
                        // characters, and 8 × DrawRatio otherwise.
                        var divisionIncrements = GetMaxWordLength() > 4 ? 7 : 8;
                        var fontsize = divisionIncrements * ratio;
                        // The label enumerator advances in step with i. The first MoveNext
                        // positions it on the label for the first tick.
                        IEnumerator<string> divisionWords = GetDivisionWords().GetEnumerator();
                        divisionWords.MoveNext();
                        while (i < increments)
                        {
                            start.X = (float) (radius + radiusSt*Math.Cos(angle));
                            start.Y = (float) (radius2 + radiusSt*Math.Sin(angle));
                            end.X = (float) (radius + (radiusSt + width/25)*Math.Cos(angle));
                            end.Y = (float) (radius2 + (radiusSt + width/25)*Math.Sin(angle));
                            gr.DrawLine(pen, start, end);


                            using (var font = new Font(Font.Name, fontsize, FontStyle.Regular))
                            {
                                var x1 = (float) (radius + (radiusSt + width/15)*Math.Cos(angle));
                                var y1 = (float) (radius2 + (radiusSt + width/15)*Math.Sin(angle));

                                var the = divisionWords.Current;

                                var size = gr.MeasureString(the, font);
                                gr.DrawString(the, font, brush, x1 - (float)(size.Width * 0.5), y1 - (float)(size.Height * 0.5));
                                currVal = currVal + (float) ((linearValueMax - linearValueMin)/(increments - 1));

                                // The end of the first major tick is recorded for annotation
                                // placement.
                                if (i == 0)
                                {
                                    var x = end.X;
                                    var y = end.Y;

                                    _lowerLimitRect = new RectangleF(x, y, 10, 10);
                                }

                                if (i == increments)
                                {
                                    var x = end.X;
                                    var y = end.Y;

                                    _calFactorFrequencyRect = new RectangleF(x, y, 10, 10);
                                }


                                // The last major tick records its end for DrawAnnotations and
                                // leaves the loop before drawing subdivisions, because no space is
                                // left beyond it.
                                if (i == increments - 1)
                                {
                                    var x = end.X;
                                    var y = end.Y;

                                    _uppLimitRect = new RectangleF(x, y, 10, 10);
                                    font.Dispose();

                                    break;
                                }


                                if (increments <= 0)
                                {
                                    angle = angle + inc;
                                }
                                else
                                {
                                    // For 10 subdivisions, middle is floor(11/2) = 5. The sixth
                                    // minor tick of each group is drawn longer, reaching width/50
                                    // outward as well as inward.
                                    var middle = Math.Floor((incrementsWithoutTen + 1)/2);
                                    // j runs from 0 to subdivisions inclusive, so each gap
                                    // advances the angle subdivisions + 1 times. The j = 0 tick
                                    // falls on the major tick's angle and is drawn inward.
                                    for (var j = 0; j <= incrementsWithoutTen; j++)
                                    {
                                        start.X = (float) (radius + radiusSt*Math.Cos(angle));
                                        start.Y =
                                            (float) (radius2 + radiusSt*Math.Sin(angle));
                                        end.X =
                                            (float) (radius + (radiusSt - width/50)*Math.Cos(angle));
                                        end.Y =
                                            (float) (radius2 + (radiusSt - width/50)*Math.Sin(angle));

                                        if (j == middle)
                                        {
                                            start.X =
                                                (float) (radius +
                                                         (radiusSt + width/50)*
                                                         Math.Cos(angle));
                                            start.Y =
                                                (float) (radius2 +
                                                         (radiusSt + width/50)*
                                                         Math.Sin(angle));
                                        }

                                        Pen tempPen = pen;

                                        // The comparison uses angles, and GetAngle grows with the
                                        // value, so ticks below LowerLimit or above UpperLimit
                                        // turn red.
                                        if (angle <= limitLowerRadian || angle >= limitUpperRadian)
                                            tempPen = ShowLimit ? redPen : pen;

                                        gr.DrawLine(tempPen, start, end);
                                        angle = angle + inc;
                                    }
                                }
                            }
                            i = i + 1;
                            divisionWords.MoveNext();
                        }


                        //last one
                        start.X = (float) (radius + radiusSt*Math.Cos(angle));
                        // After the loop the angle has advanced (divisions − 1) × (subdivisions +
                        // 1) steps, which puts it at EndAngle. An inward tick closes the scale
                        // there, in red when it lies at or above the upper limit.
                        start.Y = (float) (radius2 + radiusSt*Math.Sin(angle));
                        end.X = (float) (radius + (radiusSt - width/50)*Math.Cos(angle));
                        end.Y = (float) (radius2 + (radiusSt - width/50)*Math.Sin(angle));

                        Pen linePen2 = (angle >= limitUpperRadian && ShowLimit) ? redPen : pen;

                        gr.DrawLine(linePen2, start, end);
                    }
                }
            }
            return true;
        }

        
        public virtual bool DrawNeedle(Graphics gr, RectangleF rc)
        {
            // The needle exists only in the two sensor modes. Status screens such as NoSensor
            // return false without drawing.
            if ((Display != TextDisplayEnum.HiAccuracySensor) && (Display != TextDisplayEnum.InlineSensor)) return false;
            var heigh = rc.Width;
            // The needle is clipped to the top 60% of the control, so it cannot cover the reading
            // text below.
            gr.Clip = new Region(new Rectangle(0, 0, Width, Height * 3/5));
            float linearValueMin = (float) MinValue;
            float linearValueMax = (float) MaxValue;
            linearValueMin = Unit == AnalogMeterUnitEnum.Watts ? linearValueMin.ToWatt() : linearValueMin;
            linearValueMax = Unit == AnalogMeterUnitEnum.Watts ? linearValueMax.ToWatt() : linearValueMax;

            float currVal = (float) ValueInDBM;
            // Watts mode maps linearly in the ToWatt unit, so the needle position is linear in
            // power, not in dBm.
            currVal = Unit == AnalogMeterUnitEnum.Watts ? currVal.ToWatt() : currVal;
            float angleStart = StartAngle;
            float angleEnd = EndAngle;
            PointF center = NeedleCenter;

            var radiusSt = (float) (heigh/2 - heigh*0.12);

            // The value becomes a percentage of the range and then an angle. For example, with a
            // range of -40 to 20 and a reading of -10: 50 / 60 = 50%, giving 67.5 + 202.5 = 270,
            // so the needle points straight up.
            float extent = linearValueMax - linearValueMin;
            extent = 100*(currVal - linearValueMin)/extent;
            extent = (angleEnd - angleStart)*extent/100;
            extent = extent + angleStart;

            float x0 = center.X;
            float y0 = center.Y;

            PointF start = new PointF(0, 0);
            PointF end = new PointF(0, 0);

            var points = new List<PointF>();

            start.X = x0;
            start.Y = y0;
            // The needle is a triangle. Its base corners are 2 either side of the value angle, at
            // 9% of the scale width from the pivot. Its tip lies at the tick radius (0.38 × width)
            // plus width/15; for a width of 374.5 that is about 167 pixels.
            var radian = AnalogMeterExtension.GetRadian(extent + 2);
            end.X = (float) (x0 + (heigh*0.09f*Math.Cos(radian)));
            end.Y = (float) (y0 + (heigh*0.09f*Math.Sin(radian)));

            points.Add(start);
            points.Add(end);
            start = end;

            radian = AnalogMeterExtension.GetRadian(extent);
            end.X = (float) (x0 + ((radiusSt + heigh/15)*Math.Cos(radian)));
            end.Y = (float) (y0 + ((radiusSt + heigh/15)*Math.Sin(radian)));

            points.Add(start);
            points.Add(end);
            start = end;


            radian = AnalogMeterExtension.GetRadian(extent - 2);
            end.X = (float) (x0 + heigh*0.09f*Math.Cos(radian));
            end.Y = (float) (y0 + heigh*0.09f*Math.Sin(radian));

            points.Add(start);
            points.Add(end);


            gr.DrawPolygon(new Pen(NeedleColor), points.ToPoint().ToArray());
            gr.FillPolygon(new SolidBrush(NeedleColor), points.ToPoint().ToArray());

            // The clip is reset so the text and overlays drawn afterwards are not cut off at 60%
            // of the height.
            gr.ResetClip();

            return true;
        }

        /// <summary>
        /// Draws a needle-shaped marker for bound.InputValue, mapped with the same
        /// percentage-to-angle formula as DrawNeedle. The marker is red instead of BoundColor
        /// unless the value lies strictly between LowerLimit and UpperLimit.
        /// </summary>
        public virtual bool DrawSensorBound(Graphics gr, RectangleF rc,SensorBound bound)
        {
            var heigh = rc.Width;
            gr.Clip = new Region(new Rectangle(0, 0, Width, Height * 3 / 5));
            float linearValueMin = (float)MinValue;
            float linearValueMax = (float)MaxValue;
            linearValueMin = Unit == AnalogMeterUnitEnum.Watts ? linearValueMin.ToWatt() : linearValueMin;
            linearValueMax = Unit == AnalogMeterUnitEnum.Watts ? linearValueMax.ToWatt() : linearValueMax;

            float currVal = (float)bound.InputValue;
            currVal = Unit == AnalogMeterUnitEnum.Watts ? currVal.ToWatt() : currVal;
            float angleStart = StartAngle;
            float angleEnd = EndAngle;
            var center = NeedleCenter;

            var radiusSt = (float)(heigh / 2 - heigh * 0.12);


            var extent = linearValueMax - linearValueMin;
            extent = (float)(100 * (currVal - linearValueMin) / extent);
            extent = (angleEnd - angleStart) * extent / 100;
            extent = extent + angleStart;

            var angle = AnalogMeterExtension.GetRadian(extent);

            float x0 = center.X;
            float y0 = center.Y;

            PointF start = new PointF(0, 0);
            PointF end = new PointF(0, 0);

            var points = new List<PointF>();

            start.X = x0;
            start.Y = y0;
            angle = AnalogMeterExtension.GetRadian(extent + 2);
            end.X = (float)(x0 + (heigh * 0.09f * Math.Cos(angle)));
            end.Y = (float)(y0 + (heigh * 0.09f * Math.Sin(angle)));

            points.Add(start);
            points.Add(end);
            start = end;

            angle = AnalogMeterExtension.GetRadian(extent);
            end.X = (float)(x0 + ((radiusSt + heigh / 15) * Math.Cos(angle)));
            end.Y = (float)(y0 + ((radiusSt + heigh / 15) * Math.Sin(angle)));

            points.Add(start);
            points.Add(end);
            start = end;


            angle = AnalogMeterExtension.GetRadian(extent - 2);
            end.X = (float)(x0 + heigh * 0.09f * Math.Cos(angle));
            end.Y = (float)(y0 + heigh * 0.09f * Math.Sin(angle));

            points.Add(start);
            points.Add(end);

            using (var brush = new SolidBrush(bound.BoundColor))
            {
                using (var brushRed = new SolidBrush(Color.Red))
                {
                    using (var pen = new Pen(bound.BoundColor))
                    {
                        using (var penRed = new Pen(Color.Red))
                        {
                            if (currVal > LowerLimit & currVal < UpperLimit)
                            {
                                gr.DrawPolygon(pen, points.ToPoint().ToArray());
                                gr.FillPolygon(brush, points.ToPoint().ToArray());
                            }
                            else
                            {
                                gr.DrawPolygon(penRed, points.ToPoint().ToArray());
                                gr.FillPolygon(brushRed, points.ToPoint().ToArray());
                            }
                        }
                    }
                }
            }
            
            gr.ResetClip();

            return true;
        }


        public virtual bool DrawText(Graphics gr, RectangleF rc)
        {
            // The cast requires the selected layout to be a TextLayout, which every dictionary
            // entry is. Box() is evaluated here, so each label's position follows the current
            // size.
            foreach (var displayLabel in ((TextLayout)SelectedLayout).Labels)
            {
                    using (var brush = new SolidBrush(displayLabel.BrushColor))
                    {
                        gr.DrawString(displayLabel.Text, displayLabel.LabelFont, brush, displayLabel.Box(),
                                      displayLabel.TextAlignment);

                    }
                 
            }
            return true;
        }

        /// <summary>
        /// Sets how many paints that show RUN remain before the indicator falls back to HOLD. A
        /// BlinkLED of true keeps it blinking regardless.
        /// </summary>
        public void TriggerLEDBlink(int times)
        {
            _blinkCount = times;
        }
        #endregion
        
        #region private classes
        /// <summary>
        /// Carries the formatted minimum and maximum of the scale range from GetMinMaxString to
        /// UpdateMinMaxStrings.
        /// </summary>
        private class MinMaxPresenter
        {
            public string MaxString { get; set; }
            public string MinString { get; set; }
        }
        #endregion

        #region private constants
        /// <summary>
        /// The default text colours: white for readings and yellow for the italic relative lines
        /// and for the needle while limits are disabled.
        /// </summary>
        private static readonly Color PlainTextColor = Color.White;
        private static readonly Color PlainRelativeTextColor = Color.Yellow;
        private static readonly Color PlainNeedleColor = Color.Yellow;

        /// <summary>
        /// These colours are used for pass and fail while limits are enabled, for the needle, the
        /// reading text and the red limit markers.
        /// </summary>
        private static readonly Color PassColor = Color.LawnGreen;
        private static readonly Color FailColor = Color.Red;
        #endregion

        #region private fields

        /// <summary>
        /// Maps each Display value to its set of text labels. It is filled once in the constructor
        /// and only read afterwards.
        /// </summary>
        private readonly Dictionary<TextDisplayEnum, ITextLayout> _layoutDictionary;
        /// <summary>
        /// Decremented by DrawLed on each paint that shows RUN. It keeps RUN blinking after
        /// BlinkLED turns false.
        /// </summary>
        private int _blinkCount;

        private RectangleF _calFactorFrequencyRect;
        private string _calFactorFrequencyString = "2 MHz";
        private bool _drawLED = true;
        private Func<float, string> _formatter;

        /// <summary>
        /// The UTC tick count of the last LED toggle. DrawLed compares it against now to flip the
        /// indicator at most once per 100 ms.
        /// </summary>
        private long _lastTick = DateTime.UtcNow.Ticks;
        private RectangleF _lowerLimitRect;
        private string _lowerLimitString = "-90 dBm";

        private AnalogMeterUnitEnum _unit;
        private RectangleF _uppLimitRect;
        private string _uppLimitString = "90 dBm";

        /// <summary>
        /// The x position where DrawCursor's next grey segment starts.
        /// </summary>
        private float _lastStartX;

        /// <summary>
        /// _backgroundBitmap holds the static layers built by BuildBackgroundBitmap. _middleBitamp
        /// is the per-paint composition buffer of the same size.
        /// </summary>
        private Image _backgroundBitmap;
        private Color _bodyColor;
        private double _currValueInDBM;
        private float _drawRatio;
        private RectangleF _drawRect;
        private readonly float _endAngle;
        private RectangleF _glossyRect;
        private double _maxValue;
        private Image _middleBitamp;
        private double _minValue;
        private PointF _needleCenter;
        private RectangleF _needleCoverRect;
        private double _movingStep = 8;
        private Color _scaleColor;

        private int _scaleDivisions;
        private int _scaleSubDivisions;
        private readonly float _startAngle;
        private bool _viewGlass;

        private List<IDomainTextLabel> _domainTextList;

        
    	#endregion
        #region private methods
        /// <summary>
        /// Draws the status word in royal blue at a fixed 10,10 offset from the top-left corner,
        /// sized by measuring the text.
        /// </summary>
        private static void DrawRunHoldText(Graphics gr, string text)
        {
            using (var font = new Font("Ariel", 10, FontStyle.Regular))
            {
                using (var brush = new SolidBrush(Color.RoyalBlue))
                {
                    var sf = new StringFormat {Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near};

                    var size = gr.MeasureString(text, font);
                    var centerx = 10;
                    var centery = 10;
                    var greyBulb = new RectangleF(centerx, centery, size.Width, size.Height);
                    gr.DrawString(text, font, brush, greyBulb, sf);
                }
            }
        }

        /// <summary>
        /// Chosen by ShowSensorLimitRange: either DrawSensorLimitDivisionsImp or a lambda that
        /// draws nothing.
        /// </summary>
        Func<Graphics, RectangleF, bool> _drawSensorLimitDivisionsFunc;

        /// <summary>
        /// Draws a 10-pixel grey segment on the bottom row starting at _lastStartX. While BlinkLED
        /// is set, the start moves 51 pixels each call and wraps to 0 at the edge. On a 100-pixel
        /// control: 0 → 51 → 0.
        /// </summary>
        private void DrawCursor(Graphics gfx, RectangleF rc)
        {
            var x = _lastStartX + 10;
            if (x >= Width) x = Width;
            using (var greyPen = new Pen(Color.Gray, 2))
            {
                gfx.DrawLine(greyPen, new PointF(_lastStartX, Height - 1), new PointF(x, Height - 1));
            }

            if (BlinkLED)
            {
                _lastStartX = x + 41;
                if (_lastStartX >= Width) _lastStartX = 0;
            }
        }

        private void DrawLed(Graphics gr)
        {
            if ((Display != TextDisplayEnum.HiAccuracySensor) && (Display != TextDisplayEnum.InlineSensor))
                return;

            // RUN blinks while either flag is active. The toggle happens only on a paint arriving
            // more than 100 ms after the previous toggle, so the blink rate depends on how often
            // the control repaints.
            if (BlinkLED | _blinkCount > 0)
            {
                var now = DateTime.UtcNow.Ticks;
                var delay = new TimeSpan(now - _lastTick);
                var elapsedSpanInMilli = delay.TotalMilliseconds;

                if (elapsedSpanInMilli > 100)
                {
                    _drawLED = !_drawLED;
                    _lastTick = now;
                }

                if (_drawLED)
                {
                    DrawRunHoldText(gr, "RUN");
                    // The count drops once per paint that actually shows RUN, not once per toggle.
                    // TriggerLEDBlink(3) with BlinkLED false therefore shows RUN on three paints
                    // and then HOLD.
                    if (_blinkCount > 0) _blinkCount--;
                }
            }
            else
                DrawRunHoldText(gr, "HOLD");
        }

        /// <summary>
        /// return the angle in radian
        /// </summary>
        /// <param name="inputValue">input value</param>
        /// <returns></returns>
        private float GetAngle(double inputValue)
        {
            // Uses the same linear mapping as DrawNeedle. With the default 0 to 1 range, 0.5 gives
            // 270. Values outside the range map beyond the sweep, for example -0.5 gives 135.
            // Equal Min and Max divide by zero in floating point, which gives infinity or NaN
            // rather than an exception.
            float linearValueMin = (float) MinValue;
            float linearValueMax = (float) MaxValue;
            linearValueMin = Unit == AnalogMeterUnitEnum.Watts ? linearValueMin.ToWatt() : linearValueMin;
            linearValueMax = Unit == AnalogMeterUnitEnum.Watts ? linearValueMax.ToWatt() : linearValueMax;

            var currVal = (inputValue);
            var angleStart = StartAngle;
            var angleEnd = EndAngle;

            var extent = linearValueMax - linearValueMin;
            extent = (float) (100*(currVal - linearValueMin)/extent);
            extent = (angleEnd - angleStart)*extent/100;
            extent = extent + angleStart;

            float angle = AnalogMeterExtension.GetRadian(extent);

            return angle;
        }

        /// <summary>
        /// An iterator, so UpdateFormatter runs on the first MoveNext, not when the method is
        /// called. It yields exactly ScaleDivisions labels, starting at the minimum and adding (max
        /// − min) / (divisions − 1) each time. The defaults give 0, 0.111, … up to about 1.
        /// </summary>
        internal IEnumerable<string> GetDivisionWords()
        {
            UpdateFormatter();
            float increments = ScaleDivisions;
            var formatter = Formatter;
            float linearValueMin = (float) MinValue;
            float linearValueMax = (float) MaxValue;
            linearValueMin = Unit == AnalogMeterUnitEnum.Watts ? linearValueMin.ToWatt() : linearValueMin;
            linearValueMax = Unit == AnalogMeterUnitEnum.Watts ? linearValueMax.ToWatt() : linearValueMax;

            var deltaV = (linearValueMax - linearValueMin)/(increments - 1);
            float puls = linearValueMin;
            var i = 0;
            while (i < increments)
            {
                var value = formatter(puls);
                puls = puls + deltaV;
                yield return value;
                i = i + 1;
            }
        }

        /// <summary>
        /// Returns the character count of the longest tick label. Aggregate throws
        /// InvalidOperationException when ScaleDivisions is 0 or less, because no labels are
        /// produced.
        /// </summary>
        private int GetMaxWordLength()
        {
            var words = GetDivisionWords();

            var maxWord = words.Aggregate((seed, f) => f.Count() > seed.Count() ? f : seed);

            return maxWord.Count();
        }

        /// <summary>
        /// Formats the range ends with a unit suffix. For Watts the values are converted with
        /// ToWatt and formatted with the unit-only formatter. Other units keep the raw values and
        /// the no-prefix formatter built from the maximum. An enum value outside the five handled
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        private MinMaxPresenter GetMinMaxString()
        {
            string unit;
            float maxVal, minVal;
            maxVal = (float) MaxValue;
            minVal = (float) MinValue;
            Func<float, string> formatter = maxVal.GetFormatterwithNoPrefix();

            switch (Unit)
            {
                case AnalogMeterUnitEnum.DecibelsPerMilliWatt:
                    unit = "dBm";
                    break;

                case AnalogMeterUnitEnum.Watts:
                    unit = "W";
                    minVal = minVal.ToWatt();
                    maxVal = maxVal.ToWatt();
                    formatter = maxVal.GetFormatterwithUnitOnly();
                    break;

                case AnalogMeterUnitEnum.Decibels:
                    unit = "dB";
                    break;

                case AnalogMeterUnitEnum.Percent:
                    unit = "%";
                    break;

                case AnalogMeterUnitEnum.Unitless:
                    unit = string.Empty;
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            string maxStr = formatter(maxVal) + unit;
            string minStr = formatter(minVal) + unit;

            return new MinMaxPresenter {MinString = minStr, MaxString = maxStr};
        }

        /// <summary>
        /// The formatter is scaled by whichever range end has the larger magnitude, for example -40
        /// for a range of -40 to 20. It uses two decimals when the span is under 0.5 and one
        /// otherwise, so the default 0 to 1 range gets one.
        /// </summary>
        private void UpdateFormatter()
        {
            var upperValue = (float) MaxValue;
            var lowerValue = (float) MinValue;

            var maxVal = Unit == AnalogMeterUnitEnum.Watts ? upperValue.ToWatt() : upperValue;
            var minVal = Unit == AnalogMeterUnitEnum.Watts ? lowerValue.ToWatt() : lowerValue;

            var approximateValue = Math.Abs(maxVal) > Math.Abs(minVal) ? maxVal : minVal;
            Formatter = (Unit == AnalogMeterUnitEnum.Watts)
                            ? approximateValue.GetFormatter(Math.Abs(maxVal - minVal) < 0.5 ? 2 : 1)
                            : approximateValue.GetFormatterWithNoPrefix(Math.Abs(maxVal - minVal) < 0.5 ? 2 : 1);
        }

        /// <summary>
        /// Called from DrawAnnotations on every background rebuild, so the annotation always shows
        /// the current range and unit.
        /// </summary>
        private void UpdateMinMaxStrings()
        {
            var presenter = GetMinMaxString();
            _uppLimitString = presenter.MaxString;
            _lowerLimitString = presenter.MinString;
        }

        /// <summary>
        /// Maps a value to an angle with the same linear formula as GetAngle.
        /// DrawSensorLimitDivisionsImp uses it for the sensor bounds.
        /// </summary>
        private float GetAngle2(double inputValue)
        {
            float linearValueMin = (float)MinValue;
            float linearValueMax = (float)MaxValue;
            linearValueMin = Unit == AnalogMeterUnitEnum.Watts ? linearValueMin.ToWatt() : linearValueMin;
            linearValueMax = Unit == AnalogMeterUnitEnum.Watts ? linearValueMax.ToWatt() : linearValueMax;

            var currVal = (inputValue);
            var angleStart = StartAngle;
            var angleEnd = EndAngle;

            var extent = linearValueMax - linearValueMin;
            extent = (float)(100 * (currVal - linearValueMin) / extent);
            extent = (angleEnd - angleStart) * extent / 100;
            extent = extent + angleStart;

            float angle = AnalogMeterExtension.GetRadian(extent);

            return angle;
        }
    	#endregion

        /// <summary>
        /// Dispatches through the delegate, so ShowSensorLimitRange decides whether the blue bound
        /// ticks appear.
        /// </summary>
        public virtual bool DrawSensorLimitDivisions(Graphics gr, RectangleF rc)
        {
            return _drawSensorLimitDivisionsFunc(gr, rc);
        }

        /// <summary>
        /// Draws blue minor ticks on an inner ring at width / 2.6 (about 0.385 × width, inside the
        /// main scale's 0.42). A tick is drawn only if its angle lies strictly between the angles
        /// of the sensor's lower and upper bounds. No major ticks or labels are drawn.
        /// </summary>
        private bool DrawSensorLimitDivisionsImp(Graphics gr, RectangleF rc)
        {
            PointF center = NeedleCenter;
            float angleStart = StartAngle;
            float angleEnd = EndAngle;
            float increments = ScaleDivisions;
            float incrementsWithoutTen = ScaleSubDivisions;
            float ratio = DrawRatio;
            double linearValueMin = MinValue;
            double linearValueMax = MaxValue;
            Color scaleColor = Color.Blue;

            var radius = center.X;
            var radius2 = center.Y;
            var width = rc.Width;
            var inc = AnalogMeterExtension.GetRadian((angleEnd - angleStart)/((increments - 1)*(incrementsWithoutTen + 1)));

            var angle = AnalogMeterExtension.GetRadian(angleStart);

            float radiusSt = (float) (width/(2.6));

            float currVal = (float) linearValueMin;

            // The bounds come from the shared PowerSensorLimit object and are converted like the
            // scale ends in Watts mode. With a range of 0 to 1 and bounds of -40 to 20, every tick
            // falls inside and is drawn.
            var scaleMin = Unit == AnalogMeterUnitEnum.Watts ? PowerSensorLimit.LowerBound.ToWatt() : PowerSensorLimit.LowerBound;
            var scaleMax = Unit == AnalogMeterUnitEnum.Watts ? PowerSensorLimit.UpperBound.ToWatt() : PowerSensorLimit.UpperBound;

            var limitLowerRadian = GetAngle2(scaleMin);
            var limitUpperRadian = GetAngle2(scaleMax);

            using (var pen = new Pen(scaleColor, 1 * ratio))
            {


                using (new SolidBrush(scaleColor))
                {
                    PointF start = new PointF(0, 0);
                    PointF end = new PointF(0, 0);

                    var i = 0;
                    var divisionIncrements = GetMaxWordLength() > 4 ? 7 : 8;
                    var fontsize = divisionIncrements * ratio;
                    IEnumerator<string> divisionWords = GetDivisionWords().GetEnumerator();
                    divisionWords.MoveNext();
                    while (i < increments)
                    {
                        start.X = (float)(radius + radiusSt * Math.Cos(angle));
                        start.Y = (float)(radius2 + radiusSt * Math.Sin(angle));
                        end.X = (float)(radius + (radiusSt + width / 25) * Math.Cos(angle));
                        end.Y = (float)(radius2 + (radiusSt + width / 25) * Math.Sin(angle));

                        using (var font = new Font(Font.Name, fontsize, FontStyle.Regular))
                        {
                            currVal = currVal + (float)((linearValueMax - linearValueMin) / (increments - 1));

                           

                            if (i == increments - 1)
                            {
                                font.Dispose();

                                break;
                            }


                            if (increments <= 0)
                            {
                                angle = angle + inc;
                            }
                            else
                            {
                                for (var j = 0; j <= incrementsWithoutTen; j++)
                                {
                                    // Unlike DrawDivisions, this loop advances the angle before
                                    // drawing. Each gap therefore places its ticks one step
                                    // further along, ending on the next major tick's angle.
                                    angle = angle + inc;
                                    start.X = (float)(radius + radiusSt * Math.Cos(angle));
                                    start.Y = (float)(radius2 + radiusSt * Math.Sin(angle));
                                    end.X = (float)(radius + (radiusSt - width / 50) * Math.Cos(angle));
                                    end.Y = (float)(radius2 + (radiusSt - width / 50) * Math.Sin(angle));

                                    if (angle > limitLowerRadian && angle < limitUpperRadian)
                                        gr.DrawLine(pen, start, end);
                                }
                            }
                        }
                        i = i + 1;
                        divisionWords.MoveNext();
                    }
                }
            }
            return true;
        }
    }
}
