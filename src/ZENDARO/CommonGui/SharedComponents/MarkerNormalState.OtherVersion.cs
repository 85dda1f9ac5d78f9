/*
 * Normal-state marker subclass built with an IScaling and given a parent ITrace. It overrides
 * mouse down, mouse move, Render and Touched, and keeps the base OnMouseUp.
 */
#region using

using System.Drawing;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.VnaEnum;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public class MarkerNormalState : MarkerState
    {
        public MarkerNormalState(IScaling scaling)
        {
            
        }
        #region Public Properties 

        public ITrace ParentTrace { set; private get; }

        #endregion

        /// <summary>
        /// Being field-like, this override keeps its own handler list. Handlers added through a
        /// MarkerState reference land here, and only this class can raise it.
        /// </summary>
        public override event System.EventHandler Touched;

        public override void OnMouseDown(MouseEventArgs e)
        {
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
        }

        public override void Render(Graphics g)
        {
        }
    }
}
