/*
 * Contract for the easy test tool manager. It is given a system control view and a tool control,
 * advances through steps via HandleNextStep, and receives key presses. It also reports whether it
 * is locked and whether an image form is shown.
 */
using ZENDARO.Common;
using ZENDARO.Gui.Common.Components.EasyTestTool;
using ZENDARO.Gui.Common.Menus;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.EasyTestToolManager
{
    public interface IEttManager
    {
        // For IO
        ISystemControl SystemControlView { get; set; }
        
        // Process the Ett power on file
        void HandleNextStep(EttStep step);

        void HandleKeyDown(MenuKeysEventArgs e);

        EasyTestToolControl EttControl { set; }

        bool IsLocked { get; }

        bool ImageDisplayed { get; }

        System.Windows.Forms.Form ImageControl { get; }
    }
}
