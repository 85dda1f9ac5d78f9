/*
 * Lays out a channel display area that may have a marker table along its bottom. The layout
 * handler set in the constructor first takes the sender's controls. It then chooses the path with
 * or without the marker table, and finally hands the computed text rectangle to the sender when
 * the sender is an IDisplayWindow. Both paths trim visible text strips from the area before the
 * base class tiles the remaining windows.
 */
namespace ZENDARO.CommonGui.DisplayControl
{
    using System.Drawing;
    using System.Windows.Forms;

    using ZENDARO.VnaGui.View;

    internal class ChannelLayoutManager : LayoutManager
    {
        #region Fields

        /// <summary>
        /// Set by AddMarkerTable; while null, the marker-table path returns at once and the other
        /// path skips hiding it.
        /// </summary>
        private Control _markerTable;

        #endregion

        #region Constructors and Destructors

        internal ChannelLayoutManager()
        {
            // Replaces the base handler, so arguments that are not ChannelLayoutArgs are ignored
            // and no controls are updated.
            this.NotifyLayoutChanged = (s, e) =>
                {
                    var layoutArgs = e as ChannelLayoutArgs;
                    if (layoutArgs == null)
                    {
                        return;
                    }

                    // Must run before either layout path, because the formatters index into the
                    // sender's controls.
                    this.UpdateControls(s);

                    if (layoutArgs.MarkerTableVisible)
                    {
                        this.LayoutWindowWithMarkerTable(layoutArgs);
                    }
                    else
                    {
                        this.LayoutWindowNoMarkerTable(layoutArgs);
                    }

                    var channelPanel = s as IDisplayWindow;
                    if (channelPanel == null)
                    {
                        return;
                    }

                    channelPanel.TextRectangle = this.TextRectangle;
                };
        }

        #endregion

        #region Properties

        private Rectangle TextRectangle { get; set; }

        #endregion

        #region Public Methods and Operators

        public void AddMarkerTable(Control table)
        {
            this._markerTable = table;
            this.Configitem(table, "MarkerTable");
        }

        public void LayoutWindowWithMarkerTable(ChannelLayoutArgs layoutArgs)
        {
            if (this._markerTable == null)
            {
                return;
            }

            // NumOfMarkers is used directly as the table's pixel height: a 400x300 area at (0,0)
            // with 60 puts the table at (0,240) sized 400x60 and makes the text rectangle 400x240.
            var markerTable = layoutArgs.NumOfMarkers;
            this._markerTable.Location = new Point(
                layoutArgs.Location.X,
                layoutArgs.Location.Y + layoutArgs.Size.Height - markerTable);
            this._markerTable.Size = new Size(layoutArgs.Size.Width, markerTable);

            this.TextRectangle = new Rectangle(
                layoutArgs.Location.X,
                layoutArgs.Location.Y,
                layoutArgs.Size.Width,
                layoutArgs.Size.Height - markerTable);

            // Text strips are removed after the text rectangle is set, so that rectangle still
            // covers them; the client rectangle below also loses the table height.
            this.RemoveChannelTextStrip(ref layoutArgs);

            this.ClientRectangle = new Rectangle(
                layoutArgs.Location.X,
                layoutArgs.Location.Y,
                layoutArgs.Size.Width,
                layoutArgs.Size.Height - markerTable);
            this.Formater = new StandardFormat(this);
            this.Tile(layoutArgs.GraphLayout, layoutArgs.WindowIndex);

            this._markerTable.Show();
        }

        #endregion

        #region Methods

        private void RemoveChannelTextStrip(ref ChannelLayoutArgs layoutArgs)
        {
            // A ref argument must match the parameter type exactly, hence the LayoutArgs local;
            // RemoveTextStrips only changes its properties, so the cast back yields the same
            // object.
            LayoutArgs layout = layoutArgs;
            this.RemoveTextStrips(ref layout);
            layoutArgs = layout as ChannelLayoutArgs;
        }

        public void LayoutWindowNoMarkerTable(ChannelLayoutArgs layoutArgs)
        {
            if (this._markerTable != null)
            {
                this._markerTable.Hide();
            }

            // One percent of the width, by integer division, comes off the text rectangle: width
            // 400 gives 396, and widths under 100 lose nothing.
            int markerTableNone = layoutArgs.Size.Width / 100;

            this.TextRectangle = new Rectangle(
                layoutArgs.Location.X,
                layoutArgs.Location.Y,
                layoutArgs.Size.Width - markerTableNone,
                layoutArgs.Size.Height);

            this.RemoveChannelTextStrip(ref layoutArgs);

            this.LayoutWindow(layoutArgs, layoutArgs.WindowIndex);
        }

        #endregion
    }
}
