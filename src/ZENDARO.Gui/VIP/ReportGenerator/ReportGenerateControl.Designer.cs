#region

using EvreRex;

#endregion

namespace ZENDARO.Gui.VIP.ReportGenerator
{
    partial class ReportGenerateControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportGenerateControl));
            EvreRex.RowStyle rowStyle = new EvreRex.RowStyle();
            EvreRex.ItemStyleCheckBox itemStyleCheckBox = new EvreRex.ItemStyleCheckBox();
            EvreRex.ItemStyleText itemStyleText = new EvreRex.ItemStyleText();
            this.CheckBoxImageList = new EvreRex.TImageList();
            this.Unchecked = new EvreRex.TImage();
            this.Checked = new EvreRex.TImage();
            this.ReportNameLabel = new EvreRex.TransparentControls.TLabel();
            this.ReportNameLabel2 = new EvreRex.TransparentControls.TLabel();
            this.LocationLabel = new EvreRex.TransparentControls.TLabel();
            this.touchList1 = new EvreRex.TouchList();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.LocationButton = new EvreRex.TransparentControls.TImageButton();
            this.IncludeResultCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.IncludeDetailCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.IncludeCurrentCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.BrowseLogoButton = new EvreRex.TransparentControls.TImageButton();
            this.HeaderCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // ReportNameLabel
            //
            this.ReportNameLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            //
            // LocationLabel
            //
            this.LocationLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            //
            // LocationButton
            //
            this.LocationButton.WrapperMode = EvreRex.TransparentControls.WrapperMode.FixedHeight;
            //
            // IncludeResultCheckBox
            //
            this.IncludeResultCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.Left;
            //
            // IncludeDetailCheckBox
            //
            this.IncludeDetailCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.Left;
            //
            // IncludeCurrentCheckBox
            //
            this.IncludeCurrentCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.Left;
            //
            // itemStyleCheckBox
            //
            itemStyleCheckBox.Alignment = EvreRex.Common.Layout.Alignment.Left;
            itemStyleCheckBox.TImageList = this.CheckBoxImageList;
            //
            // itemStyleText
            //
            itemStyleText.Alignment = EvreRex.Common.Layout.Alignment.Left;
            itemStyleText.MarginLeft = 40;
            this.touchList1.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.RowItemClicked += new EvreRex.RowItemClickedEventHandler(this.TouchList1RowItemClicked);
            //
            // HeaderCheckBox
            //
            this.HeaderCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.Left;
            //
            // tLabel1
            //
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;

            this.IncludeResultCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.IncludeDetailCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
            this.IncludeCurrentCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;
			
			this.LocationButton.ImageDesignerOnlyNormal = ((System.Drawing.Bitmap)(resources.GetObject("LocationButton.ImageDesignerOnlyNormal")));
            this.BrowseLogoButton.ImageDesignerOnlyNormal = ((System.Drawing.Bitmap)(resources.GetObject("BrowseLogoButton.ImageDesignerOnlyNormal")));
            this.IncludeResultCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeResultCheckBox.ImageCheckedDesignerOnly")));
            this.IncludeResultCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeResultCheckBox.ImageUncheckedDesignerOnly")));
            this.IncludeDetailCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeDetailCheckBox.ImageCheckedDesignerOnly")));
            this.IncludeDetailCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeDetailCheckBox.ImageUncheckedDesignerOnly")));
            this.IncludeCurrentCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeCurrentCheckBox.ImageCheckedDesignerOnly")));
            this.IncludeCurrentCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("IncludeCurrentCheckBox.ImageUncheckedDesignerOnly")));
            this.HeaderCheckBox.ImageCheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("HeaderCheckBox.ImageCheckedDesignerOnly")));
            this.HeaderCheckBox.ImageUncheckedDesignerOnly = ((System.Drawing.Bitmap)(resources.GetObject("HeaderCheckBox.ImageUncheckedDesignerOnly")));
            // 
            // CheckBoxImageList
            //
            this.CheckBoxImageList.Images.Add(this.Unchecked);
            this.CheckBoxImageList.Images.Add(this.Checked);
            //
            // Unchecked
            //
            this.Unchecked.ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png";
            //
            // Checked
            //
            this.Checked.ImageFromResx = "ZENDARO.Gui.Resources.checked.png";
            //
            // ReportNameLabel
            //
            this.ReportNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.ReportNameLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.ReportNameLabel.Location = new System.Drawing.Point(4, 5);
            this.ReportNameLabel.Name = "ReportNameLabel";
            this.ReportNameLabel.Size = new System.Drawing.Size(112, 28);
            this.ReportNameLabel.Text = "Report Name : ";
            //
            // ReportNameLabel2
            //
            this.ReportNameLabel2.BackColor = System.Drawing.Color.White;
            this.ReportNameLabel2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.ReportNameLabel2.Location = new System.Drawing.Point(120, 5);
            this.ReportNameLabel2.Name = "ReportNameLabel2";
            this.ReportNameLabel2.Size = new System.Drawing.Size(481, 28);
            this.ReportNameLabel2.Text = "";
            //
            // LocationLabel
            //
            this.LocationLabel.BackColor = System.Drawing.Color.Transparent;
            this.LocationLabel.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.LocationLabel.Location = new System.Drawing.Point(4, 39);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(112, 28);
            this.LocationLabel.Text = "Location : ";
            //
            // LocationButton
            //
            this.LocationButton.ImageResxNormal = "3Dots-yellow-green-481-35.png";
            this.LocationButton.ImageResxPressed = "RecessedGreen-481-35.png";
            this.LocationButton.Location = new System.Drawing.Point(120, 39);
            this.LocationButton.Name = "LocationButton";
            this.LocationButton.Size = new System.Drawing.Size(481, 35);
            this.LocationButton.TabIndex = 6;
            this.LocationButton.Text = "/Internal Memory/User/";
            //
            // IncludeResultCheckBox
            //
            this.IncludeResultCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.IncludeResultCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.IncludeResultCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.IncludeResultCheckBox.Location = new System.Drawing.Point(6, 85);
            this.IncludeResultCheckBox.Name = "IncludeResultCheckBox";
            this.IncludeResultCheckBox.Size = new System.Drawing.Size(215, 38);
            this.IncludeResultCheckBox.TabIndex = 10;
            this.IncludeResultCheckBox.Text = "Include Analysis Results";
            this.IncludeResultCheckBox.TextMarginLeft = 36;
            //
            // IncludeDetailCheckBox
            //
            this.IncludeDetailCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.IncludeDetailCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.IncludeDetailCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.IncludeDetailCheckBox.Location = new System.Drawing.Point(270, 85);
            this.IncludeDetailCheckBox.Name = "IncludeDetailCheckBox";
            this.IncludeDetailCheckBox.Size = new System.Drawing.Size(226, 38);
            this.IncludeDetailCheckBox.TabIndex = 11;
            this.IncludeDetailCheckBox.Text = "Include Analysis Details";
            this.IncludeDetailCheckBox.TextMarginLeft = 36;
            //
            // IncludeCurrentCheckBox
            //
            this.IncludeCurrentCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.IncludeCurrentCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.IncludeCurrentCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.IncludeCurrentCheckBox.Location = new System.Drawing.Point(6, 129);
            this.IncludeCurrentCheckBox.Name = "IncludeCurrentCheckBox";
            this.IncludeCurrentCheckBox.Size = new System.Drawing.Size(215, 38);
            this.IncludeCurrentCheckBox.TabIndex = 12;
            this.IncludeCurrentCheckBox.Text = "Include Current Results";
            this.IncludeCurrentCheckBox.TextMarginLeft = 36;
            //
            // BrowseLogoButton
            //
            this.BrowseLogoButton.ImageResxNormal = "button-grey-108-50.png";
            this.BrowseLogoButton.ImageResxPressed = "recessed-button-green-108-50.png";
            this.BrowseLogoButton.Location = new System.Drawing.Point(254, 159);
            this.BrowseLogoButton.Name = "BrowseLogoButton";
            this.BrowseLogoButton.Size = new System.Drawing.Size(110, 53);
            this.BrowseLogoButton.TabIndex = 24;
            this.BrowseLogoButton.Text = "Browse ...";
            //
            // touchList1
            // 
            this.touchList1.AllRowsCount = 6;
            this.touchList1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.touchList1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.touchList1.BackgroundEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.Location = new System.Drawing.Point(6, 258);
            this.touchList1.Name = "touchList1";
            itemStyleCheckBox.Name = "ItemStyleCheckBox1";
            itemStyleText.Font = new System.Drawing.Font("Arial Narrow", 11.25F, System.Drawing.FontStyle.Regular);
            itemStyleText.Name = "ItemStyleText1";
            rowStyle.ItemStyles.Add(itemStyleCheckBox);
            rowStyle.ItemStyles.Add(itemStyleText);
            rowStyle.Name = "NormalRow";
            rowStyle.RowHeight = 35;
            this.touchList1.RowStyles.Add(rowStyle);
            this.touchList1.Size = new System.Drawing.Size(595, 149);
            this.touchList1.TabIndex = 25;
            this.touchList1.UseGradientBackground = false;
            //
            // HeaderCheckBox
            //
            this.HeaderCheckBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.HeaderCheckBox.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.HeaderCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.HeaderCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.HeaderCheckBox.Location = new System.Drawing.Point(6, 221);
            this.HeaderCheckBox.Name = "HeaderCheckBox";
            this.HeaderCheckBox.Size = new System.Drawing.Size(595, 35);
            this.HeaderCheckBox.TabIndex = 30;
            this.HeaderCheckBox.Text = "VIPI Files";
            this.HeaderCheckBox.TextMarginLeft = 40;
            this.HeaderCheckBox.CheckStateChanged += new System.EventHandler(this.HeaderCheckBoxCheckStateChanged);
            //
            // panel1
            //
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.panel1.Controls.Add(this.touchList1);
            this.panel1.Controls.Add(this.HeaderCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(608, 410);
            //
            // tLabel1
            //
            this.tLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tLabel1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.tLabel1.Location = new System.Drawing.Point(6, 173);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(242, 41);
            this.tLabel1.Text = "Additional VIPI files to include : ";
            //
            // TopPanel
            //
            this.TopPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.TopPanel.Controls.Add(this.tLabel1);
            this.TopPanel.Controls.Add(this.BrowseLogoButton);
            this.TopPanel.Controls.Add(this.IncludeCurrentCheckBox);
            this.TopPanel.Controls.Add(this.IncludeDetailCheckBox);
            this.TopPanel.Controls.Add(this.IncludeResultCheckBox);
            this.TopPanel.Controls.Add(this.LocationButton);
            this.TopPanel.Controls.Add(this.LocationLabel);
            this.TopPanel.Controls.Add(this.ReportNameLabel2);
            this.TopPanel.Controls.Add(this.ReportNameLabel);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(608, 215);
            //
            // ReportGenerateControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.TopPanel);
            this.Controls.Add(this.panel1);
            this.Name = "ReportGenerateControl";
            this.Size = new System.Drawing.Size(608, 410);
            this.panel1.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private EvreRex.TransparentControls.TImageButton LocationButton;
        private EvreRex.TransparentControls.TCheckBox IncludeResultCheckBox;
        private EvreRex.TransparentControls.TCheckBox IncludeDetailCheckBox;
        private EvreRex.TransparentControls.TCheckBox IncludeCurrentCheckBox;
        private EvreRex.TransparentControls.TImageButton BrowseLogoButton;
        private EvreRex.TransparentControls.TCheckBox HeaderCheckBox;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel TopPanel;
        private EvreRex.TransparentControls.TLabel ReportNameLabel;
        private EvreRex.TransparentControls.TLabel ReportNameLabel2;
        private EvreRex.TransparentControls.TLabel LocationLabel;
        private EvreRex.TouchList touchList1;
        private EvreRex.TImageList CheckBoxImageList;
        private EvreRex.TImage Checked;
        private EvreRex.TImage Unchecked;
        private EvreRex.TransparentControls.TLabel tLabel1;
    }
}
