/*
 * An abstract class with two static Draw overloads for an IDomainTextLabel. One draws into a
 * bounding Rectangle and the other at a float horizontal offset, matching the parameters of
 * DomainTextLabel's Render and OnRender.
 */
using System.Drawing;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class DomainTexLabelExtension
    {
        public static void Draw(IDomainTextLabel item, Graphics g, Rectangle frame) { }
        public static void Draw(IDomainTextLabel drawable, Graphics g, float horizOffset) { }
        public DomainTexLabelExtension() { }
    }
}
