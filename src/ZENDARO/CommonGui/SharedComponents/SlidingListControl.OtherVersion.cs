/*
 * Abstract UserControl for a list of ISlidingListItem entries. It has a help string, main-button
 * bitmaps for the normal and pressed states, pressed and loading flags, and Exit, Help and Main
 * action events. It overrides both OnPaint and OnPaintBackground.
 */
using System;
using ZENDARO.Common.PackedMarketplace;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class SlidingListControl : UserControl
    {
        public event EventHandler ExitAction;
        public event EventHandler HelpAction;
        public event EventHandler MainAction;
        /// <summary>
        /// Each subclass must supply this; TextContactsList is the subclass that overrides it.
        /// </summary>
        public abstract void LoadData();
        protected string btnHelp { set { } }
        protected Bitmap btnMain { set { } }
        protected Bitmap btnMain_Pressed { set { } }
        protected List<ISlidingListItem> internalDataList { set { } }
        protected bool isMainPressed { set { } }
        protected bool _IsDataLoading { set { } }
        public void Initialize_Scrolling() { }
        protected void CustomInvalidate() { }
        protected override void OnPaint(PaintEventArgs e) { }
        protected override void OnPaintBackground(PaintEventArgs e) { }
    }
}
