/*
 * Subclasses the EvreRex round combo box with a designer container. InitializeComponent creates
 * the container and sets the scale mode, and Dispose releases the container when disposing.
 */
using System.Windows.Forms;
using EvreRex.ComboBox;
using EvreRex.Common;

namespace ZENDARO.Gui.Common.Components
{
    /// <summary>
    /// Adds DPI auto-scaling to the EvreRex RoundComboBox so it scales like the other controls.
    /// </summary>
    public class RoundComboBox : EvreRex.ComboBox.RoundComboBox
    {
        private System.ComponentModel.IContainer components;

        #region Event Enter Key Up Event

        public event KeyEventHandler EnterKeyUpEvent;

        #endregion

        public RoundComboBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Releases the container before handing disposal to the base combo box.
        /// </summary>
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
            AutoScaleMode = AutoScaleMode.Dpi;
        }
    }
}
