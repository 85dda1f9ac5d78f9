using EvreRex;
using Alignment = EvreRex.Common.Layout.Alignment;
namespace ZENDARO.Gui.VectorVoltMeter.TableDisplay
{
    partial class TableDisplayControl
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
            this.touchList1 = new EvreRex.TouchList();
            this.tImage1 = new EvreRex.TImage();
            this.tImage2 = new EvreRex.TImage();
            this.tImageList1 = new EvreRex.TImageList();
            this.SuspendLayout();
            // touchList1
            this.touchList1.AllRowsCount = 13;
            this.touchList1.BackColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.touchList1.BackgroundEndColor = System.Drawing.Color.YellowGreen;
            this.touchList1.BackgroundStartColor = System.Drawing.Color.GreenYellow;
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.White;
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.White;
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.White;
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.White;
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Location = new System.Drawing.Point(0, 0);
            this.touchList1.Name = "touchList1";
            this.touchList1.OverScrollingEnabled = false;
            this.touchList1.SeparatorColor = System.Drawing.Color.FromArgb(37, 37, 37);
            this.touchList1.Size = new System.Drawing.Size(480, 380);
            this.touchList1.TabIndex = 1;
            this.touchList1.UseGradientBackground = false;
            this.touchList1.Resize += new System.EventHandler(this.TouchList1Resize);
            this.touchList1.SelectedItemPressed += new System.EventHandler(this.TouchList1SelectedItemPressed);
            
            ItemStyleText itemStyleText = new ItemStyleText { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText.Alignment = Alignment.MiddleRight;
            itemStyleText.DisplayMember = "Measurement";
            itemStyleText.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            itemStyleText.MarginLeft = 1;
            itemStyleText.MarginRight = 380;
            itemStyleText.Name = "ItemStyleText1";
            ItemStyleText itemStyleText2 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText2.Alignment = Alignment.MiddleCenter;
            itemStyleText2.DisplayMember = "Absolute1";
            itemStyleText2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            itemStyleText2.MarginLeft = 102;
            itemStyleText2.MarginRight = 285;
            itemStyleText2.Name = "ItemStyleText2";
            ItemStyleText itemStyleText3 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText3.Alignment = Alignment.MiddleCenter;
            itemStyleText3.DisplayMember = "Absolute2";
            itemStyleText3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            itemStyleText3.MarginLeft = 197;
            itemStyleText3.MarginRight = 190;
            itemStyleText3.Name = "ItemStyleText3";
            ItemStyleText itemStyleText4 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText4.Alignment = Alignment.MiddleCenter;
            itemStyleText4.DisplayMember = "Relative1";
            itemStyleText4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            itemStyleText4.MarginLeft = 292;
            itemStyleText4.MarginRight = 95;
            itemStyleText4.Name = "ItemStyleText4";
            ItemStyleText itemStyleText5 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText5.Alignment = Alignment.MiddleCenter;
            itemStyleText5.DisplayMember = "Relative2";
            itemStyleText5.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Bold);
            itemStyleText5.MarginLeft = 386;
            itemStyleText5.MarginRight = 1;
            itemStyleText5.Name = "ItemStyleText5";
            
            RowStyle rowStyle1 = new RowStyle();
            rowStyle1.ItemStyles.Add(itemStyleText);
            rowStyle1.ItemStyles.Add(itemStyleText2);
            rowStyle1.ItemStyles.Add(itemStyleText3);
            rowStyle1.ItemStyles.Add(itemStyleText4);
            rowStyle1.ItemStyles.Add(itemStyleText5);
            rowStyle1.Name = "Title";
            rowStyle1.RowHeight = 26;

            ItemStyleImage itemStyleImage = new ItemStyleImage { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleImage.Alignment = Alignment.MiddleLeft;
            itemStyleImage.MarginBottom = 1;
            itemStyleImage.MarginLeft = 1;
            itemStyleImage.MarginRight = 440;
            itemStyleImage.MarginTop = 1;
            itemStyleImage.Name = "ItemStyleImage1";

            ItemStyleText itemStyleText6 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText6.Alignment = Alignment.MiddleCenter;
            itemStyleText6.DisplayMember = "Measurement";
            itemStyleText6.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            itemStyleText6.MarginBottom = 1;
            itemStyleText6.MarginLeft = 35;
            itemStyleText6.MarginRight = 380;
            itemStyleText6.MarginTop = 1;
            itemStyleText6.Name = "ItemStyleText1";
            ItemStyleText itemStyleText7 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(255, 205, 12) };
            itemStyleText7.Alignment = Alignment.MiddleCenter;
            itemStyleText7.DisplayMember = "Absolute1";
            itemStyleText7.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            itemStyleText7.MarginBottom = 1;
            itemStyleText7.MarginLeft = 102;
            itemStyleText7.MarginRight = 285;
            itemStyleText7.MarginTop = 1;
            itemStyleText7.Name = "ItemStyleText2";
            ItemStyleText itemStyleText8 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(255, 205, 12) };
            itemStyleText8.Alignment = Alignment.MiddleCenter;
            itemStyleText8.DisplayMember = "Absolute2";
            itemStyleText8.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            itemStyleText8.MarginBottom = 1;
            itemStyleText8.MarginLeft = 197;
            itemStyleText8.MarginRight = 190;
            itemStyleText8.MarginTop = 1;
            itemStyleText8.Name = "ItemStyleText3";
            ItemStyleText itemStyleText9 = new ItemStyleText 
                                           { BackColor = System.Drawing.Color.FromArgb(143, 168, 119) };
            itemStyleText9.Alignment = Alignment.MiddleCenter;
            itemStyleText9.DisplayMember = "Relative1";
            itemStyleText9.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            itemStyleText9.MarginBottom = 1;
            itemStyleText9.MarginLeft = 292;
            itemStyleText9.MarginRight = 95;
            itemStyleText9.MarginTop = 1;
            itemStyleText9.Name = "ItemStyleText4";
            ItemStyleText itemStyleText10 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(143, 168, 119) };
            itemStyleText10.Alignment = Alignment.MiddleCenter;
            itemStyleText10.DisplayMember = "Relative2";
            itemStyleText10.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            itemStyleText10.MarginBottom = 1;
            itemStyleText10.MarginLeft = 386;
            itemStyleText10.MarginRight = 1;
            itemStyleText10.MarginTop = 1;
            itemStyleText10.Name = "ItemStyleText5";
            
            RowStyle rowStyle2 = new RowStyle();
            rowStyle2.ItemStyles.Add(itemStyleImage);
            rowStyle2.ItemStyles.Add(itemStyleText6);
            rowStyle2.ItemStyles.Add(itemStyleText7);
            rowStyle2.ItemStyles.Add(itemStyleText8);
            rowStyle2.ItemStyles.Add(itemStyleText9);
            rowStyle2.ItemStyles.Add(itemStyleText10);
            rowStyle2.Name = "Stored";
            rowStyle2.RowHeight = 28;
            rowStyle2.ShowCursorInDesigner = true;

            ItemStyleImage itemStyleImage2 = new ItemStyleImage { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleImage2.Alignment = Alignment.MiddleLeft;
            itemStyleImage2.MarginBottom = 1;
            itemStyleImage2.MarginLeft = 1;
            itemStyleImage2.MarginRight = 440;
            itemStyleImage2.MarginTop = 1;
            itemStyleImage2.Name = "ItemStyleImage1";

            ItemStyleText itemStyleText11 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(201, 201, 201) };
            itemStyleText11.Alignment = Alignment.MiddleCenter;
            itemStyleText11.DisplayMember = "Measurement";
            itemStyleText11.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            itemStyleText11.MarginBottom = 1;
            itemStyleText11.MarginLeft = 35;
            itemStyleText11.MarginRight = 380;
            itemStyleText11.MarginTop = 1;
            itemStyleText11.Name = "ItemStyleText1";
            ItemStyleText itemStyleText12 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(255, 205, 12) };
            itemStyleText12.Alignment = Alignment.MiddleCenter;
            itemStyleText12.DisplayMember = "Absolute1";
            itemStyleText12.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            itemStyleText12.MarginBottom = 1;
            itemStyleText12.MarginLeft = 102;
            itemStyleText12.MarginRight = 285;
            itemStyleText12.MarginTop = 1;
            itemStyleText12.Name = "ItemStyleText2";
            ItemStyleText itemStyleText13 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(255, 205, 12) };
            itemStyleText13.Alignment = Alignment.MiddleCenter;
            itemStyleText13.DisplayMember = "Absolute2";
            itemStyleText13.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            itemStyleText13.MarginBottom = 1;
            itemStyleText13.MarginLeft = 197;
            itemStyleText13.MarginRight = 190;
            itemStyleText13.MarginTop = 1;
            itemStyleText13.Name = "ItemStyleText3";
            ItemStyleText itemStyleText14 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(143, 168, 119) };
            itemStyleText14.Alignment = Alignment.MiddleCenter;
            itemStyleText14.DisplayMember = "Relative1";
            itemStyleText14.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            itemStyleText14.MarginBottom = 1;
            itemStyleText14.MarginLeft = 292;
            itemStyleText14.MarginRight = 95;
            itemStyleText14.MarginTop = 1;
            itemStyleText14.Name = "ItemStyleText4";
            ItemStyleText itemStyleText15 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.FromArgb(143, 168, 119) };
            itemStyleText15.Alignment = Alignment.MiddleCenter;
            itemStyleText15.DisplayMember = "Relative2";
            itemStyleText15.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            itemStyleText15.MarginBottom = 1;
            itemStyleText15.MarginLeft = 386;
            itemStyleText15.MarginRight = 1;
            itemStyleText15.MarginTop = 1;
            itemStyleText15.Name = "ItemStyleText5";
           
            RowStyle rowStyle3 = new RowStyle();
            rowStyle3.ItemStyles.Add(itemStyleImage2);
            rowStyle3.ItemStyles.Add(itemStyleText11);
            rowStyle3.ItemStyles.Add(itemStyleText12);
            rowStyle3.ItemStyles.Add(itemStyleText13);
            rowStyle3.ItemStyles.Add(itemStyleText14);
            rowStyle3.ItemStyles.Add(itemStyleText15);
            rowStyle3.Name = "Actived";
            rowStyle3.RowHeight = 30;

            ItemStyleImage itemStyleImage4 = new ItemStyleImage { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleImage4.MarginBottom = 1;
            itemStyleImage4.MarginLeft = 1;
            itemStyleImage4.MarginRight = 440;
            itemStyleImage4.MarginTop = 1;
            itemStyleImage4.Name = "ItemStyleImage1";
            itemStyleImage4.StretchImage = false;

            ItemStyleText itemStyleText16 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleText16.Alignment = Alignment.MiddleCenter;
            itemStyleText16.DisplayMember = "Measurement";
            itemStyleText16.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            itemStyleText16.MarginBottom = 1;
            itemStyleText16.MarginLeft = 35;
            itemStyleText16.MarginRight = 380;
            itemStyleText16.MarginTop = 1;
            itemStyleText16.Name = "ItemStyleText1";
            ItemStyleText itemStyleText17 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleText17.Alignment = Alignment.MiddleCenter;
            itemStyleText17.DisplayMember = "Absolute1";
            itemStyleText17.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            itemStyleText17.MarginBottom = 1;
            itemStyleText17.MarginLeft = 102;
            itemStyleText17.MarginRight = 285;
            itemStyleText17.MarginTop = 1;
            itemStyleText17.Name = "ItemStyleText2";
            ItemStyleText itemStyleText18 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleText18.Alignment = Alignment.MiddleCenter;
            itemStyleText18.DisplayMember = "Absolute2";
            itemStyleText18.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            itemStyleText18.MarginBottom = 1;
            itemStyleText18.MarginLeft = 197;
            itemStyleText18.MarginRight = 190;
            itemStyleText18.MarginTop = 1;
            itemStyleText18.Name = "ItemStyleText3";
            ItemStyleText itemStyleText19 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleText19.Alignment = Alignment.MiddleCenter;
            itemStyleText19.DisplayMember = "Relative1";
            itemStyleText19.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            itemStyleText19.MarginBottom = 1;
            itemStyleText19.MarginLeft = 292;
            itemStyleText19.MarginRight = 95;
            itemStyleText19.MarginTop = 1;
            itemStyleText19.Name = "ItemStyleText4";
            ItemStyleText itemStyleText20 = new ItemStyleText 
                                            { BackColor = System.Drawing.Color.Cornsilk };
            itemStyleText20.Alignment = Alignment.MiddleCenter;
            itemStyleText20.DisplayMember = "Relative2";
            itemStyleText20.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            itemStyleText20.MarginBottom = 1;
            itemStyleText20.MarginLeft = 386;
            itemStyleText20.MarginRight = 1;
            itemStyleText20.MarginTop = 1;
            itemStyleText20.Name = "ItemStyleText5";

            RowStyle rowStyle4 = new RowStyle();
            rowStyle4.ItemStyles.Add(itemStyleImage4);
            rowStyle4.ItemStyles.Add(itemStyleText16);
            rowStyle4.ItemStyles.Add(itemStyleText17);
            rowStyle4.ItemStyles.Add(itemStyleText18);
            rowStyle4.ItemStyles.Add(itemStyleText19);
            rowStyle4.ItemStyles.Add(itemStyleText20);
            rowStyle4.Name = "Lived";
            rowStyle4.RowHeight = 28;

            this.touchList1.RowStyles.Add(rowStyle1);
            this.touchList1.RowStyles.Add(rowStyle2);
            this.touchList1.RowStyles.Add(rowStyle3);
            this.touchList1.RowStyles.Add(rowStyle4);

            this.touchList1.GatheringItemEvent += new GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.SelectedIndexChanged += new SelectedIndexChangedEventHandler(this.TouchList1SelectedIndexChanged);
            this.touchList1.RowItemClicked += new RowItemClickedEventHandler(this.TouchList1RowItemClicked);
            // tImageList1
            this.tImageList1.Images.Add(this.tImage2);
            this.tImageList1.Images.Add(this.tImage1);
            // tImage2
            this.tImage2.Name = "unlocked";
            this.tImage2.ImageFromResx = "EasyTestUnlock.png";
            // tImage1
            this.tImage1.Name = "locked";
            this.tImage1.ImageFromResx = "EasyTestLock.png";
            

            // TableDisplayControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.touchList1);
            this.Name = "TableDisplayControl";
            this.Size = new System.Drawing.Size(480, 380);
            this.ResumeLayout(false);
        }


        #endregion

        private TouchList touchList1;
        private TImage tImage1;
        private TImage tImage2;
        private TImageList tImageList1;

    }
}
