namespace ZENDARO.Gui.Common.Forms.Dialogs.LanguageSelectorWindow
{
    partial class LanguageSelectorControl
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
            // LanguageSelectorControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "LanguageSelectorControl";
            this.Size = new System.Drawing.Size(746, 430);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
