/*
 * A user control that wraps one docked TPictureBox (Header) showing a column title, optionally
 * followed by an up or down arrow for the current sort order. Clicking the picture box raises
 * ColumnClick with event args built from this control, so a listener can tell which header was
 * clicked. The shown text is rebuilt from the stored name each time SortOrder is set, so the name
 * must already be set for the arrow to follow it; the (int, SortOrder) constructor never sets a
 * name, so its header shows only the padding and arrow.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public partial class ExplorerColumnHeader : UserControl
    {
        public delegate void ColumnClickedEventHandler(object sender, ExplorerHeaderClickEventArgs args);

        public event ColumnClickedEventHandler ColumnClick;

        SortOrder _sortOrder = FileExplorer.SortOrder.None;
        private string _name;

        public ExplorerColumnHeader()
        {
            InitializeComponent();

            // Goes through the setter so Header.Text is replaced by the still unset name instead
            // of the designer's placeholder text.
            SortOrder = FileExplorer.SortOrder.None;
        }

        public ExplorerColumnHeader(int colmn, SortOrder orderType)
            : this()
        {
            ColumnNumber = colmn;
            SortOrder = orderType;
        }

        /// <summary>
        /// Sets the name and text directly and leaves SortOrder at None, so no arrow is shown.
        /// </summary>
        public ExplorerColumnHeader(string name, int width)
            : this()
        {
            Header.Text = name;
            _name = name;
            Width = width;
        }

        /// <summary>
        /// The setter writes the plain name to Header, so any arrow shown disappears until
        /// SortOrder is set again.
        /// </summary>
        public string HeaderName
        {
            get { return _name; }
            set
            {
                Header.Text = value;
                _name = value;
            }
        }

        public int ColumnNumber { get; set; }

        public string ImageResx
        {
            get { return Header.ImageResx; }
            set { Header.ImageResx = value; }
        } 
        
        public StringAlignment TextAlignVertical
        {
            get { return Header.TextAlignVertical; }
            set { Header.TextAlignVertical = value; }
        }

        public StringAlignment TextAlignHorizontal
        {
            get { return Header.TextAlignHorizontal; }
            set { Header.TextAlignHorizontal = value; }
        }

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set
            {
                _sortOrder = value;

                // Example: with _name "Size" and Ascending, the text becomes "Size", five spaces,
                // then FileHelper.ArrowUpSymbol; None and any other value show the bare name.
                switch (value)
                {
                    case FileExplorer.SortOrder.Ascending:
                        Header.Text = _name + "     " + FileHelper.ArrowUpSymbol;
                        break;
                    case FileExplorer.SortOrder.Descending:
                        Header.Text = _name + "     " + FileHelper.ArrowDownSymbol;
                        break;
                    default:
                        Header.Text = _name;
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards the font to Header as well, since the docked picture box draws all the text.
        /// </summary>
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                Header.Font = value;
            }
        }

        private void OnColumnClick(ExplorerHeaderClickEventArgs args)
        {
            // With no subscribers the click is simply dropped.
            if (ColumnClick != null) ColumnClick(this, args);
        }

        private void HeaderClick(object sender, EventArgs e)
        {
            OnColumnClick(new ExplorerHeaderClickEventArgs(this));
        }

      
    }
}
