using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    partial class ImagePreviewDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.Panel();
            this.tPanel1 = new TPanel();
            this.MessagePanel = new System.Windows.Forms.Panel();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.panel2.SuspendLayout();
            this.tPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.tPanel1);
            this.panel2.Location = new System.Drawing.Point(10, 10);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(725, 420);
            // 
            // tPanel1
            // 
            this.tPanel1.Controls.Add(this.tLabel1);
            this.tPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.tPanel1.EnableDoubleBuffering = true;
            this.tPanel1.Location = new System.Drawing.Point(0, 0);
            this.tPanel1.Name = "tPanel1";
            this.tPanel1.Size = new System.Drawing.Size(584, 420);
            this.tPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel1Paint);
            // 
            // MessagePanel
            // 
            this.MessagePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Top)));
            this.MessagePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.MessagePanel.Location = new System.Drawing.Point(10, 436);
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size(725, 30);
            this.MessagePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.MessagePanelPaint);
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.tLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tLabel1.Location = new System.Drawing.Point(0, 0);
            this.tLabel1.MarginLeftRight = 0;
            this.tLabel1.MarginTopBottom = 0;
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(584, 24);
            this.tLabel1.TabIndex = 0;
            this.tLabel1.Text = "tLabel1";
            // 
            // ImagePreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.ClientSize = new System.Drawing.Size(745, 480);
            this.ControlBox = false;
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImagePreviewDialog";
            this.Text = "ImagePreviewDialog";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(ImagePreviewDialogKeyDown);
            this.panel2.ResumeLayout(false);
            this.tPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private TPanel tPanel1;
        private System.Windows.Forms.Panel MessagePanel;
        private TLabel tLabel1;
    }
}
