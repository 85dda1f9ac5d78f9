using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvreRex;
using EvreRex.RoundTextBox;
using Xunit;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Tests
{
    /// <summary>
    /// What the GUI's screens show and take: the system menus (036 CollapsiblePanel) stack from the
    /// top of the right-hand column, the text viewer's rows (036 TouchTextViewer on 043's
    /// TouchList, as the battery, debug, GPS and option windows fill them) draw their texts across
    /// the row, and the save dialog's name takes typed characters but no BackSpace character.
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
        public void TheTextViewersRowsDrawTheirTextsAcrossTheRow()
        {
            using (var form = new Form { ClientSize = new Size(400, 200) })
            {
                var viewer = new TouchTextViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                viewer.ItemList = new List<TouchTextViewerItem>
                {
                    new TouchTextViewerItem("Charge Remaining:") { Text2 = "85%", RowType = TouchTextViewerRowTypes.ColumnNormalMedium },
                    new TouchTextViewerItem("Query Completed") { RowType = TouchTextViewerRowTypes.NormalMedium }
                };
                form.Show();
                viewer.Refresh();
                Application.DoEvents();
                var list = viewer.Controls.OfType<TouchList>().Single();
                var twoColumns = list.RowStyles[(int)TouchTextViewerRowTypes.ColumnNormalMedium].ItemStyles;
                var oneText = list.RowStyles[(int)TouchTextViewerRowTypes.NormalMedium].ItemStyles[0];
                string Drawn(int row, ItemStyle style)
                {
                    list.GatheringItem(out var item, row, style, false);
                    return item.Data as string;
                }

                Assert.Equal(new[] { "Charge Remaining:", "85%", "Query Completed" },
                    new[] { Drawn(0, twoColumns[0]), Drawn(0, twoColumns[1]), Drawn(1, oneText) });
                Assert.Equal(list.ClientSize.Width, oneText.Bounds.Width);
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
