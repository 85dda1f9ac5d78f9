namespace ZENDARO.Gui.Common.Components.TouchList
{
    using System.Drawing;
    using System.Windows.Forms;
    using EvreRex.TransparentControls;

    partial class SelectionListControl
    {
        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">trun : dispose , false : no dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // ダブルクリックイベントをRemoveする
            this.SelectionList.RowItemDoubleClickedEvent -= SelectionListRowItemDoubleClickedEvent;

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.InfoPanel = new System.Windows.Forms.Panel();
            this.Title = new EvreRex.TransparentControls.TLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SelectionList = new SelectableTouchList();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // InfoPanel
            // 
            this.InfoPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.InfoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.InfoPanel.Location = new System.Drawing.Point(0, 205);
            this.InfoPanel.Name = "InfoPanel";
            this.InfoPanel.Size = new System.Drawing.Size(205, 31);
            this.InfoPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.InfoPanelPaint);
            // 
            // Title
            // 
            this.Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.Title.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.Title.Location = new System.Drawing.Point(0, 0);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(205, 31);
            this.Title.Text = "Header";
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(88)))), ((int)(((byte)(88)))), ((int)(((byte)(88)))));
            this.panel1.Controls.Add(this.SelectionList);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(205, 174);
            // 
            // SelectionList
            // 
            this.SelectionList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.SelectionList.BackColor = System.Drawing.Color.Red;
            this.SelectionList.Location = new System.Drawing.Point(4, 6);
            this.SelectionList.Name = "SelectionList";
            this.SelectionList.Size = new System.Drawing.Size(197, 162);
            this.SelectionList.TabIndex = 4;
            this.SelectionList.SelectedIndexChangedEvent += new System.EventHandler(this.SelectionListSelectedIndexChangedEvent);
            // 
            // SelectionListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Title);
            this.Controls.Add(this.InfoPanel);
            this.Name = "SelectionListControl";
            this.Size = new System.Drawing.Size(205, 236);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel InfoPanel;
        private SelectableTouchList SelectionList;
        private System.Windows.Forms.Panel panel1;
        private EvreRex.TransparentControls.TLabel Title;
    }
}
