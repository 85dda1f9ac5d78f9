/*
 * Hosts a vertical six-tool EvreRex toolbar that fills this 84 by 404 grey control.
 * InitializeComponent builds the tools with fixed fonts, margins and initial captions, registers
 * four resource images and hooks the paint handler. UpdateImage later replaces each tool's icon
 * and caption from the shortcut icon factory's first side list. The paint handler draws a thin
 * line along the top and bottom edges.
 */
using System.Drawing;
using System.Windows.Forms;

using EvreRex.ToolBar;

using ZENDARO.Gui.Common;
using OpenNETCF.Windows.Forms;
using ZENDARO.Gui.MenuShortcutFactory;

using Enumerations = ZENDARO.Gui.Common.Menus.Enumerations;

namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// ToolBar controller
    /// </summary>
    public class AppToolBar : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private EvreRex.ToolBar.ToolBar toolBar1;

        public AppToolBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies the icon, selected icon and caption for each tool position from the first side
        /// shortcut list. That list needs an entry for every tool position (six here), or indexing
        /// it throws. A selected tool shows the same icon as an unselected one.
        /// </summary>
        public void UpdateImage(Enumerations.ApplicationMenus mode)
        {
            for (int i = 0; i < toolBar1.Tools.Count; i++)
            {
                // Row i of side list 0 feeds tool i, so the list's order decides which icon and
                // caption each toolbar position shows.
                toolBar1.Tools[i].ImageIndex
                    = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList[0][i].ImageIndex;
                toolBar1.Tools[i].ImageSelectedIndex
                    = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList[0][i].ImageIndex;
                toolBar1.Tools[i].Text
                    = ShortcutIconInfoFactory.GetShortcutIconInfo().ShortcutIconSideList[0][i].ButtonText;
            }
        }

        /// <summary>
        /// Draws a light 1-pixel line on the top edge and a dark one on the bottom edge. Height - 1
        /// is the last visible row, so using Height would draw outside the bar.
        /// </summary>
        private void toolBar1_Paint(object sender, PaintEventArgs e)
        {
            int x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            Pen pen = new Pen(Color.Black, 4);
            Graphics g = CreateGraphics();

            g.Clear(BackColor);
            pen.Color = Color.FromArgb(247, 247, 247);
            pen.Width = 1;
            x1 = 0;
            y1 = 0;
            x2 = toolBar1.Width;
            y2 = y1;
            e.Graphics.DrawLine(pen, x1, y1, x2, y2);
            x1 = 0;
            // With the designer height of 404, the dark line lands on row 403.
            y1 = toolBar1.Height - 1;
            x2 = toolBar1.Width;
            y2 = y1;
            pen.Color = Color.FromArgb(90, 90, 90);
            e.Graphics.DrawLine(pen, x1, y1, x2, y2);
                  
            // Only the pen and graphics created here are disposed; e.Graphics belongs to the paint
            // event and is left to its caller.
            pen.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Contained components are disposed only on an explicit Dispose call, not when
            // disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The six tools are added in order Setup1 to Setup6, and a ToolsPerPage of 6 fits them all
        /// on one page. Their captions and icons stay until UpdateImage runs.
        /// </summary>
        private void InitializeComponent()
        {
            EvreRex.ToolBar.TImage tImage1 = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.TImage tImage2 = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.TImage tImage3 = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.TImage tImage4 = new EvreRex.ToolBar.TImage();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppToolBar));
            EvreRex.ToolBar.Tool tool1 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool2 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool3 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool4 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool5 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool6 = new EvreRex.ToolBar.Tool();
            this.toolBar1 = new EvreRex.ToolBar.ToolBar();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.BackgroundFillDirection = EvreRex.Common.Drawing.GradientFillDirection.Vertical;
            this.toolBar1.BackgroundOpacityPercent = ((byte)(0));
            this.toolBar1.BackColor = System.Drawing.Color.Transparent;
            this.toolBar1.BorderColor = System.Drawing.Color.Transparent;
            this.toolBar1.BorderColorFocused = System.Drawing.Color.Transparent;
            this.toolBar1.DisplayCursor = false;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            tImage1.ImageFromResx = "ZENDARO.Gui.Resources.44px-Grey_Blank.png";
            tImage1.Name = "Default";
            tImage2.ImageFromResx = "ZENDARO.Gui.Resources.44px-Grey_CableAntenaAnalyzer-S.png";
            tImage2.Name = "VNA";
            tImage3.ImageFromResx = "ZENDARO.Gui.Resources.power-meter-setup-42px.png";
            tImage3.Name = "PM";
            tImage4.ImageFromResx = "ZENDARO.Gui.Resources.usb-setup-42px.png";
            tImage4.Name = "HIPM";
            this.toolBar1.Images.Add(tImage1);
            this.toolBar1.Images.Add(tImage2);
            this.toolBar1.Images.Add(tImage3);
            this.toolBar1.Images.Add(tImage4);
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.toolBar1.ShowToolsSeparators = false;
            this.toolBar1.Size = new System.Drawing.Size(84, 404);
            this.toolBar1.TabIndex = 0;
            tool1.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool1.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool1.StretchImage = false;
            tool1.Text = "Setup1";
            tool1.TextMargins.Bottom = 10;
            tool1.TextMargins.Left = 5;
            tool1.TextMargins.Right = 5;
            tool1.TextMargins.Top = 0;
            tool2.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool2.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool2.StretchImage = false;
            tool2.Text = "Setup2";
            tool2.TextMargins.Bottom = 10;
            tool2.TextMargins.Left = 5;
            tool2.TextMargins.Right = 5;
            tool2.TextMargins.Top = 0;
            tool3.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool3.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool3.StretchImage = false;
            tool3.Text = "Setup3";
            tool3.TextMargins.Bottom = 10;
            tool3.TextMargins.Left = 5;
            tool3.TextMargins.Right = 5;
            tool3.TextMargins.Top = 0;
            tool4.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool4.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool4.StretchImage = false;
            tool4.Text = "Setup4";
            tool4.TextMargins.Bottom = 10;
            tool4.TextMargins.Left = 5;
            tool4.TextMargins.Right = 5;
            tool4.TextMargins.Top = 0;
            tool5.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool5.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool5.StretchImage = false;
            tool5.Text = "Setup5";
            tool5.TextMargins.Bottom = 10;
            tool5.TextMargins.Left = 5;
            tool5.TextMargins.Right = 5;
            tool5.TextMargins.Top = 0;
            tool6.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            tool6.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool6.StretchImage = false;
            tool6.Text = "Setup6";
            tool6.TextMargins.Bottom = 10;
            tool6.TextMargins.Left = 5;
            tool6.TextMargins.Right = 5;
            tool6.TextMargins.Top = 0;
            this.toolBar1.Tools.Add(tool1);
            this.toolBar1.Tools.Add(tool2);
            this.toolBar1.Tools.Add(tool3);
            this.toolBar1.Tools.Add(tool4);
            this.toolBar1.Tools.Add(tool5);
            this.toolBar1.Tools.Add(tool6);
            this.toolBar1.ToolsPerPage = 6;
            this.toolBar1.Paint += new System.Windows.Forms.PaintEventHandler(this.toolBar1_Paint);
            // 
            // AppToolBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.toolBar1);
            this.Name = "AppToolBar";
            this.Size = new System.Drawing.Size(84, 404);
            this.ResumeLayout(false);
        }
    }
}
