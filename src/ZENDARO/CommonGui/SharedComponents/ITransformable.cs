/*
 * Contract for anything that holds a settable IScaling.
 */
using System.Drawing.Drawing2D;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ITransformable
    {
        IScaling Scaling { get; set; }
    }
}
