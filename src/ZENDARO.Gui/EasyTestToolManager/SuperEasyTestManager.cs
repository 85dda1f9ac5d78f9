#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Utilities;
using ZENDARO.Gui.Common.Components.TouchList;
using ZENDARO.Gui.Common.Forms.Dialogs.SelectionListWindow;
using ZENDARO.Gui.EasyTestToolManager.TestSetWindow;
using ZENDARO.VnaGui.View;

#endregion Using Directives

namespace ZENDARO.Gui.EasyTestToolManager
{
	/// <summary>
	/// Super Easy Test Manager is an container class for managing EasyTest Tool.
	/// Use to implement various super EasyTest tool feature, i.e. start super EasyTest and load 
	/// selected EasyTest section.
	/// </summary>
	public class SuperEasyTestManager : ISuperEttManager
	{
		private readonly object _stateLock = new object();
		private ListSelectorWindow _listSelectorWindow;
		private ISystemControl _systemControlView;
		private List<TestPlan> _listTestPlans;
		private readonly IDialogsManager _dialogsManager;
		private int _sectionIndex;
		private TestSetWindow.TestSetWindow _testSetWindow;
		private bool _processMode;
		private bool _startMode;

		/// <summary>
		/// Initializes a new instance of the <see cref="SuperEasyTestManager"/> class.
		/// </summary>
		public SuperEasyTestManager(IDialogsManager dialogsManager)
		{
			_dialogsManager = dialogsManager;
		}

		/// <summary>
		/// Gets or sets the system control view.
		/// </summary>
		/// <value>The system control view.</value>
		public ISystemControl SystemControlView
		{
			get { return _systemControlView; }
			set
			{
				// Run handlers follow the view only while a run is in progress. They are moved
				// from the old view to the new one.
				if (_systemControlView != null)
				{
					if (IsProcessing)
					{
						_systemControlView.SuperTest.RunCompletedEvent -= SuperTestRunCompletedEvent;
						_systemControlView.SuperTest.RunAbortedEvent -= SuperTestRunAbortedEvent;
					}
				}

				_systemControlView = value;
			    if (!IsProcessing) return;
			    _systemControlView.SuperTest.RunCompletedEvent += SuperTestRunCompletedEvent;
			    _systemControlView.SuperTest.RunAbortedEvent += SuperTestRunAbortedEvent;
			}
		}

	    /// <summary>
	    /// These flags are read and written from [Async] timer threads and from the UI thread, so
	    /// both go through _stateLock.
	    /// </summary>
	    private bool IsProcessing
	    {
            get
            {
                bool mode;
                lock (_stateLock)
                {
                    mode = _processMode;
                }
                
                return mode;
            }
            set
            {
                lock (_stateLock)
                {
                    _processMode = value;
                }
            }
	    }

	    /// <summary>
		/// Indicate super EasyTest currently process a test plan or not.
		/// </summary>
		public bool JobActivated
	    {
            get
            {
                bool mode;
                lock (_stateLock)
                {
                    mode = _startMode;
                }

                return mode;
            }
            set
            {
                lock (_stateLock)
                {
                    _startMode = value;
                }
            }
	    }

	    /// <summary>
		/// Method to show test set window.
		/// </summary>
		[CrossThreadMethod]
		private void ActivateTestSetWindow()
		{
			int testCount = SystemControlView.SuperTest.JobSetLoaded.TestSets.Count;
			// -1 means no section is selected. Any case not accepted here falls back to the
			// section list.
			if ((testCount > 0) && (_sectionIndex <= testCount) && (_sectionIndex != -1))
			{
				if (_testSetWindow == null)
				{
					_testSetWindow = new TestSetWindow.TestSetWindow();
				}
				else
				{
					// The window is reused, so the old handler is removed before it is added again
					// at the end. Otherwise one close would be handled twice.
					_testSetWindow.TestSetWindowDialogDeactivateEvent -= TestSetWindowDialogDeactivateEvent;
				}

				_testSetWindow.SuperTestView = SystemControlView.SuperTest;
				_testSetWindow.TestSet = SystemControlView.SuperTest.JobSetLoaded.TestSets[_sectionIndex];

				IDialogsManager gui = GuiManagerFactory.Instance.GetDialogManager();
				gui.AppCtrl = _testSetWindow;
				gui.ActiveType = Common.Menus.Enumerations.DialogType.AppCtrl;

				_testSetWindow.TestSetWindowDialogDeactivateEvent += TestSetWindowDialogDeactivateEvent;
			}
			else
			{
				StartTimer(ActivateSectionListWindow, 1);
			}
		}

		/// <summary>
		/// Handles dialog control deactivate event for TestSetWindow.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">Event argument.</param>
		private void TestSetWindowDialogDeactivateEvent(object sender, OneParamEventArg<TestSetWindowDeactivatedType> e)
		{
			// The handler detaches itself, so each close of the window leads to exactly one
			// transition.
			_testSetWindow.TestSetWindowDialogDeactivateEvent -= TestSetWindowDialogDeactivateEvent;
			if (e.Arg1 == TestSetWindowDeactivatedType.Esc)
			{
				SystemControlView.SuperTest.SaveRun();
				// Next section
				StartTimer(ActivateSectionListWindow, 1);
			}
			else
			{
				// This must be set before subscribing. The SystemControlView setter uses it to
				// decide whether the run handlers move to a new view.
				IsProcessing = true;

				// Removing before adding keeps a single subscription if this path runs again.
				SystemControlView.SuperTest.RunCompletedEvent -= SuperTestRunCompletedEvent;
			    SystemControlView.SuperTest.RunAbortedEvent -= SuperTestRunAbortedEvent;

				SystemControlView.SuperTest.RunCompletedEvent += SuperTestRunCompletedEvent;
				SystemControlView.SuperTest.RunAbortedEvent += SuperTestRunAbortedEvent;
			}
		}

		/// <summary>
		/// Handles super EasyTest run aborted event.
		/// </summary>
		/// <param name="sender">Object that send this event.</param>
		/// <param name="e">Events argument.</param>
		private void SuperTestRunAbortedEvent(object sender, EventArgs e)
		{
			SystemControlView.SuperTest.RunCompletedEvent -= SuperTestRunCompletedEvent;
			SystemControlView.SuperTest.RunAbortedEvent -= SuperTestRunAbortedEvent;

			// Cleared after detaching, so a view swap does not reattach handlers for a finished
			// run. _sectionIndex is unchanged, so the same section's window reopens.
			IsProcessing = false;
			SystemControlView.SuperTest.SaveRun();
			// Revert to previous section
			StartTimer(ActivateTestSetWindow, 30);
		}

		/// <summary>
		/// Handles super EasyTest run completed event.
		/// </summary>
		/// <param name="sender">Object that send this event.</param>
		/// <param name="e">Events argument.</param>
		private void SuperTestRunCompletedEvent(object sender, EventArgs e)
		{
            SystemControlView.SuperTest.RunCompletedEvent -= SuperTestRunCompletedEvent;
		    SystemControlView.SuperTest.RunAbortedEvent -= SuperTestRunAbortedEvent;

			IsProcessing = false;

            SystemControlView.SuperTest.SaveRun();
			// Revert to previous section
			StartTimer(ActivateTestSetWindow, 30);
		}

		/// <summary>
		/// Start delayed timer to execute "doWork".
		/// </summary>
		/// <param name="doWork">Function to be executed when timer runs out.</param>
		/// <param name="count">15ms to count up.</param>
		[Async]
		private void StartTimer(Action doWork, int count)
		{
			// Sleeps count times 15 ms before running doWork, so 1 gives about 15 ms and 30 gives
			// about 450 ms. A count of zero or less runs doWork at once. The method is [Async], so
			// the wait is off the caller's thread.
			while (count-- > 0)
			{
				Thread.Sleep(15);
			}

			doWork();
		}

		/// <summary>
		/// Method to show section list window.
		/// </summary>
		[CrossThreadMethod]
		private void ActivateSectionListWindow()
		{
			// -1 means no section has been picked. Closing the list without a double-click
			// therefore reads as backing out in ListSelectorWindowSelectorDeactivedEvent.
			_sectionIndex = -1;
			var testSets = SystemControlView.SuperTest.JobSetLoaded.TestSets;

			if (testSets.Count > 0)
			{
				if (_listSelectorWindow == null)
				{
					_listSelectorWindow = new ListSelectorWindow();
				}
				else
				{
					// The same list window also serves the test plan list. Only the section
					// handlers are removed here. The plan handlers detach themselves in their own
					// handlers.
					_listSelectorWindow.RowItemDoubleClickedEvent -= ListSelectorWindowRowItemDoubleClickedEvent;
					_listSelectorWindow.SelectorDeactivedEvent -= ListSelectorWindowSelectorDeactivedEvent;
				}

				_listSelectorWindow.ListTitle = SystemControlView.SuperTest.JobSetLoaded.Name + " Sections List";
				_listSelectorWindow.DefaultStatusMessage = "DialogMsgSelectFile";

				var itemList = new List<SelectableTouchItem>();

				int sectionIndex = 1;
				foreach (Section section in testSets)
				{
					int completedTestsCnt = section.Tests.Count(test1 => test1.IsCompleted);

					// The label looks like "2. Cables ( 3 of 5 test(s) completed )". The number
					// starts at 1 for display only.
					var item = new SelectableTouchItem(sectionIndex + ". " + section.Name + " ( " + completedTestsCnt + " of " + section.Tests.Count + " test(s) completed )");
					itemList.Add(item);
					sectionIndex++;
				}

				_listSelectorWindow.ItemList = itemList;

				{
					IDialogsManager gui = GuiManagerFactory.Instance.GetDialogManager();
					gui.AppCtrl = _listSelectorWindow;
					gui.ActiveType = Common.Menus.Enumerations.DialogType.AppCtrl;

					_listSelectorWindow.MenuTitle = "Sections";
					_listSelectorWindow.RowItemDoubleClickedEvent += ListSelectorWindowRowItemDoubleClickedEvent;
					_listSelectorWindow.SelectorDeactivedEvent += ListSelectorWindowSelectorDeactivedEvent;
				}
			}
			else
			{
				MessageCenter.Instance.ShowMessageBox(
                    "No Section List Found!",
                     "No Section List found, cannot launch Test Plan.",
                     5,
                     new List<string> { "Dismiss" });

                JobActivated = false;

				// The plan list is shown again only when there is more than one plan. With a
				// single plan there is nothing else to pick.
				if (_listTestPlans != null && _listTestPlans.Count > 1)
				{
					StartTimer(StartTestPlan, 1);
				}
			}
		}

		/// <summary>
		/// Handles section list window selector deactive event.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">Event argument.</param>
		private void ListSelectorWindowSelectorDeactivedEvent(object sender, EventArgs e)
		{
			_listSelectorWindow.RowItemDoubleClickedEvent -= ListSelectorWindowRowItemDoubleClickedEvent;
			_listSelectorWindow.SelectorDeactivedEvent -= ListSelectorWindowSelectorDeactivedEvent;

			// A row was double-clicked before the list closed, so that section's tests are opened.
			if (_sectionIndex != -1)
			{
				// Start selected section
				StartTimer(ActivateTestSetWindow, 1);
			}
			else
			{
				JobActivated = false;

				if (_listTestPlans != null && _listTestPlans.Count > 1)
				{
					StartTimer(StartTestPlan, 1);
				}
			}
		}

		/// <summary>
		/// Handles section list window row item double clicked event.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">Event argument.</param>
		private void ListSelectorWindowRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
		{
			// This only records the row. The move to the test set window happens when the list
			// deactivates. The row index is used directly as an index into TestSets.
			_sectionIndex = e.Arg1;
		}

		/// <summary>
		/// Start EasyTest super tool.
		/// </summary>
		/// <param name="testPlans">Test plans list.</param>
		public void Start(List<TestPlan> testPlans)
		{
			// Plans are copied, keeping only Name, FileName and LogName. The caller's list is
			// emptied afterwards.
			if (_listTestPlans != null)
			{
				_listTestPlans.Clear();
			}
			else
			{
				_listTestPlans = new List<TestPlan>();
			}

			if (testPlans != null)
			{
				foreach (TestPlan testPlan in testPlans)
				{
					_listTestPlans.Add(
						new TestPlan
						{
							Name = testPlan.Name,
							FileName = testPlan.FileName,
							LogName = testPlan.LogName
						});
				}

				testPlans.Clear();
			}

			// While a plan is being prompted or a run is active, the new list is only stored. It
			// is used the next time the plan list shows.
			if (!JobActivated && !IsProcessing)
			{
				StartTestPlan();
			}
		}

		/// <summary>
		/// Prompt user whether to start the given test plan.
		/// </summary>
		/// <param name="testPlan">Test plan to be executed.</param>
		[Async]
		private void PromptRunTestPlan(TestPlan testPlan)
		{
			string testFileName = string.Empty;
			MessageBoxHandler popupMessage = _dialogsManager.MsgBox;
			// Set first, so a Start call arriving during the prompt does not open a second one.
			JobActivated = true;
			// If ShowDialog returns false, buttonIndex stays at the Cancel button's index. That is
			// read the same as clicking Cancel.
			int buttonIndex = 1;

			// A non-empty LogName marks a saved run. Continue loads the log file. Start New
			// deletes the log and loads the plan file.
			if (!String.IsNullOrEmpty(testPlan.LogName))
			{
				popupMessage.AutoCloseDelay = 0;
				popupMessage.Title = "   Run Test Plan?";
				popupMessage.Text = testPlan.Name + " detected in progress.";
				popupMessage.Buttons = new[] { "Continue", "Start New", "Cancel" };
				buttonIndex = 2;

				if (popupMessage.ShowDialog(_dialogsManager.ControlParent))
				{
					buttonIndex = popupMessage.ClickedButtonIndex;
				}

				switch (buttonIndex)
				{
					case 0:
						testFileName = testPlan.LogName;
						break;
					case 1:
						if (System.IO.File.Exists(testPlan.LogName))
						{
							System.IO.File.Delete(testPlan.LogName);
						}
						testFileName = testPlan.FileName;
						break;
					case 2:
						// With several plans, Cancel returns to the plan list. With one plan, the
						// job simply ends.
						if (_listTestPlans != null && _listTestPlans.Count > 1)
						{
							StartTestPlan();
						}
						else
						{
							JobActivated = false;
						}
						break;
				}
			}
			else
			{
				popupMessage.AutoCloseDelay = 0;
				popupMessage.Title = "Run Test Plan?";
				popupMessage.Text = testPlan.Name;
				popupMessage.Buttons = new[] { "Start New", "Cancel" };

				if (popupMessage.ShowDialog(_dialogsManager.ControlParent))
				{
					buttonIndex = popupMessage.ClickedButtonIndex;
				}

				switch (buttonIndex)
				{
					case 0:
						testFileName = testPlan.FileName;
						break;
					case 1:
						if (_listTestPlans != null && _listTestPlans.Count > 1)
						{
							StartTestPlan();
						}
						else
						{
							JobActivated = false;
						}
						break;
				}
			}

			// An empty file name means the user cancelled.
			if(testFileName != string.Empty)
			{
				SystemControlView.SuperTest.LoadJob(testFileName);

				// A failed load is detected by JobSetLoaded being null after LoadJob.
				if(SystemControlView.SuperTest.JobSetLoaded != null)
				{
					if(_listSelectorWindow != null)
					{
						// The list window is shared with the plan list, so the selection is reset
						// to the first row before the sections are shown.
						_listSelectorWindow.SelectedIndex = 0;
					}
					ActivateSectionListWindow();
				}
				else
				{
						MessageCenter.Instance.ShowMessageBox(
                            "           Test Plan File Cannot Be Found           ",
                            "Test cannot be executed because file cannot be \nread.  Check USB Flash drive connection and try again.",
                            5,
                            new List<string> { "Dismiss" });

					JobActivated = false;
				}
			}
		}

		/// <summary>
		/// Start a test plan EasyTest. If there is more than one test plan, they are 
		/// displayed in a list, otherwise, start EasyTest using the test plan. 
		/// </summary>
		[CrossThreadMethod]
		private void StartTestPlan()
		{
			// Clears the job flag and closes any app-control dialog before the prompt or the plan
			// list appears.
			JobActivated = false;
			if (_dialogsManager.ActiveType == Common.Menus.Enumerations.DialogType.AppCtrl)
				_dialogsManager.ActiveType = Common.Menus.Enumerations.DialogType.None;
			
			if(_listTestPlans == null  || _listTestPlans.Count <= 0)
			{
				MessageCenter.Instance.ShowMessageBox(
                    "No Section List Found!",
                    "No Section List found, cannot launch Super Test.",
                    5,
                    new List<string> { "Dismiss" });
			}
			else if (_listTestPlans.Count == 1)
			{
				PromptRunTestPlan(_listTestPlans[0]);
			}
			else
			{
				if (_listSelectorWindow == null)
				{
					_listSelectorWindow = new ListSelectorWindow();
				}
				else
				{
					_listSelectorWindow.RowItemDoubleClickedEvent -= MultipleTestPlanListWindowRowItemDoubleClickedEvent;
					_listSelectorWindow.SelectorDeactivedEvent -= MultipleTestPlanListWindowDeactivedEvent;
				}

				_listSelectorWindow.ListTitle = Common.ResourceManager.Instance.GetString("MultipleTestPlanDetected");
				_listSelectorWindow.DefaultStatusMessage = "DialogMsgSelectFile";

				var itemList = new List<SelectableTouchItem>();

				int sectionIndex = 1;
				foreach (TestPlan testPlan in _listTestPlans)
				{
					var item = new SelectableTouchItem(sectionIndex + ". " + testPlan.Name);
					itemList.Add(item);
					sectionIndex++;
				}

				_listSelectorWindow.ItemList = itemList;

				{
					IDialogsManager gui = GuiManagerFactory.Instance.GetDialogManager();
					gui.AppCtrl = _listSelectorWindow;
					gui.ActiveType = Common.Menus.Enumerations.DialogType.AppCtrl;

					_listSelectorWindow.MenuTitle = "";
					_listSelectorWindow.RowItemDoubleClickedEvent += MultipleTestPlanListWindowRowItemDoubleClickedEvent;
					_listSelectorWindow.SelectorDeactivedEvent += MultipleTestPlanListWindowDeactivedEvent;
				}
			}
		}

		/// <summary>
		/// Handles multiple test plan list window deactived event.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">Event argument.</param>
		private void MultipleTestPlanListWindowDeactivedEvent(object sender, EventArgs e)
		{
			// Closing the plan list without a pick only detaches. JobActivated is already false,
			// so Start can show the list again.
			_listSelectorWindow.RowItemDoubleClickedEvent -= MultipleTestPlanListWindowRowItemDoubleClickedEvent;
			_listSelectorWindow.SelectorDeactivedEvent -= MultipleTestPlanListWindowDeactivedEvent;
		}

		/// <summary>
		/// Handles multiple test plan list window row item double clicked event.
		/// </summary>
		/// <param name="sender">Object that send the event.</param>
		/// <param name="e">Event argument.</param>
		private void MultipleTestPlanListWindowRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
		{
			_listSelectorWindow.RowItemDoubleClickedEvent -= MultipleTestPlanListWindowRowItemDoubleClickedEvent;
			_listSelectorWindow.SelectorDeactivedEvent -= MultipleTestPlanListWindowDeactivedEvent;

			// Both handlers are detached before prompting, so the prompt runs once per pick. The
			// row index is used directly into _listTestPlans.
			PromptRunTestPlan(_listTestPlans[e.Arg1]);
		}
	}
}
