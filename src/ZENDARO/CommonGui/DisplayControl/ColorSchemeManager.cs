using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.DisplayControl
{
    /// <summary>
    /// Carries the main window's colour scheme mode to every colour scheme of the display: the
    /// main window's, each channel window's and each trace window's (which the window's traces
    /// share). Each scheme then tells its users, who recolour themselves.
    /// </summary>
    internal class ColorSchemeManager
    {
        public void NotifyColorSchemeModeChanged(object sender, EventArgs e)
        {
            var mainWindow = sender as MainWindow;
            if (mainWindow == null)
                return;

            var schemes = new List<IColorScheme> { mainWindow.ColorScheme };
            foreach (var channelWindow in mainWindow.ChannelWindows)
            {
                schemes.Add(channelWindow.ColorScheme);
                schemes.AddRange(channelWindow.DisplayWindows.Select(w => w.ColorScheme));
            }

            foreach (var scheme in schemes.Where(s => s != null).Distinct())
            {
                scheme.CurrenColorScheme = mainWindow.ColorSchemeMode;
                scheme.CommitColorChange();
            }
        }
    }
}
