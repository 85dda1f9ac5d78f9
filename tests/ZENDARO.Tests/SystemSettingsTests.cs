/*
 * Drives three settings dialogs through the handlers their menus and keys call, then reads the
 * results back from the service factories, the FPGA, the program's display and the option store.
 * The view, the options and the clock are shared by the whole process, so each test resets what it
 * changes in a finally block or checks that it was left alone. The option test replaces the dialog
 * manager with a RealProxy that records the editor and its two events, so typing a key only means
 * raising them. A Windows Forms timer then finds the message box owned by the test's form, records
 * it and clicks it while a loop pumps messages.
 */
using System;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using OptionManager;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.CommonGui.DisplayControl;
using ZENDARO.Common.Events;
using ZENDARO.Gui;
using ZENDARO.Gui.Common.Components.TextBoxControl;
using ZENDARO.Gui.Common.Components.Systems;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings;
using ZENDARO.Gui.Common.Forms.Dialogs.OptionSettings;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Gui.Component.Menus;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Tests
{
    /// <summary>
    /// System settings as the menus make them: the display dialog's pages write the system view,
    /// whose presenter (001 SystemControl) hands the brightness to the service and the hardware
    /// and the colour scheme to the display; the option window checks a key typed in its editor
    /// (036 OptionDecodeGenerator) and refuses it, leaving the options (062) as they were; the date
    /// and time dialog sets the clock that it and the screen read (coredll).
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class SystemSettingsTests
    {
        /// <summary>
        /// Program GUI passed in by the constructor; the brightness test reads its display's
        /// channel collection and windows.
        /// </summary>
        private readonly ProgramGui _gui;

        public SystemSettingsTests(ProgramGui gui)
        {
            _gui = gui;
        }

        /// <summary>
        /// Reads the backlight level back from the FPGA singleton; the assert fails the test if the
        /// read call returns false, so a 0 from a failed read is never compared.
        /// </summary>
        private static short HardwareBrightness()
        {
            short level = 0;
            Assert.True(SonicHWLib.SonicFpga.Instance.GetLcdBrightness(ref level));
            return level;
        }

        [Fact]
        public void BrightnessAndColourSchemeChosenInTheDisplayDialogReachTheBacklightAndTheDisplay()
        {
            // The saved brightness is written back in finally.
            var view = ServiceFactory.GetInstance().GetView();
            var brightness = view.LCDBrightness;
            var window = new DisplayAudioWindow { SystemCtrlView = view };
            try
            {
                // Starting from step 5 makes the one Up press land on step 6, which maps to 51 +
                // 5·20 = 151 in hardware.
                view.LCDBrightness = 5;
                window.OnActivation();
                // Up on the brightness page: one step (of 20 in 255, from 51 at step 1).
                Press(window, Keys.Up);
                Assert.Equal(6, SystemFactory.GetInstance().SystemServices.LCDBrightness.Brightness);
                Assert.Equal(51 + 5 * 20, HardwareBrightness());

                // Down twice on the colour scheme page: Night time, taken when the dialog closes;
                // it dims the backlight to the night step.
                window.SettingType = SettingTypeEnum.ColorSchemes;
                // From Standard, two Down presses reach Night time on the scheme list.
                Press(window, Keys.Down);
                Press(window, Keys.Down);
                window.OnDeactivation();
                Assert.Equal(GuiEnum.ColorScheme.Nighttime, view.ColorScheme);
                // The night step is 3: 51 + (3 − 1)·20 = 91.
                Assert.Equal(51 + 2 * 20, HardwareBrightness());
                // The scheme has to reach both the channel collection and every display window of
                // every channel, not just the view.
                Assert.Equal(GuiEnum.ColorScheme.Nighttime, ((IDisplayControlView)_gui.Display).ChannelCollection.ColorSchemeMode);
                Assert.All(_gui.Display.ChannelWindows.SelectMany(c => c.DisplayWindows), w => Assert.Equal(GuiEnum.ColorScheme.Nighttime, w.ColorScheme.CurrenColorScheme));
            }
            finally
            {
                // The scheme is reset before the brightness because a scheme change can move the
                // backlight, as Night time did; restoring the brightness last leaves the saved
                // level in place.
                view.ColorScheme = GuiEnum.ColorScheme.Standard;
                view.LCDBrightness = brightness;
                window.Dispose();
            }
        }

        [Fact]
        public void AnOptionKeyEnteredIsRefusedWithTheInvalidKeyMessage()
        {
            var view = ServiceFactory.GetInstance().GetView();
            // Snapshot of the available options as four 64-bit words, compared after the key is
            // refused.
            var options = new ulong[4];
            OptionFactory.Instance().AvailableOptions.ToUInt64Array(options);
            // The proxy stands in for the whole IDialogsManager, so any member the window calls
            // beyond the ones Invoke handles throws.
            var dialogs = new EditorDialogs();
            var window = new OptionSettingWindow
            {
                SystemControlView = view,
                SystemView = view.SystemLog,
                DialogMngr = (IDialogsManager)dialogs.GetTransparentProxy(),
                TouchTextViewerCtrl = new TouchTextViewer()
            };
            // Set by the timer tick when it sees the message box; null means the box never
            // appeared.
            string shown = null;
            // The message box is found by its Owner being this form, and the timer ticks only
            // while messages are pumped, either by the box's own loop or by the wait loop below.
            using (var owner = new Form())
            using (var finger = new Timer { Interval = 200 })
            {
                owner.Controls.Add(window);
                owner.Show();
                window.OnActivation();
                // The menu's "enable option using key" opens the editor; the key typed, the
                // editor closes and the window checks the key.
                var menu = Descendants(window).OfType<ActionListMenu>().Single();
                // Clicking the menu entry makes the window call ActivateEditorBox, which the proxy
                // records as Editor.
                menu.ButtonList["EnableOptionUsingKey"].ActivateButtonClicked(0);
                Assert.NotNull(dialogs.Editor);
                finger.Tick += (sender, e) =>
                {
                    // Runs every 200 ms until a form owned by the test's form is open; the timer
                    // is stopped first so the box is recorded and clicked once.
                    var box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Owner == owner);
                    if (box == null) return;
                    finger.Stop();
                    // Records the handler's title and text plus every control text in the box, in
                    // depth-first order, joined by bars.
                    shown = dialogs.MsgBox.Title + ": " + dialogs.MsgBox.Text + " [" + string.Join("|", Descendants(box).Select(c => c.Text)) + "]";
                    Descendants(box).OfType<IButtonControl>().First().PerformClick();
                };
                finger.Start();
                // Raises text-changed with the editor's key and then deactivate, which is what
                // makes the window check the key.
                dialogs.Type("1A2B3C4D5E6F7081-12345678-9ABCDEF0");
                // Pumps messages every 10 ms, at most 500 rounds, until the tick has recorded the
                // box.
                for (var wait = 0; shown == null && wait < 500; wait++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                window.OnDeactivation();
            }

            Assert.Equal("Invalid Key: Key is invalid. Please check and re-enter Key? [Cancel|Re-Enter Key]", shown);
            // The refused key must leave every option word unchanged.
            var after = new ulong[4];
            OptionFactory.Instance().AvailableOptions.ToUInt64Array(after);
            Assert.Equal(options, after);
        }

        [Fact]
        public void ADatePickedInTheDateAndTimeDialogIsShownOnReopening()
        {
            // Forty days before today at 09:00 local time, far enough from now that reading the
            // current time back could not pass the range check.
            var picked = Time.LocalTime().Date.AddDays(-40).AddHours(9);
            try
            {
                // A day picked and Enter; then the dialog reopened.
                using (var calendar = new CalendarControl())
                {
                    Descendants(calendar).OfType<DateTimePicker>().Single().Value = picked;
                    // HandleUpdate applies the picked value to the system clock, as Enter does in
                    // the dialog.
                    calendar.HandleUpdate(this);
                }
                using (var reopened = new CalendarControl())
                    Assert.InRange(Descendants(reopened).OfType<DateTimePicker>().Single().Value, picked, picked.AddSeconds(10));
            }
            finally
            {
                // Puts the clock back even when an assert fails, so later tests do not see the
                // date forty days back.
                Time.UpdateSystemTime(DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Depth-first, each child followed by all of its own descendants; an empty Controls
        /// collection gives an empty sequence.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        /// <summary>
        /// The dialog manager's part the option window uses: its message box, and the text editor
        /// whose typed text and closing it reports.
        /// </summary>
        private sealed class EditorDialogs : RealProxy
        {
            /// <summary>
            /// Message box handler returned for the MsgBox getter; the test reads its title and
            /// text after the window has filled them.
            /// </summary>
            public readonly MessageBoxHandler MsgBox = new MessageBoxHandler();
            /// <summary>
            /// Multicast delegates built from the window's event subscriptions; they stay null
            /// until the window subscribes.
            /// </summary>
            private Delegate _textChanged;
            private Delegate _deactivated;

            public EditorDialogs() : base(typeof(IDialogsManager)) { }

            public EditorItem Editor { get; private set; }

            /// <summary>
            /// Needs ActivateEditorBox and both subscriptions first; otherwise Editor or a delegate
            /// is null and the call throws.
            /// </summary>
            public void Type(string text)
            {
                _textChanged.DynamicInvoke(this, new TwoParamEventArgs<int, string>(Editor.Key, text));
                _deactivated.DynamicInvoke(this, EventArgs.Empty);
            }

            public override IMessage Invoke(IMessage msg)
            {
                // Routes on the member name: property getters arrive as get_ names and event
                // subscriptions as add_ and remove_ names.
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "get_MsgBox": result = MsgBox; break;
                    case "ActivateEditorBox": Editor = (EditorItem)call.Args[0]; break;
                    case "add_EditorTextChangedEvent": _textChanged = Delegate.Combine(_textChanged, (Delegate)call.Args[0]); break;
                    case "remove_EditorTextChangedEvent": _textChanged = Delegate.Remove(_textChanged, (Delegate)call.Args[0]); break;
                    case "add_EditorDeactivateEvent": _deactivated = Delegate.Combine(_deactivated, (Delegate)call.Args[0]); break;
                    case "remove_EditorDeactivateEvent": _deactivated = Delegate.Remove(_deactivated, (Delegate)call.Args[0]); break;
                    // Any other member fails the test, so a new dependency of the window shows up
                    // here instead of silently returning null.
                    default: throw new NotSupportedException(call.MethodName);
                }
                // Returns the result with no out arguments, echoing the call's context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Calls the key handler directly, with the window as sender, as a key press on the dialog
        /// would.
        /// </summary>
        private static void Press(DisplayAudioWindow window, Keys key)
        {
            window.HandleKeyDown(window, new KeyEventArgs(key));
        }
    }
}
