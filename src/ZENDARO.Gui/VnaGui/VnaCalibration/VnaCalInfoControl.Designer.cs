using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZENDARO.Gui.VnaGui.VnaCalibration
{
    partial class VnaCalInfoControl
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
            EvreRex.RowStyle rowStyle1 = new EvreRex.RowStyle();
            EvreRex.ItemStyleRectangle itemStyleRectangle1 = new EvreRex.ItemStyleRectangle();
            this.itemStyleText1 = new EvreRex.ItemStyleText();
            this.itemStyleText2 = new EvreRex.ItemStyleText();
            this.itemStyleText3 = new EvreRex.ItemStyleText();
            EvreRex.RowStyle rowStyle2 = new EvreRex.RowStyle();
            EvreRex.ItemStyleRectangle itemStyleRectangle2 = new EvreRex.ItemStyleRectangle();
            this.itemStyleText4 = new EvreRex.ItemStyleText();
            this.itemStyleText5 = new EvreRex.ItemStyleText();
            this.itemStyleText6 = new EvreRex.ItemStyleText();
            this.touchList1 = new EvreRex.TouchList();
            this.SuspendLayout();
            // 
            // touchList1
            // 
            this.touchList1.OverScrollingEnabled = false;
            itemStyleRectangle1.MarginBottom = 1;
            itemStyleRectangle1.MarginLeft = 0;
            itemStyleRectangle1.MarginRight = 1;
            this.itemStyleText1.MarginLeft = 20;
            this.itemStyleText1.MarginTop = 5;
            this.itemStyleText2.MarginLeft = 250;
            this.itemStyleText2.MarginTop = 5;
            this.itemStyleText3.MarginLeft = 480;
            this.itemStyleText3.MarginTop = 5;
            itemStyleRectangle2.MarginBottom = 0;
            itemStyleRectangle2.MarginLeft = 0;
            itemStyleRectangle2.MarginRight = 0;
            itemStyleRectangle2.MarginTop = 0;
            this.itemStyleText5.MarginLeft = 230;
            this.itemStyleText5.MarginRight = 0;
            this.itemStyleText6.MarginLeft = 460;
            this.itemStyleText6.MarginRight = 0;
            this.touchList1.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.AllRowsCount = 0;
            this.touchList1.BackColor = Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(37)))), ((int)(((byte)(37)))));
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.GreenYellow;
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Font = new Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.touchList1.Location = new Point(0, 0);
            this.touchList1.Name = "touchList1";
            itemStyleRectangle1.BackColor = Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            itemStyleRectangle1.FillColor = Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            itemStyleRectangle1.GradientBackground.Color1 = Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            itemStyleRectangle1.GradientBackground.Color2 = Color.Empty;
            itemStyleRectangle1.GradientBackground.Color3 = Color.Empty;
            itemStyleRectangle1.GradientBackground.Color4 = Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            itemStyleRectangle1.Name = "Rectangle";
            itemStyleRectangle1.Radius = 0F;
            this.itemStyleText1.DisplayMember = "Text";
            this.itemStyleText1.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText1.Name = "ItemStyleText1";
            this.itemStyleText2.DisplayMember = "Text";
            this.itemStyleText2.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText2.Name = "ItemStyleText2";
            this.itemStyleText3.DisplayMember = "Text";
            this.itemStyleText3.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText3.Name = "ItemStyleText3";
            rowStyle1.ItemStyles.Add(itemStyleRectangle1);
            rowStyle1.ItemStyles.Add(this.itemStyleText1);
            rowStyle1.ItemStyles.Add(this.itemStyleText2);
            rowStyle1.ItemStyles.Add(this.itemStyleText3);
            rowStyle1.Name = "Title";
            rowStyle1.RowHeight = 28;
            itemStyleRectangle2.BorderColor = Color.Transparent;
            itemStyleRectangle2.GradientBackground.Color1 = Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            itemStyleRectangle2.GradientBackground.Color2 = Color.Empty;
            itemStyleRectangle2.GradientBackground.Color3 = Color.Empty;
            itemStyleRectangle2.GradientBackground.Color4 = Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            itemStyleRectangle2.Name = "Rectangle";
            itemStyleRectangle2.Radius = 0F;
            this.itemStyleText4.BackColor = Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(255)))), ((int)(((byte)(12)))));
            this.itemStyleText4.DisplayMember = "Text";
            this.itemStyleText4.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText4.Name = "ItemStyleText1";
            this.itemStyleText5.BackColor = Color.FromArgb(((int)(((byte)(159)))), ((int)(((byte)(193)))), ((int)(((byte)(255)))));
            this.itemStyleText5.DisplayMember = "Text";
            this.itemStyleText5.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText5.Name = "ItemStyleText2";
            this.itemStyleText6.BackColor = Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(205)))), ((int)(((byte)(112)))));
            this.itemStyleText6.DisplayMember = "Text";
            this.itemStyleText6.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText6.Name = "ItemStyleText3";
            rowStyle2.ItemStyles.Add(itemStyleRectangle2);
            rowStyle2.ItemStyles.Add(this.itemStyleText4);
            rowStyle2.ItemStyles.Add(this.itemStyleText5);
            rowStyle2.ItemStyles.Add(this.itemStyleText6);
            rowStyle2.Name = "Item";
            rowStyle2.RowHeight = 30;
            this.touchList1.RowStyles.Add(rowStyle1);
            this.touchList1.RowStyles.Add(rowStyle2);
            this.touchList1.SelectedIndex = -1;
            this.touchList1.SeparatorEnabled = false;
            this.touchList1.Size = new Size(690, 279);
            this.touchList1.TabIndex = 0;
            this.touchList1.UseGradientBackground = false;
            this.touchList1.UseGradientCursor = false;

            // 
            // VnaCalInfoControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.touchList1);
            this.Name = "VnaCalInfoControl";
            this.Size = new Size(690, 279);
            this.Resize += new EventHandler(VnaCalInfoControlResize);
            this.ResumeLayout(false);

        }

        #endregion

        private EvreRex.TouchList touchList1;
        private EvreRex.ItemStyleText itemStyleText1;
        private EvreRex.ItemStyleText itemStyleText2;
        private EvreRex.ItemStyleText itemStyleText3;
        private EvreRex.ItemStyleText itemStyleText4;
        private EvreRex.ItemStyleText itemStyleText5;
        private EvreRex.ItemStyleText itemStyleText6;
    }
}
