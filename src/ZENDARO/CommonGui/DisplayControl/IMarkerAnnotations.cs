/*
 * Renderable annotation made of a title element and a content element.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    public interface IMarkerAnnotations: IRenderaAble
    {
        IMarkerUIElement Content {get; set;}
        IMarkerUIElement Title {get; set;}
    }
}
