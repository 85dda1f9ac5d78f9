using EvreRex.ToolBar;
namespace ZENDARO.Gui.Common.Menus
{
    partial class MenuKeyControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
          {
             System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuKeyControl));
             this.toolBar1 = new EvreRex.ToolBar.ToolBar();

                this.SuspendLayout();
                // 
                // toolBar1
                // 
                this.toolBar1.BackColor = System.Drawing.Color.Transparent;
                this.toolBar1.BorderColor = System.Drawing.Color.Transparent;
                this.toolBar1.BorderColorFocused = System.Drawing.Color.Transparent;
                this.toolBar1.DisplayCursor = false;
                this.toolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
                EvreRex.ToolBar.TImage image1 = new EvreRex.ToolBar.TImage();
                EvreRex.ToolBar.TImage image2 = new EvreRex.ToolBar.TImage();
                image1.ImageFromResx = "ZENDARO.Gui.Resources.button-grey-108-50.png";
                image1.Name = "NormalBig";
                image2.ImageFromResx = "ZENDARO.Gui.Resources.recessed-button-green-108-50.png";
                image2.Name = "SelectedBig";
                this.toolBar1.Images.Add(image1);
                this.toolBar1.Images.Add(image2);
                this.toolBar1.Location = new System.Drawing.Point(0, 0);
                this.toolBar1.Name = "toolBar1";
                this.toolBar1.BackgroundOpacityPercent = ((byte)(0));
                this.toolBar1.ShowToolsSeparators = false;
                this.toolBar1.Size = new System.Drawing.Size(690, 54);
                this.toolBar1.TabIndex = 0;
                this.toolBar1.ToolsPerPage = 6;
                this.toolBar1.UseGradientBackground = false;
                this.toolBar1.SelectedToolIndexChanged += new System.EventHandler(this.ToolBar1SelectedToolIndexChanged);
                this.toolBar1.SelectedToolPressedAgain += new System.EventHandler(this.ToolBar1SelectedToolPressedAgain);
                this.toolBar1.Paint += new System.Windows.Forms.PaintEventHandler(this.ToolBar1Paint);
                this.Controls.Add(this.toolBar1);

                // 
                // MenuKeyControl
                // 
                this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
                this.Name = "MenuKeyControl";
                this.Size = new System.Drawing.Size(690, 54);
                this.ResumeLayout(false);
          }
        #endregion

        private EvreRex.ToolBar.ToolBar toolBar1;
    }
}
