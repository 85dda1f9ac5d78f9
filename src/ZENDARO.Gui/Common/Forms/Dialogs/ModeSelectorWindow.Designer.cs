namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    partial class ModeSelectorWindow
    {
        #region --- Windows Form Designer generated code ---

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // this
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ModeSelectorWindow";
            this.Size = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width - 100, 230);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
