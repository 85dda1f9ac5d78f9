
namespace ZENDARO.Gui.Common.Components
{
    partial class TouchListComboBox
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

        private EvreRex.TransparentControls.TPictureBox SelectionPictureBox;
        private EvreRex.TouchListLite SelectionList;
        private EvreRex.TransparentControls.TVistaButton FieldButton;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.FieldButton = new EvreRex.TransparentControls.TVistaButton();
            this.SelectionPictureBox = new EvreRex.TransparentControls.TPictureBox();
            this.SelectionList = new EvreRex.TouchListLite();
            this.SuspendLayout();
            // 
            // tPictureBox1
            // 
            this.SelectionPictureBox.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.SelectionPictureBox.ImageResx = "ArrowDownButton.png";
            // 
            // tVistaButton1
            // 
            this.FieldButton.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.SelectionPictureBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.SelectionPictureBox.Location = new System.Drawing.Point(225, 0);
            this.SelectionPictureBox.Name = "SelectionPictureBox";
            this.SelectionPictureBox.Size = new System.Drawing.Size(40, 40);
            this.SelectionPictureBox.TabIndex = 0;
            this.SelectionPictureBox.Text = "";
            this.SelectionPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tPictureBox1_MouseDown);
            this.SelectionPictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tPictureBox1_MouseUp);
            this.FieldButton.BorderColor = System.Drawing.Color.Black;
            this.FieldButton.BorderColorDisabled = System.Drawing.Color.Black;
            this.FieldButton.BorderColorFocused = System.Drawing.Color.Yellow;
            this.FieldButton.BorderColorPressed = System.Drawing.Color.Black;
            this.FieldButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FieldButton.GradientBackground.Color1 = System.Drawing.Color.White;
            this.FieldButton.GradientBackground.Color2 = System.Drawing.Color.White;
            this.FieldButton.GradientBackground.Color3 = System.Drawing.Color.White;
            this.FieldButton.GradientBackground.Color4 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundDisabled.Color1 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundDisabled.Color2 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundDisabled.Color3 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundDisabled.Color4 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundFocused.Color1 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundFocused.Color2 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundFocused.Color3 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundFocused.Color4 = System.Drawing.Color.White;
            this.FieldButton.GradientBackgroundPressed.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.FieldButton.GradientBackgroundPressed.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.FieldButton.GradientBackgroundPressed.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.FieldButton.GradientBackgroundPressed.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.FieldButton.Location = new System.Drawing.Point(0, 0);
            this.FieldButton.Name = "FieldButton";
            this.FieldButton.Radius = 0F;
            this.FieldButton.Size = new System.Drawing.Size(225, 40);
            this.FieldButton.TabIndex = 1;
            this.FieldButton.Text = "tVistaButton1";
            // 
            // selectionList
            // 
            this.SelectionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectionList.Location = new System.Drawing.Point(0, 40);
            this.SelectionList.Name = "SelectionList";
            this.SelectionList.Size = new System.Drawing.Size(265, 150);
            this.SelectionList.TabIndex = 2;
            // 
            // TouchListComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.SelectionList);
            this.Controls.Add(this.FieldButton);
            this.Controls.Add(this.SelectionPictureBox);
            this.Name = "TouchListComboBox";
            this.Size = new System.Drawing.Size(265, 40);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
