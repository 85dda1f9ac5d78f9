/*
 * A title label sits above a toolbar, and the toolbar's tools act as mutually exclusive states.
 * InitializeComponent builds the label, two images and the ON and OFF tools. Setting TriState
 * calls InitializeControl, which adds or removes a third tool and sets how many tools show on a
 * page. selectedState follows the toolbar both ways: code sets it through SelectedState, and user
 * clicks reach it through the toolbar's change event. Text1 to Text3 store labels in fields and
 * copy them onto the matching tools.
 */
namespace ZENDARO.VnaGui
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using EvreRex.ToolBar;
    using EvreRex.TransparentControls;

    
    /// <summary>
    /// Two- or three-state selector: a title strip above a toolbar whose tools are the states. A
    /// state is the index of the selected tool.
    /// </summary>
    public class CheckButton : UserControl
    {

        /// <summary>
        /// Starts false, so a new control has only the ON and OFF tools added by
        /// InitializeComponent.
        /// </summary>
        private bool IsTriState = false;
        /// <summary>
        /// These defaults match the texts InitializeComponent gives the two tools, so Text1 and
        /// Text2 read back what is shown before either is set.
        /// </summary>
        public string name_1 = "ON";
        public string name_2 = "OFF";
        /// <summary>
        /// Starts null, so a third tool created before Text3 is set takes null as its text.
        /// </summary>
        public string name_3;
        /// <summary>
        /// Kept equal to the toolbar's selected index by both the SelectedState setter and the
        /// toolbar change event. The range is 0–1, or 0–2 in tri-state mode.
        /// </summary>
        public int selectedState = 0;  
        public string[] stringName;

        private System.ComponentModel.IContainer components;
        private EvreRex.ToolBar.ToolBar toolBar1;
        private EvreRex.TransparentControls.TLabel TitleLabel;


        /// <summary>
        /// IsTriState starts false and InitializeControl is not called here, so a new control keeps
        /// two tools until TriState is set.
        /// </summary>
        public CheckButton()
        {
            this.InitializeComponent();            
        }

        public bool TriState
        {
            get {
                return this.IsTriState;
            }
            set {
                IsTriState = value;
                // The tool list is rebuilt on every set, and setting the same value twice adds or
                // removes nothing.
                this.InitializeControl();
            }
        }

        public string Title
        {
            get
            {
                return TitleLabel.Text;
            }
            set
            {
                TitleLabel.Text = value;
            }
        }

        public int SelectedState
        {
            get
            {
                return this.selectedState;
            }
            set
            {
                // The field is written before the toolbar, so SelectedState reads back the new
                // value while the toolbar moves its highlight to the matching tool.
                this.selectedState = value;
                this.toolBar1.SelectedToolIndex = selectedState;
            }
        }

        public string Text1
        {
            get
            {
                return name_1;
            }
            set
            {
                name_1 = value;
                // Indexes 0 and 1 are the tools created in InitializeComponent, which are always
                // present.
                this.toolBar1.Tools[0].Text = name_1;
            }
        }

        public string Text2
        {
            get
            {
                return name_2;
            }
            set
            {
                name_2 = value;
                this.toolBar1.Tools[1].Text = name_2;
            }
        }

        public string Text3
        {
            get
            {
                return name_3;
            }
            set
            {
                name_3 = value;
                // With no third tool yet, the text is only kept in name_3 and is used when
                // InitializeControl creates that tool.
                if (IsTriState && this.toolBar1.Tools.Count > 2)
                {
                    this.toolBar1.Tools[2].Text = name_3;
                }
            }
        }

        public string[] Strings
        {
            get
            {
                return stringName;
            }
            set
            {
                stringName = value;
            }
        }

        private void InitializeControl()
        {
            // Switching off and on again recreates the third tool from name_3. For example, with
            // Text3 = "AUTO", the tool is removed when TriState is set false and comes back as
            // "AUTO" when it is set true.
            if (IsTriState)
            {
                // Stops a second third tool being added when tri-state is switched on repeatedly.
                if (this.toolBar1.Tools.Count <= 2)
                {
                    EvreRex.ToolBar.Tool buttonOFF = new EvreRex.ToolBar.Tool();
                    // Fonts, alignment and margins repeat those given to the ON and OFF tools in
                    // InitializeComponent, so all three tools look alike.
                    buttonOFF.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
                    buttonOFF.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
                    buttonOFF.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
                    buttonOFF.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
                    buttonOFF.ImageMargins.Bottom = 0;
                    buttonOFF.ImageMargins.Left = 0;
                    buttonOFF.ImageMargins.Right = 0;
                    buttonOFF.ImageMargins.Top = 0;
                    // Index 1 is the "Selected" image, the second one added to toolBar1.Images.
                    buttonOFF.ImageSelectedIndex = 1;
                    buttonOFF.Text = name_3;
                    buttonOFF.TextMargins.Bottom = 2;
                    buttonOFF.TextMargins.Left = 2;
                    buttonOFF.TextMargins.Right = 2;
                    buttonOFF.TextMargins.Top = 0;
                    this.toolBar1.Tools.Add(buttonOFF);
                }
                // Three tools per page keep all states visible at once, with no paging.
                this.toolBar1.ToolsPerPage = 3;
            }
            else
            {
                if (this.toolBar1.Tools.Count > 2)
                {
                    // Only index 2 is removed, so the ON and OFF tools and their texts stay in
                    // place.
                    this.toolBar1.Tools.RemoveAt(2);
                }
                this.toolBar1.ToolsPerPage = 2;
            }
        }

        /// <summary>
        /// Keeps the field in step when the user taps a tool rather than code setting
        /// SelectedState.
        /// </summary>
        private void toolBar1_SelectedToolIndexChanged(object sender, EventArgs e)
        {
            selectedState = this.toolBar1.SelectedToolIndex;
        }

        /// <summary>
        /// The designer container is released only on an explicit dispose, and the base class then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The images are added Unselected first and then Selected, which is why every tool uses
        /// ImageSelectedIndex 1. The change handler is attached after SelectedToolIndex is set to
        /// 0, so that first selection does not reach it, and selectedState already starts at 0.
        /// </summary>
        private void InitializeComponent()
        {
            EvreRex.ToolBar.TImage imageUnselected = new EvreRex.ToolBar.TImage();
            EvreRex.ToolBar.TImage imageSelected = new EvreRex.ToolBar.TImage();
            this.TitleLabel = new EvreRex.TransparentControls.TLabel();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckButton));
            EvreRex.ToolBar.Tool toolOn = new EvreRex.ToolBar.Tool();
            EvreRex.ToolBar.Tool toolOff = new EvreRex.ToolBar.Tool();
            this.toolBar1 = new EvreRex.ToolBar.ToolBar();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.BackgroundOpacityPercent = ((byte)(0));
            toolOn.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            toolOn.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            toolOff.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            toolOff.TextAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.TitleLabel.BackColorOpacity = ((byte)(150));
            this.TitleLabel.MarginLeftRight = 0;
            this.TitleLabel.MarginTopBottom = 0;
            this.TitleLabel.TextAlignHorizontal = System.Drawing.StringAlignment.Center;
            this.TitleLabel.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.toolBar1.BackColor = System.Drawing.Color.Transparent;
            this.toolBar1.BorderColor = System.Drawing.Color.Transparent;
            this.toolBar1.BorderColorFocused = System.Drawing.Color.Transparent;
            this.toolBar1.Cursor.CursorBackground.Color1 = System.Drawing.Color.White;
            this.toolBar1.Cursor.CursorBackground.Color2 = System.Drawing.Color.Empty;
            this.toolBar1.Cursor.CursorBackground.Color3 = System.Drawing.Color.Empty;
            this.toolBar1.Cursor.CursorBackground.Color4 = System.Drawing.Color.Gray;
            this.toolBar1.DisplayCursor = false;
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.toolBar1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(149, 149, 149);
            this.toolBar1.GradientBackground.Color2 = System.Drawing.Color.FromArgb(90, 90, 90);
            this.toolBar1.GradientBackground.Color3 = System.Drawing.Color.FromArgb(72, 72, 72);
            this.toolBar1.GradientBackground.Color4 = System.Drawing.Color.FromArgb(36, 36, 36);
            this.toolBar1.GradientBackgroundFocused.Color1 = System.Drawing.Color.FromArgb(149, 149, 149);
            this.toolBar1.GradientBackgroundFocused.Color2 = System.Drawing.Color.FromArgb(90, 90, 90);
            this.toolBar1.GradientBackgroundFocused.Color3 = System.Drawing.Color.FromArgb(72, 72, 72);
            this.toolBar1.GradientBackgroundFocused.Color4 = System.Drawing.Color.FromArgb(36, 36, 36);
            imageUnselected.ImageFromResx = "ZENDARO.Gui.Resources.Unselected.png";
            imageUnselected.Name = "Unselected";
            imageSelected.ImageFromResx = "ZENDARO.Gui.Resources.Selected.png";
            imageSelected.Name = "Selected";
            this.toolBar1.Images.Add(imageUnselected);
            this.toolBar1.Images.Add(imageSelected);
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.SelectedToolIndex = 0;
            this.toolBar1.ShowToolsSeparators = false;
            this.toolBar1.Size = new System.Drawing.Size(113, 48);
            this.toolBar1.TabIndex = 1;
            toolOn.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
            toolOn.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            toolOn.ImageMargins.Bottom = 0;
            toolOn.ImageMargins.Left = 0;
            toolOn.ImageMargins.Right = 0;
            toolOn.ImageMargins.Top = 0;
            toolOn.ImageSelectedIndex = 1;
            toolOn.Text = "ON";
            toolOn.TextMargins.Bottom = 2;
            toolOn.TextMargins.Left = 2;
            toolOn.TextMargins.Right = 2;
            toolOn.TextMargins.Top = 0;
            toolOff.Font = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Regular);
            toolOff.FontSelected = new System.Drawing.Font("Arial", 8F, System.Drawing.FontStyle.Bold);
            toolOff.ImageMargins.Bottom = 0;
            toolOff.ImageMargins.Left = 0;
            toolOff.ImageMargins.Right = 0;
            toolOff.ImageMargins.Top = 0;
            toolOff.ImageSelectedIndex = 1;
            toolOff.Text = "OFF";
            toolOff.TextMargins.Bottom = 2;
            toolOff.TextMargins.Left = 2;
            toolOff.TextMargins.Right = 2;
            toolOff.TextMargins.Top = 0;
            this.toolBar1.Tools.Add(toolOn);
            this.toolBar1.Tools.Add(toolOff);
            this.toolBar1.ToolsPerPage = 2;
            this.toolBar1.UseGradientBackground = false;
            this.toolBar1.SelectedToolIndexChanged += new System.EventHandler(this.toolBar1_SelectedToolIndexChanged);
            // 
            // TitleLabel
            // 
            this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TitleLabel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.TitleLabel.Location = new System.Drawing.Point(0, 0);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(113, 15);
            this.TitleLabel.TabIndex = 2;
            this.TitleLabel.Text = "tLabel1";
            // 
            // CheckButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.toolBar1);
            this.Name = "CheckButton";
            this.Size = new System.Drawing.Size(113, 48);
            this.ResumeLayout(false);
        }
    }
}
