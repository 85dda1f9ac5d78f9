/*
 * Tests that build real WinForms screens, usually shown on a form so they lay out and paint, then
 * drive them through protected handlers or private members reached by reflection and check what
 * they show or report. Modal message boxes are answered by a WinForms timer whose Tick runs inside
 * the box's own message loop and clicks one of its buttons. DialogArea is a RealProxy that answers
 * IDialogsManager calls, giving a few fixed values and default results for everything else.
 * KeyboardLayout loads the KeyboardSettings.xml copied beside the test assembly, Descendants walks
 * a control tree, and Raise calls a protected Control handler by name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using EvreRex;
using EvreRex.RoundTextBox;
using Xunit;
using ZENDARO.Gui;
using ZENDARO.Gui.Common.Components;
using ZENDARO.Gui.Common.Components.KeyboardControl;
using ZENDARO.Gui.Common.Components.ParameterEntry;
using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.Gui.Common.Forms.Dialogs;
using ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration;
using ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall;
using ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow;
using ZENDARO.Gui.Common.Menus;
using static ZENDARO.SysServices.SSEnum;
using Messages = ZENDARO.Common.MessageCenters;

namespace ZENDARO.Tests
{
    /// <summary>
    /// What the GUI's screens show and take: the system menus (036 CollapsiblePanel) stack from the
    /// top of the right-hand column, the text viewer's rows (036 TouchTextViewer on 043's
    /// TouchList, as the battery, debug, GPS and option windows fill them) draw their texts across
    /// the row, keep their styles when filled before the viewer first paints and their rows when
    /// the list is set again, and its Bottom key scrolls the selected last row into view, a tap on a
    /// scrolled text list (036 TextViewerList) selects the row under it, the
    /// keyboard's separator choice outlasts a save of its settings (036 KeyboardSettings) and a
    /// toggle key still toggles after another key is disposed (036 KB_ToggleKey), the splash
    /// screen's bar (036 SplashForm) keeps the progress reported when it repaints, the
    /// save dialog's name takes typed characters but no BackSpace character, a dialog designed for
    /// a wider screen lies with its menu on the 640x480 dialog form (036 DialogBaseForm), a
    /// parameter entry box shown again starts a new entry and steps its value by the Up key (036
    /// ParameterEntry), Enter in a measurement's recall preview (036 ImagePreviewForm) has the
    /// recall window ask the file view (015 File) to recall it, a folder pasted over one that
    /// exists copies nothing more after Cancel at an overwrite prompt, and BackSpace empties an
    /// address box of the Ethernet dialog (036 StaticSettingControl, NumericTextBox) for a digit
    /// typed after it, a warning box that arrives while the GUI powers up (036 Main_Gui) is
    /// shown once it is up, and an instrument settings list (CustomTouchList) reloaded draws a
    /// row added to it.
    /// </summary>
    public class GuiScreenTests
    {
        [Fact]
        public void TheSystemMenusStackFromTheTopOfTheRightHandColumn()
        {
            var panel = new CollapsiblePanel("SystemMenu") { Dock = DockStyle.Fill };
            // The menus are added in this order, so menus[0] is the one expected at the top.
            var menus = new CollapsibleMenu[] { new SystemInfoMenu(), new SystemSettingsMenu(), new ConnectivityMenu(), new DiagnosticsMenu() };
            foreach (var menu in menus)
                panel.AddCollapsibleMenu(menu);
            using (var column = new Panel { Size = new Size(130, 480) })
            {
                column.Controls.Add(panel);
                // The column is never shown, so the layout checked is the one done when the panel
                // joins a parent; the first menu sits half a border down, e.g. Border 4 gives Top
                // 2.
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
                // The items are set while the viewer is on the form but not yet shown, before its
                // list has built row styles or bounds.
                viewer.ItemList = new List<TouchTextViewerItem>
                {
                    new TouchTextViewerItem("Charge Remaining:") { Text2 = "85%", RowType = TouchTextViewerRowTypes.ColumnNormalMedium },
                    new TouchTextViewerItem("Query Completed") { RowType = TouchTextViewerRowTypes.NormalMedium }
                };
                // Show, Refresh and DoEvents make the viewer paint once, which builds the row
                // styles and item bounds read below.
                form.Show();
                viewer.Refresh();
                Application.DoEvents();
                // The viewer holds exactly one TouchList; Single throws if there is none or more
                // than one.
                var list = viewer.Controls.OfType<TouchList>().Single();
                // A row style is found by the row-type enum value cast to an index into RowStyles.
                var twoColumns = list.RowStyles[(int)TouchTextViewerRowTypes.ColumnNormalMedium].ItemStyles;
                var oneText = list.RowStyles[(int)TouchTextViewerRowTypes.NormalMedium].ItemStyles[0];
                string Drawn(int row, ItemStyle style)
                {
                    // GatheringItem is asked directly for the item the list would draw for this
                    // row and item style, so Data is the text painted there.
                    list.GatheringItem(out var item, row, style, false);
                    return item.Data as string;
                }

                Assert.Equal(new[] { "Charge Remaining:", "85%", "Query Completed" },
                    new[] { Drawn(0, twoColumns[0]), Drawn(0, twoColumns[1]), Drawn(1, oneText) });
                // A one-text row style spans the whole client width of the list.
                Assert.Equal(list.ClientSize.Width, oneText.Bounds.Width);
            }
        }

        [Fact]
        public void TheTextViewersBottomKeyScrollsTheLastRowIntoView()
        {
            using (var form = new Form { ClientSize = new Size(400, 200) })
            {
                var viewer = new TouchTextViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                // Twenty rows set after Show, each with the same normal and selected row type.
                viewer.ItemList = Enumerable.Range(1, 20).Select(i => new TouchTextViewerItem("Line " + i)
                    { RowType = TouchTextViewerRowTypes.NormalMedium, SelectedRowType = TouchTextViewerRowTypes.NormalMedium }).ToList();
                var list = viewer.Controls.OfType<TouchList>().Single();

                viewer.BottomOfList();

                // Each NormalMedium row is 35 px high, so 20 rows are 700 px and the bottom offset
                // is that minus the visible height, e.g. 700 - 200 = 500 for a 200 px list.
                Assert.Equal(20 * 35 - list.ClientSize.Height, list.OffsetY);
            }
        }

        [Fact]
        public void ATapOnTheLastRowShownOfAScrolledTextListSelectsThatRow()
        {
            using (var form = new Form { ClientSize = new Size(400, 200) })
            {
                var list = new TextViewerList { Dock = DockStyle.Fill };
                form.Controls.Add(list);
                form.Show();
                list.AddItem(Enumerable.Range(1, 20).Select(i => new StringItem("Line " + i)).ToList(), true);
                list.ShowBottom();
                // The number of whole rows that fit, e.g. 200 / 35 = 5 rows if ItemHeight is 35.
                int shown = list.ClientSize.Height / list.ItemHeight;

                // OnMouseDown is protected, so it is invoked by reflection; y is one pixel below
                // the top of the last whole row shown, which after ShowBottom is the 20th row,
                // index 19.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, (shown - 1) * list.ItemHeight + 1, 0) });

                Assert.Equal(19, list.SelectedIndex);
            }
        }

        [Fact]
        public void TheGpsRowsFilledBeforeTheViewerFirstPaintsKeepTheirValueColumn()
        {
            using (var form = new Form { ClientSize = new Size(470, 310) })
            {
                var viewer = new TouchTextViewer { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                // The row is filled before the form is shown, so its value column must survive the
                // viewer's first paint.
                viewer.ItemList = new List<TouchTextViewerItem>
                {
                    new TouchTextViewerItemWithImage("GPS Status: ") { Text2 = "No H/W Connected", ImageIndex = -1,
                        RowType = TouchTextViewerRowTypes.ColumnNormalMediumRedImage, SelectedRowType = TouchTextViewerRowTypes.ColumnNormalMediumRedImage }
                };
                form.Show();
                viewer.Refresh();
                Application.DoEvents();
                var row = viewer.Controls.OfType<TouchList>().Single().Rows[0];

                // The row keeps the style index of its row type rather than a default style.
                Assert.Equal((int)TouchTextViewerRowTypes.ColumnNormalMediumRedImage, row.NormalRowStyle);
                // The second text is read by its item name, TextItem2.
                Assert.Equal("No H/W Connected", row.Items["TextItem2"].Data);
            }
        }

        [Fact]
        public void TheSplashBarKeepsTheProgressReportedWhenTheSplashRepaints()
        {
            using (var splash = new SplashForm())
            {
                splash.Show();
                // The progress is reported before Refresh, so the repaint must not reset the bar.
                splash.ShowProgress(40);
                splash.Refresh();
                // progressBar1 is private on SplashForm and is read by reflection.
                var bar = (EvreRex.ProgressBar.ProgressBar)typeof(SplashForm).GetField("progressBar1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(splash);
                Assert.Equal(40, bar.Value);
                Assert.EndsWith("...40%", bar.Title);
            }
        }

        [Fact]
        public void BackSpaceInTheSaveDialogsNameAddsNoCharacter()
        {
            // The window gets a keyboard 640x264 built from the shared layout file.
            using (var window = new SaveRecallFileWindow { KeyboardCtrl = new Keyboard(new Size(640, 264), KeyboardLayout()) })
            {
                // Feeds a, b and the BackSpace character '\b' to the window's key handler with the
                // window as sender.
                foreach (var key in "ab\b")
                    window.HandleKeyPress(window, new KeyPressEventArgs(key));
                // The name box is the only RoundTextBox anywhere under the window.
                Assert.Equal("ab", Descendants(window).OfType<RoundTextBox>().Single().Text);
            }
        }

        [Fact]
        public void EnterInAMeasurementsPreviewRecallsTheMeasurement()
        {
            var file = new ZENDARO.VnaGui.View.File();
            var recalled = new ManualResetEventSlim();
            // The event is awaited with a timeout, so it may come after the key handler returns.
            file.RecallEvent += (sender, e) => recalled.Set();
            using (var window = new SaveRecallFileWindow { FileView = file })
            {
                // PreviewFile is private; it gets the full path, the file name, the folder and the
                // file type, and opens the preview as the window's ActiveForm.
                typeof(SaveRecallFileWindow).GetMethod("PreviewFile", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(window, new object[] { @"\User\Internal\a.dat", "a.dat", @"\User\Internal\", FileType.Measurement });
                var preview = window.ActiveForm;
                // Enter in the preview is what asks the file view to recall the measurement.
                Raise(preview, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.True(recalled.Wait(10000));
                Assert.Equal(new object[] { "a.dat", FileType.Measurement }, new object[] { file.FileName, file.FileType });
                // The preview form is disposed by the test itself at the end.
                preview.Dispose();
            }
        }

        [Fact]
        public void CancelAtAnOverwritePromptOfAPastedFolderLeavesItsSubfoldersAlone()
        {
            // A folder with a file and a subfolder, pasted into a folder that holds both already.
            var root = "/User/Internal/Paste" + Guid.NewGuid().ToString("N");
            // Both sides get Set/a.txt and Set/Sub/b.txt, each holding its side's name as text, so
            // a copy over the target would show as "/from".
            foreach (var side in new[] { "/from", "/to" })
            {
                Directory.CreateDirectory(root + side + "/Set/Sub");
                File.WriteAllText(root + side + "/Set/a.txt", side);
                File.WriteAllText(root + side + "/Set/Sub/b.txt", side);
            }
            // Counts the overwrite prompts the timer answers.
            var prompts = 0;
            try
            {
                using (var owner = new Form())
                using (var finger = new System.Windows.Forms.Timer { Interval = 200 })
                using (var window = new SaveRecallFileWindow { DialogMngr = (IDialogsManager)new DialogArea().GetTransparentProxy() })
                {
                    // The window sits on owner, so the boxes it shows have owner as their Owner,
                    // which is how the timer finds them.
                    owner.Controls.Add(window);
                    owner.Show();
                    // CreateMessageBox is called first so that the private _messageBox read in the
                    // Tick exists.
                    typeof(SaveRecallFileWindow).GetMethod("CreateMessageBox", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, null);
                    // The clipboard list holds the source Set folder as a single folder item.
                    typeof(SaveRecallFileWindow).GetField("_copiedList", BindingFlags.Instance | BindingFlags.NonPublic)
                        .SetValue(window, new List<ZENDARO.Gui.Common.Components.FileExplorer.SelectedFileItem>
                            { new ZENDARO.Gui.Common.Components.FileExplorer.SelectedFileItem(root + "/from/Set", ZENDARO.Gui.Common.Components.FileExplorer.ExplorerFileType.Folder) });
                    // The private explorer's ExplorerPath is the folder pasted into.
                    var explorer = typeof(SaveRecallFileWindow).GetField("_appCtrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                    explorer.GetType().GetProperty("ExplorerPath").SetValue(explorer, root + "/to");
                    // Paste is chosen, and Cancel at the first overwrite prompt.
                    finger.Tick += (sender, e) =>
                    {
                        // Ticks with no owned box open do nothing and wait for the next tick.
                        var box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Owner == owner);
                        if (box == null) return;
                        // The box's title tells an overwrite confirmation from the other prompts.
                        var confirm = ((EvreRex.MessageBox.MessageBox)typeof(SaveRecallFileWindow).GetField("_messageBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window)).Title == "Confirm File Overwrite";
                        prompts += confirm ? 1 : 0;
                        // Button 3 is clicked at the overwrite prompt and button 0 at any other
                        // box; the timer keeps running, so every box the paste shows is answered.
                        Descendants(box).OfType<IButtonControl>().ElementAt(confirm ? 3 : 0).PerformClick();
                    };
                    finger.Start();
                    // HandlePaste shows its boxes modally, and their message loops run the timer's
                    // ticks.
                    window.HandlePaste();
                }
                // One prompt only: after Cancel no further overwrite is asked about.
                Assert.Equal(1, prompts);
                // b.txt still holds "/to", so the subfolder was not copied over.
                Assert.Equal("/to", File.ReadAllText(root + "/to/Set/Sub/b.txt"));
            }
            finally
            {
                // Removes the whole test tree even when an assert fails.
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void BackSpaceEmptiesAnEthernetAddressBoxForTheDigitTypedAfterIt()
        {
            using (var control = new StaticSettingControl { IPAddress = "10.0.0.5" })
            {
                // The address is split over four numeric boxes; numericControl4 holds the last
                // part, here 5.
                var quad = Descendants(control).OfType<QuadNumericControl>().Single(c => c.Name == "IPSettingControl");
                var box = Descendants(quad).OfType<NumericTextBox>().Single(c => c.Name == "numericControl4");
                var text = Descendants(box).OfType<RoundTextBox>().Single();
                // KeyDown for Back and then KeyPress of '6' go to the box's inner RoundTextBox, as
                // a keyboard would send them.
                Raise(text, "OnKeyDown", new KeyEventArgs(Keys.Back));
                Raise(text, "OnKeyPress", new KeyPressEventArgs('6'));
                // The 5 is cleared by BackSpace and the 6 takes its place in the address.
                Assert.Equal("10.0.0.6", control.IPAddress);
            }
        }

        [Fact]
        public void ADialogDesignedForAWiderScreenLiesWithItsMenuOnTheDialogForm()
        {
            // The proxy answers KeyboardHeight with 264, which the form uses when laying out the
            // dialog.
            using (var form = new DialogBaseForm((IDialogsManager)new DialogArea().GetTransparentProxy(), KeyboardLayout()))
            {
                var selfTest = new SelfTestControl();
                form.AppControl = selfTest;
                form.Show();
                var menu = selfTest.AppMenuPanel;
                // The menu's client rectangle is taken to screen coordinates and then into the
                // form's client coordinates, so both are compared in one frame.
                var onForm = form.RectangleToClient(menu.RectangleToScreen(menu.ClientRectangle));
                Assert.True(form.ClientRectangle.Contains(onForm), onForm + " on " + form.ClientRectangle);
                // Esc is handled as the dialog would handle it before the form is disposed.
                form.HandleEscKeyPress();
            }
        }

        [Fact]
        public void AParameterEntryShownAgainStartsANewEntry()
        {
            using (var box = new ParameterEntry { MenuCtrl = new BaseMenuController(), MenuKeyName = " ", UnitKeyName = "Units" })
            {
                // The handler is built on the box itself with a null second argument.
                box.Handler = new ParameterHandler(box, null);
                var value = Descendants(box).OfType<TextBox>().Single(t => t.Name == "ParamValue");
                // 300 typed and committed by a unit, which hides the box; then 4 typed in it again.
                box.Show();
                // The handler call alone inserts no character; the typed text is set directly
                // next.
                box.ParamValueKeyPress(value, new KeyPressEventArgs('3'));
                value.Text = "300";
                // Hide stands for a unit key committing the value, which hides the box.
                box.Hide();
                box.Show();
                box.ParamValueKeyPress(value, new KeyPressEventArgs('4'));
                // An empty box shows that the key in the new entry cleared the old 300.
                Assert.Equal("", value.Text);
                box.Hide();
            }
        }

        [Fact]
        public void AParameterEntryStepsItsValueByTheUpKey()
        {
            using (var box = new ParameterEntry { MenuCtrl = new BaseMenuController(), MenuKeyName = " ", UnitKeyName = "Units" })
            {
                var handler = new ParameterHandler(box, null);
                box.Handler = handler;
                // With the mouse cursor reported off, the Up key is taken as a step of the value.
                box.IsMouseCursorEnabled = () => false;
                var value = Descendants(box).OfType<TextBox>().Single(t => t.Name == "ParamValue");
                box.Show();
                // DoEvents lets the shown box finish its setup before the key arrives.
                Application.DoEvents();
                value.Text = "10";
                box.ParamValueKeyDown(value, new KeyEventArgs(Keys.Up));
                // Parsed with the invariant culture; the message shows the value when it is not
                // above 10.
                Assert.True(double.Parse(handler.CurrentValue, System.Globalization.CultureInfo.InvariantCulture) > 10, handler.CurrentValue);
                box.Hide();
            }
        }

        [Fact]
        public void ATextViewersListSetAgainKeepsItsRows()
        {
            using (var viewer = new TouchTextViewer())
            {
                viewer.ItemList = new List<TouchTextViewerItem> { new TouchTextViewerItem("Line 1"), new TouchTextViewerItem("Line 2") };
                // The list is set to the very list it already holds.
                viewer.ItemList = viewer.ItemList;
                Assert.Equal(new[] { "Line 1", "Line 2" }, viewer.ItemList.Select(i => i.Text));
            }
        }

        [Fact]
        public void AnInstrumentSettingsListReloadedDrawsTheRowAddedToIt()
        {
            // The list is built over this List instance, and the item added later goes into the
            // same instance.
            var items = new List<ZENDARO.VnaGui.VnaGui.ListItem> { new ZENDARO.VnaGui.VnaGui.ListItem("GPS", "GPS", "", "") };
            using (var form = new Form { ClientSize = new Size(228, 333) })
            {
                var list = new ZENDARO.VnaGui.VnaGui.Components.CustomTouchList(items);
                form.Controls.Add(list);
                form.Show();
                Application.DoEvents();
                items.Add(new ZENDARO.VnaGui.VnaGui.ListItem("ETHERNET", "Ethernet", "", ""));
                // NoAnimate redraws the list at once, with no slide between old and new rows.
                list.ReloadData(AnimationDirection.NoAnimate);
                Application.DoEvents();
                // The list as drawn: the second row (60 px high rows) holds the added item's dark title.
                var drawn = (Bitmap)typeof(EvreRex.Common.DoubleBufferingControl).GetField("m_BmpControlBitmap", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(Descendants(list).OfType<TouchList>().Single());
                // Scans the second 60 px row of the 228 px wide bitmap: x is i % 228 and y is 60 +
                // i / 228, so i = 229 is pixel (1, 61); any pixel with brightness under 0.3 counts
                // as the dark title.
                Assert.Contains(Enumerable.Range(0, 60 * 228), i => drawn.GetPixel(i % 228, 60 + i / 228).GetBrightness() < 0.3f);
            }
        }

        [Fact]
        public void AToggleKeyStillTogglesAfterAnotherKeyIsDisposed()
        {
            using (var key = new KB_ToggleKey())
            {
                // A second key is made and disposed before the first one is toggled.
                new KB_ToggleKey().Dispose();
                key.IsRight = !key.IsRight;
                key.IsRight = !key.IsRight;
                // Toggling twice redraws the key, and its off-screen image must still have a
                // width.
                Assert.True(key.OffscreenImage.Width > 0);
            }
        }

        [Fact]
        public void TheKeyboardsSeparatorChosenIsKeptWhenItsSettingsAreSaved()
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // CodeBase is a URI, so it is turned into a local path to find the settings file
                // beside the test assembly.
                var source = Path.Combine(Path.GetDirectoryName(new Uri(typeof(GuiScreenTests).Assembly.CodeBase).LocalPath), "KeyboardSettings.xml");
                var chosen = Path.Combine(folder, "chosen.xml");
                // The separator is switched on with id 1 by text replacement, which needs the
                // source to hold that element exactly as written.
                File.WriteAllText(chosen, File.ReadAllText(source).Replace("<Separator state=\"off\" id=\"0\">", "<Separator state=\"on\" id=\"1\">"));
                var keys = new KeyboardSettings();
                keys.LoadKeyboardSettings(chosen);
                var saved = Path.Combine(folder, "saved.xml");
                keys.SaveKeyboardSettings(saved);

                var again = new KeyboardSettings();
                again.LoadKeyboardSettings(saved);
                // The values loaded from the saved copy must match the ones chosen, not the
                // defaults of the source file.
                Assert.Equal(new object[] { false, 1 }, new object[] { again.IsSeparatorOff, again.SeparatorId });
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AWarningBoxArrivingAtPowerUpIsShownOnceTheGuiIsUp()
        {
            // The form as its constructor has it at power-up: the warning is queued, then handled
            // from the queue once power-up is over.
            var gui = (Main_Gui)FormatterServices.GetUninitializedObject(typeof(Main_Gui));
            // Keeps the finalizer from running on a form whose constructor never ran.
            GC.SuppressFinalize(gui);
            using (var owner = new Form())
            {
                // The proxy hands out this handler for MsgBox and owner for ControlParent.
                var dialogs = new DialogArea { MsgBox = new MessageBoxHandler(), Owner = owner };
                void Set(string field, object value) => typeof(Main_Gui).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gui, value);
                void Call(string method, params object[] args) => typeof(Main_Gui).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gui, args);
                Set("_dialogMngr", dialogs.GetTransparentProxy());
                Set("_messageBoxQueue", new Queue<EventArgs>());
                // With power-up on, the message event puts the warning in the queue instead of
                // showing it.
                Set("_inPowerup", true);
                Call("InstanceSystemMessageEvent", gui, new Messages.MessageEventArg(Messages.MessageEnum.BatteryLowWarning, string.Empty, Messages.MessageTypeEnum.Warning,
                    Messages.DisplayModeEnum.FiveSecMessageBox, new List<Messages.DisplayLocationEnum> { Messages.DisplayLocationEnum.MessageBox }, EventLogNameEnum.System, Messages.MessageEnum.None));
                Set("_inPowerup", false);
                // With power-up over, handling the queues shows the queued warning.
                Call("HandleMessagesQueues");

                // Shown as the five-second box it is (it closes by itself).
                Assert.Equal(5, dialogs.MsgBox.AutoCloseDelay);
            }
        }

        /// <summary>
        /// Loads the keyboard layout file copied beside the test assembly; several tests build
        /// keyboards and dialogs from it.
        /// </summary>
        internal static KeyboardSettings KeyboardLayout()
        {
            var keys = new KeyboardSettings();
            keys.LoadKeyboardSettings(Path.Combine(Path.GetDirectoryName(new Uri(typeof(GuiScreenTests).Assembly.CodeBase).LocalPath), "KeyboardSettings.xml"));
            return keys;
        }

        /// <summary>
        /// The dialog manager as the dialog form asks it here: the keyboard's height, and the
        /// message box and the form it shows over where a test gives them; nothing more.
        /// </summary>
        internal sealed class DialogArea : RealProxy
        {
            /// <summary>
            /// Proxies IDialogsManager, so GetTransparentProxy can be cast to that interface.
            /// </summary>
            public DialogArea() : base(typeof(IDialogsManager)) { }

            public MessageBoxHandler MsgBox { get; set; }
            public Form Owner { get; set; }

            /// <summary>
            /// Answers every call on the interface: property getters arrive under their get_ method
            /// names.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var type = ((MethodInfo)call.MethodBase).ReturnType;
                // KeyboardHeight is 264, MsgBox and ControlParent return the properties set by a
                // test, any other value-typed result is its default (0, false) and void or
                // reference results are null.
                var result = call.MethodName == "get_KeyboardHeight" ? 264 : call.MethodName == "get_MsgBox" ? MsgBox : call.MethodName == "get_ControlParent" ? Owner
                    : type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
                // Returns only the result, with no out arguments, under the caller's call context.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Invokes a protected On* handler of Control by name with the given event arguments.
        /// </summary>
        private static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Depth-first walk that yields each child and then all of that child's descendants,
        /// without the control itself.
        /// </summary>
        internal static IEnumerable<Control> Descendants(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
