using ZENDARO.Gui.Common.Components.TextViewer;
using ZENDARO.VnaGui.VnaGui;

namespace ZENDARO.Gui.Common.Forms.Dialogs.GPS
{
    partial class GPSWindow
    {
        #region Component Designer generated code
        private void InitializeComponent()
        {
            SuspendLayout();
            //
            // GPSWindow
            //
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Name = "GPSWindow";
            Size = new System.Drawing.Size(625, 390);
            ResumeLayout(false);
        }
        #endregion


    }
}
