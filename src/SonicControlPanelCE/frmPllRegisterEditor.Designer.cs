using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SonicControlPanelCE
{
    public partial class frmPllRegisterEditor : System.Windows.Forms.Form
    {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblEntryDescription = new System.Windows.Forms.Label();
            this.txtReg7 = new System.Windows.Forms.TextBox();
            this.lblReg7 = new System.Windows.Forms.Label();
            this.txtReg6 = new System.Windows.Forms.TextBox();
            this.lblReg6 = new System.Windows.Forms.Label();
            this.txtReg0 = new System.Windows.Forms.TextBox();
            this.lblReg0 = new System.Windows.Forms.Label();
            this.txtReg5 = new System.Windows.Forms.TextBox();
            this.lblReg5 = new System.Windows.Forms.Label();
            this.txtReg4 = new System.Windows.Forms.TextBox();
            this.lblReg4 = new System.Windows.Forms.Label();
            this.txtReg3 = new System.Windows.Forms.TextBox();
            this.lblReg3 = new System.Windows.Forms.Label();
            this.txtReg2 = new System.Windows.Forms.TextBox();
            this.lblReg2 = new System.Windows.Forms.Label();
            this.txtReg1 = new System.Windows.Forms.TextBox();
            this.lblReg1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.rbHex = new System.Windows.Forms.RadioButton();
            this.rbBase2 = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbBase2);
            this.panel1.Controls.Add(this.rbHex);
            this.panel1.Controls.Add(this.lblEntryDescription);
            this.panel1.Controls.Add(this.txtReg7);
            this.panel1.Controls.Add(this.lblReg7);
            this.panel1.Controls.Add(this.txtReg6);
            this.panel1.Controls.Add(this.lblReg6);
            this.panel1.Controls.Add(this.txtReg0);
            this.panel1.Controls.Add(this.lblReg0);
            this.panel1.Controls.Add(this.txtReg5);
            this.panel1.Controls.Add(this.lblReg5);
            this.panel1.Controls.Add(this.txtReg4);
            this.panel1.Controls.Add(this.lblReg4);
            this.panel1.Controls.Add(this.txtReg3);
            this.panel1.Controls.Add(this.lblReg3);
            this.panel1.Controls.Add(this.txtReg2);
            this.panel1.Controls.Add(this.lblReg2);
            this.panel1.Controls.Add(this.txtReg1);
            this.panel1.Controls.Add(this.lblReg1);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(398, 422);
            // 
            // lblEntryDescription
            // 
            this.lblEntryDescription.Location = new System.Drawing.Point(44, 1);
            this.lblEntryDescription.Name = "lblEntryDescription";
            this.lblEntryDescription.Size = new System.Drawing.Size(296, 20);
            this.lblEntryDescription.Text = "label1";
            this.lblEntryDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtReg7
            // 
            this.txtReg7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg7.Location = new System.Drawing.Point(85, 338);
            this.txtReg7.Name = "txtReg7";
            this.txtReg7.Size = new System.Drawing.Size(212, 23);
            this.txtReg7.TabIndex = 47;
            this.txtReg7.Visible = false;
            // 
            // lblReg7
            // 
            this.lblReg7.Location = new System.Drawing.Point(2, 338);
            this.lblReg7.Name = "lblReg7";
            this.lblReg7.Size = new System.Drawing.Size(77, 23);
            this.lblReg7.Text = "Register 7";
            this.lblReg7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg7.Visible = false;
            // 
            // txtReg6
            // 
            this.txtReg6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg6.Location = new System.Drawing.Point(85, 292);
            this.txtReg6.Name = "txtReg6";
            this.txtReg6.Size = new System.Drawing.Size(212, 23);
            this.txtReg6.TabIndex = 46;
            this.txtReg6.Visible = false;
            // 
            // lblReg6
            // 
            this.lblReg6.Location = new System.Drawing.Point(2, 292);
            this.lblReg6.Name = "lblReg6";
            this.lblReg6.Size = new System.Drawing.Size(77, 23);
            this.lblReg6.Text = "Register 6";
            this.lblReg6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg6.Visible = false;
            // 
            // txtReg0
            // 
            this.txtReg0.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg0.Location = new System.Drawing.Point(85, 24);
            this.txtReg0.Name = "txtReg0";
            this.txtReg0.Size = new System.Drawing.Size(212, 23);
            this.txtReg0.TabIndex = 45;
            this.txtReg0.Visible = false;
            // 
            // lblReg0
            // 
            this.lblReg0.Location = new System.Drawing.Point(2, 24);
            this.lblReg0.Name = "lblReg0";
            this.lblReg0.Size = new System.Drawing.Size(77, 23);
            this.lblReg0.Text = "Register 0";
            this.lblReg0.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg0.Visible = false;
            // 
            // txtReg5
            // 
            this.txtReg5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg5.Location = new System.Drawing.Point(85, 246);
            this.txtReg5.Name = "txtReg5";
            this.txtReg5.Size = new System.Drawing.Size(212, 23);
            this.txtReg5.TabIndex = 44;
            this.txtReg5.Visible = false;
            // 
            // lblReg5
            // 
            this.lblReg5.Location = new System.Drawing.Point(2, 246);
            this.lblReg5.Name = "lblReg5";
            this.lblReg5.Size = new System.Drawing.Size(77, 23);
            this.lblReg5.Text = "Register 5";
            this.lblReg5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg5.Visible = false;
            // 
            // txtReg4
            // 
            this.txtReg4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg4.Location = new System.Drawing.Point(85, 200);
            this.txtReg4.Name = "txtReg4";
            this.txtReg4.Size = new System.Drawing.Size(212, 23);
            this.txtReg4.TabIndex = 43;
            this.txtReg4.Visible = false;
            // 
            // lblReg4
            // 
            this.lblReg4.Location = new System.Drawing.Point(2, 200);
            this.lblReg4.Name = "lblReg4";
            this.lblReg4.Size = new System.Drawing.Size(77, 23);
            this.lblReg4.Text = "Register 4";
            this.lblReg4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg4.Visible = false;
            // 
            // txtReg3
            // 
            this.txtReg3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg3.Location = new System.Drawing.Point(85, 154);
            this.txtReg3.Name = "txtReg3";
            this.txtReg3.Size = new System.Drawing.Size(212, 23);
            this.txtReg3.TabIndex = 42;
            this.txtReg3.Visible = false;
            // 
            // lblReg3
            // 
            this.lblReg3.Location = new System.Drawing.Point(2, 154);
            this.lblReg3.Name = "lblReg3";
            this.lblReg3.Size = new System.Drawing.Size(77, 23);
            this.lblReg3.Text = "Register 3";
            this.lblReg3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg3.Visible = false;
            // 
            // txtReg2
            // 
            this.txtReg2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg2.Location = new System.Drawing.Point(85, 108);
            this.txtReg2.Name = "txtReg2";
            this.txtReg2.Size = new System.Drawing.Size(212, 23);
            this.txtReg2.TabIndex = 41;
            this.txtReg2.Visible = false;
            // 
            // lblReg2
            // 
            this.lblReg2.Location = new System.Drawing.Point(2, 108);
            this.lblReg2.Name = "lblReg2";
            this.lblReg2.Size = new System.Drawing.Size(77, 23);
            this.lblReg2.Text = "Register 2";
            this.lblReg2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg2.Visible = false;
            // 
            // txtReg1
            // 
            this.txtReg1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtReg1.Location = new System.Drawing.Point(85, 62);
            this.txtReg1.Name = "txtReg1";
            this.txtReg1.Size = new System.Drawing.Size(212, 23);
            this.txtReg1.TabIndex = 40;
            this.txtReg1.Visible = false;
            // 
            // lblReg1
            // 
            this.lblReg1.Location = new System.Drawing.Point(2, 61);
            this.lblReg1.Name = "lblReg1";
            this.lblReg1.Size = new System.Drawing.Size(77, 23);
            this.lblReg1.Text = "Register 1";
            this.lblReg1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblReg1.Visible = false;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(269, 375);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(79, 41);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(100, 375);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(79, 41);
            this.btnOK.TabIndex = 38;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // rbHex
            // 
            this.rbHex.Checked = true;
            this.rbHex.Location = new System.Drawing.Point(317, 253);
            this.rbHex.Name = "rbHex";
            this.rbHex.Size = new System.Drawing.Size(78, 16);
            this.rbHex.TabIndex = 56;
            this.rbHex.Text = "HEX";
            this.rbHex.CheckedChanged += new System.EventHandler(this.rbHex_CheckedChanged);
            // 
            // rbBase2
            // 
            this.rbBase2.Location = new System.Drawing.Point(317, 292);
            this.rbBase2.Name = "rbBase2";
            this.rbBase2.Size = new System.Drawing.Size(78, 16);
            this.rbBase2.TabIndex = 57;
            this.rbBase2.TabStop = false;
            this.rbBase2.Text = "Base 2";
            this.rbBase2.CheckedChanged += new System.EventHandler(this.rbBase2_CheckedChanged);
            // 
            // frmPllRegisterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(401, 427);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "frmPllRegisterEditor";
            this.Text = "frmPllRegisterEditor";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TextBox txtReg7;
        private System.Windows.Forms.Label lblReg7;
        private System.Windows.Forms.TextBox txtReg6;
        private System.Windows.Forms.Label lblReg6;
        private System.Windows.Forms.TextBox txtReg0;
        private System.Windows.Forms.Label lblReg0;
        private System.Windows.Forms.TextBox txtReg5;
        private System.Windows.Forms.Label lblReg5;
        private System.Windows.Forms.TextBox txtReg4;
        private System.Windows.Forms.Label lblReg4;
        private System.Windows.Forms.TextBox txtReg3;
        private System.Windows.Forms.Label lblReg3;
        private System.Windows.Forms.TextBox txtReg2;
        private System.Windows.Forms.Label lblReg2;
        private System.Windows.Forms.TextBox txtReg1;
        private System.Windows.Forms.Label lblReg1;

        private MainMenu mainMenu1;
        private Panel panel1;
        private Label lblEntryDescription;
        private Button btnCancel;
        private Button btnOK;
        private RadioButton rbHex;
        private RadioButton rbBase2;
    }
}
