/*
 * Exposes the designer-built panel and bottom-docked label through two write-only setters:
 * BackgroundImg sets the panel's background image and Message sets the label's text. The
 * constructor runs InitializeComponent, which creates both child controls that the setters write
 * to.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Components.MessageBox
{
    /// <summary>
    /// 背景图像类
    /// </summary>
    public partial class BackgroundImageMessageBox : UserControl
    {
        /// <summary>
        /// 背景设置
        /// </summary>
        public Bitmap BackgroundImg
        {
            set{tPanel1.BackgroundImage = value;}
        }

        /// <summary>
        /// 文本信息
        /// </summary>
        public string Message
        {
            set { tLabel1.Text = value; }
        }
        
        /// <summary>
        /// 构造函数，初始化组件
        /// </summary>
        public BackgroundImageMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 释放所有正在使用的资源
        /// </summary>
        /// <param name="disposing">释放托管资源为true, 释放非托管资源请设置为false</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the components container; base.Dispose runs in either
            // case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
