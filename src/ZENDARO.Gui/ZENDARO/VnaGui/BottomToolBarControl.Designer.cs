using System.ComponentModel;

namespace ZENDARO.VnaGui
{
    partial class BottomToolBarControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            EvreRex.ToolBar.TImage tImage1 = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.TImage tImage2 = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.Tool tool5 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool6 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool7 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool8 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool9 = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool tool10 = new EvreRex.ToolBar.Tool();
            this.ToolBarControl = new EvreRex.ToolBar.ToolBar();
            this.SuspendLayout();
            // 
            // ToolBarControl
            // 
            this.ToolBarControl.BackColor = System.Drawing.Color.Transparent;
            this.ToolBarControl.BorderColor = System.Drawing.Color.Transparent;
            this.ToolBarControl.BorderColorFocused = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.ToolBarControl.Cursor.CursorBackground.Color1 = System.Drawing.Color.White;
            this.ToolBarControl.Cursor.CursorBackground.Color2 = System.Drawing.Color.Empty;
            this.ToolBarControl.Cursor.CursorBackground.Color3 = System.Drawing.Color.Empty;
            this.ToolBarControl.Cursor.CursorBackground.Color4 = System.Drawing.Color.Gray;
            this.ToolBarControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ToolBarControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // 
            // 
            this.ToolBarControl.GradientBackground.Color1 = System.Drawing.Color.Transparent;
            this.ToolBarControl.GradientBackground.Color2 = System.Drawing.Color.Transparent;
            this.ToolBarControl.GradientBackground.Color3 = System.Drawing.Color.Transparent;
            this.ToolBarControl.GradientBackground.Color4 = System.Drawing.Color.Transparent;
            // 
            // 
            // 
            this.ToolBarControl.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(149)))), ((int)(((byte)(149)))), ((int)(((byte)(149)))));
            this.ToolBarControl.GradientBackgroundFocused.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.ToolBarControl.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(72)))), ((int)(((byte)(72)))), ((int)(((byte)(72)))));
            this.ToolBarControl.GradientBackgroundFocused.Color4 = System.Drawing.Color.FromArgb(((int)(((byte)(36)))), ((int)(((byte)(36)))), ((int)(((byte)(36)))));
            // 
            // tImage1
            // 
            tImage1.ImageFromResx = "ZENDARO.Gui.Resources.SmallGrey.png";
            tImage1.Name = "Normal Button";
            // 
            // tImage2
            // 
            tImage2.ImageFromResx = "ZENDARO.Gui.Resources.SmallGreenPressed.png";
            tImage2.Name = "Pressed Button";
            this.ToolBarControl.Images.Add(tImage1);
            this.ToolBarControl.Images.Add(tImage2);
            this.ToolBarControl.Location = new System.Drawing.Point(0, 0);
            this.ToolBarControl.Name = "ToolBarControl";
            this.ToolBarControl.BackgroundOpacityPercent = ((byte)(0));
            this.ToolBarControl.ShowToolsSeparators = false;
            this.ToolBarControl.Size = new System.Drawing.Size(723, 38);
            this.ToolBarControl.TabIndex = 0;
            tool5.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool5.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool5.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool5.ImageMargins.Bottom = 0;
            tool5.ImageMargins.Left = 2;
            tool5.ImageMargins.Right = 2;
            tool5.ImageMargins.Top = 2;
            tool5.ImageSelectedIndex = 1;
            tool5.StretchImage = false;
            tool5.Text = "Measurement";
            tool5.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool5.TextMargins.Bottom = 2;
            tool5.TextMargins.Left = 2;
            tool5.TextMargins.Right = 2;
            tool5.TextMargins.Top = 0;
            tool6.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool6.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool6.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool6.ImageMargins.Bottom = 0;
            tool6.ImageMargins.Left = 2;
            tool6.ImageMargins.Right = 2;
            tool6.ImageMargins.Top = 2;
            tool6.ImageSelectedIndex = 1;
            tool6.StretchImage = false;
            tool6.Text = "Freq/Distance";
            tool6.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool6.TextMargins.Bottom = 2;
            tool6.TextMargins.Left = 2;
            tool6.TextMargins.Right = 2;
            tool6.TextMargins.Top = 0;
            tool7.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool7.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool7.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool7.ImageMargins.Bottom = 0;
            tool7.ImageMargins.Left = 2;
            tool7.ImageMargins.Right = 2;
            tool7.ImageMargins.Top = 2;
            tool7.ImageSelectedIndex = 1;
            tool7.StretchImage = false;
            tool7.Text = "Amplitude";
            tool7.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool7.TextMargins.Bottom = 2;
            tool7.TextMargins.Left = 2;
            tool7.TextMargins.Right = 2;
            tool7.TextMargins.Top = 0;
            tool8.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool8.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool8.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool8.ImageMargins.Bottom = 0;
            tool8.ImageMargins.Left = 2;
            tool8.ImageMargins.Right = 2;
            tool8.ImageMargins.Top = 2;
            tool8.ImageSelectedIndex = 1;
            tool8.StretchImage = false;
            tool8.Text = "Calibration";
            tool8.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool8.TextMargins.Bottom = 2;
            tool8.TextMargins.Left = 2;
            tool8.TextMargins.Right = 2;
            tool8.TextMargins.Top = 0;
            tool9.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool9.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool9.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool9.ImageMargins.Bottom = 0;
            tool9.ImageMargins.Left = 2;
            tool9.ImageMargins.Right = 2;
            tool9.ImageMargins.Top = 2;
            tool9.ImageSelectedIndex = 1;
            tool9.StretchImage = false;
            tool9.Text = "Marker";
            tool9.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool9.TextMargins.Bottom = 2;
            tool9.TextMargins.Left = 2;
            tool9.TextMargins.Right = 2;
            tool9.TextMargins.Top = 0;
            tool10.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            tool10.FontSelected = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            tool10.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool10.ImageMargins.Bottom = 0;
            tool10.ImageMargins.Left = 2;
            tool10.ImageMargins.Right = 2;
            tool10.ImageMargins.Top = 2;
            tool10.ImageSelectedIndex = 1;
            tool10.StretchImage = false;
            tool10.Text = "Limit";
            tool10.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            tool10.TextMargins.Bottom = 2;
            tool10.TextMargins.Left = 2;
            tool10.TextMargins.Right = 2;
            tool10.TextMargins.Top = 0;
            this.ToolBarControl.Tools.Add(tool5);
            this.ToolBarControl.Tools.Add(tool6);
            this.ToolBarControl.Tools.Add(tool7);
            this.ToolBarControl.Tools.Add(tool8);
            this.ToolBarControl.Tools.Add(tool9);
            this.ToolBarControl.Tools.Add(tool10);
            this.ToolBarControl.ToolsPerPage = 6;
            this.ToolBarControl.UseGradientBackground = false;
            // 
            // BottomToolBarControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ToolBarControl);
            this.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.Name = "BottomToolBarControl";
            this.Size = new System.Drawing.Size(723, 38);
            this.ResumeLayout(false);

        }

        #endregion

        private EvreRex.ToolBar.ToolBar ToolBarControl;


    }
}
