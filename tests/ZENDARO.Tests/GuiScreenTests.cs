using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvreRex.RoundTextBox;
using Xunit;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Tests
{
    /// <summary>
    /// What the GUI's screens show and take: the system menus (036 CollapsiblePanel) stack from the
    /// top of the right-hand column, and the save dialog's name takes typed characters but no
    /// BackSpace character.
    /// </summary>
    public class GuiScreenTests
    {
        [Fact]
        public void TheSystemMenusStackFromTheTopOfTheRightHandColumn()
        {
            var panel = new CollapsiblePanel("SystemMenu") { Dock = DockStyle.Fill };
            var menus = new CollapsibleMenu[] { new SystemInfoMenu(), new SystemSettingsMenu(), new ConnectivityMenu(), new DiagnosticsMenu() };
            foreach (var menu in menus)
                panel.AddCollapsibleMenu(menu);
            using (var column = new Panel { Size = new Size(130, 480) })
            {
                column.Controls.Add(panel);
                Assert.Equal(panel.Border / 2, menus[0].Top);
            }
        }

        [Fact]
        public void BackSpaceInTheSaveDialogsNameAddsNoCharacter()
        {
            var keys = new KeyboardSettings();
            keys.LoadKeyboardSettings(Path.Combine(Path.GetDirectoryName(new Uri(typeof(GuiScreenTests).Assembly.CodeBase).LocalPath), "KeyboardSettings.xml"));
            using (var window = new SaveRecallFileWindow { KeyboardCtrl = new Keyboard(new Size(640, 264), keys) })
            {
                foreach (var key in "ab\b")
                    window.HandleKeyPress(window, new KeyPressEventArgs(key));
                Assert.Equal("ab", Descendants(window).OfType<RoundTextBox>().Single().Text);
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
