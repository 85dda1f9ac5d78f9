using ZENDARO.VnaGui;

namespace ZENDARO.Gui.Common.Components.Systems
{
    partial class CalendarControl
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

	        this.dateTimePicker1.ValueChanged -= this.DateTimePicker1ValueChanged;
	        this.monthCalendar1.SelectedDateChanged -= this.MonthCalendar1SelectedDateChanged;

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.monthCalendar1 = new EvreRex.MonthCalendar.MonthCalendar();
            this.tLabel1 = new EvreRex.TransparentControls.TLabel();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.North = new System.Windows.Forms.Panel();
            this.East = new System.Windows.Forms.Panel();
            this.West = new System.Windows.Forms.Panel();
            this.South = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.monthCalendar1)).BeginInit();
            this.North.SuspendLayout();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.CalendarFont = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.dateTimePicker1.CustomFormat = "dddd, dd MMMM yyyy   HH:mm:ss";
            this.dateTimePicker1.Dock = System.Windows.Forms.DockStyle.Top;
            this.dateTimePicker1.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new System.Drawing.Point(20, 20);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowUpDown = true;
            this.dateTimePicker1.Size = new System.Drawing.Size(500, 30);
            this.dateTimePicker1.TabIndex = 4;
            this.dateTimePicker1.ValueChanged += new System.EventHandler(this.DateTimePicker1ValueChanged);
            // 
            // monthCalendar1
            // 
            this.monthCalendar1.FontDays = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            // 
            // monthCalendar1.PaintSettings
            // 
            this.monthCalendar1.PaintSettings.SelectedDateColors.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100)))));
            this.monthCalendar1.PaintSettings.SelectedDateColors.ForeColor = System.Drawing.Color.White;
            this.monthCalendar1.PaintSettings.SelectedDateColors.GradientBackground.Color1 = System.Drawing.Color.YellowGreen;
            this.monthCalendar1.PaintSettings.SelectedDateColors.GradientBackground.Color2 = System.Drawing.Color.YellowGreen;
            // 
            // monthCalendar1.PaintSettings
            // 
            this.monthCalendar1.SelectedDate = new System.DateTime(2011, 4, 21, 0, 0, 0, 0);
            this.monthCalendar1.SelectedDateChanged += new System.EventHandler(this.MonthCalendar1SelectedDateChanged);
            this.monthCalendar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.monthCalendar1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular);
            this.monthCalendar1.ForeColor = System.Drawing.Color.Black;
            this.monthCalendar1.Location = new System.Drawing.Point(20, 60);
            this.monthCalendar1.Name = "monthCalendar1";
            this.monthCalendar1.Size = new System.Drawing.Size(500, 310);
            this.monthCalendar1.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(20, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(500, 10);
            // 
            // North
            // 
            this.North.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.North.Controls.Add(this.tLabel1);
            this.North.Dock = System.Windows.Forms.DockStyle.Top;
            this.North.Location = new System.Drawing.Point(0, 0);
            this.North.Name = "North";
            this.North.Size = new System.Drawing.Size(540, 20);
            this.North.Paint += new System.Windows.Forms.PaintEventHandler(this.NorthPaint);
            // 
            // East
            // 
            this.East.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.East.Dock = System.Windows.Forms.DockStyle.Right;
            this.East.Location = new System.Drawing.Point(520, 20);
            this.East.Name = "East";
            this.East.Size = new System.Drawing.Size(20, 350);
            // 
            // West
            // 
            this.West.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.West.Dock = System.Windows.Forms.DockStyle.Left;
            this.West.Location = new System.Drawing.Point(0, 20);
            this.West.Name = "West";
            this.West.Size = new System.Drawing.Size(20, 350);
            // 
            // South
            // 
            this.South.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.South.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.South.Location = new System.Drawing.Point(0, 370);
            this.South.Name = "South";
            this.South.Size = new System.Drawing.Size(540, 20);
            // 
            // tLabel1
            // 
            this.tLabel1.BackColor = System.Drawing.Color.Transparent;
            this.tLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tLabel1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.tLabel1.Location = new System.Drawing.Point(0, 0);
            this.tLabel1.Name = "tLabel1";
            this.tLabel1.Size = new System.Drawing.Size(540, 20);
            this.tLabel1.Text = "Time Zong";
            this.tLabel1.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.tLabel1.TextAlignVertical = System.Drawing.StringAlignment.Far;
            // 
            // CalendarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.monthCalendar1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.West);
            this.Controls.Add(this.East);
            this.Controls.Add(this.South);
            this.Controls.Add(this.North);
            this.Name = "CalendarControl";
            this.Size = new System.Drawing.Size(540, 390);
            ((System.ComponentModel.ISupportInitialize)(this.monthCalendar1)).EndInit();
            this.North.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel North;
        private System.Windows.Forms.Panel East;
        private System.Windows.Forms.Panel West;
        private System.Windows.Forms.Panel South;
        private EvreRex.MonthCalendar.MonthCalendar monthCalendar1;
        private EvreRex.TransparentControls.TLabel tLabel1;
    }
}
