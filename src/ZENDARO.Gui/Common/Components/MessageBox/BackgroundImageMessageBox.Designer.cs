using System.Drawing;
using EvreRex.TransparentControls;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.MessageBox
{
    /// <summary>
    /// 提示背景图像
    /// </summary>
    public partial class BackgroundImageMessageBox
    {
        #region Methonds

        /// <summary>
        /// 自动生成的方法，初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            this.tPanel1 = new EvreRex.TransparentControls.TPanel();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.tPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tPanel1
            // 
            this.tPanel1.BackColor = Color.FromArgb(255, 255, 255);
            this.tPanel1.Controls.Add(this.tLabel1);
            this.tPanel1.Dock = DockStyle.Fill;
            this.tPanel1.Location = new Point(0, 0);
            this.tPanel1.Name = "tPanel1";
            this.tPanel1.Size = new Size(146, 146);
            this.tPanel1.StretchBackground = false;
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = Color.Transparent;
            this.tLabel1.Dock = DockStyle.Bottom;
            this.tLabel1.Font = new Font("Arial", 11F, FontStyle.Bold);
            this.tLabel1.Location = new Point(0, 120);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new Size(146, 26);
            this.tLabel1.Text = "";
            // 
            // BackgroundImageControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.tPanel1);
            this.Font = new Font("Arial", 11F, FontStyle.Regular);
            this.Name = "BackgroundImageControl";
            this.Size = new Size(146, 146);
            this.tPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private TPanel tPanel1;
        private TLabel tLabel1;
        #endregion
    }
}
