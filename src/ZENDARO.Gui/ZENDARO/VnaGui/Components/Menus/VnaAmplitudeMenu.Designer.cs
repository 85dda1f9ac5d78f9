namespace ZENDARO.VnaGui.Components.Menus
{
    partial class VnaAmplitudeMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VnaAmplitudeMenu
            // 
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
