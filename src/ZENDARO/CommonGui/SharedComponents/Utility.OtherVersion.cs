/*
 * An abstract class that has just a public parameterless constructor.
 */
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using Microsoft.Drawing;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class Utility
    {
        public Utility() {}
    }
}
