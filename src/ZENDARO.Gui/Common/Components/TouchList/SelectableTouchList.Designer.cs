namespace ZENDARO.Gui.Common.Components.TouchList
{
    partial class SelectableTouchList
    {
        /// <summary> 
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private EvreRex.RowStyle rowStyle1;
        private EvreRex.ItemStyleText itemStyleText1;
        private EvreRex.RowStyle rowStyle2;
        private EvreRex.ItemStyleText itemStyleText2;
        private EvreRex.TouchList touchList1;

        /// <summary> 
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 元件設計工具產生的程式碼

        /// <summary> 
        /// 此為設計工具支援所需的方法 - 不要使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.rowStyle1 = new EvreRex.RowStyle();
            this.itemStyleText1 = new EvreRex.ItemStyleText();
            this.rowStyle2 = new EvreRex.RowStyle();
            this.itemStyleText2 = new EvreRex.ItemStyleText();
            this.touchList1 = new EvreRex.TouchList();
            this.SuspendLayout();
            // 
            // touchList1
            // 
            this.touchList1.BackColor = System.Drawing.Color.White;
            this.touchList1.BackgroundEndColor = System.Drawing.Color.White;
            this.touchList1.CursorGradientBackground.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.CursorGradientBackground.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(226)))), ((int)(((byte)(176)))));
            this.touchList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.touchList1.Location = new System.Drawing.Point(0, 0);
            this.touchList1.Name = "touchList1";
            this.itemStyleText1.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.itemStyleText1.MarginLeft = 0;
            this.itemStyleText1.Name = "ItemStyleText1";
            this.rowStyle1.ItemStyles.Add(this.itemStyleText1);
            this.rowStyle1.Name = "Normal";
            this.rowStyle1.RowHeight = 35;
            this.itemStyleText2.Alignment = EvreRex.Common.Layout.Alignment.MiddleLeft;
            this.itemStyleText2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.itemStyleText2.MarginLeft = 0;
            this.itemStyleText2.Name = "ItemStyleText1";
            this.rowStyle2.ItemStyles.Add(this.itemStyleText2);
            this.rowStyle2.Name = "Title";
            this.rowStyle2.RowHeight = 35;
            this.touchList1.RowStyles.Add(this.rowStyle1);
            this.touchList1.RowStyles.Add(this.rowStyle2);
            this.touchList1.Size = new System.Drawing.Size(517, 323);
            this.touchList1.TabIndex = 0;
            this.touchList1.GatheringItemEvent += new EvreRex.GatheringItemEventHandler(this.TouchList1GatheringItemEvent);
            this.touchList1.SelectedIndexChanged += new EvreRex.SelectedIndexChangedEventHandler(this.TouchList1SelectedIndexChanged);
            this.touchList1.RowItemClicked += new EvreRex.RowItemClickedEventHandler(this.TouchList1RowItemClicked);
            this.touchList1.EnterKeyPressed += new System.EventHandler(this.TouchList1EnterKeyPressed);
            // 
            // SelectableTouchList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.touchList1);
            this.Name = "SelectableTouchList";
            this.Size = new System.Drawing.Size(517, 323);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
