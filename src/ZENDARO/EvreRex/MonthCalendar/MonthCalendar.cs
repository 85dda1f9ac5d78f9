/*
 * Draws a month view with a title header holding two arrow zones, a strip of abbreviated day
 * names, and a 6x7 grid of 42 day cells that starts before the first of the month. _days holds one
 * cell per grid slot and is refilled by FillDays when the month, holidays, Sunday highlighting or
 * palette change; Rebuild repaints the cached header and cell-fill bitmaps those cells point to.
 * The background pass draws cells, grid and title, and the foreground pass overlays today and the
 * selected date. Taps select dates, while header taps and long vertical drags slide to another
 * month with input blocked meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;
using EvreRex.MonthCalendarInternals;
using Alignment = EvreRex.Common.Layout.Alignment;
using DayCell = EvreRex.MonthCalendarInternals.CalendarState;
using AnimationFrameStepper = EvreRex.MonthCalendarInternals.TickTimer;
using ColorThemeManager = EvreRex.MonthCalendarInternals.ThemeManager;
using LineGradientPainter = EvreRex.MonthCalendarInternals.ShapeRenderer;

namespace EvreRex.MonthCalendar
{
    /// <summary>
    /// Control for fast date picking and including all kinds of date related information
    /// </summary>
    public class MonthCalendar : DoubleBufferingControl, ISupportInitialize
    {
        /// <summary>
        /// Key colour used to clear the offscreen month images in WhiteOut; when a background image
        /// is set, pixels left in this colour are drawn transparent so the stretched image shows
        /// through.
        /// </summary>
        private Color _transparentColor = Color.Magenta;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool UseManagedGradient;

        static MonthCalendar()
        {
        }

        private AppointmentsCollection _appointments = null;
        private Bitmap _backgroundImage;
        private ColorPalette _paint = null;
        /// <summary>
        /// Keeps any time component passed to SelectedDate; the setter compares full DateTime
        /// values.
        /// </summary>
        private DateTime _selectedDate;
        private Font _fontDays = null;
        private Font _fontHeader = null;
        private Alignment _dayAlignment;
        private DateTimeCollection _holidays = null;
        private bool _highlightSundays;
        private Theme _theme;
        /// <summary>
        /// Always midnight on the first day of the displayed month, because the CurrentMonth setter
        /// normalises every value to that form.
        /// </summary>
        private DateTime _currentMonth;
        /// <summary>
        /// Draws the arrow strokes in the header; its native handle is released in Dispose.
        /// </summary>
        private LineGradientPainter _screen;
        /// <summary>
        /// Press position recorded in OnMouseDown and compared with the release position in
        /// OnMouseUp to tell a tap from a month-switching drag.
        /// </summary>
        private Point _prevPoint;
        private ColorThemeManager _themeManager;
        /// <summary>
        /// Scale relative to 96 units, computed once in the constructor; it sets the initial size,
        /// the arrow stroke size, the day-number insets and the minimum appointment height.
        /// </summary>
        private SizeF _zoomFactor;
        /// <summary>
        /// The 42 cells of the visible grid in row-major order, starting at
        /// CalculateTopLeftCalendarDate; DrawDayRectangles indexes it as y * 7 + x, so it must hold
        /// exactly 42 entries when drawn.
        /// </summary>
        private CalendarCellList _days;
        /// <summary>
        /// bitmap for the header and the day names
        /// </summary>
        private Bitmap _bmpHeader;
        /// <summary>
        /// bitmap for the current month day paint settings
        /// </summary>
        private Bitmap _imageDays;
        /// <summary>
        /// bitmap for the holiday paint settings
        /// </summary>
        private Bitmap _imageHolidays;
        /// <summary>
        /// bitmap for the other months paint settings
        /// </summary>
        private Bitmap _imageOtherMonth;
        /// <summary>
        /// bitmap for the other months holiday paint settings
        /// </summary>
        private Bitmap _imageOtherMonthHolidays;
        /// <summary>
        /// bitmap for the selected date paint settings
        /// </summary>
        private Bitmap _imageSelectedDate;
        /// <summary>
        /// bitmap for the today date paint settings
        /// </summary>
        private Bitmap _imageToday;
        /// <summary>
        /// buffer for a resized image that fits the control
        /// </summary>
        private Bitmap _bmpResizedImage;
        /// <summary>
        /// graphics of the header bitmap
        /// </summary>
        private Graphics _gxControl;
        /// <summary>
        /// Drawing surfaces for the matching per-kind cell bitmaps; they are created together in
        /// CreateBitmapsForDrawAndTest, filled by Rebuild and disposed in DisposeCalendar.
        /// </summary>
        private Graphics _gxDays;
        private Graphics _gxHolidays;
        private Graphics _gxOtherMonth;
        private Graphics _gxOtherMonthHolidays;
        private Graphics _gxSelectedDate;
        private Graphics _gxToday;
        /// <summary>
        /// indicates that the control is being initialized
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// semaphor for blocking the mouse input while a month transition runs
        /// </summary>
        private bool _blocking;
        /// <summary>
        /// Default values that the constructor applies and the Reset and ShouldSerialize methods
        /// compare against.
        /// </summary>
        private bool _defHighlightSundays;
        private Theme _defColorTheme;
        private Alignment _defDayAlignment = Alignment.MiddleCenter;
        /// <summary>
        /// The three default fonts share one family name from StringTable and differ only in size:
        /// 15 points for the header, 7 for day names, 9 for day numbers.
        /// </summary>
        private Font _defFontHeader = new Font(StringTable.GetString(933696029), 15f, FontStyle.Regular);
        private Font _defFontDays = new Font(StringTable.GetString(933696029), 7f, FontStyle.Regular);
        private Font _defFont = new Font(StringTable.GetString(933696029), 9f, FontStyle.Regular);

        /// <summary>
        /// Event which raises when the selected date changes.
        /// </summary>
        public event EventHandler SelectedDateChanged;
        /// <summary>
        /// Event which raises when the current month changes (e.g. navigation button is pressed).
        /// </summary>
        public event EventHandler CurrentMonthChanged;
        /// <summary>
        /// Occurs when a date in the calendar is clicked.
        /// </summary>
        public event DateEventHandler DateClicked;

        /// <summary>
        /// Order matters here: _zoomFactor must exist before the size is set, and the palette and
        /// collections must exist before their handlers are attached. When setting Height and Width
        /// changes the size, OnResize creates the cached bitmaps, runs Rebuild and fills _days.
        /// FontDays is assigned last because Rebuild skips the day-name text while FontDays is
        /// null; its setter then paints the names into the header bitmap if OnResize has created
        /// it.
        /// </summary>
        public MonthCalendar()
        {
            _zoomFactor = CalculateZoomFactor();
            _selectedDate = DateTime.Today;
            this.Font = _defFont;
            _screen = new LineGradientPainter();
            FontHeader = _defFontHeader;
            DayAlignment = _defDayAlignment;
            HighlightSundays = _defHighlightSundays;
            _currentMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            _appointments = new AppointmentsCollection();
            _holidays = new DateTimeCollection();
            _days = new CalendarCellList();
            _themeManager = new ColorThemeManager();
            _paint = new ColorPalette();
            // The ColorTheme setter does nothing when the value equals _theme, so the next two
            // lines apply the theme to the palette regardless.
            ColorTheme = _defColorTheme;
            _themeManager.SetTheme(_theme);
            _themeManager.ApplyPalette(this);
            _paint.Owner = _themeManager;
            // Handlers are attached after ApplyPalette, so applying the initial theme does not run
            // paint_PropertyChanged and switch the theme to Custom.
            _paint.PropertyChanged += paint_PropertyChanged;
            _holidays.PropertyChanged += holidays_PropertyChanged;
            Appointments.PropertyChanged += appointments_PropertyChanged;
            // Default size is 200 x 200 scaled by the zoom factor, e.g. 300 x 300 at a factor of
            // 1.5.
            Height = (int)(200f * _zoomFactor.Height);
            Width = (int)(200f * _zoomFactor.Width);
            FontDays = _defFontDays;
        }

        /// <summary>
        /// The current month which is drawn.
        /// </summary>
        public DateTime CurrentMonth
        {
            get
            {
                return _currentMonth;
            }
            set
            {
                DateTime date;

                // Normalises to the first of the month at midnight, e.g. 17 March 14:30 becomes 1
                // March 00:00, so any date in the month selects it and repeated assignments within
                // the same month do nothing.
                date = value.Date.AddDays(-(value.Date.Day - 1));
                if (!_currentMonth.Equals(date))
                {
                    _currentMonth = date;
                    // The cells are refilled before the full redraw so the new grid is painted,
                    // and the event fires last so handlers see the updated month.
                    FillDays(_days, _currentMonth.Year, _currentMonth.Month);
                    ReDrawAll();
                    OnCurrentMonthChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the CurrentMonth property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeCurrentMonth()
        {
            // Serialized only when the month differs from the first of today's month.
            return CurrentMonth.Date != DateTime.Today.Date.AddDays(-(DateTime.Today.Date.Day - 1));
        }

        /// <summary>
        /// Resets the CurrentMonth property to the default value which is the today's date.
        /// </summary>
        protected virtual void ResetCurrentMonth()
        {
            CurrentMonth = DateTime.Today.Date;
        }

        /// <summary>
        /// Font which is used to draw the valid days on the control.
        /// </summary>
        public Font FontDays
        {
            get
            {
                return _fontDays;
            }
            set
            {
                if (_fontDays != value)
                {
                    _fontDays = value;
                    // Without a background image the day names are baked into _bmpHeader, so both
                    // header bands are refilled with their gradients and the names redrawn in the
                    // new font; with a background image DrawBackground writes the names on every
                    // pass instead. The checks on _bmpHeader and _gxControl skip this before
                    // OnResize has created them.
                    if (BackgroundImage == null && _bmpHeader != null && _gxControl != null)
                    {
                        Rectangle rect;
                        
                        rect = new Rectangle(0, 0, Width, (int)(Height * 0.125));
                        FillRectangle(_gxControl, rect, PaintSettings.HeaderBackground);
                        rect.Y = (int)(Height * 0.125);
                        rect.Height = (int)(Height * 0.0714);
                        FillRectangle(_gxControl, rect, PaintSettings.DaysBackground);
                        DrawTextDays(_gxControl);
                    }
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the FontDays property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeFontDays()
        {
            return !FontDays.Equals(_defFontDays);
        }

        /// <summary>
        /// Resets the FontDays property to the default value which is - size 7.
        /// </summary>
        protected virtual void ResetFontDays()
        {
            FontDays = _defFontDays;
        }

        /// <summary>
        /// Font which is used to draw the current month and year on the top.
        /// </summary>
        public Font FontHeader
        {
            get
            {
                return _fontHeader;
            }
            set
            {
                // There is no equality check, so every assignment, including the same font,
                // requests a background redraw.
                _fontHeader = value;
                ReDrawBackground();
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the FontHeader property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeFontHeader()
        {
            return !FontHeader.Equals(_defFontHeader);
        }

        /// <summary>
        /// Resets the FontHeader property to the default value which is - size 15.
        /// </summary>
        protected virtual void ResetFontHeader()
        {
            FontHeader = _defFontHeader;
        }

        /// <summary>
        /// Aligns the day text in the date rectangle.
        /// </summary>
        public Alignment DayAlignment
        {
            get { return _dayAlignment; }
            set
            {
                if (_dayAlignment != value)
                {
                    _dayAlignment = value;
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the DayAlignment property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeDayAlignment()
        {
            return !_dayAlignment.Equals(_defDayAlignment);
        }

        /// <summary>
        /// Resets the DayAlignment property to the default value which is - MiddleCenter.
        /// </summary>
        protected virtual void ResetDayAlignment()
        {
            DayAlignment = _defDayAlignment;
        }

        /// <summary>
        /// All control settings for painting.
        /// </summary>
        public ColorPalette PaintSettings
        {
            get
            {
                return _paint;
            }
            set
            {
                if (_paint != value)
                {
                    // Detaching from the old palette stops its later changes from redrawing this
                    // control.
                    if (_paint != null)
                        _paint.PropertyChanged -= paint_PropertyChanged;
                    _paint = value;
                    if (_paint != null)
                    {
                        _paint.PropertyChanged += paint_PropertyChanged;
                        // Rebuild repaints the cached bitmaps with the new colours, and FillDays
                        // recreates the cells because each cell holds the ColorSettings object it
                        // was given. Assigning null skips both steps but still requests a redraw.
                        Rebuild();
                        FillDays(_days, _currentMonth.Year, _currentMonth.Month);
                    }
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Sets the color theme of the calendar.
        /// </summary>
        public Theme ColorTheme
        {
            get
            {
                return _theme;
            }
            set
            {
                if (_theme != value)
                {
                    _theme = value;
                    // The palette handler is detached while the theme manager applies the new
                    // theme, so changes made to the palette during that step do not reach
                    // paint_PropertyChanged, which would switch the theme to Custom. It is
                    // reattached before Rebuild repaints the cached bitmaps.
                    _paint.PropertyChanged -= paint_PropertyChanged;
                    _themeManager.SetTheme(_theme);
                    _themeManager.ApplyPalette(this);
                    _paint.PropertyChanged += paint_PropertyChanged;
                    Rebuild();
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the ColorTheme property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeColorTheme()
        {
            return !ColorTheme.Equals(_defColorTheme);
        }

        /// <summary>
        /// Resets the ColorTheme property to the default value.
        /// </summary>
        protected virtual void ResetColorTheme()
        {
            ColorTheme = _defColorTheme;
        }

        /// <summary>
        /// Indicates whether the border of the weekend days should be highlighted or not.
        /// </summary>
        public bool HighlightSundays
        {
            get
            {
                return _highlightSundays;
            }
            set
            {
                if (_highlightSundays != value)
                {
                    _highlightSundays = value;
                    // The cells must be refilled because PutDays reads this flag when it assigns
                    // Sunday colours to each new cell.
                    FillDays(_days, _currentMonth.Year, _currentMonth.Month);
                    ReDrawBackground();
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the HighlightSundays property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeHighlightSundays()
        {
            return !HighlightSundays.Equals(_defHighlightSundays);
        }

        /// <summary>
        /// Resets the HighlightSundays property to the default value which is - false.
        /// </summary>
        protected virtual void ResetHighlightSundays()
        {
            HighlightSundays = _defHighlightSundays;
        }

        /// <summary>
        /// Image under the calendar.
        /// </summary>
        public Bitmap BackgroundImage
        {
            get
            {
                return _backgroundImage;
            }
            set
            {
                if (_backgroundImage != value)
                {
                    _backgroundImage = value;
                    // The image is stretched once into _bmpResizedImage at the current control
                    // size, which ScratchOut then copies under each frame. A buffer is only
                    // allocated here when none exists; OnResize reallocates it for a new size.
                    // Setting null leaves the buffer in place, but ScratchOut ignores it while
                    // _backgroundImage is null.
                    if (_backgroundImage != null)
                    {
                        if (_bmpResizedImage == null)
                        {
                            _bmpResizedImage = new Bitmap(Width, Height);
                        }
                        using (Graphics g = Graphics.FromImage(_bmpResizedImage))
                        {
                            Rectangle srcRect = new Rectangle(0, 0, ((Image)_backgroundImage).Width, ((Image)_backgroundImage).Height);
                            Rectangle dstRect = new Rectangle(0, 0, Width, Height);
                            g.DrawImage(_backgroundImage, dstRect, srcRect, GraphicsUnit.Pixel);
                        }
                    }
                }
                // Runs even when the assigned image is the current one.
                ReDrawBackground();
            }
        }

        /// <summary>
        /// The selected date.
        /// </summary>
        public DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                // Only the foreground is redrawn because the selected cell is an overlay drawn by
                // DrawDays; the comparison includes the time of day, so the same date with another
                // time still counts as a change.
                if (!_selectedDate.Equals(value))
                {
                    _selectedDate = value;
                    ReDraw();
                    OnSelectedDateChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates if the design time should serialize the SelectedDate property or not.
        /// </summary>
        /// <returns>True if the design time should serialize it, False otherwise.</returns>
        protected virtual bool ShouldSerializeSelectedDate()
        {
            DateTime tmp = SelectedDate;
            // Serialized only when the selected day differs from today, ignoring the time of day.
            return tmp.Date != DateTime.Today.Date;
        }

        /// <summary>
        /// Resets the SelectedDate property to the default value which is - Today's date.
        /// </summary>
        protected virtual void ResetSelectedDate()
        {
            SelectedDate = DateTime.Today.Date;
        }

        /// <summary>
        /// Days off on which the holidays paint settings are applied.
        /// </summary>
        public DateTimeCollection Holidays
        {
            // Edits to the returned collection raise its PropertyChanged, which refills all cells
            // through holidays_PropertyChanged.
            get
            {
                return _holidays;
            }
        }

        /// <summary>
        /// Edits to the returned collection refresh only the appointment lists of the existing
        /// cells, through appointments_PropertyChanged.
        /// </summary>
        public AppointmentsCollection Appointments
        {
            get
            {
                return _appointments;
            }
        }

        /// <summary>
        /// Method for drawing the background of the control.
        /// </summary>
        /// <param name="gxOff">The graphics on which to draw.</param>
        protected override void DrawBackground(System.Drawing.Graphics gxOff)
        {
            // The stretched background image, if any, is laid down first so cells drawn without
            // their fill bitmaps leave it visible.
            ScratchOut(gxOff);
            DrawBackground(gxOff, _days);
        }

        /// <summary>
        /// Method for drawing the foreground of the control.
        /// </summary>
        /// <param name="gr">The graphics on which to draw.</param>
        protected override void Draw(System.Drawing.Graphics gr)
        {
            // The foreground pass only overlays today and the selected date for the displayed
            // month.
            DrawForeground(gr, _currentMonth.Year, _currentMonth.Month);
        }

        /// <summary>
        /// Saves the point where the pen is set down.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // While a transition runs the press position is not updated, so a later release
            // compares against the earlier press.
            if (!_blocking)
                _prevPoint = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Casts the MouseEventArgs coordinates into DateTime for the selected date.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!_blocking)
            {
                // A vertical drag of at least three cell heights switches month; for a control 200
                // pixels high the cell height is (200 - 39) / 6 = 26, so the threshold is 78
                // pixels. Dragging down (release below press) shows the previous month, dragging
                // up the next.
                const int scrollCheat = 3;
                if (Math.Abs(_prevPoint.Y - e.Y) >= CalculateDaySize().Height * scrollCheat)
                {
                    if (_prevPoint.Y - e.Y < 0)
                    {//below zero

                        MoveMonthLeft();
                    }
                    else
                    {//above zero

                        MoveMonthRight();
                    }
                }
                else if (e.Y > (int)(Height * 0.0714f) + (int)(Height * 0.125f) && _prevPoint.Y > (int)(Height * 0.0714f) + (int)(Height * 0.125f))
                {
                    DateTime dPrevTouch, dNewTouch;

                    dPrevTouch = GetCalendarDateFromCoord(_prevPoint.X, _prevPoint.Y, _currentMonth.Year, _currentMonth.Month).Date;
                    dNewTouch = GetCalendarDateFromCoord(e.X, e.Y,_currentMonth.Year,_currentMonth.Month).Date;

                    if (dPrevTouch.Equals(dNewTouch))
                    {
                        DateEventArgs eArg = new DateEventArgs(dNewTouch);

                        // DateClicked is raised before SelectedDate changes, so its handlers still
                        // read the previous selection from SelectedDate.
                        OnDateClicked(eArg);
                        SelectedDate = dNewTouch;
                        // Reduced to the first of its month, so a tap on a leading or trailing day
                        // of another month moves the view to that month.
                        dNewTouch = dNewTouch.Date.AddDays(-dNewTouch.Day + 1);
                        // On Windows CE outside initialization the change is animated, and only
                        // when the month differs; elsewhere CurrentMonth is set directly, which
                        // does nothing for the same month.
                        if ((Environment.OSVersion.Platform == PlatformID.WinCE) && (!_initializing))
                        {
                            if(dNewTouch.Date != CurrentMonth.Date)
                            {
                                WhiteOutTransition(dNewTouch);
                            }
                        }
                        else
                        {
                            CurrentMonth = dNewTouch;
                        }
                    }
                }
                else
                {
                    Rectangle r;
                    RectangleF leftRect, rightRect;
                    Point tapPoint;
                    // The remaining case covers the header: each side zone is 0.1444 of the width
                    // (two arrow margins plus the arrow width), e.g. 28.9 pixels rounded up to 29
                    // for a width of 200, over the full header height. Only the release point is
                    // tested; the left zone shows the previous month and the right zone the next.
                    r = new Rectangle(0, 0, Width, (int)(Height * 0.125));

                    leftRect = new RectangleF(r.X, r.Y, r.Width * 0.044444444f * 2 + r.Width * 0.055555556f, r.Height);
                    tapPoint = new Point(e.X, e.Y);
                    if (Rectangle.Ceiling(leftRect).Contains(tapPoint))
                    {
                        MoveMonthLeft();
                    }
                    
                    rightRect = leftRect;
                    rightRect.X = r.Right - rightRect.Width;
                    if (Rectangle.Ceiling(rightRect).Contains(tapPoint))
                    {
                        MoveMonthRight();
                    }
                }
            }
            // The base handler runs after the month or selection has changed, so MouseUp
            // subscribers observe the new state.
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Disposes of the memory.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The cached bitmaps, the stretched image and the arrow renderer's native handle are
            // released regardless of the disposing flag, before the base class disposes.
            DisposeCalendar();
            if (_bmpResizedImage != null)
            {
                _bmpResizedImage.Dispose();
                _bmpResizedImage = null;
            }
            _screen.ReleaseNativeHandle();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the control when the size 
        /// is changed so the control has whole size.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The background image is stretched again into a new buffer of the new size so
            // ScratchOut keeps covering the whole control.
            if (_backgroundImage != null)
            {
                if (_bmpResizedImage != null)
                {
                    _bmpResizedImage.Dispose();
                }
                _bmpResizedImage = new Bitmap(Width, Height);
                using (Graphics g = Graphics.FromImage(_bmpResizedImage))
                {
                    Rectangle srcRect = new Rectangle(0, 0, ((Image)_backgroundImage).Width, ((Image)_backgroundImage).Height);
                    Rectangle dstRect = new Rectangle(0, 0, Width, Height);
                    g.DrawImage(_backgroundImage, dstRect, srcRect, GraphicsUnit.Pixel);
                }
            }
            // The cached bitmaps are dropped, recreated at the new cell size and repainted from
            // PaintSettings, and then _days is refilled, which is needed because each cell holds a
            // reference to one of the bitmaps just replaced.
            DisposeCalendar();
            CreateBitmapsForDrawAndTest();
            Rebuild();
            FillDays(_days, _currentMonth.Year, _currentMonth.Month);
        }

        /// <summary>
        /// Raises the OnSelectedDate event.
        /// </summary>
        protected virtual void OnSelectedDateChanged(EventArgs e)
        {
            if (SelectedDateChanged != null)
            {
                SelectedDateChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the OnCurrentMonth event.
        /// </summary>
        protected virtual void OnCurrentMonthChanged(EventArgs e)
        {
            if (CurrentMonthChanged != null)
            {
                CurrentMonthChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the OnDateClicked event.
        /// </summary>
        protected virtual void OnDateClicked(DateEventArgs e)
        {
            if (DateClicked != null)
            {
                DateClicked(this, e);
            }
        }

        /// <summary>
        /// Ratio of the current autoscale dimensions to 96 in each axis, e.g. 144 gives 1.5.
        /// </summary>
        private SizeF CalculateZoomFactor()
        {
            SizeF monthCalendarVals = CurrentAutoScaleDimensions;

            return new SizeF(monthCalendarVals.Width / 96f, CurrentAutoScaleDimensions.Height / 96f);
        }

        /// <summary>
        /// Animates toward the month of prepickeddate and then sets CurrentMonth; _blocking makes
        /// the mouse handlers ignore input while the animation loop runs on this thread.
        /// </summary>
        private void WhiteOutTransition(DateTime prepickeddate)
        {
            _blocking = true;
            using (Graphics g = base.CreateGraphics())
            {
                WhiteOut(g, prepickeddate);
                CurrentMonth = prepickeddate.Date.AddDays(-prepickeddate.Day + 1);
            }
            _blocking = false;
        }

        /// <summary>
        /// WhiteOut must run before CurrentMonth changes, because it reads _currentMonth and _days
        /// to render the outgoing month and to choose the slide direction.
        /// </summary>
        private void MoveMonthRight()
        {
            _blocking = true;
            using (Graphics g = base.CreateGraphics())
            {
                WhiteOut(g, CurrentMonth.AddMonths(1));
                CurrentMonth =  _currentMonth.AddMonths(1);
            }
            _blocking = false;
        }

        private void MoveMonthLeft()
        {
            _blocking = true;
            using (Graphics g = base.CreateGraphics())
            {
                WhiteOut(g, CurrentMonth.AddMonths(-1));
                CurrentMonth = _currentMonth.AddMonths(-1);
            }
            _blocking = false;  
        }

        /// <summary>
        /// Renders the outgoing month from _days into gr1 and the incoming month into gr2, both
        /// offscreen, then slides them vertically for a budget of 400 timer units, composing each
        /// frame in bgCu before copying it to g. A target month earlier than _currentMonth enters
        /// from the top while the old month moves down; otherwise it enters from the bottom. A
        /// final frame draws gr2 at the origin, so the view ends exactly in place whatever offset
        /// the last step reached.
        /// </summary>
        private void WhiteOut(Graphics g, DateTime nextMonth)
        {
            AnimationFrameStepper cRedraw = new AnimationFrameStepper();

            float iMove;
            float step;
            int moveBy;
            int remaining;

            cRedraw.Start();

            Bitmap bgCu = new Bitmap(Width, Height);
            Bitmap gr1, gr2;
        
            // With a background image the two month renders use a 24-bit pixel format; otherwise
            // the default format is used.
            if (BackgroundImage == null)
            {
                 gr1 = new Bitmap(Width, Height);
                 gr2 = new Bitmap(Width, Height);
            }
            else
            {
                gr1 = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
                gr2 = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            }

            // Temporary 42-cell list for the target month, filled the same way as _days; d is the
            // first of that month and also decides the slide direction below.
            CalendarCellList horizfull = new CalendarCellList();
            DateTime d = nextMonth.Date.AddDays(-nextMonth.Day + 1);
            FillDays(horizfull, d.Year, d.Month);

            using (Graphics gxOff1 = Graphics.FromImage(gr1))
            {
                // Clearing with the key colour marks every pixel the render leaves untouched; the
                // keyed drawing in the background-image branch turns those pixels transparent.
                gxOff1.Clear(_transparentColor);
                DrawBackground(gxOff1, _days);
                DrawForeground(gxOff1, _days.GetYear(),  _days.GetMonth());
            }
            using (Graphics gxOff2 = Graphics.FromImage(gr2))
            {
                gxOff2.Clear(_transparentColor);
                DrawBackground(gxOff2,horizfull);
                DrawForeground(gxOff2, horizfull.GetYear(), horizfull.GetMonth());
            }  
        
            using (Graphics tg = Graphics.FromImage(bgCu))
            {               
                if (BackgroundImage == null)
                {
                    cRedraw.Start();
                    step = 0f;
                    moveBy = 0;
                    iMove = 1f;
                    remaining = 400;

                    while (remaining > 0)
                    {
                        iMove += step;

                        if (d < _currentMonth)
                        {         
                            tg.DrawImage(gr2, 0, (int)iMove - Height);
                            tg.DrawImage(gr1, 0, (int)iMove);
                        }
                        else
                        {
                            tg.DrawImage(gr2, 0, Height - (int)iMove);
                            tg.DrawImage(gr1, 0, -(int)iMove);
                        }      

                        g.DrawImage(bgCu, 0, 0);
                        moveBy = cRedraw.GetElapsed();
                        // Each step moves the images by the share of the height matching the
                        // elapsed time, Height * moveBy / 400, e.g. 10 pixels for a 20-unit frame
                        // at height 200. Float division makes a zero elapsed time give a step of 0
                        // instead of an exception, and remaining is then not reduced for that
                        // frame.
                        step = Height / (float)(400f / moveBy);

                        cRedraw.GetElapsedAndRestart();

                        // The loop ends once the elapsed frames add up to 400 units, so iMove can
                        // stop short of or past Height.
                        remaining -= moveBy;
                    }

                    ScratchOut(tg);
                    tg.DrawImage(gr2, 0, 0);
                    g.DrawImage(bgCu, 0, 0);
                }
                else
                {
                    // The 24-bit renders are copied into default-format bitmaps, which replace gr1
                    // and gr2, before they are drawn with the colour key.
                    Bitmap gr = new Bitmap(Width, Height);

                    Graphics g1 = Graphics.FromImage(gr);
                    try
                    {
                        g1.DrawImage(gr2, 0, 0);
                    }
                    finally
                    {
                        if (g1 != null)
                            g1.Dispose();
                    };

                    gr2.Dispose();
                    gr2 = gr;

                    Bitmap gr3 = new Bitmap(Width, Height);

                    Graphics g2 = Graphics.FromImage(gr3);
                    try
                    {
                        g2.DrawImage(gr1, 0, 0);
                    }
                    finally
                    {
                        if (g2 != null)
                            g2.Dispose();
                    };

                    gr1.Dispose();
                    gr1 = gr3;

                    ImageAttributes ia = new ImageAttributes();
                    // A key range of a single colour makes exactly the _transparentColor pixels
                    // transparent, so the stretched background shows between the drawn parts.
                    ia.SetColorKey(_transparentColor, _transparentColor);
                    
                    cRedraw.Start();
                    step = 0f;
                    moveBy = 0;
                    iMove = 1f;
                    remaining = 400;

                    while (remaining > 0)
                    {
                        iMove += step;
                        // The stretched background is restored under every frame because the keyed
                        // images no longer cover the whole buffer.
                        ScratchOut(tg);

                        if (d < _currentMonth)
                        {
                            tg.DrawImage(gr2, new Rectangle(0, (int)iMove - Height, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);
                            tg.DrawImage(gr1, new Rectangle(0, (int)iMove, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);
                        }
                        else
                        {
                            tg.DrawImage(gr2, new Rectangle(0, Height - (int)iMove, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);
                            tg.DrawImage(gr1, new Rectangle(0, -(int)iMove, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);
                        }

                        g.DrawImage(bgCu, 0, 0);
                        moveBy = cRedraw.GetElapsed();
                        step = Height / (float)(400f / moveBy);

                        cRedraw.GetElapsedAndRestart();

                        remaining -= moveBy;
                    }

                    ScratchOut(tg);
                    tg.DrawImage(gr2, new Rectangle(0, 0, Width, Height), 0, 0, Width, Height, GraphicsUnit.Pixel, ia);                    
                    g.DrawImage(bgCu, 0, 0);
                }
            }
            // The temporary bitmaps are disposed only after the final frame has been shown.
            gr2.Dispose();
            gr2 = null;
            gr1.Dispose();
            gr1 = null;
            bgCu.Dispose();
            bgCu = null;
        }

        /// <summary>
        /// Copies the stretched background pixel for pixel; without a background image nothing is
        /// drawn and the target keeps its contents.
        /// </summary>
        private void ScratchOut(Graphics g)
        {
            if (_backgroundImage != null)
            {
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                g.DrawImage(_bmpResizedImage, rect, rect, GraphicsUnit.Pixel);
            }
        }

        private void DrawForeground(Graphics g, int year, int month)
        {
            DrawDays(g,year, month);
        }

        /// <summary>
        /// Layering order: cached header or arrows, cell fills with appointments and numbers, grid
        /// lines over the cells, then the month title. Day names are drawn here only with a
        /// background image, because otherwise they are already part of _bmpHeader.
        /// </summary>
        private void DrawBackground(Graphics g, CalendarCellList d)
        {
            DrawImageCache(g);
            DrawDayRectangles(g, d);
            DrawTable(g);
            DrawHeader(g, d.GetYear(), d.GetMonth());
            if (BackgroundImage != null)
                DrawTextDays(g);
        }

        private void DrawTable(Graphics g)
        {
            using (Pen p = new Pen(PaintSettings.GridColor, 1))
            {
                DrawHorisontalGridLines(g, p);
                DrawVerticalGridLines(g, p);
            }
        }

        /// <summary>
        /// Draws the six lines between seven columns, from the top of the day-name strip to the
        /// bottom edge. The Width % 7 spare pixels widen gaps while the decremented counter stays
        /// positive; for a width of 200 (step 28, remainder 4) the lines fall at 28, 57, 86, 115,
        /// 143 and 171.
        /// </summary>
        private void DrawVerticalGridLines(Graphics g, Pen p)
        {
            int x;
            int moveWidth, remainder;

            x = 0;
            moveWidth = Width / 7;
            remainder = Width %7;

            x += moveWidth;

            for (int k = 0; k < 6;k++)
            {
                // The end y reduces to Height, since the header offset is added and subtracted
                // again.
                g.DrawLine(p, x, (int)(0.125 * Height), x, (int)(0.125 * Height) + Height - (int)(0.125 * Height));
                remainder--;
                if (remainder > 0)
                {
                    x += (moveWidth + 1);
                }
                else
                {
                    x += moveWidth;
                }
            }
        }

        /// <summary>
        /// Draws the line under the header, the line just above the grid top, then the five lines
        /// between six rows, spreading the leftover pixels like the vertical lines. For a height of
        /// 200 the grid starts at 39 with rows of 26 and remainder 5, so the lines fall at 25, 38,
        /// 65, 92, 119, 146 and 173.
        /// </summary>
        private void DrawHorisontalGridLines(Graphics g, Pen p)
        {
            int y;
            int rowHeight;
            int YremainderAspectRation = 0;

            y = 0;
            y += (int)(0.125 * Height);
            g.DrawLine(p, 0, y, Width, y);
            y = (int)(Height * 0.1964f) - 1;
            g.DrawLine(p, 0, y, Width, y);

            rowHeight = (Height - (int)(Height * 0.1964f)) / 6;
            y = (int)(Height * 0.1964f);
            YremainderAspectRation = (Height - (int)(Height * 0.1964f)) % 6;

            y += rowHeight;
            for (int i = 0; i < 5; i++)
            {
                g.DrawLine(p, 0, y, Width, y);
                YremainderAspectRation--;

                if (YremainderAspectRation > 0)
                {
                    y += (rowHeight + 1);
                }
                else
                {
                    y += rowHeight;
                }
            }
        }

        /// <summary>
        /// Without a background image the header bitmap, holding both gradient bands and the day
        /// names, is copied first; the arrows are drawn on top in either case.
        /// </summary>
        private void DrawImageCache(Graphics g)
        {
            if (BackgroundImage == null) 
                g.DrawImage(_bmpHeader, 0, 0);
            DrawImageHeader(g);
        }

        /// <summary>
        /// Places the 42 cells row by row from the grid top at 0.1964 of the height, each one pixel
        /// larger than CalculateDaySize in both directions. The first Width % 7 columns advance by
        /// width + 1 and the first rows-remainder rows by height + 1, so the grid fills the
        /// control: for 200 x 200 the columns start at 0, 29, 58, 87, 116, 144 and 172 and the rows
        /// at 39, 66, 93, 120, 147 and 174.
        /// </summary>
        private void DrawDayRectangles(Graphics g, CalendarCellList d)
        {
            bool dimBackground;
            Size daySize = CalculateDaySize();

            Rectangle drawRect = new Rectangle(0, (int)(Height * 0.1964f), daySize.Width + 1, daySize.Height + 1);
            int xRemAspectRation, yRemAspectRation;
            int yDecimal;
            
            yRemAspectRation = (Height - (int)(Height * 0.1964f)) % 6;
            yDecimal = 0;
            dimBackground = true;

            // With a background image the per-kind cell fills are skipped so the image stays
            // visible behind the numbers.
            if (BackgroundImage != null)
                dimBackground = false;
            
            for (int y = 0; y < 6; y++)
            {
                xRemAspectRation = Width % 7;
                if (yRemAspectRation > 0)
                {
                    yDecimal = 1;
                }
                else
                {
                    yDecimal = 0;
                }

                for (int x = 0; x < 7; x++)
                {
                    DrawDay(g, drawRect, d[y * 7 + x], dimBackground);
                    if (xRemAspectRation > 0)
                    {
                        drawRect.X += (daySize.Width + 1);
                    }
                    else
                    {
                        drawRect.X += daySize.Width;
                    }
                    xRemAspectRation--;
                }
                yRemAspectRation--;

                drawRect.X = 0;
                drawRect.Y += (daySize.Height + yDecimal);
            }
        }

        private void DrawAppointments(Graphics g, Rectangle dayRectangle, ColorSettings cs, DateTime calendarDate, List<Appointment> appointments)
        {
            if (appointments != null)
            {
                // Midnight of the cell's date; appointment positions within the cell are measured
                // from it.
                DateTime startOfDay = calendarDate.Subtract(calendarDate.TimeOfDay);
                foreach (Appointment appointment in appointments)
                {
                    Rectangle appointmentRectangle = CalculateAppointmentRectangle(
                        dayRectangle, startOfDay, appointment);
                    FillRectangle(g, appointmentRectangle, cs);
                }
            }
        }

        private void DrawDayAppointments(Graphics g, Rectangle dayRectangle, DayCell dayAppointment)
        {
            DrawAppointments(g, dayRectangle, PaintSettings.Appointments, dayAppointment.GetSelectedDate(), dayAppointment.GetAppointments());
        }

        /// <summary>
        /// An empty rectangle, which CalculateDayRectangle returns for a date outside the visible
        /// grid, draws nothing. The cached fill is copied from its top-left corner at the cell's
        /// size, appointments get a rectangle one pixel smaller in each direction, and the day
        /// number comes last so it stays on top.
        /// </summary>
        private void DrawDay(Graphics g, Rectangle dayRectangle, DayCell dayAppointment, bool dimBackground)
        {
            if (!dayRectangle.IsEmpty)
            {
                if (dayAppointment.GetBackgroundImage() != null)
                {
                    if (dimBackground)
                    {
                        Rectangle srcRect = new Rectangle(0, 0, dayRectangle.Width, dayRectangle.Height);
                        g.DrawImage(dayAppointment.GetBackgroundImage(), dayRectangle, srcRect, GraphicsUnit.Pixel);
                    }
                }
                DrawDayAppointments(g, new Rectangle(dayRectangle.X, dayRectangle.Y, dayRectangle.Width-1, dayRectangle.Height-1), dayAppointment);
                DrawTextOnDay(g, (RectangleF)dayRectangle, dayAppointment, GetStringStyle(DayAlignment));
            }
        }

        /// <summary>
        /// The outline starts one pixel above and left of the cell rectangle.
        /// </summary>
        private void DrawDayBorder(Graphics g, Rectangle dayRectangle, Color borderColor)
        {
            if (!dayRectangle.IsEmpty)
            {
                using (Pen p = new Pen(borderColor, 1))
                {
                    if(Environment.OSVersion.Platform == PlatformID.WinCE)
                    {
                        g.DrawRectangle(p, new Rectangle(dayRectangle.X-1,dayRectangle.Y-1, dayRectangle.Width - (int)p.Width +1, dayRectangle.Height - (int)p.Width +1));
                    }
                    else
                    {
                       g.DrawRectangle(p, new Rectangle(dayRectangle.X-1,dayRectangle.Y-1, dayRectangle.Width, dayRectangle.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Overlays today first and the selected date second with one reused cell object, so when
        /// both are the same day the selected colours and border end up on top. Either overlay is
        /// skipped when its date lies outside the 42 visible days of the given month, and the
        /// selected overlay gets no appointments, so only today's overlay shows appointment bars.
        /// </summary>
        private void DrawDays(Graphics g, int year, int month)
        {
            //today day rectangle
            Rectangle today = CalculateDayRectangle(DateTime.Today.Date, year, month);

            DayCell adrToday = new DayCell();
            adrToday.SetDayColors(PaintSettings.TodayColors);
            adrToday.SetSelectedDate(DateTime.Today.Date);
            adrToday.SetBackgroundImage(_imageToday);
            adrToday.SetAppointments(Appointments.GetAppointments(DateTime.Today.Date));
            DrawDay(g, today, adrToday, true);
            DrawDayBorder(g, today, PaintSettings.TodayColors.BorderColor);

            //selected date rect
            Rectangle selected = CalculateDayRectangle(_selectedDate, year, month);

            adrToday.SetDayColors(PaintSettings.SelectedDateColors);
            adrToday.SetSelectedDate(SelectedDate);
            adrToday.SetBackgroundImage(_imageSelectedDate);
            adrToday.SetAppointments(null);
            DrawDay(g, selected, adrToday, true);
            DrawDayBorder(g, selected, PaintSettings.SelectedDateColors.BorderColor);
        }

        /// <summary>
        /// Steps back from the first of the month to the culture's first day of the week, always
        /// leaving at least one day of the previous month in the top row; the enum hash codes are
        /// their numeric values with Sunday as 0. Example: 1 March 2024 is a Friday (5) and a
        /// Monday-first culture gives 5 - 1 = 4, so the grid starts on 26 February. A difference of
        /// 0 moves a full week back, and a negative one first moves forward and then back 7 days.
        /// </summary>
        private DateTime CalculateTopLeftCalendarDate(int year, int month)
        {
            DateTime firstDate = new DateTime(year, month, 1);

            int adjustBackToFirstDayOfWeek = firstDate.DayOfWeek.GetHashCode() -
                                             CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek.GetHashCode();

            firstDate = firstDate.AddDays(-adjustBackToFirstDayOfWeek);
            if (adjustBackToFirstDayOfWeek <= 0)
            {
                firstDate = firstDate.AddDays(-7);
            }
            return firstDate;
        }

        /// <summary>
        /// The title is the first of the month formatted with a pattern from StringTable, followed
        /// by a second StringTable string and the year, centred in the top eighth of the control.
        /// </summary>
        private void DrawHeader(Graphics g, int year, int month)
        {
            if (FontHeader != null)
            {
                RectangleF rect = new RectangleF(0, 0, Width, Height * 0.1250f);
                SolidBrush brHeader = new SolidBrush(PaintSettings.HeaderBackground.ForeColor);
                StringFormat format = new StringFormat();
                DateTime dt = new DateTime(year, month, 1);
                string s = dt.ToString(StringTable.GetString(933696106)) + StringTable.GetString(933696117) + dt.Year.ToString();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(s, FontHeader, brHeader, rect, format);

                format.Dispose();
                format = null;
            }
        }

        /// <summary>
        /// Writes the culture's abbreviated day names in seven columns of Width / 7, starting at
        /// the culture's first day of the week and wrapping at index 7; with Monday first the order
        /// is indices 1 to 6 and then 0. The columns use float widths, while the cells below use
        /// the integer layout.
        /// </summary>
        private void DrawTextDays(Graphics g)
        {
            if (FontDays != null)
            {
                float dayWidth = Width / 7f;
                RectangleF rect = new RectangleF(0f, Height * 0.125f, dayWidth, Height * 0.0714f);
                SolidBrush brDays = new SolidBrush(PaintSettings.DaysBackground.ForeColor);
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                string dayName;
                string[] dayNames = DateTimeFormatInfo.CurrentInfo.AbbreviatedDayNames;
                int firstDay = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek.GetHashCode();
                int dayIndex = firstDay;
                for (int i = 0; i < 7; i++)
                {
                    if (dayIndex >= 7)
                    {
                        dayIndex = 0;
                    }
                    dayName = dayNames[dayIndex];
                    g.DrawString(dayName, FontDays, brDays, rect, format);
                    rect.X += dayWidth;
                    dayIndex++;
                }
            }
        }

        /// <summary>
        /// Uses the control's Font, not FontDays, for the day number. The text area is inset from
        /// the cell: at a zoom factor of 1 it starts 3 pixels right and 2 pixels down and is 5
        /// pixels narrower and shorter.
        /// </summary>
        private void DrawTextOnDay(Graphics g, RectangleF dayRect, DayCell dayAppointment, StringFormat format)
        {
            if (this.Font != null)
            {
                using (SolidBrush drawBrush = new SolidBrush(dayAppointment.GetDayColors().ForeColor))
                {
                    float x = dayRect.X + 1f + 2f * _zoomFactor.Height;
                    float y = dayRect.Y + 2f * _zoomFactor.Width;
                    float height = dayRect.Height - (4f * _zoomFactor.Height + 1f);
                    float width = dayRect.Width - (4f * _zoomFactor.Width + 1f);
                    RectangleF drawArea = new RectangleF(x, y, width, height);

                    g.DrawString(dayAppointment.GetSelectedDate().Day.ToString(), this.Font, drawBrush, drawArea, format);
                };
            }
        }

        /// <summary>
        /// Maps the nine Alignment values onto horizontal and vertical StringAlignment; any other
        /// value keeps the StringFormat defaults, which are Near in both directions.
        /// </summary>
        private StringFormat GetStringStyle(Alignment alignment)
        {
            StringFormat format = new StringFormat();

            switch (alignment)
            {
                case Alignment.BottomCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case Alignment.BottomLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case Alignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Far;
                    break;
                case Alignment.MiddleCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case Alignment.MiddleLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case Alignment.MiddleRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                    break;
                case Alignment.TopCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case Alignment.TopLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    break;
                case Alignment.TopRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    break;
            }
            return format;
        }

        /// <summary>
        /// Recomputes the bounds of one cell to match the placement in DrawDayRectangles, including
        /// the spare pixels given to the first columns and rows. For 200 x 200 (cell 28 x 26,
        /// remainders 4 and 5), zero-based index 9 is column 2, row 1, giving x = 28 * 2 + 2 = 58,
        /// width 29, y = (int)(39.28 + 26) + 1 = 66 and height 27. A date outside the grid yields
        /// an empty rectangle, which the drawing methods skip.
        /// </summary>
        private Rectangle CalculateDayRectangle(DateTime date, int year, int month)
        {
            Size daySize = CalculateDaySize();
            int index = GetDayIndex(date, year, month);

            if (index != 0)
            {
                index--;
                int xRemainder = Width % 7;
                int yRemainder = (Height - (int)(Height * 0.1964f)) % 6;
                int offset;

                if (xRemainder == 0)
                {
                    offset = 1;
                }
                else if (index % 7 > xRemainder)
                {
                    offset = xRemainder;
                }
                else
                {
                    offset = index % 7;
                }
                int x = daySize.Width * (index % 7) + offset;
                if ((index + 1) % 7 <= xRemainder)
                {
                    daySize.Width += 1;
                }

                if (yRemainder == 0)
                {
                    offset = 1;
                }
                else if (index / 7 > yRemainder)
                {
                    offset = yRemainder;
                }
                else
                {
                    offset = index / 7;
                }
                int y = (int)(Height * 0.1964f + daySize.Height * (index / 7)) + offset;
                if (index / 7 < yRemainder)
                {
                    daySize.Height += 1;
                }
                return new Rectangle(x, y, daySize.Width, daySize.Height);
            }
            return new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// Integer cell size: the grid height below 0.1964 of the control divided by 6 and the
        /// width divided by 7, e.g. 28 x 26 for 200 x 200. The pixels lost to rounding are handed
        /// out by the layout methods.
        /// </summary>
        private Size CalculateDaySize()
        {
            int height = (Height - (int)(Height * 0.1964f)) / 6;
            int width = (int)(Width / 7f);
            return new Size(width, height);
        }

        /// <summary>
        /// Returns the one-based position of date in the 42-cell grid, or 0 when it falls outside.
        /// The top-left date always lies in the previous month, so days are counted from it through
        /// the month lengths. For March 2024, which starts the grid on 26 February with a 29-day
        /// February, 5 March gives 29 - 26 + 5 = 8, returned as 9, and 2 April gives 29 - 26 + 31 +
        /// 2 = 36, returned as 37.
        /// </summary>
        private int GetDayIndex(DateTime date, int year, int month)
        {
            DateTime firstOfMonth = new DateTime(year, month, 1);
            DateTime topLeft = CalculateTopLeftCalendarDate(year, month);

            if (date >= topLeft && date < topLeft.AddDays(42))
            {
                int index;

                if (date >= firstOfMonth.AddMonths(1))
                {
                    index = DateTime.DaysInMonth(topLeft.Year, topLeft.Month) - topLeft.Day + DateTime.DaysInMonth(firstOfMonth.Year, firstOfMonth.Month) + date.Day;
                }
                else if (date >= firstOfMonth)
                {
                    index = DateTime.DaysInMonth(topLeft.Year, topLeft.Month) - topLeft.Day + date.Day;
                }
                else
                {
                    index = date.Day - topLeft.Day;
                }
                return index + 1;
            }
            return 0;
        }

        /// <summary>
        /// Places the left arrow box at 4.4% of the width and 38.3% down the header, 5.6% of the
        /// width wide and the middle 23.3% of the header tall, then mirrors it to the right edge.
        /// For a 200 x 200 control that is x 8, y 9, size 11 x 5, and the right box starts at 200 -
        /// 8 - 11 = 181.
        /// </summary>
        private void DrawImageHeader(Graphics g)
        {
            Rectangle rect = new Rectangle(0, 0, Width, (int)(Height * 0.125f));
            Rectangle rectRightLeftArrow = new Rectangle((int)(rect.Width * 0.044444446f), (int)(rect.Height * 0.38333333f), (int)(rect.Width * 0.055555556f), (int)(rect.Height - 2 * rect.Height * 0.38333333f));
            DrawLeftArrowHead(g, rectRightLeftArrow, PaintSettings.HeaderBackground.ForeColor);
            rectRightLeftArrow.X = Width - rectRightLeftArrow.X - rectRightLeftArrow.Width;
            DrawRightArrowHead(g, rectRightLeftArrow, PaintSettings.HeaderBackground.ForeColor);
        }

        /// <summary>
        /// Draws two strokes, passing halfLength = 2 * zoom width: one from the bottom-left corner
        /// to x + height at the top, and one from x + 2 * height at the bottom back to x + height
        /// at the top, shifted left by round(sqrt(0.5) * halfLength), which is 1 pixel at zoom 1.
        /// Anti-aliasing is requested only on Windows CE.
        /// </summary>
        private void DrawLeftArrowHead(Graphics g, Rectangle rect, Color c)
        {
            float halfLength;
            halfLength = 2f * _zoomFactor.Width;

            if (_screen != null)
            {
               if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    _screen.SetSmoothingMode(SmoothingMode.SmoothingModeAntiAlias);
                }
                else
                {
                    _screen.SetSmoothingMode(SmoothingMode.SmoothingModeNone);
                }
                _screen.DrawLine(g, c, rect.Left, rect.Bottom, rect.X + rect.Height, rect.Top, halfLength);
                _screen.DrawLine(g, c, rect.X + 2 * rect.Height - (int)Math.Round(Math.Sqrt(0.5) * halfLength), rect.Bottom,
                                 rect.X + rect.Height - (int)Math.Round(Math.Sqrt(0.5) * halfLength), rect.Top, halfLength);
            }
        }

        /// <summary>
        /// Same two strokes as the left arrow with top and bottom swapped.
        /// </summary>
        private void DrawRightArrowHead(Graphics g, Rectangle rect, Color c)
        {
            float halfLength;
            halfLength = 2f * _zoomFactor.Width;

            if (_screen != null)
            {
                if (Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    _screen.SetSmoothingMode(SmoothingMode.SmoothingModeAntiAlias);
                }
                else
                {
                    _screen.SetSmoothingMode(SmoothingMode.SmoothingModeNone);
                }
                _screen.DrawLine(g, c, rect.Left, rect.Top, rect.X + rect.Height, rect.Bottom, halfLength);
                _screen.DrawLine(g, c, rect.X + 2 * rect.Height - (int)Math.Round(Math.Sqrt(0.5) * halfLength), rect.Top,
                                 rect.X + rect.Height - (int)Math.Round(Math.Sqrt(0.5) * halfLength), rect.Bottom, halfLength);
            }
        }

        /// <summary>
        /// Maps a point to a grid date by float division: six rows over 0.8036 of the height and
        /// seven columns of Width / 7. For 200 x 200 the point (100, 100) gives row (int)(60.72 /
        /// 26.79) = 2 and column (int)(100 / 28.57) = 3, so the result is the top-left date plus 17
        /// days, which is 14 March for March 2024. A point less than one row above the grid
        /// truncates toward zero into row 0.
        /// </summary>
        private DateTime GetCalendarDateFromCoord(int x, int y, int year, int month)
        {
            float day;
            float dayDistance;
            float monthDistance;
            int row;

            day = y - 0.1964f * Height;
            dayDistance = (float)(0.8036f * Height) / 6.0f;
            monthDistance = Width / 7.0f;

            row = (int)(day / dayDistance) * 7;
            row += (int)(x / monthDistance);

            return CalculateTopLeftCalendarDate(year, month).AddDays(row);
        }

        /// <summary>
        /// Clips the appointment to this day, then maps its start and length to a vertical band of
        /// the cell, using 864000000000 ticks per day. For a 26-pixel cell, 06:00 to 12:00 gives an
        /// offset of ceil(6.5) = 7 and a height of 7. The height is at least 2 * zoom pixels, and a
        /// band reaching the bottom edge is moved up to end there: 23:30 to midnight gets offset 26
        /// and height 1, raised to 2 and then placed at offset 24 at zoom 1.
        /// </summary>
        private Rectangle CalculateAppointmentRectangle(Rectangle rectangle, DateTime calendarDay, Appointment appointment)
        {
            DateTime startTimeForThisDate;
            DateTime endTimeForThisDate;

            Rectangle ret = new Rectangle();
            ret.Width = rectangle.Width;
            ret.X = rectangle.X;

            // Start and end are clamped to this midnight and the next, so an appointment spanning
            // several days fills the whole cell on its middle days.
            if (appointment.StartTime <= calendarDay)
            {
                startTimeForThisDate = calendarDay;
            }
            else
            {
                startTimeForThisDate = appointment.StartTime;
            }

            if (appointment.EndTime >= calendarDay.AddDays(1))
            {
                endTimeForThisDate = calendarDay.AddDays(1);
            }
            else
            {
                endTimeForThisDate = appointment.EndTime;
            }

            TimeSpan t = startTimeForThisDate.Subtract(calendarDay);
            float beginPercentage = t.Ticks / 864000000000f;
            ret.Y = rectangle.Y + (int)Math.Ceiling(rectangle.Height * beginPercentage);
            t = endTimeForThisDate.Subtract(startTimeForThisDate);
            ret.Height = (int)Math.Ceiling(rectangle.Height * (t.Ticks / 864000000000f));
            if (ret.Height < 2.0*_zoomFactor.Height)
            {
                ret.Height = (int)(2.0*_zoomFactor.Height);
            }
            if ((ret.Y + ret.Height) >= (rectangle.Height + rectangle.Y))
            {
                ret.Y = (int)Math.Floor((float)(rectangle.Height + rectangle.Y - ret.Height));
            }
            return ret;
        }

        /// <summary>
        /// Fills with a vertical gradient between GradientBackground.Color1 and Color2 of the given
        /// settings.
        /// </summary>
        private void FillRectangle(Graphics g, Rectangle r, ColorSettings colors)
        {
            Color cGradient1, cGradient2;

            cGradient1 = colors.GradientBackground.Color1;
            cGradient2 = colors.GradientBackground.Color2;
            GradientFill.FillRectangle(g, r, cGradient1, cGradient2, GradientFill.GradientDirection.Vertical);
        }

        /// <summary>
        /// Appointment edits only refresh each cell's appointment list; colours and cached bitmaps
        /// stay as they are.
        /// </summary>
        private void appointments_PropertyChanged(object sender, EventArgs e)
        {
            UpdateAppointments(_days, _currentMonth.Year, _currentMonth.Month);
            ReDrawBackground();
        }

        /// <summary>
        /// Holiday edits refill all cells because PutDays chooses colours and fills from the
        /// holiday list.
        /// </summary>
        private void holidays_PropertyChanged(object sender, EventArgs e)
        {
            FillDays(_days, _currentMonth.Year, _currentMonth.Month);
            ReDrawBackground();
        }

        /// <summary>
        /// A palette edit outside initialization repaints the cached bitmaps and marks the theme as
        /// Custom; between BeginInit and EndInit only a redraw is requested, and EndInit rebuilds
        /// once.
        /// </summary>
        private void paint_PropertyChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                Rebuild();
                ColorTheme = Theme.Custom;
            }
            ReDrawBackground();
        }

        private void UpdateAppointments(CalendarCellList e, int year, int month)
        {
            // Walks the dates in the same order as FillDays so index y * 7 + x matches; a list
            // that does not hold exactly 42 cells is left alone.
            if (e != null && e.Count == 42)
            {
                DateTime d = CalculateTopLeftCalendarDate(year, month);

                for (int y = 0; y < 6; y++)
                {
                    for (int x = 0; x < 7; x++)
                    {
                        e[y * 7 + x].SetAppointments(Appointments.GetAppointments(d));
                        d = d.AddDays(1);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the list's contents with 42 new cells for the given month. Each cell captures
        /// the current ColorSettings, cached fill bitmap and appointment list, so this must run
        /// again after any of those change.
        /// </summary>
        private void FillDays(CalendarCellList e, int year, int month)
        {
            if (e != null)
            {
                // Year and month are stored on the list so WhiteOut and DrawBackground can read
                // them back with GetYear and GetMonth.
                e.SetYear(year);
                e.SetMonth(month);
                e.Clear();
                DateTime d = CalculateTopLeftCalendarDate(year, month);

                for (int y = 0; y < 6; y++)
                {
                    for(int x=0;x<7;x++)
                    {
                        e.Add(PutDays(d, year, month));
                        d = d.AddDays(1);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses a cell's colours and fill by precedence: a date in Holidays first, then a Sunday
        /// when HighlightSundays is on, then an ordinary day, each with a current-month and an
        /// other-month variant; highlighted Sundays use the holiday colours. Holidays.Contains
        /// compares whole DateTime values and dDate is midnight, so only holiday entries at
        /// midnight match.
        /// </summary>
        private DayCell PutDays(DateTime dDate, int year, int month)
        {
            DayCell adDrawer = new DayCell();
            
            if (Holidays.Contains(dDate))
            {
                if ((dDate.Month != month) || (dDate.Year != year))
                {
                    adDrawer.SetDayColors(PaintSettings.OtherMonthsHolidays);
                    adDrawer.SetBackgroundImage(_imageOtherMonthHolidays);
                }
                else
                {
                    adDrawer.SetDayColors(PaintSettings.HolidaysColors);
                    adDrawer.SetBackgroundImage(_imageHolidays);
                }
            }
            else
            {
                if (HighlightSundays && dDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    if ((dDate.Month != month) || (dDate.Year != year))
                    {
                        adDrawer.SetDayColors(PaintSettings.OtherMonthsHolidays);
                        adDrawer.SetBackgroundImage(_imageOtherMonthHolidays);
                    }
                    else
                    {
                        adDrawer.SetDayColors(PaintSettings.HolidaysColors);
                        adDrawer.SetBackgroundImage(_imageHolidays);
                    }
                }
                else
                {
                    if ((dDate.Month != month) || (dDate.Year != year))
                    {
                        adDrawer.SetDayColors(PaintSettings.OtherMonthsDay);
                        adDrawer.SetBackgroundImage(_imageOtherMonth);
                    }
                    else
                    {
                        adDrawer.SetDayColors(PaintSettings.CurrentMonthDay);
                        adDrawer.SetBackgroundImage(_imageDays);
                    }
                }
            }

            adDrawer.SetAppointments(Appointments.GetAppointments(dDate));
            adDrawer.SetSelectedDate(dDate);
            return adDrawer;
        }

        /// <summary>
        /// Repaints the cached images from PaintSettings: both header bands of _bmpHeader with the
        /// day names, then one gradient fill for each kind of cell.
        /// </summary>
        private void Rebuild()
        {
            if (PaintSettings != null)
            {
                Rectangle calendar;

                if (_bmpHeader != null && _gxControl != null)
                {
                    Rectangle rect;
                    rect = new Rectangle(0, 0, Width, (int)(Height * 0.125));
                    FillRectangle(_gxControl, rect, PaintSettings.HeaderBackground);
                    rect.Y = (int)(Height * 0.125);
                    rect.Height = (int)(Height * 0.0714);
                    FillRectangle(_gxControl, rect, PaintSettings.DaysBackground);
                    DrawTextDays(_gxControl);
                }

                // The fill rectangle is read from _imageDays without a null check, so the cached
                // bitmaps must already exist; OnResize calls CreateBitmapsForDrawAndTest before
                // Rebuild.
                calendar = new Rectangle(0, 0, _imageDays.Width, _imageDays.Height);

                if (_gxDays != null)
                {
                    FillRectangle(_gxDays, calendar, PaintSettings.CurrentMonthDay);
                }
                if (_gxHolidays != null)
                {
                    FillRectangle(_gxHolidays, calendar, PaintSettings.HolidaysColors);
                }
                if (_gxOtherMonth != null)
                {
                    FillRectangle(_gxOtherMonth, calendar, PaintSettings.OtherMonthsDay);
                }
                if (_gxOtherMonthHolidays != null)
                {
                    FillRectangle(_gxOtherMonthHolidays, calendar, PaintSettings.OtherMonthsHolidays);
                }
                if (_gxSelectedDate != null)
                {
                    FillRectangle(_gxSelectedDate, calendar, PaintSettings.SelectedDateColors);
                }
                if (_gxToday != null)
                {
                    FillRectangle(_gxToday, calendar, PaintSettings.TodayColors);
                }
            }
        }

        /// <summary>
        /// Allocates the header bitmap covering the title and day-name bands, and six cell bitmaps
        /// one pixel larger than CalculateDaySize to match the widened cells. Earlier bitmaps are
        /// not released here, so OnResize calls DisposeCalendar first.
        /// </summary>
        private void CreateBitmapsForDrawAndTest()
        {
            _bmpHeader = new Bitmap(Width, (int)(Height * 0.1964f));
            _gxControl = System.Drawing.Graphics.FromImage(_bmpHeader);

            Size daySize = CalculateDaySize();
            daySize.Width += 1;
            daySize.Height += 1;
            _imageDays = new Bitmap(daySize.Width, daySize.Height);
            _gxDays = Graphics.FromImage(_imageDays);
            _imageHolidays = new Bitmap(daySize.Width, daySize.Height);
            _gxHolidays = Graphics.FromImage(_imageHolidays);
            _imageOtherMonth = new Bitmap(daySize.Width, daySize.Height);
            _gxOtherMonth = Graphics.FromImage(_imageOtherMonth);
            _imageOtherMonthHolidays = new Bitmap(daySize.Width, daySize.Height);
            _gxOtherMonthHolidays = Graphics.FromImage(_imageOtherMonthHolidays);
            _imageSelectedDate = new Bitmap(daySize.Width, daySize.Height);
            _gxSelectedDate = Graphics.FromImage(_imageSelectedDate);
            _imageToday = new Bitmap(daySize.Width, daySize.Height);
            _gxToday = Graphics.FromImage(_imageToday);
        } 

        /// <summary>
        /// Each field is set to null after disposal so the null checks on _bmpHeader, _gxControl
        /// and the cell surfaces skip them until they are recreated.
        /// </summary>
        private void DisposeCalendar()
        {
            if (_bmpHeader != null)
            {
                _bmpHeader.Dispose();
                _bmpHeader = null;
            }
            if (_gxControl != null)
            {
                _gxControl.Dispose();
                _gxControl = null;
            }
            if (_imageDays != null)
            {
                _imageDays.Dispose();
                _imageDays = null;
            }
            if (_gxDays != null)
            {
                _gxDays.Dispose();
                _gxDays = null;
            }
            if (_imageHolidays != null)
            {
                _imageHolidays.Dispose();
                _imageHolidays = null;
            }
            if (_gxHolidays != null)
            {
                _gxHolidays.Dispose();
                _gxHolidays = null;
            }
            if (_imageOtherMonth != null)
            {
                _imageOtherMonth.Dispose();
                _imageOtherMonth = null;
            }
            if (_gxOtherMonth != null)
            {
                _gxOtherMonth.Dispose();
                _gxOtherMonth = null;
            }
            if (_imageOtherMonthHolidays != null)
            {
                _imageOtherMonthHolidays.Dispose();
                _imageOtherMonthHolidays = null;
            }
            if (_gxOtherMonthHolidays != null)
            {
                _gxOtherMonthHolidays.Dispose();
                _gxOtherMonthHolidays = null;
            }
            if (_imageSelectedDate != null)
            {
                _imageSelectedDate.Dispose();
                _imageSelectedDate = null;
            }
            if (_gxSelectedDate != null)
            {
                _gxSelectedDate.Dispose();
                _gxSelectedDate = null;
            }
            if (_imageToday != null)
            {
                _imageToday.Dispose();
                _imageToday = null;
            }
            if (_gxToday != null)
            {
                _gxToday.Dispose();
                _gxToday = null;
            }
        }

        /// <summary>
        /// Marks only the foreground stale and repaints at once with Refresh, which is enough for a
        /// selection change.
        /// </summary>
        private void ReDraw()
        {
            DirtyForeground = true;
            this.Refresh();
        }

        /// <summary>
        /// Marks both layers stale, as needed when the month and therefore every cell changes.
        /// </summary>
        private void ReDrawAll()
        {
            DirtyBackground = true;
            DirtyForeground = true;
            this.Refresh();
        }

        public void BeginInit()
        {
            // Between BeginInit and EndInit palette changes do not switch the theme to Custom and
            // date taps do not animate.
            _initializing = true;
        }

        public void EndInit()
        {
            _initializing = false;
            // Repaints the cached bitmaps once with the settings assigned during initialization.
            Rebuild();
        }
    }
}
