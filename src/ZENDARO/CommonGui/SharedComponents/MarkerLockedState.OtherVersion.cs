/*
 * Locked-state marker subclass built with an IScaling. It overrides the base mouse move, down and
 * up handlers and Render, and inherits Touched and the other members.
 */
#region using

using System.Drawing;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View.Enums;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MarkerLockedState : MarkerState
    {
        public MarkerLockedState(IScaling scaling)
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
        }

        public override void OnMouseUp(MouseEventArgs e)
        {
        }

        public override void Render(Graphics g)
        {
        }
    }
}
