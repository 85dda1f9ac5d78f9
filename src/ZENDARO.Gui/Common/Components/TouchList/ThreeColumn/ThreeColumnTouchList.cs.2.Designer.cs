namespace ZENDARO.Gui.Common.Components.TouchList.ThreeColumn
{
    using System.Drawing;
    using EvreRex;

    partial class ThreeColumnTouchList
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            EvreRex.RowStyle rowStyle6 = new EvreRex.RowStyle();
            EvreRex.ItemStyleRectangle itemStyleRectangle1 = new EvreRex.ItemStyleRectangle();
            this.itemStyleText1 = new EvreRex.ItemStyleText();
            this.itemStyleText2 = new EvreRex.ItemStyleText();
            this.itemStyleText3 = new EvreRex.ItemStyleText();
            EvreRex.RowStyle rowStyle7 = new EvreRex.RowStyle();
            EvreRex.ItemStyleRectangle itemStyleRectangle2 = new EvreRex.ItemStyleRectangle();
            this.itemStyleText4 = new EvreRex.ItemStyleText();
            this.itemStyleText5 = new EvreRex.ItemStyleText();
            this.itemStyleText6 = new EvreRex.ItemStyleText();
            EvreRex.RowStyle rowStyle8 = new EvreRex.RowStyle();
            EvreRex.ItemStyleRectangle itemStyleRectangle3 = new EvreRex.ItemStyleRectangle();
            this.touchList1 = new EvreRex.TouchList();
            this.SuspendLayout();
            // 
            // touchList1
            // 
            this.touchList1.OverScrollingEnabled = false;
            // 
            // itemStyleRectangle1
            // 
            itemStyleRectangle1.MarginBottom = 0;
            itemStyleRectangle1.MarginLeft = 0;
            itemStyleRectangle1.MarginRight = 0;
            itemStyleRectangle1.MarginTop = 0;
            // 
            // itemStyleText1
            // 
            this.itemStyleText1.MarginBottom = 1;
            this.itemStyleText1.MarginLeft = 0;
            this.itemStyleText1.MarginRight = 0;
            this.itemStyleText1.MarginTop = 1;
            // 
            // itemStyleText2
            // 
            this.itemStyleText2.MarginBottom = 1;
            this.itemStyleText2.MarginLeft = 230;
            this.itemStyleText2.MarginRight = 0;
            this.itemStyleText2.MarginTop = 1;
            // 
            // itemStyleText3
            // 
            this.itemStyleText3.MarginBottom = 1;
            this.itemStyleText3.MarginLeft = 460;
            this.itemStyleText3.MarginRight = 0;
            this.itemStyleText3.MarginTop = 1;
            // 
            // itemStyleRectangle2
            // 
            itemStyleRectangle2.MarginBottom = 0;
            itemStyleRectangle2.MarginLeft = 0;
            itemStyleRectangle2.MarginRight = 0;
            itemStyleRectangle2.MarginTop = 0;
            // 
            // itemStyleText4
            // 
            this.itemStyleText4.MarginBottom = 1;
            this.itemStyleText4.MarginLeft = 0;
            this.itemStyleText4.MarginRight = 0;
            this.itemStyleText4.MarginTop = 0;
            // 
            // itemStyleText5
            // 
            this.itemStyleText5.MarginBottom = 1;
            this.itemStyleText5.MarginLeft = 230;
            this.itemStyleText5.MarginRight = 0;
            this.itemStyleText5.MarginTop = 0;
            // 
            // itemStyleText6
            // 
            this.itemStyleText6.MarginBottom = 1;
            this.itemStyleText6.MarginLeft = 460;
            this.itemStyleText6.MarginRight = 0;
            this.itemStyleText6.MarginTop = 0;
            // 
            // itemStyleRectangle3
            // 
            itemStyleRectangle3.MarginBottom = 0;
            itemStyleRectangle3.MarginLeft = 0;
            itemStyleRectangle3.MarginRight = 0;
            itemStyleRectangle3.MarginTop = 0;
            // 
            // touchList1
            // 
            this.touchList1.GatheringItemEvent += new GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.BackColor = System.Drawing.Color.White;
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.GreenYellow;
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.touchList1.Location = new System.Drawing.Point(0, 0);
            this.touchList1.Name = "touchList1";
            itemStyleRectangle1.BorderColor = System.Drawing.Color.Transparent;
            itemStyleRectangle1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            itemStyleRectangle1.GradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            itemStyleRectangle1.Name = "Rectangle";
            itemStyleRectangle1.Radius = 0F;
            this.itemStyleText1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.itemStyleText1.DisplayMember = "Text";
            this.itemStyleText1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText1.Name = "ItemStyleText1";
            this.itemStyleText2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.itemStyleText2.DisplayMember = "Text";
            this.itemStyleText2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText2.Name = "ItemStyleText2";
            this.itemStyleText3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.itemStyleText3.DisplayMember = "Text";
            this.itemStyleText3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText3.Name = "ItemStyleText3";

            rowStyle6.ItemStyles.Add(itemStyleRectangle1);
            rowStyle6.ItemStyles.Add(this.itemStyleText1);
            rowStyle6.ItemStyles.Add(this.itemStyleText2);
            rowStyle6.ItemStyles.Add(this.itemStyleText3);
            rowStyle6.Name = "Title";
            rowStyle6.RowHeight = 30;
            itemStyleRectangle2.BorderColor = System.Drawing.Color.Transparent;
            itemStyleRectangle2.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            itemStyleRectangle2.GradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            itemStyleRectangle2.Name = "Rectangle";
            itemStyleRectangle2.Radius = 0F;
            this.itemStyleText4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(168)))), ((int)(((byte)(119)))));
            this.itemStyleText4.DisplayMember = "Text";
            this.itemStyleText4.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText4.Name = "ItemStyleText1";
            this.itemStyleText5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(225)))), ((int)(((byte)(176)))));
            this.itemStyleText5.DisplayMember = "Text";
            this.itemStyleText5.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText5.Name = "ItemStyleText2";
            this.itemStyleText6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(143)))), ((int)(((byte)(168)))), ((int)(((byte)(119)))));
            this.itemStyleText6.DisplayMember = "Text";
            this.itemStyleText6.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText6.Name = "ItemStyleText3";
            rowStyle7.ItemStyles.Add(itemStyleRectangle2);
            rowStyle7.ItemStyles.Add(this.itemStyleText4);
            rowStyle7.ItemStyles.Add(this.itemStyleText5);
            rowStyle7.ItemStyles.Add(this.itemStyleText6);
            rowStyle7.Name = "Item";
            rowStyle7.RowHeight = 30;
            itemStyleRectangle3.BorderColor = System.Drawing.Color.Transparent;
            itemStyleRectangle3.GradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(74)))), ((int)(((byte)(77)))), ((int)(((byte)(74)))));
            itemStyleRectangle3.GradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(33)))), ((int)(((byte)(33)))), ((int)(((byte)(33)))));
            itemStyleRectangle3.Name = "Rectangle";
            itemStyleRectangle3.Radius = 0F;
            rowStyle8.ItemStyles.Add(itemStyleRectangle3);
            this.touchList1.RowStyles.Add(rowStyle6);
            this.touchList1.RowStyles.Add(rowStyle7);
            this.touchList1.RowStyles.Add(rowStyle8);
            this.touchList1.SeparatorEnabled = false;
            this.touchList1.Size = new System.Drawing.Size(690, 279);
            this.touchList1.TabIndex = 0;
            this.touchList1.UseGradientBackground = false;
            this.touchList1.UseGradientCursor = false;
            // 
            // ThreeColumnTouchList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.touchList1);
            this.Name = "ThreeColumnTouchList";
            this.Size = new System.Drawing.Size(690, 279);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private EvreRex.TouchList touchList1;
        private ItemStyleText itemStyleText1;
        private ItemStyleText itemStyleText2;
        private ItemStyleText itemStyleText3;
        private ItemStyleText itemStyleText4;
        private ItemStyleText itemStyleText5;
        private ItemStyleText itemStyleText6;
    }
}
