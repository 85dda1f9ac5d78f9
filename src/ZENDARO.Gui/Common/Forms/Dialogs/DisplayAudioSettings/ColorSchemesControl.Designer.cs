using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components;

namespace ZENDARO.Gui.Common.Forms.Dialogs.DisplayAudioSettings
{
    partial class ColorSchemesControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new EvreRex.TransparentControls.TLabel();
            this.SchemesSelectionComboBox = new ZENDARO.Gui.Common.Components.RoundComboBox();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(201, 201, 201);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(220, 354);
            // 
            // label1
            // 
            this.label1.BackColor = Color.FromArgb(201, 201, 201);
            this.label1.Font = new Font("Arial", 10F, FontStyle.Bold);
            this.label1.Location = new Point(245, 18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(187, 40);
            this.label1.Text = "";
            this.label1.TextAlignVertical = StringAlignment.Center;
            // 
            // SchemesSelectionComboBox
            // 
            this.SchemesSelectionComboBox.ArrowBackgroundBottomColor = Color.FromArgb(88, 88, 88);
            this.SchemesSelectionComboBox.ArrowBackgroundTopColor = Color.FromArgb(88, 88, 88);
            this.SchemesSelectionComboBox.ArrowRegionWidth = 30;
            this.SchemesSelectionComboBox.BackgroundStartColor = Color.FromArgb(207, 207, 207);
            this.SchemesSelectionComboBox.BottomColor = Color.FromArgb(88, 88, 88);
            this.SchemesSelectionComboBox.CursorGradientBackground.Color1 = Color.FromArgb(202, 226, 176);
            this.SchemesSelectionComboBox.CursorGradientBackground.Color2 = Color.FromArgb(202, 226, 176);
            this.SchemesSelectionComboBox.CursorGradientBackground.Color3 = Color.FromArgb(202, 226, 176);
            this.SchemesSelectionComboBox.CursorGradientBackground.Color4 = Color.FromArgb(202, 226, 176);
            this.SchemesSelectionComboBox.FontInList = new Font("Arial", 12F, FontStyle.Regular);
            this.SchemesSelectionComboBox.ForeColor = Color.Black;
            this.SchemesSelectionComboBox.ListForeColor = SystemColors.ControlText;
            this.SchemesSelectionComboBox.ListForeColorSelected = SystemColors.ControlText;
            this.SchemesSelectionComboBox.Location = new Point(245, 66);
            this.SchemesSelectionComboBox.Name = "SchemesSelectionComboBox";
            this.SchemesSelectionComboBox.RowHeight = 40;
            this.SchemesSelectionComboBox.Size = new Size(187, 30);
            this.SchemesSelectionComboBox.TabIndex = 0;
            this.SchemesSelectionComboBox.SelectedItemPressed += new System.EventHandler(this.SchemesSelectionComboBoxSelectedItemPressed);
            this.SchemesSelectionComboBox.EnterKeyUpEvent += new KeyEventHandler(this.ComboBoxEnterKeyUpEvent);
            // 
            // ColorSchemesControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.SchemesSelectionComboBox);
            this.Name = "ColorSchemesControl";
            this.Size = new Size(500, 354);
            this.KeyDown += new KeyEventHandler(this.ColorSchemesControlKeyDown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private ZENDARO.Gui.Common.Components.RoundComboBox SchemesSelectionComboBox;
        private EvreRex.TransparentControls.TLabel label1;
    }
}
