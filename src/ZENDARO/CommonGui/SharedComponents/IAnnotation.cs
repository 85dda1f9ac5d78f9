using System.Drawing;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{ 
    /// <summary>
    /// Annotation drawn by the chart itself. It extends the view-level IAnnotation and
    /// ITransformable with brush and fill settings, and OnRender paints onto the supplied Graphics.
    /// </summary>
    public interface IAnnotation : ZENDARO.VnaGui.View.IAnnotation, ITransformable
    {
        /// <summary>
        /// Get/Set the brush used in annotation.
        /// </summary>
        Brush Brush { get; set; }

        /// <summary>
        /// Gets/Sets the fill color of the annotation.
        /// </summary>
        Color FillColor { get; set; }
        void OnRender(Graphics graphics);
    }
}
