namespace ZENDARO.Gui.Common.Components.FileExplorer
{
	partial class ExplorerColumnHeader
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
            this.Header = new EvreRex.TransparentControls.TPictureBox();
            this.SuspendLayout();
            // 
            // Header
            // 
            this.Header.BackColor = System.Drawing.Color.Transparent;
            this.Header.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Header.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Header.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.Header.StretchImage = true;
            this.Header.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.Header.Location = new System.Drawing.Point(0, 0);
            this.Header.Name = "Header";
            this.Header.Size = new System.Drawing.Size(150, 34);
            this.Header.TabIndex = 0;
            this.Header.Text = "tPictureBox1";
            this.Header.Click += new System.EventHandler(this.HeaderClick);
            // 
            // ExplorerColumnHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.Header);
            this.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Name = "ExplorerColumnHeader";
            this.Size = new System.Drawing.Size(150, 34);
            this.ResumeLayout(false);
		}

        #endregion

        private EvreRex.TransparentControls.TPictureBox Header;

	}
}
