namespace ZENDARO.Gui.Common.Components.TouchList
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZENDARO.Common.Events;
    using EvreRex.TransparentControls;

    /// <summary>
    /// An Control that allows user to view a list of strings and to select one of them.
    /// </summary>    
    public partial class SelectionListControl : UserControl
    {      
        /// <summary>
        /// Filled by PopulateList and handed to SelectionList as its ItemList. The same instance is
        /// cleared and refilled on later calls rather than replaced.
        /// </summary>
        private List<SelectableTouchItem> _itemList;
        /// <summary>
        /// Lower bound for the row height. CalculateStringHeight keeps the larger of this and the
        /// measured font height, then adds 2.
        /// </summary>
        private int _itemHeight = 12;
        
        private Color _messageColor;
        private Font _messageFont;
        private bool _hasInformation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionListControl" /> class.
        /// </summary>
        public SelectionListControl()
        {
            this.InitializeComponent();            

            _messageColor = Color.Black;            
            // Must be set before CalculateStringHeight runs, because that method measures with
            // this font.
            _messageFont = new Font("Arial", 11, FontStyle.Bold);
            // Set through the property so that InfoPanel is hidden as well.
            this.HasInformation = false;
            this.CalculateStringHeight();

            // process double click event
            this.SelectionList.RowItemDoubleClickedEvent += SelectionListRowItemDoubleClickedEvent;
        }
    
        /// <summary>
        /// Handles the raw key.
        /// </summary>
        /// <param name="isUp">if set to <c>true</c> [is up].</param>
        internal void HandleKeyTwiddle(bool isUp)
        {
            this.SelectionList.HandleKeyTwiddle(isUp);          
        }

        /// <summary>
        /// Pages up.
        /// </summary>
        internal void PageUp()
        {
            this.SelectionList.PageUp();
        }

        /// <summary>
        /// Pages down.
        /// </summary>
        internal void PageDown()
        {
            this.SelectionList.PageDown();
        }

        /// <summary>
        /// tops of list.
        /// </summary>
        internal void TopOfList()
        {
            this.SelectionList.TopOfList();
        }
        
        /// <summary>
        /// Goes to the bottom of list.
        /// </summary>
        internal void BottomOfList()
        {            
            this.SelectionList.BottomOfList();
        }        
    
        /// <summary>
        /// Activation
        /// </summary>
        internal void OnActivation()
        {            
            this.SelectionList.OnActivation();
        }

        /// <summary>
        /// Deactivation
        /// </summary>
        internal void OnDeactivation()
        {            
            this.SelectionList.OnDeactivation();
        }

        /// <summary>
        /// Handle Update
        /// </summary>
        internal void HandleUpdate()
        {            
            // Raises the same event as a double tap, carrying the current selection.
            this.OnListDoubleClickedEvent(new OneParamEventArg<int>(this.SelectionList.SelectedIndex));
        }

        /// <summary>
        /// Populates the list.
        /// </summary>
        /// <param name="index">The index to select after populating.</param>
        /// <param name="itemList">The list of items.</param>
        public void PopulateList(int index, List<string> itemList)
        {            
            // The list is reused, so a previous population never leaves stale rows behind.
            if (_itemList == null )
            {
                _itemList = new List<SelectableTouchItem>();
            }
            else
            {
                _itemList.Clear();                
            }

            foreach (var item in itemList)
            {
                // Null entries are skipped, so the displayed rows can be fewer than itemList. For
                // example, ["a", null, "b"] shows two rows, with "b" at index 1, and index refers
                // to the displayed rows.
                if (item != null)
                {
                    // Each entry is shown with one leading space.
                    _itemList.Add(new SelectableTouchItem {Text = " " + item});
                }
            }

            this.SelectionList.ItemList = _itemList;          
            // Set after ItemList so the index applies to the new rows.
            this.SelectionList.SelectedIndex = index;
        }

        private void CalculateStringHeight()
        {
            using (var graph = this.CreateGraphics())
            {
                // For example, if "A" measures 15.6 high, it truncates to 15; Max(15, 12) gives
                // 15, plus 2 makes 17. The floor means the height is never below 14.
                _itemHeight = Math.Max((int) graph.MeasureString("A", _messageFont).Height, _itemHeight) + 2;

                graph.Dispose();
            }
        }

        private void InfoPanelPaint(object sender, PaintEventArgs e)
        {
            var graph = e.Graphics;

            // Only clears to the panel colour; nothing is drawn on top.
            graph.Clear(this.InfoPanel.BackColor);
        }
      
        private void SelectionListSelectedIndexChangedEvent(object sender, EventArgs e)
        {
            this.InfoPanel.Invalidate();
        }

        /// <summary>
        /// Event to handle double click, triggered when we selct a row item
        /// </summary>
        public event EventHandler<OneParamEventArg<int>> SelectableListDoubleClickedEvent;

        private void OnListDoubleClickedEvent(OneParamEventArg<int> e)
        {
            // Copies the handler first so that an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var eventHandler = this.SelectableListDoubleClickedEvent;

            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        private void SelectionListRowItemDoubleClickedEvent(object sender, OneParamEventArg<int> e)
        {
            // The index in the event argument is ignored; the list's current SelectedIndex is
            // reported instead.
            this.OnListDoubleClickedEvent(new OneParamEventArg<int>(this.SelectionList.SelectedIndex));
        }

        /// <summary>
        /// Gets or sets the index of the list.
        /// </summary>
        /// <value>
        /// The index of the list.
        /// </value>
        public int SelectedIndex
        {
            get
            {
                return this.SelectionList.SelectedIndex;
            }
            set
            {
                this.SelectionList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Sets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public string Header
        {
            set { this.Title.Text = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has information.
        /// </summary>
        /// <value>
        /// True means there is information to show.  False means there isn't.
        /// </value>
        public bool HasInformation
        {
            get
            {
                return _hasInformation;
            }
            set
            {
                _hasInformation = value;
                // Panel visibility always follows this flag.
                this.InfoPanel.Visible = value;
            }
        }
    }
}
