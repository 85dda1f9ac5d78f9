/*
 * Hosts TestSetControl and TestSetMenuController as a dialog that lists the tests of TestSet and
 * runs the checked ones on SuperTestView. Each activation rebuilds the rows from TestSet.Tests and
 * subscribes to the menu's buttons; Enter, from a key or the menu, runs the checked tests, while
 * Up/F5 and Down/F4 move the selection. Deactivation clears the lists, unsubscribes and raises
 * TestSetWindowDialogDeactivateEvent with whether tests were run (Action) or not (Esc).
 */
using System.Linq;

namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
	public partial class TestSetWindow : ZENDARO.Gui.Common.Forms.Dialogs.DialogBaseControl
	{
		private readonly TestSetControl _appCtrl;
		private readonly TestSetMenuController _menuCtrl;
		private System.Collections.Generic.List<TestRowItem> _itemList;
		/// <summary>
		/// Reset to Esc on every activation and set to Action only when checked tests are run;
		/// reported by the deactivate event.
		/// </summary>
		private TestSetWindowDeactivatedType _deactivatedType;
		
        public event System.EventHandler<ZENDARO.Common.Events.OneParamEventArg<TestSetWindowDeactivatedType>> TestSetWindowDialogDeactivateEvent;
		public void OnTestSetWindowDialogDeactivateEvent(ZENDARO.Common.Events.OneParamEventArg<TestSetWindowDeactivatedType> e)
		{
			System.EventHandler<ZENDARO.Common.Events.OneParamEventArg<TestSetWindowDeactivatedType>> handler = TestSetWindowDialogDeactivateEvent;
			if (handler != null)
				handler(this, e);
		}

		private readonly object _lockObj = new object();

		public TestSetWindow()
		{
			InitializeComponent();
			SuspendLayout();

			_appCtrl = new TestSetControl() { Dock = System.Windows.Forms.DockStyle.Fill };
			AddControl(_appCtrl);

			_menuCtrl = new TestSetMenuController() { Dock = System.Windows.Forms.DockStyle.Fill };
			AddMenu(_menuCtrl);

			DefaultMessage = "DialogMsgSelectFiles";
			ResumeLayout();
		}

		#region Properties

        public ZENDARO.Core.Interfaces.Utilities.Section TestSet { get; set; }

        public ZENDARO.VnaGui.View.ISuperTest SuperTestView { get; set; }
        #endregion

		internal override void OnActivation()
		{
			base.OnActivation();

			_deactivatedType = TestSetWindowDeactivatedType.Esc;
			Title = "TestSet For " + (TestSet != null ? TestSet.Name : string.Empty);
			DefaultMessage = "DialogMsgSelectFiles";

			_itemList = new System.Collections.Generic.List<TestRowItem>();
			CreateTestList();

            // Subscribed here and removed in OnDeactivation, so each activation adds exactly one
            // handler as long as the two calls stay paired.
            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent += SettingsMenuListActionButtonClickedEvent;

			_appCtrl.OnActivation();
			ShowDefaultMessage();
		}

		private void SettingsMenuListActionButtonClickedEvent(object sender, ZENDARO.Common.Events.TwoParamEventArgs<string, ZENDARO.Gui.Common.Menus.Enumerations.ButtonState> e)
		{
			if (e.Arg2 == ZENDARO.Gui.Common.Menus.Enumerations.ButtonState.Active)
			{
				switch (e.Arg1)
				{
					case "Enter":
						HandleUpdates();
						break;

					default:
						break;
				}
			}
		}

        private string WrapFilename(string filename)
        {
            // Example: a 100-character name gives rows of 43, 43 and 14 characters, each ending
            // with a line break, so the result always ends with one.
            const int MaxCharactersOnRow = 43;

            var chars = filename.Length;

            var sb = new System.Text.StringBuilder();
            var sub = filename;

            do
            {
                if (chars > MaxCharactersOnRow)
                {
                    var row = sub.Substring(0, MaxCharactersOnRow);
                    chars = sub.Length - row.Length;

                    sb.AppendLine(row);
                    sub = sub.Substring(row.Length);
                }
                else
                {
                    sb.AppendLine(sub);
                    chars = 0;
                }
            } while (chars > 0);

            return sb.ToString();
        }

		private void CreateTestList()
		{
			// With no tests the list stays empty and the control keeps whatever ItemList it had;
			// Enter then reports that no test file is available.
			if ((TestSet != null) && (TestSet.Tests != null) && (TestSet.Tests.Count > 0))
			{
				_itemList.Clear();

				int rowIndex = 0;
			    foreach (var test in TestSet.Tests)
				{
					TestRowItem item = new TestRowItem
											{
                                                IsCompleted = test.IsCompleted,
                                                Name = WrapFilename(test.Name)
											};

                    if (test.IsCompleted)
                    {
                        var time = test.TimeStamp;
                        // Only completed tests get a time stamp, as date and time on two lines;
                        // others keep the empty default.
                        item.TimeStamp = string.Format("{0}\r\n{1}", time.ToString("dd MMM yyyy"), time.ToString("HH:mm:ss"));
                    }

                    // RowIndex is the test's position in TestSet.Tests, which HandleUpdates uses
                    // to map checked copies back to tests.
                    item.RowIndex = rowIndex;
                    rowIndex++;
					_itemList.Add(item);
				}

				_appCtrl.ItemList = _itemList;
			}
		}

		internal override void OnDeactivation()
		{
			base.OnDeactivation();

			// The control goes first: setting its ItemList to null empties this same list before
			// the local reference is dropped.
			_appCtrl.OnDeactivation();
			if (_itemList != null)
			{
				_itemList.Clear();
				_itemList = null;
			}

            _menuCtrl.SettingsMenuList.ActionButtonClickedEvent -= SettingsMenuListActionButtonClickedEvent;

			OnTestSetWindowDialogDeactivateEvent(new ZENDARO.Common.Events.OneParamEventArg<TestSetWindowDeactivatedType>(_deactivatedType));
		}

		protected override void DialogBaseControlKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			bool processed = true;

			lock (_lockObj)
			{
				switch (e.KeyCode)
				{
					case System.Windows.Forms.Keys.Escape:
						OnEscapeKeyPressed();
						break;

					case System.Windows.Forms.Keys.Enter:
						HandleUpdates();
						break;

					// Up and F5 step backward, toward lower indexes; Down and F4 step forward.
					case System.Windows.Forms.Keys.Up:
					case System.Windows.Forms.Keys.F5:
						_appCtrl.HandleKeyTwiddle(false);
						break;

					case System.Windows.Forms.Keys.Down:
					case System.Windows.Forms.Keys.F4:
						_appCtrl.HandleKeyTwiddle(true);
						break;

					default:
					// Keys not listed, Right included, are left unhandled for other handlers.
					case System.Windows.Forms.Keys.Right:
						processed = false;
						break;
				}

				if (processed)
					e.Handled = true;
			}
		}

		private void HandleUpdates()
		{
            // Three outcomes: with no tests at all, a message is shown and then the Escape path
            // runs; with checked tests, they are run and then the Escape path runs; with nothing
            // checked, only a message is shown.
            if ((_itemList == null) || (_itemList.Count == 0))
            {
                var msgBoxHandler = DialogMngr.MsgBox;
                msgBoxHandler.Title = "No Test File Available";
                msgBoxHandler.Text = "No Test File were available to run. Going back to Section List.";
                msgBoxHandler.Buttons = new[] { "Enter" };
                msgBoxHandler.AutoCloseDelay = 5;
                msgBoxHandler.DefaultButton = 0;

                msgBoxHandler.ShowDialog(this);
                OnEscapeKeyPressed();
            }
            else if ((_appCtrl.CheckedItemList != null) && (_appCtrl.CheckedItemList.Count > 0))
            {
                // Set before OnEscapeKeyPressed so that a deactivation it leads to reports Action
                // instead of Esc.
                _deactivatedType = TestSetWindowDeactivatedType.Action;

                // Each checked copy's RowIndex picks the matching entry from TestSet.Tests,
                // keeping list order.
                var tests = _appCtrl.CheckedItemList
                                    .Select(testRowItem => TestSet.Tests[testRowItem.RowIndex])
                                    .ToList();

                SuperTestView.Run(tests);
                OnEscapeKeyPressed();
            }
            else
            {
                var msgBoxHandler = DialogMngr.MsgBox;
                msgBoxHandler.Title = "No Test File Selected";
                msgBoxHandler.Text = "No Test File were selected to run.";
                msgBoxHandler.Buttons = new[] { "Dismiss" };
                msgBoxHandler.AutoCloseDelay = 5;
                msgBoxHandler.DefaultButton = 0;

                msgBoxHandler.ShowDialog(this);
            }
		}
	}
}
