/*
 * Takes two MarkerState objects, a normal one and a locked one, plus an ITouchControl at
 * construction. Its mouse, render and resize methods have the same signatures as MarkerState's,
 * and it declares its own Touched event.
 */
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.View.Enums;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MarkerController
    {
        #region Constructors - 1 Item

        public MarkerController(MarkerState normalState, MarkerState lockedState, ITouchControl touchControl)
        {
        }

        #endregion

        #region Public Properties - 2 Items

        public IScaling Scaling { set; private get; }

        /// <summary>
        /// Write-only from outside, like Scaling: callers set the lock, and only this class reads
        /// it.
        /// </summary>
        public bool IsTouchLocked { set; private get; }

        #endregion

        #region Public Methods - 7 Items
        public event System.EventHandler Touched;

        public void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
        }

        public void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
        }

        public void Render(System.Drawing.Graphics g)
        {
        }

        public void Resize(System.Drawing.Size size)
        {
        }

        public void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
        }

        public void OnMouseDoubleClicked(System.Windows.Forms.MouseEventArgs e)
        {
            
        }

        #endregion
    }
}
