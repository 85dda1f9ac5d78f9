/*
 * Sets the self-test dialog to service menu mode, activates it and polls its text viewer until the
 * final row appears. It then compares every row and the self-test messages that MessageCenter
 * raised along the way. The second test drives a KeyPadTestForm subclass through its protected key
 * handlers and reads back which buttons turned green-yellow. Global state (menu mode, event
 * subscription) is restored in finally blocks before any assertion runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Gui;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Forms.Diagnostics;
using ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow;
using MenuMode = ZENDARO.Gui.Common.Menus.Enumerations.MenuMode;
using SystemConfigurable = ZENDARO.Configurable.SystemConfigurable;

namespace ZENDARO.Tests
{
    /// <summary>
    /// Self test and diagnostics as the menus open them: the self-test dialog (036 SelfTestControl)
    /// starts the test on the system view's self test, whose presenter (001) runs the self-test
    /// service (031) on the hardware's self test (023 ham, 028 factory, the instrument stand-in)
    /// and hands the results back to the dialog's list; the keypad test screen lights the keys
    /// pressed.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class SelfTestTests
    {
        private readonly ProgramGui _gui;

        public SelfTestTests(ProgramGui gui)
        {
            _gui = gui;
        }

        [Fact]
        public void TheSelfTestDialogInServiceModeRunsTheExtendedTestAndShowsTheInstrumentsReadingsAsPassed()
        {
            var view = ServiceFactory.GetInstance().GetView();
            // The text viewer and the self-test and system-log views are set before OnActivation,
            // which starts the test and writes its rows into that viewer.
            var control = new SelfTestControl { TouchTextViewerCtrl = new TouchTextViewer(), SelfTestView = view.Debug.SelfTest, SystemLogView = view.SystemLog };
            var messages = new List<MessageEnum>();
            // Every system message is recorded, and the handler is removed in finally so later
            // tests do not keep adding to this list.
            EventHandler<MessageEventArg> logged = (s, e) => messages.Add(e.MessageID);
            MessageCenter.Instance.SystemMessageEvent += logged;
            // Empty at first, so the loop condition can be checked before any row has been read.
            var rows = new string[0];
            try
            {
                // Service (manufacturing) access runs the extended test.
                Main_Gui.MenuMode = MenuMode.Service;
                control.OnActivation();
                // At most 1000 rounds of about 10 ms, roughly ten seconds. If "Query Completed"
                // never appears the loop simply ends, and the row comparison below fails on
                // whatever rows were read.
                for (var wait = 0; wait < 1000 && !rows.Contains("Query Completed"); wait++)
                {
                    // Pumps the message loop so results passed through it reach the viewer's list
                    // before it is read.
                    Application.DoEvents();
                    Thread.Sleep(10);
                    rows = control.TouchTextViewerCtrl.ItemList.Select(i => i.Text).ToArray();
                }
            }
            finally
            {
                // Normal mode is restored before the assertions, so a failed test does not leave
                // service mode set for the tests after it.
                Main_Gui.MenuMode = MenuMode.Normal;
                MessageCenter.Instance.SystemMessageEvent -= logged;
                control.OnDeactivation();
                control.Dispose();
            }

            Assert.Equal(new[]
            {
                "Overall Test Result: PASS", " ",
                "1. PowerSupply",
                "   1.1   +1.8V, N/A, N/A, 1.80 V (PASSED)",
                "   1.2   +3.3V, N/A, N/A, 3.30 V (PASSED)",
                "   1.3   +5V, N/A, N/A, 5.00 V (PASSED)",
                "   1.4   +12V, N/A, N/A, 12.00 V (PASSED)",
                "   1.5   Battery, N/A, N/A, 11.10 V (PASSED)", " ",
                "2. Temperature",
                "   2.1   Temperature_Sensor, N/A, N/A, 38.5 C (PASSED)", " ",
                "3. Battery",
                "   3.1   Battery Test, N/A, N/A, 11.1 V (PASSED)", " ",
                "Query Completed"
            }, rows);
            // Only messages whose names contain "SelfTest" are compared, in arrival order, so
            // other system messages logged during the run do not matter.
            Assert.Equal(new[] { MessageEnum.RunningExtendedSelfTest, MessageEnum.SelfTestPassed },
                messages.Where(m => m.ToString().Contains("SelfTest")).ToArray());
        }

        [Fact]
        public void TheKeypadTestLightsTheKeysPressedAndEscapeEndsIt()
        {
            using (var form = new KeyPad())
            {
                form.Show();
                form.Press(Keys.Up);
                form.Press(Keys.F4);
                form.Type('5');
                form.Type('-');
                form.Type('x');
                var lit = Descendants(form).OfType<Button>().Where(b => b.BackColor == System.Drawing.Color.GreenYellow).Select(b => b.Text);
                // Ordinal sorting makes the check independent of button layout. For example, F4
                // lights "Knob Up", '-' lights "+/-", and 'x' lights no key, so four buttons are
                // expected from five presses.
                Assert.Equal(new[] { "+/-", "5", "Knob Up", "Up" }, lit.OrderBy(t => t, StringComparer.Ordinal));
                form.Press(Keys.Escape);
                Assert.False(form.Visible);
            }
        }

        /// <summary>The keypad test screen, its keys pressed as the keypad's driver hands them to the form.</summary>
        private sealed class KeyPad : KeyPadTestForm
        {
            public KeyPad() : base(SystemConfigurable.InstrumentName) { }

            /// <summary>
            /// Calls the protected handler directly, so the key reaches the form without needing
            /// focus or a real input device.
            /// </summary>
            public void Press(Keys key) { OnKeyDown(new KeyEventArgs(key)); }

            public void Type(char key) { OnKeyPress(new KeyPressEventArgs(key)); }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Walks the tree depth first, listing each control before its own children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
