namespace ZENDARO.Gui.Common.Components.TextViewer
{
    public partial class TouchTextViewer
    {
        private System.ComponentModel.IContainer components = null;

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
            this.touchList1 = new EvreRex.TouchList();
            this.rowStyle1 = new EvreRex.RowStyle();
            this.itemStyleText1 = new EvreRex.ItemStyleText();
            this.rowStyle2 = new EvreRex.RowStyle();
            this.itemStyleText2 = new EvreRex.ItemStyleText();
            this.rowStyle3 = new EvreRex.RowStyle();
            this.itemStyleText3 = new EvreRex.ItemStyleText();
            this.rowStyle4 = new EvreRex.RowStyle();
            this.itemStyleText4 = new EvreRex.ItemStyleText();
            this.rowStyle5 = new EvreRex.RowStyle();
            this.itemStyleText5 = new EvreRex.ItemStyleText();
            this.rowStyle6 = new EvreRex.RowStyle();
            this.itemStyleText6 = new EvreRex.ItemStyleText();
            this.rowStyle7 = new EvreRex.RowStyle();
            this.itemStyleText7 = new EvreRex.ItemStyleText();
            this.itemStyleText8 = new EvreRex.ItemStyleText();
            this.rowStyle8 = new EvreRex.RowStyle();
            this.itemStyleText9 = new EvreRex.ItemStyleText();
            this.itemStyleText10 = new EvreRex.ItemStyleText();
            this.rowStyle9 = new EvreRex.RowStyle();
            this.itemStyleText11 = new EvreRex.ItemStyleText();
            this.itemStyleImage1 = new EvreRex.ItemStyleImage();
            this.itemStyleText12 = new EvreRex.ItemStyleText();
            this.rowStyle10 = new EvreRex.RowStyle();
            this.itemStyleText13 = new EvreRex.ItemStyleText();
            this.itemStyleImage2 = new EvreRex.ItemStyleImage();
            this.itemStyleText14 = new EvreRex.ItemStyleText();
            this.rowStyle11 = new EvreRex.RowStyle();
            this.itemStyleText15 = new EvreRex.ItemStyleText();
            this.itemStyleText16 = new EvreRex.ItemStyleText();
            this.rowStyle12 = new EvreRex.RowStyle();
            this.itemStyleText17 = new EvreRex.ItemStyleText();
            this.rowStyle13 = new EvreRex.RowStyle();
            this.itemStyleText18 = new EvreRex.ItemStyleText();
            this.rowStyle14 = new EvreRex.RowStyle();
            this.itemStyleText19 = new EvreRex.ItemStyleText();
            this.itemStyleText20 = new EvreRex.ItemStyleText();
            this.rowStyle15 = new EvreRex.RowStyle();
            this.itemStyleText21 = new EvreRex.ItemStyleText();
            this.tImageList1 = new EvreRex.TImageList();
            this.SuspendLayout();
            this.itemStyleText7.MarginRight = 40;
            this.itemStyleText8.MarginLeft = 200;
            this.itemStyleText9.MarginRight = 40;
            this.itemStyleText10.MarginLeft = 200;
            this.itemStyleText11.MarginRight = 40;
            this.itemStyleImage1.MarginLeft = 200;
            this.itemStyleImage1.MarginRight = 260;
            this.itemStyleText12.MarginLeft = 260;
            this.itemStyleText13.MarginRight = 40;
            this.itemStyleImage2.MarginLeft = 200;
            this.itemStyleImage2.MarginRight = 260;
            this.itemStyleText14.MarginLeft = 260;
            this.itemStyleText15.MarginRight = 40;
            this.itemStyleText16.MarginLeft = 200;
            this.itemStyleText19.MarginRight = 40;
            this.itemStyleText20.MarginLeft = 200;
            // 
            // touchList1
            // 
            this.touchList1.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.touchList1.BackgroundEndColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.touchList1.BackgroundStartColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(202, 226, 176);
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.touchList1.Location = new System.Drawing.Point(0, 0);
            this.touchList1.Name = "touchList1";
            this.touchList1.NoDataText = ZENDARO.Gui.VnaLanguages.VnaLanguages.SM_Blank;
            this.touchList1.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.itemStyleText1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText2.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText3.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText4.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText5.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText6.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText7.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText8.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText9.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText10.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText11.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText12.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleImage1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText13.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleImage2.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText14.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText15.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText16.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText17.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText18.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText19.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText20.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText21.Alignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            // 
            // rowStyle1
            // 
            this.itemStyleText1.DisplayMember = "Text";
            this.itemStyleText1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText1.Name = "TextItem";
            this.rowStyle1.ItemStyles.Add(this.itemStyleText1);
            this.rowStyle1.Name = "normal_small";
            this.rowStyle1.RowHeight = 30;
            // 
            // rowStyle2
            // 
            this.itemStyleText2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText2.Name = "TextItem";
            this.rowStyle2.ItemStyles.Add(this.itemStyleText2);
            this.rowStyle2.Name = "normal_medium";
            this.rowStyle2.RowHeight = 35;
            // 
            // rowStyle3
            // 
            this.itemStyleText3.DisplayMember = "Text";
            this.itemStyleText3.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.itemStyleText3.Name = "TextItem";
            this.rowStyle3.ItemStyles.Add(this.itemStyleText3);
            this.rowStyle3.Name = "normal_large";
            this.rowStyle3.RowHeight = 40;
            // 
            // rowStyle4
            // 
            this.itemStyleText4.DisplayMember = "Text";
            this.itemStyleText4.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText4.ForeColor = System.Drawing.Color.Red;
            this.itemStyleText4.Name = "TextItem";
            this.rowStyle4.ItemStyles.Add(this.itemStyleText4);
            this.rowStyle4.Name = "error_small";
            this.rowStyle4.RowHeight = 30;
            // 
            // rowStyle5
            // 
            this.itemStyleText5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText5.ForeColor = System.Drawing.Color.Red;
            this.itemStyleText5.Name = "TextItem";
            this.rowStyle5.ItemStyles.Add(this.itemStyleText5);
            this.rowStyle5.Name = "error_medium";
            this.rowStyle5.RowHeight = 35;
            // 
            // rowStyle6
            // 
            this.itemStyleText6.DisplayMember = "Text";
            this.itemStyleText6.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.itemStyleText6.ForeColor = System.Drawing.Color.Red;
            this.itemStyleText6.Name = "TextItem";
            this.rowStyle6.ItemStyles.Add(this.itemStyleText6);
            this.rowStyle6.Name = "error_large";
            this.rowStyle6.RowHeight = 40;
            // 
            // rowStyle7
            // 
            this.itemStyleText7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText7.Name = "TextItem";
            this.itemStyleText8.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText8.Name = "TextItem2";
            this.rowStyle7.ItemStyles.Add(this.itemStyleText7);
            this.rowStyle7.ItemStyles.Add(this.itemStyleText8);
            this.rowStyle7.Name = "col_normal_medium";
            this.rowStyle7.RowHeight = 35;
            // 
            // rowStyle8
            // 
            this.itemStyleText9.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText9.Name = "TextItem";
            this.itemStyleText10.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText10.ForeColor = System.Drawing.Color.Red;
            this.itemStyleText10.Name = "TextItem2";
            this.rowStyle8.ItemStyles.Add(this.itemStyleText9);
            this.rowStyle8.ItemStyles.Add(this.itemStyleText10);
            this.rowStyle8.Name = "col_normal_medium_red";
            this.rowStyle8.RowHeight = 35;
            // 
            // rowStyle9
            // 
            this.itemStyleText11.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText11.Name = "TextItem";
            this.itemStyleImage1.Name = "ImageItem";
            this.itemStyleText12.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText12.ForeColor = System.Drawing.Color.Red;
            this.itemStyleText12.Name = "TextItem2";
            this.rowStyle9.ItemStyles.Add(this.itemStyleText11);
            this.rowStyle9.ItemStyles.Add(this.itemStyleImage1);
            this.rowStyle9.ItemStyles.Add(this.itemStyleText12);
            this.rowStyle9.Name = "col_normal_medium_red_image";
            this.rowStyle9.RowHeight = 35;
            // 
            // rowStyle10
            // 
            this.itemStyleText13.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText13.Name = "TextItem";
            this.itemStyleImage2.Name = "ImageItem";
            this.itemStyleText14.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText14.Name = "TextItem2";
            this.rowStyle10.ItemStyles.Add(this.itemStyleText13);
            this.rowStyle10.ItemStyles.Add(this.itemStyleImage2);
            this.rowStyle10.ItemStyles.Add(this.itemStyleText14);
            this.rowStyle10.Name = "col_normal_medium_image";
            this.rowStyle10.RowHeight = 35;
            // 
            // rowStyle11
            // 
            this.itemStyleText15.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText15.Name = "TextItem";
            this.itemStyleText16.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            this.itemStyleText16.Name = "TextItem2";
            this.rowStyle11.ItemStyles.Add(this.itemStyleText15);
            this.rowStyle11.ItemStyles.Add(this.itemStyleText16);
            this.rowStyle11.Name = "col_normal_small";
            this.rowStyle11.RowHeight = 28;
            // 
            // rowStyle12
            // 
            this.itemStyleText17.DisplayMember = "Text";
            this.itemStyleText17.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.itemStyleText17.Name = "TextItem";
            this.rowStyle12.ItemStyles.Add(this.itemStyleText17);
            this.rowStyle12.Name = "paragraph_medium";
            this.rowStyle12.RowHeight = 100;
            // 
            // rowStyle13
            // 
            this.itemStyleText18.DisplayMember = "Text";
            this.itemStyleText18.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular);
            this.itemStyleText18.Name = "TextItem";
            this.rowStyle13.ItemStyles.Add(this.itemStyleText18);
            this.rowStyle13.Name = "line_medium";
            this.rowStyle13.RowHeight = 25;
            // 
            // rowStyle14
            // 
            this.itemStyleText19.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.itemStyleText19.Name = "TextItem";
            this.itemStyleText20.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular);
            this.itemStyleText20.Name = "TextItem2";
            this.rowStyle14.ItemStyles.Add(this.itemStyleText19);
            this.rowStyle14.ItemStyles.Add(this.itemStyleText20);
            this.rowStyle14.Name = "col_normal_small_regular";
            this.rowStyle14.RowHeight = 25;
            // 
            // rowStyle15
            // 
            this.itemStyleText21.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.itemStyleText21.Name = "TextItem";
            this.rowStyle15.ItemStyles.Add(this.itemStyleText21);
            this.rowStyle15.Name = "line_medium_bold_center";
            this.rowStyle15.RowHeight = 28;
            this.touchList1.RowStyles.Add(this.rowStyle1);
            this.touchList1.RowStyles.Add(this.rowStyle2);
            this.touchList1.RowStyles.Add(this.rowStyle3);
            this.touchList1.RowStyles.Add(this.rowStyle4);
            this.touchList1.RowStyles.Add(this.rowStyle5);
            this.touchList1.RowStyles.Add(this.rowStyle6);
            this.touchList1.RowStyles.Add(this.rowStyle7);
            this.touchList1.RowStyles.Add(this.rowStyle8);
            this.touchList1.RowStyles.Add(this.rowStyle9);
            this.touchList1.RowStyles.Add(this.rowStyle10);
            this.touchList1.RowStyles.Add(this.rowStyle11);
            this.touchList1.RowStyles.Add(this.rowStyle12);
            this.touchList1.RowStyles.Add(this.rowStyle13);
            this.touchList1.RowStyles.Add(this.rowStyle14);
            this.touchList1.RowStyles.Add(this.rowStyle15);
            this.touchList1.ScrollBarColor = System.Drawing.Color.FromArgb(95, 95, 95);
            this.touchList1.SeparatorEnabled = false;
            this.touchList1.Size = new System.Drawing.Size(336, 575);
            this.touchList1.TabIndex = 0;
            // 
            // TouchTextViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.touchList1);
            this.Name = "TouchTextViewer";
            this.Size = new System.Drawing.Size(336, 575);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TouchTextViewerKeyDown);
            this.ResumeLayout(false);
        }

        private EvreRex.TouchList touchList1;
        private EvreRex.RowStyle rowStyle1;
        private EvreRex.ItemStyleText itemStyleText1;
        private EvreRex.RowStyle rowStyle2;
        private EvreRex.ItemStyleText itemStyleText2;
        private EvreRex.RowStyle rowStyle3;
        private EvreRex.ItemStyleText itemStyleText3;
        private EvreRex.RowStyle rowStyle4;
        private EvreRex.ItemStyleText itemStyleText4;
        private EvreRex.RowStyle rowStyle5;
        private EvreRex.ItemStyleText itemStyleText5;
        private EvreRex.RowStyle rowStyle6;
        private EvreRex.ItemStyleText itemStyleText6;
        private EvreRex.RowStyle rowStyle7;
        private EvreRex.ItemStyleText itemStyleText7;
        private EvreRex.ItemStyleText itemStyleText8;
        private EvreRex.RowStyle rowStyle8;
        private EvreRex.ItemStyleText itemStyleText9;
        private EvreRex.ItemStyleText itemStyleText10;
        private EvreRex.RowStyle rowStyle9;
        private EvreRex.ItemStyleText itemStyleText11;
        private EvreRex.ItemStyleText itemStyleText12;
        private EvreRex.ItemStyleImage itemStyleImage1;
        private EvreRex.RowStyle rowStyle10;
        private EvreRex.ItemStyleText itemStyleText13;
        private EvreRex.ItemStyleText itemStyleText14;
        private EvreRex.ItemStyleImage itemStyleImage2;
        private EvreRex.ItemStyleText itemStyleText15;
        private EvreRex.ItemStyleText itemStyleText16;
        private EvreRex.ItemStyleText itemStyleText17;
        private EvreRex.ItemStyleText itemStyleText18;
        private EvreRex.ItemStyleText itemStyleText19;
        private EvreRex.ItemStyleText itemStyleText20;
        private EvreRex.ItemStyleText itemStyleText21;
        private EvreRex.RowStyle rowStyle11;
        private EvreRex.RowStyle rowStyle12;
        private EvreRex.RowStyle rowStyle13;
        private EvreRex.RowStyle rowStyle14;
        private EvreRex.RowStyle rowStyle15;
        private EvreRex.TImageList tImageList1;
    }
}
