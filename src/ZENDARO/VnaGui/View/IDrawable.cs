/*
 * Two drawing calls: Render with no input, and Update with an untyped context.
 */
namespace ZENDARO.VnaGui.View
{
    public interface IDrawable
    {
        void Render();
        void Update(object context);
    }
}
