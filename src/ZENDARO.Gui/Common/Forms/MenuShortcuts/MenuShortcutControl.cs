/*
 * Shows pages of menu buttons one at a time, with a header holding back and next buttons and a
 * "current/total" label. Setting TotalPages builds one ButtonPanel per page inside MenuPanel,
 * sized by MenuRow and MenuColumn, so those two must be set first. ActivePage is the one place
 * that swaps the visible page and rewrites the label. Header clicks, MovedNextPanel/MovedBackPanel
 * and the panels' move events all go through it. Click and press-and-hold events from any page are
 * passed on to subscribers unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZENDARO.Common.Events;

namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
    public partial class MenuShortcutControl : UserControl
    {
        /// <summary>
        /// One panel per page, indexed by page number; stays null until TotalPages is first set to
        /// a different value, which the null guards below depend on.
        /// </summary>
        private List<ButtonPanel> _buttonPanelList = null;

        int _totalPage = 0;
        int _activePage = 0;

        public event EventHandler<TwoParamEventArgs<int, int>> MenuPressAndHoldEvent;
        public event EventHandler<TwoParamEventArgs<int, int>> MenuClickedEvent;

        public MenuShortcutControl()
        {
            InitializeComponent();

            MenuColumn = 1;
            MenuRow = 1;
            ResourceManager.Instance.CultureChanged += new EventHandler(InstanceCultureChanged);
        }
        
        /// <summary>
        /// Does nothing before pages exist; otherwise gives every page a fresh 9pt regular font in
        /// the current font family.
        /// </summary>
        void InstanceCultureChanged(object sender, EventArgs e)
        {
            if (_buttonPanelList == null)
            {
                return;
            }

            foreach (ButtonPanel buttonPanel in _buttonPanelList)
            {
               buttonPanel.MenuFont = new System.Drawing.Font(FontFactoryController.Instance.FontFamilyName, 9F, System.Drawing.FontStyle.Regular);
            }
        }

        #region Properties
        public List<ButtonPanel> ButtonPanelList
        {
            get { return _buttonPanelList; }
        }

        private bool _hasHeader = true;
        public bool HasHeader
        {
            get { return _hasHeader; }
            set 
            { 
                _hasHeader = value;
                // Hiding the header lets the Fill-docked MenuPanel take over its 26-pixel strip.
                this.HeaderPanel.Visible = _hasHeader;
            }
        }

        public int MenuRow { get; set; }
        public int MenuColumn { get; set; }

        public int TotalPages
        {
            set 
            {
                // Only a changed count rebuilds, which throws away every panel with its text,
                // images and highlights and returns to page 0.
                if (_totalPage != value)
                {
                    _totalPage = value;
                    CreatePages(); // _activePage value changed
                }  
            }
            get
            {
                return _totalPage;
            }
        }

        public int ActivePage 
        {
            get { return _activePage; }
            set
            {
                if (_buttonPanelList == null )
                {
                    return;
                }

                // Out-of-range values are dropped silently; this is what stops paging past the
                // first or last page.
                if (value >= _buttonPanelList.Count  || value < 0)
                {
                    return;
                }

                if (value != _activePage)
                {
                    _buttonPanelList[this._activePage].Visible = false;
                    _activePage = value;
                    _buttonPanelList[this._activePage].Visible = true;
                }

                // Written even when the page did not change; for example, with 3 pages, setting 1
                // hides panel 0, shows panel 1 and writes "2/3".
                InfoLabel.Text = (this._activePage + 1) + "/" + this._totalPage;
            }
        }
        #endregion
        #region Methods
        #region (+) Interface methods ( public methods )
        /// <summary>
        /// Pages at or past TotalPages, or calls made before any pages exist, are ignored; the
        /// button index is passed on to the panel as given.
        /// </summary>
        public void UpdateMenuText(int page, int index, string text)
        {
            if (page < _totalPage && _buttonPanelList != null)
            {
                _buttonPanelList[page].UpdateMenuText(index, text);
            }
        }

        public void UpdateMenuImage(int page, int index, string text)
        {
            if (page < _totalPage && _buttonPanelList != null)
            {
                _buttonPanelList[page].UpdateMenuImage(index, text);
            }
        }

        public void HighlightMenu(int page, int index, bool highlight)
        {
            if (page < _totalPage && _buttonPanelList != null)
            {
                _buttonPanelList[page].HighlightButton(index, highlight);
            }
        }
        #endregion

        #region (+) Internal methods
        /// <summary>
        /// Lets other classes in the assembly turn pages just as the header buttons do.
        /// </summary>
        internal void MovedNextPanel()
        {
            NextButtonClick(this, new EventArgs());
        }

        internal void MovedBackPanel()
        {
            BackButtonClick(this, new EventArgs());
        }
        #endregion

        #region (+) Events handling methods

        /// <summary>
        /// Detaches this control's handlers from every panel before emptying the list, so discarded
        /// panels stop raising events here. The panels stay in MenuPanel.Controls until CreatePages
        /// clears them.
        /// </summary>
        void ClearMenus( )
        {
            if (_buttonPanelList == null)
            {
                return;
            }

            foreach (ButtonPanel panel in _buttonPanelList)
            {
                panel.MenuClickedEvent -= PanelMenuClickedEvent;
                panel.MenuMovedBackwardEvent -= PanelMenuMovedBackwardEvent;
                panel.MenuMovedFowardEvent -= PanelMenuMovedFowardEvent;
                panel.MenuPressAndHoldEvent -= PanelMenuPressAndHoldEvent;
            }

            _buttonPanelList.Clear();
        }

        private void CreatePages()
        {
            this.SuspendLayout();
            if (_buttonPanelList== null)
            {
                _buttonPanelList = new List<ButtonPanel>();
            }
            else
            {
                ClearMenus();
                MenuPanel.Controls.Clear();
            }

            for (int i = 0; i < _totalPage; i++)
            {
                ButtonPanel buttonPanel = new ButtonPanel();
                MenuPanel.Controls.Add(buttonPanel);
 
                _buttonPanelList.Add(buttonPanel);
                buttonPanel.PageNumber = i;
                buttonPanel.Dimension(MenuRow, MenuColumn);

                buttonPanel.Visible = (i == 0);

                buttonPanel.MenuClickedEvent += PanelMenuClickedEvent;
                buttonPanel.MenuMovedBackwardEvent += PanelMenuMovedBackwardEvent;
                buttonPanel.MenuMovedFowardEvent += PanelMenuMovedFowardEvent;
                buttonPanel.MenuPressAndHoldEvent += PanelMenuPressAndHoldEvent;
            }

            // The field is reset before the setter runs because the old index may lie past the
            // rebuilt list. With both at 0 the setter skips the swap and only writes the label,
            // e.g. "1/4". With zero pages it returns at the range check, leaving the old label
            // text.
            _activePage = 0;
            ActivePage = 0;
            this.ResumeLayout();
        }

        #region - External
        private void OnMenuClickedEvent(TwoParamEventArgs<int, int> e)
        {
            if (MenuClickedEvent != null)
            {
                MenuClickedEvent(this, e);
            }
        }

        private void OnMenuPressAndHoldEvent(TwoParamEventArgs<int, int> e)
        {
            if (MenuPressAndHoldEvent != null)
            {
                MenuPressAndHoldEvent(this, e);
            }
        }
        #endregion

        #region - Internal
        void PanelMenuPressAndHoldEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            OnMenuPressAndHoldEvent(e);
        }

        /// <summary>
        /// A forward move reported by a panel turns to the previous page; a backward move turns to
        /// the next one.
        /// </summary>
        void PanelMenuMovedFowardEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            BackButtonClick(this, new EventArgs());
        }

        void PanelMenuMovedBackwardEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            NextButtonClick(this, new EventArgs());
        }

        void PanelMenuClickedEvent(object sender, TwoParamEventArgs<int, int> e)
        {
            OnMenuClickedEvent(e);
        }

        void NextButtonClick(object sender, EventArgs e)
        {
            // The upper bound is enforced by ActivePage: on the last page the incremented value
            // equals the page count and is rejected, so the page stays.
            if (_activePage < _buttonPanelList.Count)
            {
                ActivePage += 1;
            }
        }

        void BackButtonClick(object sender, EventArgs e)
        {
            // On the first page the decrement gives -1, which ActivePage rejects.
            if (_buttonPanelList.Count > _activePage)
            {
                ActivePage -= 1;
            }
        }
        #endregion
        #endregion  // #region (+) Events handling methods
        #endregion //#region Methods
    }
}
