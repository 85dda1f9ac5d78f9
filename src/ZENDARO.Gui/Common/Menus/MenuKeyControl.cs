/*
 * Shows one row of selectable menu buttons on a toolbar and reports which one is picked. The count
 * given to the constructor or to NumOfMenus adds that many tools and puts them all on one toolbar
 * page. A toolbar selection change, or a press on the tool already selected, updates the current
 * and previous selection and raises ValueChangedEvent with the tool index. Setting SelectedItem
 * pushes a selection into the toolbar, and -1 clears it.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Common.Events;
using EvreRex.ToolBar;

namespace ZENDARO.Gui.Common.Menus
{
    public partial class MenuKeyControl : UserControl
    {
        #region Data members
        private int _numOfMenus;
        private int _selectedItem = -1;

        private int _prevSelectedItem = -1;
        #endregion

        #region Events
        public event EventHandler<OneParamEventArg<int>> ValueChangedEvent;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Six buttons by default, the same page size the designer gives the toolbar.
        /// </summary>
        public MenuKeyControl() : this(6) { }

        public MenuKeyControl(int totalMenus) 
        {
            InitializeComponent();
            this.NumOfMenus = totalMenus;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Text also decides the selected image, so a tool with null text looks the same selected
        /// as unselected. Indexes at or above NumOfMenus are ignored.
        /// </summary>
        public void SetButtonText(int iMenu, string name)
        {
            if (iMenu < _numOfMenus)
            {
               toolBar1.Tools[iMenu].ImageSelectedIndex = (name == null)? 0 : 1;      // ImageSelectedIndex.0 -> grey, 1 -> green 
               toolBar1.Tools[iMenu].Text = name;                        
            }
        }

        public int NumOfMenus
        {
            set 
            { 
                // Each set appends that many new tools to the toolbar and sets its page size to
                // the same count.
                _numOfMenus = value;
                InitializeControl(_numOfMenus);
            }
            get { return _numOfMenus; }
        }

        public int SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The old selection is kept as previous before the new one is stored and passed to
                // the toolbar.
                if (_selectedItem < _numOfMenus)
                {
                    // Kept for prevSelectedItem
                    _prevSelectedItem = _selectedItem;
                    _selectedItem = value;
                    toolBar1.SelectedToolIndex = _selectedItem;
                }
            }
        }

        public List<System.Drawing.Font> ButtonFont
        {
            // Only the first font in the list is used, and every tool gets that one object for
            // both normal and selected text. An empty list throws ArgumentOutOfRangeException on
            // the first line.
            set 
            { 
                this.Font = value[0];                          // base font assign => exception handling.
                if (this.toolBar1.Tools.Count <= 0) return;

                for (int i = 0; i < this.toolBar1.Tools.Count; i++)
                {
                    this.toolBar1.Tools[i].Font = value[0];    // 1st inside of toolbar, means font for CamMessageControl 
                    this.toolBar1.Tools[i].FontSelected = value[0];
                }
            }
        }
        #endregion

        #region Methods

        // 모든 메뉴버튼을 inactive상태로 변경한다.
        public void AllMenuInactive()
        {
            this.SelectedItem = -1;
        }

        public int PrevSelectedItem
        {
            get { return _prevSelectedItem; }
        }


        private void InitializeControl(int nMenus)
        {
            #region ToolBar
            for(int i = 0; i < nMenus; i++)
            {
               Tool tool = new Tool
               {
                  // Mono: this.Font is the one shared Control.DefaultFont, and a tool disposes its
                  // fonts when they are replaced, so each tool gets its own copy.
                  Font = (Font)this.Font.Clone(),
                  FontSelected = (Font)this.Font.Clone(),
                  ImageMargins = { Bottom = 0, Left = 2, Right = 2, Top = 2 },
                  ImageIndex = 0, 
                  ImageSelectedIndex = 1, 
                  Text = null,   // dynamic text menu title
                  StretchImage = false, 
                  ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter, 
                  TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter, 
                  TextMargins = { Bottom = 2, Left = 2, Right = 2, Top = 0 }
               };

               toolBar1.Tools.Add(tool);
            }

            // 시스템 Full screen과 Live에만 이 control이 사용되는것으로
            // 조사되어 Live를 기본으로 잡음
            toolBar1.ActivePage = 1;
            toolBar1.ToolsPerPage = nMenus;

            #endregion Tool bar
        }
        #endregion

        #region Events handling methods
        /// <summary>
        /// Example: with tool 1 selected, picking tool 3 leaves previous 1 and current 3 and raises
        /// the event with 3. A change to -1 updates both fields but raises nothing.
        /// </summary>
        void ToolBar1SelectedToolIndexChanged(object sender, EventArgs e)
        {
            _prevSelectedItem = _selectedItem;
            _selectedItem = toolBar1.SelectedToolIndex;
            if (_selectedItem != -1)
            {
                if (ValueChangedEvent != null)
                {
                    ValueChangedEvent(this, new OneParamEventArg<int>(_selectedItem));
                }
            }
        }

        /// <summary>
        /// Sends the same index again and makes the previous selection equal the current one.
        /// </summary>
        void ToolBar1SelectedToolPressedAgain(object sender, EventArgs e)
        {
            ToolBar1SelectedToolIndexChanged(sender, e);
        }

        /// <summary>
        /// Draws a one-pixel dark line along the top and down the right edge, then a light line
        /// just under the top one, giving a bevelled top edge.
        /// </summary>
        private void ToolBar1Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            using (Pen pen = new Pen(Color.Black, 4))
            {
               pen.Width = 1;

               pen.Color = Color.FromArgb(90, 90, 90);
               graphics.DrawLine(pen, 0, 0, this.toolBar1.Width, 0);

               graphics.DrawLine(pen, this.toolBar1.Width - 1, 0, this.toolBar1.Width - 1, this.toolBar1.Height);

               pen.Color = Color.FromArgb(247, 247, 247);
               graphics.DrawLine(pen, 0, 1, this.toolBar1.Width, 1);
            }
        }
        #endregion
    }
}
