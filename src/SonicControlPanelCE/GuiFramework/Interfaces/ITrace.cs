/*
 * A trace line with its scaling, graticule, line width and point count.
 */
namespace GuiFramework.Interfaces
{
    public interface ITrace
    {

        IScaling Scaling { get; set; }
        
        IGradicule Gradicule { get; set; }

        int LineWidth { get; set; }
        int TracePoints { get; set; }
    }
}
