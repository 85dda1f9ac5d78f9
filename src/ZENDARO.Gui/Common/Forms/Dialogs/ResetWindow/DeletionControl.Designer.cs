using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Forms.Dialogs.ResetWindow
{
    partial class DeletionControl
    {
        private IContainer components;
        private TCheckBox SelectAllCheckBox;
        private System.Windows.Forms.Panel panel1;
        private EvreRex.TransparentControls.TLabel TitleLabel;
        private EvreRex.TransparentControls.TLabel NotesLabel;
        private EvreRex.TouchList touchList1;
        private EvreRex.TImageList CheckBoxImageList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows.Form Component Designer Generated Code

        private void InitializeComponent()
        {
            EvreRex.RowStyle rowStyleCustomFileDeletion = new EvreRex.RowStyle();
            EvreRex.ItemStyleCheckBox itemStyleCheckBox = new EvreRex.ItemStyleCheckBox();
            EvreRex.ItemStyleText itemStyleLabelText = new EvreRex.ItemStyleText();
            EvreRex.TImage tImageList = new EvreRex.TImage();
            EvreRex.TImage tImageList2 = new EvreRex.TImage();
            this.CheckBoxImageList = new EvreRex.TImageList();
            this.touchList1 = new EvreRex.TouchList();
            this.TitleLabel = new EvreRex.TransparentControls.TLabel();
            this.NotesLabel = new EvreRex.TransparentControls.TLabel();
            System.ComponentModel.ComponentResourceManager resources =  
                new System.ComponentModel.ComponentResourceManager(
                     typeof(DeletionControl));

            this.SelectAllCheckBox = new EvreRex.TransparentControls.TCheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // touchList1
            // 
            this.touchList1.OverScrollingEnabled = false;

            // 
            // CheckBox stuff

            itemStyleCheckBox.TImageList = this.CheckBoxImageList;

            // 
            // Label stuff
            // 
            itemStyleLabelText.MarginLeft = 40;

            // 
            // touchList1
            // 
            this.touchList1.RowItemClicked += new EvreRex.RowItemClickedEventHandler(this.TouchList1RowItemClicked);
            // 
            // TitleLabel
            // 
            this.TitleLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // NotesLabel
            // 
            this.NotesLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // SelectAllCheckBox
            // 
            this.SelectAllCheckBox.TextAlignHorizontal = System.Drawing.StringAlignment.Near;

            this.SelectAllCheckBox.ImageChecked = ((System.Drawing.Bitmap)(resources.GetObject("SelectAllCheckBox.ImageChecked")));
            this.SelectAllCheckBox.ImageUnchecked = ((System.Drawing.Bitmap)(resources.GetObject("SelectAllCheckBox.ImageUnchecked")));

            tImageList.ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png";
            tImageList.Name = "unchecked";
            tImageList2.ImageFromResx = "ZENDARO.Gui.Resources.checked.png";
            tImageList2.Name = "checked";

            this.CheckBoxImageList.Images.Add(tImageList);
            this.CheckBoxImageList.Images.Add(tImageList2);
            // 
            // TitleLabel
            // 
            this.TitleLabel.MarginLeftRight = 3;
            this.TitleLabel.MarginTopBottom = 0; 
            this.TitleLabel.BackColor =
                System.Drawing.Color.Transparent;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleLabel.Font = new System.Drawing.Font("Arial", 11F,
                System.Drawing.FontStyle.Regular);
            this.TitleLabel.Location = new System.Drawing.Point(0, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(227, 66);
            this.TitleLabel.Text =
                "Delete all the custom files selected below:";
            // 
            // NotesLabel
            // 
            this.NotesLabel.MarginLeftRight = 3;
            this.NotesLabel.MarginTopBottom = 0; 
            this.NotesLabel.BackColor =
                System.Drawing.Color.Transparent;
            this.NotesLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.NotesLabel.Font = new System.Drawing.Font("Arial", 11F,
                System.Drawing.FontStyle.Regular);
            this.NotesLabel.Location = new System.Drawing.Point(0, 262);
            this.NotesLabel.Name = "NotesLabel";
            this.NotesLabel.Size = new System.Drawing.Size(227, 84);
            this.NotesLabel.Text = "";
            // 
            // touchList1
            // 
            this.touchList1.AllRowsCount = 4;
            this.touchList1.BackColor = System.Drawing.Color.White;
            this.touchList1.BackgroundEndColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))));
            this.touchList1.BackgroundStartColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))));
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(
                ((int)(((byte)(202)))),
                ((int)(((byte)(226)))),
                ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(
                ((int)(((byte)(202)))),
                ((int)(((byte)(226)))),
                ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(
                ((int)(((byte)(202)))),
                ((int)(((byte)(226)))),
                ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(
                ((int)(((byte)(202)))),
                ((int)(((byte)(226)))),
                ((int)(((byte)(176)))));
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Location = new System.Drawing.Point(0, 112);
            this.touchList1.Name = "touchList1";
            itemStyleCheckBox.Name = "ItemStyleCheckBox1";
            itemStyleCheckBox.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            itemStyleLabelText.Font = new System.Drawing.Font("Arial", 11F,
                System.Drawing.FontStyle.Regular);
            itemStyleLabelText.Name = "Name";
            itemStyleLabelText.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            rowStyleCustomFileDeletion.ItemStyles.Add(itemStyleCheckBox);
            rowStyleCustomFileDeletion.ItemStyles.Add(itemStyleLabelText);
            rowStyleCustomFileDeletion.Name = "Normal";
            rowStyleCustomFileDeletion.RowHeight = 40;
            this.touchList1.RowStyles.Add(rowStyleCustomFileDeletion);
            this.touchList1.SeparatorEnabled = false;
            this.touchList1.Size = new System.Drawing.Size(227, 150);
            this.touchList1.TabIndex = 6;
            this.touchList1.UseGradientBackground = false;
            this.touchList1.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);

            // 
            // SelectAllCheckBox
            // 
            this.SelectAllCheckBox.Anchor =
                System.Windows.Forms.AnchorStyles.Top | 
                    System.Windows.Forms.AnchorStyles.Bottom | 
                    System.Windows.Forms.AnchorStyles.Left | 
                    System.Windows.Forms.AnchorStyles.Right;

            this.SelectAllCheckBox.Font = new Font("Arial", 11F, System.Drawing.FontStyle.Regular);
            this.SelectAllCheckBox.ImageResxChecked = "ZENDARO.Gui.Resources.checked.png";
            this.SelectAllCheckBox.ImageResxUnchecked = "ZENDARO.Gui.Resources.unchecked.png";
            this.SelectAllCheckBox.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.SelectAllCheckBox.Location = new System.Drawing.Point(2, 2);
            this.SelectAllCheckBox.Name = "SelectAllCheckBox";
            this.SelectAllCheckBox.Size = new System.Drawing.Size(224, 40);
            this.SelectAllCheckBox.TabIndex = 9;
            this.SelectAllCheckBox.Text = "Select All";
            this.SelectAllCheckBox.TextMarginLeft = 40;
            this.SelectAllCheckBox.CheckStateChanged += new EventHandler(this.SelectAllCheckBoxCheckStateChanged);

            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))));
            this.panel1.Controls.Add(this.SelectAllCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 66);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(227, 46);
            this.panel1.Paint += new PaintEventHandler(this.Panel1Paint);

            // 
            // DeletionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))),
                ((int)(((byte)(201)))));
            this.Controls.Add(this.touchList1);
            this.Controls.Add(this.NotesLabel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TitleLabel);
            this.Name = "DeletionControl";
            this.Size = new System.Drawing.Size(227, 346);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion Windows.Form Component Designer Generated Code
    }
}
