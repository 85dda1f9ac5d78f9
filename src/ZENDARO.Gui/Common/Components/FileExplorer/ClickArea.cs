/*
 * Pairs a Pathnode with a Region. Dispose releases the region and clears both references, so
 * afterwards both properties read null and a repeated call does nothing.
 */
using System;
using System.Drawing;

namespace ZENDARO.Gui.Common.Components.FileExplorer
{
    public class ClickArea : IDisposable
    {
        private Pathnode _node;
        private Region _region;

        public Pathnode Node
        {
            get { return _node; }
            set { _node = value; }
        }

        public Region Region
        {
            get { return _region; }
            set { _region = value; }
        }
        #region Dispose

        public void Dispose()
        {
            _node = null;
            if (_region != null)
            {
                _region.Dispose();
                _region = null;
            }
        }

        #endregion
    }
}
