/*
 * Three-tab settings view that creates each tab's content control only when it is first needed.
 * The volume control is created at construction, and the calendar and log view controls are
 * created the first time their tab is selected. Each loader checks its field for null, so
 * returning to a tab reuses the control already added. The tab pages must exist before any loader
 * runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common.Components.Systems;

namespace ZENDARO.VnaGui
{
    
    public class SystemControl : UserControl
    {

        private VolumeControl _volumeCtrl;
        private CalendarControl _dateCtrl;
        private LogViewControl _logCtrl;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;

        public SystemControl()
        {
            InitializeComponent();
            // Tab 0 starts selected without a selection change, so its content is loaded here.
            LoadVolume();
        }

        /// <summary>
        /// Maps index to loader: 0 Volume, 1 Date and Time, 2 LogView; any other index does
        /// nothing.
        /// </summary>
        void TabControl1SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                case 0:
                    LoadVolume();
                    break;
                case 1:
                    LoadCalendar();
                    break;
                case 2:
                    LoadSystem();
                    break;
                default:
                    break;
            }
        }

        void LoadSystem()
        {
            if (_logCtrl == null)
            {
                _logCtrl = new LogViewControl();
                tabPage3.Controls.Add(_logCtrl);
            }
        }

        void LoadCalendar()
        {
            if (_dateCtrl == null)
            {
                _dateCtrl = new CalendarControl();
                tabPage2.Controls.Add(_dateCtrl);
            }
        }

        void LoadVolume()
        {
            if (_volumeCtrl == null)
            {
                _volumeCtrl = new VolumeControl();
                tabPage1.Controls.Add(_volumeCtrl);
            }
        }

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
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(650, 433);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.TabControl1SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(642, 404);
            this.tabPage1.Text = "Volume";
            // 
            // tabPage2
            // 
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(642, 404);
            this.tabPage2.Text = "Date and Time";
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(642, 404);
            this.tabPage3.Text = "LogView";
            // 
            // SystemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl1);
            this.Name = "SystemControl";
            this.Size = new System.Drawing.Size(650, 433);
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
