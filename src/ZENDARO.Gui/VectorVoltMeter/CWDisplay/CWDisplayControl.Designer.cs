namespace ZENDARO.Gui.VectorVoltMeter.CWDisplay
{
    partial class CWDisplayControl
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
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.tLabel2 = new EvreRex.TransparentControls.TLabel();
            this.RelativeLabel1 = new EvreRex.TransparentControls.TLabel();
            this.RelativeLabel2 = new EvreRex.TransparentControls.TLabel();
            this.UnitLabel1 = new EvreRex.TransparentControls.TLabel();
            this.UnitLabel2 = new EvreRex.TransparentControls.TLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // tLabel1
            // 
            this.tLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tLabel1.BackColor = System.Drawing.Color.White;
            this.tLabel1.BackColorOpacity = ((byte)(250));
            this.tLabel1.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Regular);
            this.tLabel1.Location = new System.Drawing.Point(0, 0);
            this.tLabel1.MarginLeftRight = 10;
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(350, 156);
            this.tLabel1.Text = "--";
            this.tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // tLabel2
            // 
            this.tLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tLabel2.BackColor = System.Drawing.Color.White;
            this.tLabel2.BackColorOpacity = ((byte)(250));
            this.tLabel2.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Regular);
            this.tLabel2.Location = new System.Drawing.Point(0, 185);
            this.tLabel2.MarginLeftRight = 10;
            this.tLabel2.Name = "tLabel2";
            this.tLabel2.Size = new System.Drawing.Size(350, 156);
            this.tLabel2.Text = "--";
            this.tLabel2.TextAlignHorizontal = System.Drawing.StringAlignment.Far;
            this.tLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(97)))), ((int)(((byte)(97)))));
            this.panel1.Location = new System.Drawing.Point(0, 180);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 4);
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel1Paint);
            // 
            // RelativeLabel1
            // 
            this.RelativeLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.RelativeLabel1.BackColor = System.Drawing.Color.White;
            this.RelativeLabel1.BackColorOpacity = ((byte)(250));
            this.RelativeLabel1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.RelativeLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            this.RelativeLabel1.Location = new System.Drawing.Point(0, 156);
            this.RelativeLabel1.MarginTopBottom = 2;
            this.RelativeLabel1.Name = "RelativeLabel1";
            this.RelativeLabel1.Size = new System.Drawing.Size(480, 24);
            this.RelativeLabel1.Text = "";
            // 
            // RelativeLabel2
            // 
            this.RelativeLabel2.BackColor = System.Drawing.Color.White;
            this.RelativeLabel2.BackColorOpacity = ((byte)(250));
            this.RelativeLabel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.RelativeLabel2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.RelativeLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(180)))), ((int)(((byte)(0)))));
            this.RelativeLabel2.Location = new System.Drawing.Point(0, 356);
            this.RelativeLabel2.MarginTopBottom = 2;
            this.RelativeLabel2.Name = "RelativeLabel2";
            this.RelativeLabel2.Size = new System.Drawing.Size(480, 24);
            this.RelativeLabel2.Text = "";
            // 
            // UnitLabel1
            // 
            this.UnitLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UnitLabel1.BackColor = System.Drawing.Color.White;
            this.UnitLabel1.BackColorOpacity = ((byte)(250));
            this.UnitLabel1.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Regular);
            this.UnitLabel1.Location = new System.Drawing.Point(351, 0);
            this.UnitLabel1.MarginLeftRight = 2;
            this.UnitLabel1.Name = "UnitLabel1";
            this.UnitLabel1.Size = new System.Drawing.Size(129, 156);
            this.UnitLabel1.Text = "--";
            this.UnitLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // UnitLabel2
            // 
            this.UnitLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UnitLabel2.BackColor = System.Drawing.Color.White;
            this.UnitLabel2.BackColorOpacity = ((byte)(250));
            this.UnitLabel2.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Regular);
            this.UnitLabel2.Location = new System.Drawing.Point(351, 185);
            this.UnitLabel2.MarginLeftRight = 2;
            this.UnitLabel2.Name = "UnitLabel2";
            this.UnitLabel2.Size = new System.Drawing.Size(131, 156);
            this.UnitLabel2.Text = "--";
            this.UnitLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // CWDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.UnitLabel2);
            this.Controls.Add(this.tLabel2);
            this.Controls.Add(this.RelativeLabel1);
            this.Controls.Add(this.UnitLabel1);
            this.Controls.Add(this.tLabel1);
            this.Controls.Add(this.RelativeLabel2);
            this.Name = "CWDisplayControl";
            this.Size = new System.Drawing.Size(480, 380);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private EvreRex.TransparentControls.TLabel tLabel1;
        private EvreRex.TransparentControls.TLabel tLabel2;
        private EvreRex.TransparentControls.TLabel RelativeLabel1;
        private EvreRex.TransparentControls.TLabel RelativeLabel2;
        private EvreRex.TransparentControls.TLabel UnitLabel1;
        private EvreRex.TransparentControls.TLabel UnitLabel2;
    }
}
