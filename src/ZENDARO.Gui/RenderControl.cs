using System;
using ZENDARO.Core.Actions;

namespace ZENDARO.Gui
{
    /// <summary>
    /// Carries the display's stop and start of rendering to the core: BuildChannel sets both to
    /// the UI composer's StopRender and StartRender, and the action controller calls them around
    /// its work.
    /// </summary>
    public class RenderControl : IRenderControl
    {
        public Action StopRender { get; set; }

        public Action StartRender { get; set; }
    }
}
