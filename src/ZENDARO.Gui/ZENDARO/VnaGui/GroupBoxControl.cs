/*
 * Panel that draws a one-pixel black border around its area on each paint, then lets the base
 * painting run.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.VnaGui
{
    public class GroupBoxControl : Panel
    {
        private System.ComponentModel.IContainer components;

        public GroupBoxControl()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Width and height shrink by one so a 100x50 panel's border ends on pixels 99 and 49,
            // still inside the panel.
            e.Graphics.DrawRectangle(new Pen(Color.Black), 0, 0, Width - 1, Height - 1);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
