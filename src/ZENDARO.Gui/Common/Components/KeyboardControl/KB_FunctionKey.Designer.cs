namespace ZENDARO.Gui.Common.Components.KeyboardControl
{
	partial class KB_FunctionKey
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

            this.tPictureBox1.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseDown);
            this.tPictureBox1.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseUp);

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KB_FunctionKey));
            this.tPictureBox1 = new EvreRex.TransparentControls.TPictureBox();
            this.SuspendLayout();
            // 
            // tPictureBox1
            // 
            this.tPictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.tPictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tPictureBox1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.tPictureBox1.Location = new System.Drawing.Point(0, 0);
            this.tPictureBox1.Name = "tPictureBox1";
            this.tPictureBox1.Size = new System.Drawing.Size(78, 60);
            this.tPictureBox1.StretchImage = true;
            this.tPictureBox1.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.tPictureBox1.TabIndex = 0;
            this.tPictureBox1.Text = "";
            this.tPictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseDown);
            this.tPictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PictureBox1MouseUp);
            // 
            // KB_FunctionKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.Controls.Add(this.tPictureBox1);
            this.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.Name = "KB_FunctionKey";
            this.Size = new System.Drawing.Size(78, 60);
            this.ResumeLayout(false);
		}

		#endregion

        private EvreRex.TransparentControls.TPictureBox tPictureBox1;
        
	}
}
