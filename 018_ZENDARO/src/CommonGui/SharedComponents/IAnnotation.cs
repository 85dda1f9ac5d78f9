using System.Drawing;
using ZENDARO.Core.Common;
using ZENDARO.Core.CrossCuttingConcern;
using ZENDARO.Core.Interface;
using ZENDARO.Core.Logging;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Gui.ViewModel;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.Interfaces;
using ZENDARO.VnaGui.Graticule;
using ZENDARO.VnaGui.SupportLibrary;
using ZENDARO.VnaGui.View;
using Tordaria.Vna.Core.CrossCutting.CrossCuttingConcern;
using ZENDARO.CommonGui.Graticule;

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
