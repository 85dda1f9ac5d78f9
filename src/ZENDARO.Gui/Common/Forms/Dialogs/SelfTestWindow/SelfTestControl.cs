/*
 * Runs a self test through the bound ISelfTest view, shows its progress and results in a touch
 * text viewer, and can save the last result listing as a text file. When the control is activated
 * it adds the viewer and calls StartSelfTest if a view is set. StartSelfTest shows a waiting
 * message, subscribes to the view's result event, picks the test mode from the menu mode and asks
 * the view to start. When the result event arrives, the handler unsubscribes, clears the running
 * flag, stores the result and builds the full listing, caching each row's text in _resultList so
 * DisplayResultToFile can write it. The _isSelfTestRunning flag stops a second start and stops
 * Escape from closing the dialog while a result is pending.
 */
using System;
using System.Windows.Forms;
using ZENDARO.VnaGui.View;
using ZENDARO.Gui.Common.Components.TextViewer;
using System.Collections.Generic;
using ZENDARO.Gui.Common.Interfaces;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Gui.Common.Utilities;
using ZENDARO.Common.Events;
using System.IO;
using ZENDARO.Common.Utilities;
using ZENDARO.Gui.Common.Forms.Dialogs;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SelfTestWindow
{
    public partial class SelfTestControl : DialogBaseControl, IDataView
    {

        #region Constructor

        /// <summary>
        /// Creates the menu controller with this control as its owner, docks it to fill its host
        /// and registers it with AddMenu.
        /// </summary>
        public SelfTestControl()
        {
            this.InitializeComponent();

            _menuCtrl = new SelfTestMenuController(this);

            // _menuCtrl
            _menuCtrl.Dock = System.Windows.Forms.DockStyle.Fill;

            AddMenu(_menuCtrl);

            _isSelfTestRunning = false;
        }

        #endregion
 
        #region Data members

        /// <summary>
        /// Only DialogBaseControlKeyDown locks this object, around its key switch.
        /// </summary>
        private readonly object _lockObj = new object();

        private ISelfTest _selfTestView;

        private SelfTestEventArgs _selfTestResult;

        private readonly SelfTestMenuController _menuCtrl;

        private bool _isSelfTestRunning;

        /// <summary>
        /// Stays null until the first DisplayView run, so DisplayResultToFile writes nothing before
        /// a result has been shown.
        /// </summary>
        private List<string> _resultList;

        #endregion

        #region Public properties

        /// <summary>
        /// The setter clears the old reference through UnBindView, stores the new view and then
        /// calls BindView, which has an empty body.
        /// </summary>
        public ISelfTest SelfTestView
        {
            get { return _selfTestView; }
            set
            {
                UnBindView();
                _selfTestView = value;
                BindView();
            }
        }

        /// <summary>
        /// Used only by DisplayResultToFile to build the file name, so it must be set before
        /// results are saved.
        /// </summary>
        public ISystemLog SystemLogView { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Does nothing unless a view is bound and no test is already pending.
        /// </summary>
        internal void StartSelfTest()
        {
            if ((_selfTestView != null) && !_isSelfTestRunning)
            {
                _isSelfTestRunning = true;

                ShowSeparator = false;

                TouchTextViewerItem msgItem = new TouchTextViewerItem();
                msgItem.Text = "Processing Self Test. Please wait....";
                msgItem.RowType = TouchTextViewerRowTypes.NormalLarge;
                msgItem.SelectedRowType = TouchTextViewerRowTypes.NormalLarge;

                List<TouchTextViewerItem> itemList = new List<TouchTextViewerItem>(new[]{msgItem});

                TouchTextViewerCtrl.ItemList = itemList;

                // Subscribes before the test starts so the result is not missed;
                // UpdateOverallTestResult removes this handler when the result arrives.
                _selfTestView.SelfTestResultEvent += SelfTestViewSelfTestResultEvent;

                SelfTestType mode = SelfTestType.Extended;
                // Only service (manufacturing) access runs the extended test. Every other menu mode runs the
                // normal test.
                if(Main_Gui.MenuMode != ZENDARO.Gui.Common.Menus.Enumerations.MenuMode.Service)
                {
                    mode = SelfTestType.Normal;
                }

                ExecuteSelfTest(mode);
            }
        }

        [Async]
        private void ExecuteSelfTest(SelfTestType mode)
        {
            _selfTestView.StartSelfTest(mode);
        }

        /// <summary>
        /// Groups tests by runs of the same TestType, each run led by a blank spacer row and a
        /// numbered header. For example, a first item with TestType "Power", TestName "Rail",
        /// NominalValue "5", Tolerance "0", MeasuredValue "4.9" and Result "passed" gives a blank
        /// row, the row "1. Power" and the row "   1.1   Rail, 5, 4.9 (PASSED)".
        /// </summary>
        private void DisplayView()
        {
            int testCount = 0, runTime = 0;
            // Because header starts as "Test", a first item whose TestType is "Test" takes the
            // continuation branch and is numbered "0.0".
            string header = "Test", resultLine, tm1;
            List<TouchTextViewerItem> overallTestList = new List<TouchTextViewerItem>();

            TouchTextViewerItem overallTestResult = new TouchTextViewerItem();
            overallTestResult.Text = "Overall Test Result: " + _selfTestResult.OverallPassFail.ToUpper();
            overallTestResult.RowType = TouchTextViewerRowTypes.NormalMedium;
            if (_selfTestResult.Result != 0)
            {
                overallTestResult.RowType = TouchTextViewerRowTypes.ErrorMedium;
                overallTestResult.SelectedRowType = TouchTextViewerRowTypes.ErrorMedium;
            }

            overallTestList.Add(overallTestResult);

            foreach (var item in _selfTestResult.Tests)
            {
                // A TestType equal to the previous item's TestType continues the current group
                // with the next sub-number. Any other TestType starts a new group and resets the
                // sub-number to 1.
                if (header.Equals(item.TestType))
                {
                    tm1 = testCount + "." + runTime + "   ";
                    resultLine = "   " + tm1;
                    runTime++;
                }
                else
                {
                    overallTestResult = new TouchTextViewerItem();
                    overallTestResult.RowType = TouchTextViewerRowTypes.NormalSmall;
                    overallTestResult.IsSelectable = false;

                    overallTestList.Add(overallTestResult);

                    testCount++;
                    tm1 = testCount + ". ";
                    resultLine = tm1 + item.TestType;

                    overallTestResult = new TouchTextViewerItem(resultLine);
                    overallTestResult.RowType = TouchTextViewerRowTypes.NormalMedium;
                    overallTestList.Add(overallTestResult);

                    runTime = 1;

                    tm1 = testCount + "." + runTime + "   ";
                    resultLine = "   " + tm1;
                    runTime++;
                }

                if (!String.IsNullOrEmpty(item.TestName))
                {
                    resultLine = resultLine + item.TestName + ", ";
                }

                // Empty values and the literal string "0" are left out of the line.
                if (!String.IsNullOrEmpty(item.NominalValue) && item.NominalValue != "0")
                {
                    resultLine = resultLine + item.NominalValue + ", ";
                }

                if (!String.IsNullOrEmpty(item.Tolerance) && item.Tolerance != "0")
                {
                    resultLine = resultLine + item.Tolerance + ", ";
                }

                if (!String.IsNullOrEmpty(item.MeasuredValue) && item.MeasuredValue != "0")
                {
                    resultLine = resultLine + item.MeasuredValue + ", ";
                }

                // Removes the trailing ", " after the last field. If no field was appended, it
                // removes two of the three spaces after the number instead, leaving "   1.1 ".
                resultLine = resultLine.Remove(resultLine.Length - ", ".Length, ", ".Length);

                resultLine = resultLine + " (" + item.Result.ToUpper() + ")";

                overallTestResult = new TouchTextViewerItem(resultLine);

                // Compares after upper-casing, so "failed" and "Failed" both get the error row
                // style.
                if (item.Result.ToUpper().Equals("FAILED"))
                {
                    overallTestResult.RowType = TouchTextViewerRowTypes.ErrorSmall;
                    overallTestResult.SelectedRowType = TouchTextViewerRowTypes.ErrorMedium;
                }

                overallTestList.Add(overallTestResult);

                // Only consecutive items share a group. A TestType that comes back after a
                // different one starts a new numbered group.
                header = item.TestType;
            }

            overallTestResult = new TouchTextViewerItem();
            overallTestResult.RowType = TouchTextViewerRowTypes.NormalSmall;
            overallTestResult.IsSelectable = false;

            overallTestList.Add(overallTestResult);

            overallTestResult = new TouchTextViewerItem("Query Completed");
            overallTestResult.RowType = TouchTextViewerRowTypes.NormalMedium;
            overallTestList.Add(overallTestResult);

            // Replaces the one-row summary that UpdateOverallTestResult showed.
            TouchTextViewerCtrl.ItemList = overallTestList;

            // Reuses the list between runs, so the file always holds only the latest listing.
            if (_resultList == null)
            {
                _resultList = new List<string>();
            }
            else
            {
                _resultList.Clear();
            }

            foreach (var item in overallTestList)
            {
                _resultList.Add(item.Text);
            }
        }

        /// <summary>
        /// The path is InternalDirectory, then the model number with "/" removed, then Title and
        /// ".txt". It is passed to FileHelper.NextAvailableFilename, and the file is written under
        /// the name that call returns. The full path is shown to the user before the lines are
        /// written.
        /// </summary>
        internal void DisplayResultToFile()
        {
            if (_resultList != null)
            {

                var modelNumber = SystemLogView.ModelNumberProperty.Replace("/", "");
                var filename = Constants.InternalDirectory + "\\" + modelNumber + Title + ".txt";

                var tpString = FileHelper.NextAvailableFilename(filename);

                using (StreamWriter outfile = new StreamWriter(tpString))
                {
                    String modPath = Path.GetFullPath(tpString);
                    DialogMessageHandler.Instance().ShowMessage("Saving file: " + modPath, ZENDARO.Common.MessageCenters.DisplayModeEnum.Always);

                    foreach (var item in _resultList)
                    {
                        outfile.WriteLine(item);    
                    }

                    outfile.Flush();
                    outfile.Close();
                }

            }
        }

        /// <summary>
        /// Unsubscribes first, so each StartSelfTest handles one result event and a later start can
        /// subscribe again.
        /// </summary>
        private void UpdateOverallTestResult(SelfTestEventArgs e)
        {
            _selfTestView.SelfTestResultEvent -= SelfTestViewSelfTestResultEvent;

            _isSelfTestRunning = false;

            _selfTestResult = e;

            TouchTextViewerItem overallTestResult = new TouchTextViewerItem();
            overallTestResult.Text = "Overall Test Result: " + _selfTestResult.OverallPassFail.ToUpper();
            overallTestResult.RowType = TouchTextViewerRowTypes.NormalLarge;
            overallTestResult.SelectedRowType = TouchTextViewerRowTypes.NormalLarge;
            
            if (_selfTestResult.Result != 0)
            {
                overallTestResult.RowType = TouchTextViewerRowTypes.ErrorLarge;
                overallTestResult.SelectedRowType = TouchTextViewerRowTypes.ErrorLarge;
            }

            List<TouchTextViewerItem> itemList = new List<TouchTextViewerItem>(new[]{overallTestResult});

            // Shows only the overall pass/fail row. DisplayView then replaces it with the full
            // listing.
            TouchTextViewerCtrl.ItemList = itemList;

            DisplayView();
        }

        [CrossThreadMethod]
        private void SelfTestViewSelfTestResultEvent(object sender, SelfTestEventArgs e)
        {
            UpdateOverallTestResult(e);
        }

        public void BindView()
        {
            
        }

        public void UnBindView()
        {
            _selfTestView = null;
        }

        /// <summary>
        /// Example: with a client area of 800x600 the quarters are 200 and 150. A control at least
        /// 600 wide or 450 high is resized to 600x450 and placed 100 right and 75 down from the
        /// client origin.
        /// </summary>
        private void AdjustControlSize()
        {
            var width = DialogMngr.ClientRectangle.Width / 4;
            var height = DialogMngr.ClientRectangle.Height / 4;

            if ((Size.Width >= DialogMngr.ClientRectangle.Width - width) ||
                (Size.Height >= DialogMngr.ClientRectangle.Height - height))
            {
                Size = new System.Drawing.Size(DialogMngr.ClientRectangle.Width - width,
                                               DialogMngr.ClientRectangle.Height - height);

                Location = new System.Drawing.Point(DialogMngr.ClientRectangle.X + (width / 2), DialogMngr.ClientRectangle.Y + (height / 2));
            }

            // Any size larger than the client area already met the first test, so this block only
            // repeats the same size and location.
            if ((Size.Width > DialogMngr.ClientRectangle.Width) ||
                (Size.Height > DialogMngr.ClientRectangle.Height))
            {
                Size = new System.Drawing.Size(DialogMngr.ClientRectangle.Width - width,
                                               DialogMngr.ClientRectangle.Height - height);

                Location = new System.Drawing.Point(DialogMngr.ClientRectangle.X + (width / 2), DialogMngr.ClientRectangle.Y + (height / 2));
            }
        }

        #endregion

        #region Overrides form DialogBaseControl

        /// <summary>
        /// The title comes from the resources and is also part of the file name used by
        /// DisplayResultToFile.
        /// </summary>
        internal override void OnActivation()
        {
            base.OnActivation();

            Title = ResourceManager.Instance.GetString("SelfTest");

            // The viewer must be parented and added before its own OnActivation runs, and before
            // StartSelfTest writes the waiting message into it.
            TouchTextViewerCtrl.Parent = this;
            TouchTextViewerCtrl.UpdateItemStyleFont("Arial");

            AddControl(TouchTextViewerCtrl);

            TouchTextViewerCtrl.OnActivation();

            if(_selfTestView != null)
            {
                StartSelfTest();
            }
        }

        /// <summary>
        /// If the dialog closes mid-test, this drops the subscription so a late result does not
        /// update the hidden viewer. Clearing the flag lets the next activation start a new test.
        /// </summary>
        internal override void OnDeactivation()
        {
            if ((_selfTestView != null) && _isSelfTestRunning)
            {
                _selfTestView.SelfTestResultEvent -= SelfTestViewSelfTestResultEvent;

                _isSelfTestRunning = false;
            }

            TouchTextViewerCtrl.OnDeactivation();

            RemoveControl(TouchTextViewerCtrl);

            base.OnDeactivation();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// SelfTest Control Key Press event handler method
        /// </summary>
        protected override void DialogBaseControlKeyDown(object sender, KeyEventArgs e)
        {
            // Escape is always marked handled, but it closes the dialog only when no test is
            // pending. Every other key goes to the viewer.
            var handled = false;
            lock (_lockObj)
            {
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Escape:
                        handled = true;

                        if (!_isSelfTestRunning)
                        {
                            OnEscapeKeyPressed();
                        }
                        
                        break;

                    default:
                        handled = false;
                        break;
                }
            }

            if (handled)
            {
                e.Handled = true;
                return;
            }
            else
            {
                TouchTextViewerCtrl.TouchTextViewerKeyDown(sender, e);
                return;
            }
        }

        #endregion

        /// <summary>
        /// TopList, BottomList, PageUp and PageDown are scroll helpers that only forward to the
        /// matching viewer methods.
        /// </summary>
        internal void TopList()
        {
            TouchTextViewerCtrl.TopOfList();
        }

        internal void BottomList()
        {
            TouchTextViewerCtrl.BottomOfList();
        }

        internal void PageUp()
        {
            TouchTextViewerCtrl.PageUp();
        }

        internal void PageDown()
        {
            TouchTextViewerCtrl.PageDown();
        }

    }
}
