using EvreRex;

namespace ZENDARO.Gui.EasyTestToolManager.TestSetWindow
{
    public partial class TestSetControl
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
        private EvreRex.TransparentControls.TLabel tLabel1;
        private EvreRex.TransparentControls.TLabel tLabel2;
        private EvreRex.TouchList touchList1;
        private TImageList CheckBoxImageList;
        private TImage Unchecked;
        private TImage Checked;
        /// <summary>
        /// Initiate component.
        /// </summary>
        private void InitializeComponent()
        {
            var allNormalStyle = new RowStyle();
            var checkBoxItemStyle = new ItemStyleCheckBox();
            var nameStyle = new ItemStyleText();
            var dateStyle = new ItemStyleText();

            CheckBoxImageList = new TImageList();
            Unchecked = new TImage();
            Checked = new TImage();

            touchList1 = new TouchList();

            tLabel1 = new EvreRex.TransparentControls.TLabel();
            tLabel2 = new EvreRex.TransparentControls.TLabel();

            SuspendLayout();
            //
            // CheckBoxItemStyle
            // 
            checkBoxItemStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            checkBoxItemStyle.TImageList = CheckBoxImageList;
            //
            // Name Style
            //
            nameStyle.MarginLeft = 40;
            //
            // Date style
            //
            dateStyle.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            dateStyle.MarginLeft = 250;
            dateStyle.MarginRight = 4;
            //
            // AllNormalStyle
            // 
            allNormalStyle.ItemStyles.Add(checkBoxItemStyle);
            allNormalStyle.ItemStyles.Add(nameStyle);
            allNormalStyle.ItemStyles.Add(dateStyle);
            allNormalStyle.Name = "Normal";
            allNormalStyle.RowHeight = 40;
            //
            // tLabel1
            //
            tLabel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            tLabel1.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Center;
			tLabel1.Size = new System.Drawing.Size(278, 29);
            tLabel1.Text = "easyTest™ filename";
            tLabel1.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            tLabel1.Location = new System.Drawing.Point(5, 4);
            tLabel1.Name = "tLabel1";
            //
            // tLabel2
            // 
            tLabel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            tLabel2.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            tLabel2.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            tLabel2.TextAlignVertical = System.Drawing.StringAlignment.Center;
			tLabel2.Size = new System.Drawing.Size(206, 29);
            tLabel2.Text = "Date/Time (last completed)";
            tLabel2.Anchor = System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            tLabel2.Location = new System.Drawing.Point(287, 4);
            tLabel2.Name = "tLabel2";
            //
            // CheckBoxImageList
            //
            CheckBoxImageList.Images.Add(Unchecked);
            CheckBoxImageList.Images.Add(Checked);

            // 
            // Unchecked
            //
            Unchecked.ImageFromResx = "ZENDARO.Gui.Resources.unchecked.png";
            Checked.ImageFromResx = "ZENDARO.Gui.Resources.checked.png";

            //
            // touchList1
            //
            touchList1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            touchList1.GatheringItemEvent += TouchList1GatheringItemEvent;
            touchList1.RowItemClicked += TouchList1RowItemClicked;
            checkBoxItemStyle.Name = "ItemStyleCheckBox1";
            nameStyle.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular);
            nameStyle.Name = "ItemStyleText1";
            dateStyle.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular);
            dateStyle.Name = "ItemStyleText2";
            touchList1.AllRowsCount = 6;
            touchList1.RowStyles.Add(allNormalStyle);
            touchList1.ShowCursorOnFirstTouch = false;
            touchList1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            touchList1.BackgroundEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            touchList1.Location = new System.Drawing.Point(3, 39);
            touchList1.Name = "touchList1";
            touchList1.Size = new System.Drawing.Size(490, 215);
            touchList1.TabIndex = 0;
            //
            // TestSetControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(tLabel2);
            Controls.Add(tLabel1);
            Controls.Add(touchList1);
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            Name = "TestSetControl";
            Size = new System.Drawing.Size(503, 257);

            ResumeLayout(false);
        }
        #endregion
    }
}
