/*
 * Abstract base for marker interaction states. Callers hand it a marker collection, a scaling and
 * a touch-lock flag through write-only properties. Input arrives as mouse, click and knob calls,
 * and drawing happens through Render on a Graphics. Subclasses override the virtual mouse
 * handlers, Render and Touched, and can use the protected CheckMarkerTouched.
 */
#region using

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View.Enums;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class MarkerState
    {
        #region Public Properties - 3 Items

        public IDisplayMarkerCollection MarkerCollection { set; private get; }

        /// <summary>
        /// This object knows how to convert from logical to display space
        /// </summary>
        public IScaling Scaling { set; private get; }

        public bool IsTouchLocked { set; private get; }

        #endregion

        #region Events
        public event EventHandler MarkStateChanged;
        /// <summary>
        /// Virtual, so a subclass can supply its own accessors. A field-like override then holds a
        /// separate handler list from this one.
        /// </summary>
        public virtual event EventHandler Touched;
        #endregion

        #region Public Methods - 6 Items

        public void OnClick(EventArgs e)
        {
        }

        /// <summary>
        /// Not virtual, so subclasses cannot change how knob steps and the pressed flag are taken.
        /// </summary>
        public void OnKnobTurn(int steps, bool pressed)
        {
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        public virtual void Render(Graphics g)
        {
        }

        public void Resize(Size size)
        {
        }
        #endregion
        protected void CheckMarkerTouched(MouseEventArgs e)
        {
        }
        public virtual void OnMouseDown(MouseEventArgs e)
        {
            
        }

        public void OnMouseDoubleClicked(MouseEventArgs e)
        {
            
        }

    }
}
