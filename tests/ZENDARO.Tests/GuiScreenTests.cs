using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using EvreRex;
using EvreRex.RoundTextBox;
using Xunit;
using ZENDARO.Gui;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.ParameterEntry;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow;
using ZENDARO.Gui.Common.Menus;

namespace ZENDARO.Tests
{
    /// <summary>
    /// What the GUI's screens show and take: the system menus (036 CollapsiblePanel) stack from the
    /// top of the right-hand column, the text viewer's rows (036 TouchTextViewer on 043's
    /// TouchList, as the battery, debug, GPS and option windows fill them) draw their texts across
    /// the row, the save dialog's name takes typed characters but no BackSpace character, a dialog
    /// designed for a wider screen lies with its menu on the 640x480 dialog form (036
    /// DialogBaseForm), and a parameter entry box shown again starts a new entry (036
    /// ParameterEntry).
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
            using (var window = new SaveRecallFileWindow { KeyboardCtrl = new Keyboard(new Size(640, 264), KeyboardLayout()) })
            {
                foreach (var key in "ab\b")
                    window.HandleKeyPress(window, new KeyPressEventArgs(key));
                Assert.Equal("ab", Descendants(window).OfType<RoundTextBox>().Single().Text);
            }
        }

        [Fact]
        public void ADialogDesignedForAWiderScreenLiesWithItsMenuOnTheDialogForm()
        {
            using (var form = new DialogBaseForm((IDialogsManager)new DialogArea().GetTransparentProxy(), KeyboardLayout()))
            {
                var selfTest = new SelfTestControl();
                form.AppControl = selfTest;
                form.Show();
                var menu = selfTest.AppMenuPanel;
                var onForm = form.RectangleToClient(menu.RectangleToScreen(menu.ClientRectangle));
                Assert.True(form.ClientRectangle.Contains(onForm), onForm + " on " + form.ClientRectangle);
                form.HandleEscKeyPress();
            }
        }

        [Fact]
        public void AParameterEntryShownAgainStartsANewEntry()
        {
            using (var box = new ParameterEntry { MenuCtrl = new BaseMenuController(), MenuKeyName = " ", UnitKeyName = "Units" })
            {
                box.Handler = new ParameterHandler(box, null);
                var value = Descendants(box).OfType<TextBox>().Single(t => t.Name == "ParamValue");
                // 300 typed and committed by a unit, which hides the box; then 4 typed in it again.
                box.Show();
                box.ParamValueKeyPress(value, new KeyPressEventArgs('3'));
                value.Text = "300";
                box.Hide();
                box.Show();
                box.ParamValueKeyPress(value, new KeyPressEventArgs('4'));
                Assert.Equal("", value.Text);
                box.Hide();
            }
        }

        internal static KeyboardSettings KeyboardLayout()
        {
            var keys = new KeyboardSettings();
            keys.LoadKeyboardSettings(Path.Combine(Path.GetDirectoryName(new Uri(typeof(GuiScreenTests).Assembly.CodeBase).LocalPath), "KeyboardSettings.xml"));
            return keys;
        }

        /// <summary>The dialog manager as the dialog form asks it here: the keyboard's height; nothing more.</summary>
        internal sealed class DialogArea : RealProxy
        {
            public DialogArea() : base(typeof(IDialogsManager)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                var result = call.MethodName == "get_KeyboardHeight" ? 264 : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        internal static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
