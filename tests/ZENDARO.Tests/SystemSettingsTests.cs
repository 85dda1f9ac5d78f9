using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.CommonGui.DisplayControl;
using ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Tests
{
    /// <summary>
    /// System settings as the menus make them: the display dialog's pages write the system view,
    /// whose presenter (001 SystemControl) hands the brightness to the service and the hardware
    /// and the colour scheme to the display.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class SystemSettingsTests
    {
        private readonly ProgramGui _gui;

        public SystemSettingsTests(ProgramGui gui)
        {
            _gui = gui;
        }

        private static short HardwareBrightness()
        {
            short level = 0;
            Assert.True(SonicHWLib.SonicFpga.Instance.GetLcdBrightness(ref level));
            return level;
        }

        [Fact]
        public void BrightnessAndColourSchemeChosenInTheDisplayDialogReachTheBacklightAndTheDisplay()
        {
            var view = ServiceFactory.GetInstance().GetView();
            var brightness = view.LCDBrightness;
            var window = new DisplayAudioWindow { SystemCtrlView = view };
            try
            {
                view.LCDBrightness = 5;
                window.OnActivation();
                // Up on the brightness page: one step (of 20 in 255, from 51 at step 1).
                Press(window, Keys.Up);
                Assert.Equal(6, SystemFactory.GetInstance().SystemServices.LCDBrightness.Brightness);
                Assert.Equal(51 + 5 * 20, HardwareBrightness());

                // Down twice on the colour scheme page: Night time, taken when the dialog closes;
                // it dims the backlight to the night step.
                window.SettingType = SettingTypeEnum.ColorSchemes;
                Press(window, Keys.Down);
                Press(window, Keys.Down);
                window.OnDeactivation();
                Assert.Equal(GuiEnum.ColorScheme.Nighttime, view.ColorScheme);
                Assert.Equal(51 + 2 * 20, HardwareBrightness());
                Assert.Equal(GuiEnum.ColorScheme.Nighttime, ((IDisplayControlView)_gui.Display).ChannelCollection.ColorSchemeMode);
                Assert.All(_gui.Display.ChannelWindows.SelectMany(c => c.DisplayWindows), w => Assert.Equal(GuiEnum.ColorScheme.Nighttime, w.ColorScheme.CurrenColorScheme));
            }
            finally
            {
                view.ColorScheme = GuiEnum.ColorScheme.Standard;
                view.LCDBrightness = brightness;
                window.Dispose();
            }
        }

        private static void Press(DisplayAudioWindow window, Keys key)
        {
            window.HandleKeyDown(window, new KeyEventArgs(key));
        }
    }
}
