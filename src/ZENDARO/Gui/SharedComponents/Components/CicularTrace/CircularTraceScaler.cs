/*
 * Maps logical x/y values within a set range onto pixel points inside a plot rectangle. The
 * constructor and each setter of the rectangle or a range bound call ReScale, so the per-axis
 * pixels-per-unit factors always match the latest values. Point conversion goes through a delegate
 * chosen by IsInverted. The normal mapping puts XMin at the left edge and YMin at the bottom. The
 * inverted mapping mirrors both axes, putting XMin at the right edge and YMin at the top. Lengths
 * and sizes use the same factors with no offset.
 */
using System;
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using PointF = ZENDARO.CommonGui.SharedComponents.SupportLibrary.PointF;


namespace ZENDARO.Gui.SharedComponents.Components.CicularTrace
{
    public class CircularTraceScaler
    {
        private Rectangle _plotRectangle;
        private float _xMax;
        private float _xMin;
        private float _xScaleFactor;
        private float _yMax;
        private float _yMin;
        private float _yScaleFactor;

        /// <summary>
        /// Both public ToScreenPoint overloads call through this, so switching it changes
        /// orientation for every later conversion without a per-call flag check.
        /// </summary>
        private Func<float, float, Point> _toScreenPointDelegate;

        public CircularTraceScaler(Rectangle plotRectange, float xMin, float xMax, float yMin, float yMax)
        {
            this._plotRectangle = plotRectange;
            this._xMax = xMax;
            this._xMin = xMin;
            this._yMax = yMax;
            this._yMin = yMin;
            // Factors must exist before any conversion; the delegate assigned next matches the
            // default false value of IsInverted.
            ReScale();

            _toScreenPointDelegate = ToNormalScreenPoint;
        }

        private bool _isInverted;

        public bool IsInverted
        {
            get { return _isInverted; }
            set
            {
                _isInverted = value;
                if (_isInverted)
                {
                    _toScreenPointDelegate = ToInvertedScreenPoint;
                }
                else
                {
                    _toScreenPointDelegate = ToNormalScreenPoint;
                }
            }
        }

        public Rectangle PlotRectangle
        {
            get { return this._plotRectangle; }
            set
            {
                this._plotRectangle = value;
                ReScale();
            }
        }

        public float XMax
        {
            get { return this._xMax; }
            set
            {
                this._xMax = value;
                ReScale();
            }
        }

        public float XMin
        {
            get { return this._xMin; }
            set
            {
                this._xMin = value;
                ReScale();
            }
        }

        public float YMax
        {
            get { return this._yMax; }
            set
            {
                this._yMax = value;
                ReScale();
            }
        }

        public float YMin
        {
            get { return this._yMin; }
            set
            {
                this._yMin = value;
                ReScale();
            }
        }

        public Point ToScreenPoint(PointF logicalPoint)
        {
            return _toScreenPointDelegate(logicalPoint.X, logicalPoint.Y);
        }

        /// <summary>
        /// Convert.ToInt16 rounds to the nearest value and throws OverflowException outside the
        /// short range; with 100 pixels per unit, 0.5 gives 50.
        /// </summary>
        public int ToScreenLength(float value)
        {
            return Convert.ToInt16(value * _xScaleFactor);
        }

        public Point ToScreenPoint(float x, float y)
        {
            return _toScreenPointDelegate(x, y);
        }

        private Point ToNormalScreenPoint(float x, float y)
        {
            float screenX;
            float screenY;

            Rectangle plotRect = this.PlotRectangle;

            // Example: plot X=10, Bottom=210, both factors 100, XMin=YMin=-1; logical (0,0) gives
            // screenX 110 and screenY 110, and the int casts truncate toward zero.
            screenX = plotRect.X + this._xScaleFactor * (x - this.XMin);
            screenY = Convert.ToSingle(this.PlotRectangle.Bottom - this._yScaleFactor * (y - this.YMin));

            return new Point((int)screenX, (int)screenY);

        }



        private Point ToInvertedScreenPoint(float x, float y)
        {

            float screenX;
            float screenY;

            Rectangle plotRect = this.PlotRectangle;

            // Subtracting from the right edge mirrors x, and adding from Top mirrors y; under the
            // same setup, (0,0) lands 100 pixels left of the right edge and 100 below the top.
            screenX = plotRect.X + this.PlotRectangle.Width - this._xScaleFactor * (x - this.XMin);
            screenY = this.PlotRectangle.Top + this._yScaleFactor * (y - this.YMin);


            return new Point((int)screenX, (int)screenY);
        }


        /// <summary>
        /// Only extents are scaled, with no origin offset or mirroring, so the result does not
        /// depend on IsInverted.
        /// </summary>
        public Size ToScreenSize(float width, float height)
        {
            float unitWidth = width * _xScaleFactor;
            float unitHeight = height * _yScaleFactor;

            return new Size((int)unitWidth, (int)unitHeight);
        }


        private void ReScale()
        {
            // Integer pixel spans divided by float ranges give float factors, e.g. width 200 over
            // range -1..1 is 100; equal bounds yield an infinite or NaN factor instead of an
            // exception.
            this._xScaleFactor = (this.PlotRectangle.Right - this.PlotRectangle.Left) / (this.XMax - this.XMin);

            this._yScaleFactor = (this.PlotRectangle.Bottom - this.PlotRectangle.Top) / (this.YMax - this.YMin);
        }
    }
}
