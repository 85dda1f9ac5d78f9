/*
 * Base for dialog forms that close when Escape is pressed. InitializeComponent turns on KeyPreview
 * and wires the form's KeyDown and KeyPress to two virtual handlers, so a derived dialog can
 * override them and see keys before the focused child control does.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZENDARO.Gui.Common.Forms.Dialogs
{
    /// <summary>
    /// Dialog Form
    /// ESC key를 누를 경우 close.
    /// </summary>
    public class BaseDialogs : EvreRex.TransparentControls.TForm
    {
        private IContainer components;
        readonly object _lockObj = new object();

        public BaseDialogs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Escape closes the dialog. KeyPreview = true lets this run even while a child control has
        /// focus.
        /// </summary>
        protected virtual void BaseDialogsKeyDown(object sender, KeyEventArgs e)
        {
            bool handled;
            // The key test and Close run under _lockObj, and the handled flag is applied to the
            // event only after the lock is released.
            lock (_lockObj)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    handled = true;

                    Close();
                }
                else
                {
                    handled = false;
                }
            }
            // Only Escape is marked handled, so every other key still reaches the focused control.
            if (handled) e.Handled = true;
        }

        /// <summary>
        /// Empty hook wired to KeyPress, left for derived dialogs to override.
        /// </summary>
        protected virtual void BaseDialogsKeyPress(object sender, KeyPressEventArgs e)
        {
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
            this.SuspendLayout();
            // 
            // BaseDialogs
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(192, 192, 192);
            this.ClientSize = new Size(640, 480);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.Location = new Point(80, 50);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseDialogs";
            this.KeyPress += new KeyPressEventHandler(this.BaseDialogsKeyPress);
            this.KeyDown += new KeyEventHandler(this.BaseDialogsKeyDown);
            this.ResumeLayout(false);
        }
    }
}
