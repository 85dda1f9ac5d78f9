/*
 * A tab control made of a row of image buttons in a toolbar and a stack of docked panels, one
 * panel per button, with only the selected panel visible. Setting NumOfMenus disposes the current
 * panels and buttons and rebuilds them. Picking a button hides the previous panel, shows the
 * matching one and raises SelectedIndexChanged with its index. Callers put content into tabs
 * through TabPage and label buttons through SetButtonText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.WaitingBar;
using EvreRex.TransparentControls;
using EvreRex.ToolBar;
using ZENDARO.Gui.Common.Components.Systems;
using ZENDARO.Gui.Common;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Utilities;
using ZENDARO.SysServices;
using ZENDARO.Builder;
namespace ZENDARO.VnaGui.VnaGui.Components
{
    public class CustomTabControl : UserControl
    {
        #region Constants

        #endregion

        #region Variables
        private int numOfMenus = 0;
        /// <summary>
        /// Index of the panel currently visible, or -1 before any tab exists.
        /// </summary>
        private int activeKey = -1;
        /// <summary>
        /// Starts at -1 and becomes 0 once tabs are built.
        /// </summary>
        private int _selectedIndex = -1;

        private List<Panel> _tabList;

        public event EventHandler<OneParamEventArg<int>> SelectedIndexChanged;
        #endregion

        #region Ctor and Dtor
        public CustomTabControl() : this(0)
        {
        }

        public CustomTabControl(int menuCount)
        {
            InitializeComponent();
            _tabList = new List<Panel>();
            toolbarPanel.Level = BorderLevel.BOTTOM;
            leftPanel.Level = BorderLevel.LEFT;
            // Runs the NumOfMenus setter, which builds the buttons and panels; it needs _tabList
            // created just above.
            NumOfMenus = menuCount;
        }
        #endregion

        #region Public Methods
        public void SetButtonText(int iMenu, string name)
        {
            // Indices at or past the button count are ignored.
            if (iMenu < numOfMenus)
            {
                toolBar1.Tools[iMenu].Text = name;
            }
        }
        #endregion

        #region Properties
        public string Title
        {
            get { return tLabel1.Text; }
            set { tLabel1.Text = value; }
        }

        public int NumOfMenus
        {
            get { return numOfMenus; }
            set
            {
                numOfMenus = value;

                // Old panels are removed from the host and disposed before the list is cleared, so
                // a rebuild leaves none of them behind.
                foreach (var page in _tabList)
                {
                    panel1.Controls.Remove(page);
                    page.Dispose();
                }
                _tabList.Clear();
                toolBar1.Tools.Clear();
                InitializeControl(numOfMenus);
            }
        }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex < numOfMenus)
                {
                    _selectedIndex = value;
                    toolBar1.SelectedToolIndex = _selectedIndex;
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the specified tab page.
        /// </summary>
        /// <param name="key">The index key of the tab.</param> 
        /// <returns>The Panel at the given index key</returns>
        /// <exception cref="IndexOutOfRangeException">Supplied index is out of range.</exception>
        public Panel TabPage(int key)
        {
            // Negative keys and keys past the last tab both throw.
            if (key >= _tabList.Count || key < 0)
            {
                throw new IndexOutOfRangeException("Supplied index is out of range.");
            }
            return _tabList[key];
        }

        private void InitializeControl(int nMenus)
        {
            string textNum = "";
            Bitmap img = null;

            img = ZENDARO.Gui.Properties.Resources.button_grey_108_50;

            // The toolbar is one button image wide per tab plus 4 pixels per tab. With a 100-pixel
            // image and 3 tabs that gives 300 + 12 = 312, and the height is the image height plus
            // 2.
            int temp = img.Width * nMenus;
            Size size = base.Size;
            size.Width = temp + nMenus * 4;
            size.Height = img.Height + 2;
            toolBar1.Size = size;


            //Tabmenus should be added dynamically
            for (int i = 0; i < nMenus; i++)
            {
                Tool t1 = new Tool();

                // Each button text and panel name is tabPage followed by its index, so
                // SetButtonText is needed for a readable label.
                textNum = "tabPage" + i.ToString();
                t1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
                t1.FontSelected = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
                t1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
                t1.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
                t1.ImageMargins.Bottom = 0;
                t1.ImageMargins.Left = 2;
                t1.ImageMargins.Right = 2;
                t1.ImageMargins.Top = 2;
                // Images 0 and 1 are the Unselected and Selected images added to toolBar1 in
                // InitializeComponent, in that order.
                t1.ImageIndex = 0;
                t1.ImageSelectedIndex = 1;
                t1.StretchImage = false;
                t1.Text = textNum;
                t1.TextMargins.Bottom = 2;
                t1.TextMargins.Left = 2;
                t1.TextMargins.Right = 2;
                t1.TextMargins.Top = 0;
                toolBar1.Tools.Add(t1);

                var tabPage = new Panel();
                tabPage.Name = textNum;
                _tabList.Add(tabPage);
                // Panels start hidden; the selection handler shows one at a time.
                tabPage.Visible = false;
                tabPage.Dock = DockStyle.Fill;
                panel1.Controls.Add(tabPage);
            }


            toolBar1.ActivePage = 1;
            // All buttons fit on one toolbar page, replacing the 2 set by the designer.
            toolBar1.ToolsPerPage = nMenus;

            if (_tabList.Count > 0)
            {
                // With at least one tab, tab 0 is selected and made visible; with none, the
                // selection fields keep their previous values.
                SelectedIndex = 0;
                activeKey = 0;
                _tabList[activeKey].Visible = true;
            }

        
        }

        private void toolBar1_SelectedToolIndexChanged(object sender, EventArgs e)
        {
            int newTabIndex = toolBar1.SelectedToolIndex;

            // A value of -1 means no button is selected, and it is ignored.
            if (newTabIndex != -1)
            {
                // The range check covers an activeKey left over from before a rebuild to fewer
                // tabs.
                if (activeKey >= 0 && activeKey < _tabList.Count)
                {
                    _tabList[activeKey].Visible = false;
                }
                _tabList[newTabIndex].Visible = true;
                activeKey = newTabIndex;
                _selectedIndex = newTabIndex;

                // Raised after the panel switch and the index updates, so listeners see the new
                // state.
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, new OneParamEventArg<int>(newTabIndex));
                }

            }
        }

        private void toolBar1_SelectedToolPressedAgain(object sender, EventArgs e)
        {

        }

        private void toolbarPanel_Paint(object sender, PaintEventArgs e)
        {

        }
        #endregion

        #region Initialize

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
		{        
            TImage timage2 = new EvreRex.ToolBar.TImage();
            TImage timage3 = new EvreRex.ToolBar.TImage();
            tLabel1 = new EvreRex.TransparentControls.TLabel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomTabControl));
            panel1 = new System.Windows.Forms.Panel();
            toolbarPanel = new ZENDARO.VnaGui.VnaGui.Components.BorderPanel();
            toolBar1 = new EvreRex.ToolBar.ToolBar();
            leftPanel = new ZENDARO.VnaGui.VnaGui.Components.BorderPanel();
            this.toolbarPanel.SuspendLayout();
            SuspendLayout();
            // 
            // tLabel1
            // 
            tLabel1.BackColorOpacity = ((byte)(150));
            tLabel1.MarginLeftRight = 0;
            tLabel1.MarginTopBottom = 0;
            this.toolBar1.BackgroundOpacityPercent = ((byte)(0));
            tLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            tLabel1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            tLabel1.Location = new System.Drawing.Point(18, 0);
            tLabel1.Name = "tLabel1";
            tLabel1.Size = new System.Drawing.Size(582, 19);
            tLabel1.TabIndex = 0;
            tLabel1.Text = "";
            // 
            // panel1
            // 
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(18, 72);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(582, 328);
            // 
            // toolbarPanel
            // 
            toolbarPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            toolbarPanel.Controls.Add(toolBar1);
            toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            toolbarPanel.Location = new System.Drawing.Point(18, 19);
            toolbarPanel.Name = "toolbarPanel";
            toolbarPanel.Size = new System.Drawing.Size(582, 53);
            toolbarPanel.Paint += new PaintEventHandler(toolbarPanel_Paint); 
            // 
            // toolBar1
            // 
            this.toolBar1.BackColor = System.Drawing.Color.Transparent;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            timage2.ImageFromResx = "ZENDARO.Gui.Resources.button-grey-108-50.png";
            timage2.Name = "Unselected";
            timage3.ImageFromResx = "ZENDARO.Gui.Resources.recessed-button-green-108-50.png";
            timage3.Name = "Selected";
            this.toolBar1.Images.Add(timage2);
            this.toolBar1.Images.Add(timage3);
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolsSeparators = false;
            this.toolBar1.Size = new System.Drawing.Size(394, 53);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ToolsPerPage = 2;
            this.toolBar1.UseGradientBackground = false;
            this.toolBar1.SelectedToolIndexChanged += new System.EventHandler(this.toolBar1_SelectedToolIndexChanged);
            this.toolBar1.SelectedToolPressedAgain += new System.EventHandler(this.toolBar1_SelectedToolPressedAgain);
            // 
            // leftPanel
            // 
            leftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            leftPanel.Location = new System.Drawing.Point(0, 0);
            leftPanel.Name = "leftPanel";
            leftPanel.Size = new System.Drawing.Size(18, 400);
            // 
            // CustomTabControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(panel1);
            Controls.Add(toolbarPanel);
            Controls.Add(tLabel1);
            Controls.Add(leftPanel);
            Name = "CustomTabControl";
            Size = new System.Drawing.Size(600, 400);
            this.toolbarPanel.ResumeLayout(false);
            ResumeLayout(false);

		}
        #endregion

        private System.ComponentModel.IContainer components;
        private TLabel tLabel1;
        private Panel panel1;
        private BorderPanel toolbarPanel;
        private EvreRex.ToolBar.ToolBar toolBar1;
        private BorderPanel leftPanel;

    }
}
