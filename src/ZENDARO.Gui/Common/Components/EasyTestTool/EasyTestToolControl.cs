/*
 * Builds a 592×39 strip that shows a file name with an animated label, a step text, a prompt, a
 * lock or unlock image and a Next button. The public string properties read and write the child
 * labels' text directly, LockVisible swaps the lock image, and NextVisible shows or hides the
 * button. A click on Next reaches subscribers through NextButtonClick, then
 * OnNextButtonClickedEvent, then NextButtonClickedEvent. Fonts come from the culture of
 * ResourceManager.Instance, once at construction and again on each CultureChanged until Dispose
 * removes that handler. Start and Stop only switch the file name label's animation on and off.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Components.EasyTestTool
{
    /// <summary>
    /// 简易测试工具组件，用于取代主界面上无功能的测试图标
    /// </summary>
    public class EasyTestToolControl : UserControl
    {
        /// <summary>
        /// 当【Next】按钮被按下时触发的事件
        /// </summary>
        public event EventHandler NextButtonClickedEvent;
        /// <summary>
        /// Starts false while InitializeComponent already shows the locked image, so the getter
        /// matches the picture only after LockVisible is first set.
        /// </summary>
        private bool _lockVisible;
        /// <summary>
        /// Starts false although the button itself starts visible; the two agree once NextVisible
        /// has been set.
        /// </summary>
        private bool _nextVisible;

        private System.ComponentModel.IContainer components;
        private TLabel StepsLabel;
        private TImageButton NextButton;
        private TLabel PromptLabel;
        private TLabelAnimated FilenameLabel;
        private TPictureBox LockImage;
        private Panel FilenamePanel;
        private Panel StepLabelPanel;

        /// <summary>
        /// 当【Next】按钮被按下时触发的事件
        /// </summary>
        /// <param name="e">参数</param>
        public void OnNextButtonClickedEvent(EventArgs e)
        {
            // The delegate is copied to a local first, so a subscriber removed between the null
            // test and the call cannot make the call hit null.
            var handler = NextButtonClickedEvent;
            if (handler != null) handler(this, e);
        }
        /// <summary>
        /// 简易测试工具组件构造函数
        /// </summary>
        public EasyTestToolControl()
        {
            // The child controls are created here, and UpdateFont and the Filename setter below
            // both write to them, so this call must come first.
            InitializeComponent();
            UpdateFont();
            // Placeholder text; callers replace it through Filename.
            Filename = "This is a test for a very long title name";

            // ResourceManager.Instance outlives this control. Dispose removes the handler so the
            // singleton does not keep a disposed control referenced.
            ResourceManager.Instance.CultureChanged += InstanceCultureChanged;
        }

        /// <summary>
        /// 开始滚动文件名
        /// </summary>
        public void Start(){
            // The label's mode is RightToLeft, set in InitializeComponent.
            FilenameLabel.StartAnimation();
        }

        /// <summary>
        /// 停止滚动文件名
        /// </summary>
        public void Stop(){
            FilenameLabel.StopAnimation();
        }

        private void UpdateFont(){
            // The culture is read again on each call, so every CultureChanged applies the fonts
            // for the culture that is current at that moment.
            var currentLanguage = ResourceManager.Instance.Culture.Name;
            // Only the exact culture names "ko-KR" and "ko" select Gulim. Every other culture,
            // including other Korean region names, gets Arial.
            if (String.CompareOrdinal(currentLanguage, "ko-KR") == 0 || String.CompareOrdinal(currentLanguage, "ko") == 0)
            {
                //当前的语言环境是韩语
                FilenameLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimRegular11);
                StepsLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimRegular11);
                NextButton.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimBold11);
                PromptLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.GulimRegular11);
            }
            else
            {
                //默认使用Arial字体
                FilenameLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialRegular11);
                StepsLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialRegular11);
                NextButton.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialBold11);
                PromptLabel.Font = FontFactoryController.Instance.GetFont(FontTypeEnum.ArialRegular11);
            }
        }

        /// <summary>
        /// Subscribed in the constructor and removed in Dispose; it only reapplies the fonts.
        /// </summary>
        private void InstanceCultureChanged(object sender, EventArgs e)
        {
            UpdateFont();
        }

        /// <summary>
        /// 文本框显示的提示
        /// </summary>
        public String Prompt
        {
            // No check is made here, so the label receives exactly what the caller passes.
            get { return PromptLabel.Text; }
            set { PromptLabel.Text = value; }
        }

        /// <summary>
        /// 文本框的文件名
        /// </summary>
        public String Filename
        {
            get { return FilenameLabel.Text; }
            set { FilenameLabel.Text = value; }
        }

        /// <summary>
        /// 文本框显示的步骤以及当前的步骤编号
        /// </summary>
        public String StepsNumber
        {
            get { return StepsLabel.Text; }
            set { StepsLabel.Text = value; }
        }

        /// <summary>
        /// 设置【Steps】文本后的锁是否显示
        /// </summary>
        public bool LockVisible
        {
            get { return _lockVisible; }
            set
            {
                _lockVisible = value;
                // The image is chosen from the flag on every set. Setting the same value again
                // reloads the same resource.
                LockImage.ImageResx = _lockVisible ? "ZENDARO.Gui.Resources.EasyTestLock.png" : "ZENDARO.Gui.Resources.EasyTestUnlock.png";
            }
        }

        /// <summary>
        /// 设置“Next”按钮的显示状态
        /// </summary>
        public bool NextVisible
        {
            get { return _nextVisible; }
            set
            {
                // The chained assignment keeps the field and the button's actual visibility
                // identical.
                _nextVisible = NextButton.Visible = value;
            }
        }

        /// <summary>
        /// 下一步操作，重画控件时调用
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void NextButtonPainted(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// The button's own EventArgs are passed on unchanged, and the sender becomes this control.
        /// </summary>
        private void NextButtonClick(object sender, EventArgs e)
        {
            OnNextButtonClickedEvent(e);
        }

        private void FilenamePanelPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // The pen's width and colour are reset just below, so every line is drawn 1 pixel wide
            // in grey (90,90,90).
            using (var pen = new Pen(Color.Black, 4f))
            {
                Graphics graphics = e.Graphics;
                pen.Width = 1;
                pen.Color = Color.FromArgb(90, 90, 90);
                // With the designer size 86×39, x is 85 and y is 30, so the divider runs from
                // (85,9) to (85,30) and the bottom border lies at y 38.
                int x = FilenamePanel.Width - 1;
                int y = FilenamePanel.Height - 9;
                // Right-hand divider, inset 9 pixels from top and bottom.
                graphics.DrawLine(pen, x, 0x9, x, y);
                // Bottom border along the full panel width.
                graphics.DrawLine(pen, 0, FilenamePanel.Height - 1, FilenamePanel.Width, FilenamePanel.Height - 1);
                pen.Dispose();
            }
        }

        private void StepLabelPanelPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(this.BackColor);
            using (var pen = new Pen(Color.Black, 4f))
            {
                // The Graphics object is the same one cleared above, so everything drawn here sits
                // on top of the freshly painted BackColor.
                Graphics graphics = e.Graphics;
                pen.Width = 1;
                pen.Color = Color.FromArgb(90, 90, 90);
                // Dark line at Width-2 followed by a light line at Width-1 gives a two-tone
                // vertical divider. Both are inset 9 pixels top and bottom.
                int x = StepLabelPanel.Width - 2;
                // With the designer size 90×39, the dark line lies at x 88 and the light line at x
                // 89, both from y 9 to 30.
                int y = StepLabelPanel.Height - 9;
                graphics.DrawLine(pen, x, 9, x, y);
                pen.Color = Color.FromArgb(247, 247, 247);
                x = StepLabelPanel.Width - 1;
                y = StepLabelPanel.Height - 9;
                graphics.DrawLine(pen, x, 9, x, y);
                // This reuses the light colour set above for the left-edge line.
                x = 0;
                y = StepLabelPanel.Height - 9;
                // Light line on the left edge, opposite the dark right divider of the file name
                // panel next to it.
                graphics.DrawLine(pen, x, 0x9, x, y);
                pen.Dispose();
            }
        }

        /// <summary>
        /// 销毁用户控件
        /// </summary>
        /// <param name="disposing">释放托管资源为true, 释放非托管资源请设置为false</param>
        protected override void Dispose(bool disposing)
        {
            // This runs on every Dispose call, finalizer path included, so the singleton's handler
            // is always removed.
            ResourceManager.Instance.CultureChanged -= InstanceCultureChanged;
            // The child controls are not in components, so they are released by base.Dispose
            // through the Controls collection.
            if (disposing && (components != null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(EasyTestToolControl));
            this.StepsLabel = new TLabel();
            this.NextButton = new TImageButton();
            this.PromptLabel = new TLabel();
            this.FilenameLabel = new TLabelAnimated();
            this.LockImage = new TPictureBox();
            this.StepLabelPanel = new Panel();
            this.FilenamePanel = new Panel();
            this.StepLabelPanel.SuspendLayout();
            this.FilenamePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // FilenameLabel
            // 
            this.FilenameLabel.BackColor = Color.Transparent;
            this.FilenameLabel.Enabled = false;
            this.FilenameLabel.Location = new Point(2, 9);
            this.FilenameLabel.Mode = Mode.RightToLeft;
            this.FilenameLabel.Name = "FilenameLabel";
            this.FilenameLabel.Size = new Size(82, 25);
            this.FilenameLabel.Text = "Filename";
            // 
            // StepsLabel
            // 
            this.StepsLabel.BackColor = Color.Transparent;
            this.StepsLabel.Enabled = false;
            this.StepsLabel.Location = new Point(2, 2);
            this.StepsLabel.Name = "StepsLabel";
            this.StepsLabel.Size = new Size(86, 35);
            this.StepsLabel.Text = "Step 1/100";
            this.StepsLabel.TextAlignVertical = StringAlignment.Center;
            this.NextButton.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.NextButton.TextAlignHorizontal = StringAlignment.Near;
            this.PromptLabel.TextAlignVertical = StringAlignment.Center;
            this.NextButton.ImageDesignerOnlyNormal = (Bitmap)resources.GetObject("NextButton.ImageDesignerOnlyNormal");
            this.LockImage.ImageInDesignTimeOnly = (Bitmap)resources.GetObject("LockImage.ImageInDesignTimeOnly");
            // 
            // NextButton
            // 
            this.NextButton.Dock = DockStyle.Right;
            this.NextButton.ImageResxNormal = "EasyTestNextArrowsGREY.png";
            this.NextButton.ImageResxPressed = "EasyTestNextArrowGREEN.png";
            this.NextButton.Location = new Point(523, 0);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new Size(69, 39);
            this.NextButton.TabIndex = 2;
            this.NextButton.Text = "Next";
            this.NextButton.TextMarginLeft = 6;
            this.NextButton.Click += NextButtonClick;
            this.NextButton.Painted += NextButtonPainted;
            // 
            // LockImage
            // 
            this.LockImage.Dock = DockStyle.Right;
            this.LockImage.Enabled = false;
            this.LockImage.ImageAlignment = EvreRex.Common.Layout.Alignment.MiddleCenter;
            this.LockImage.ImageResx = "ZENDARO.Gui.Resources.EasyTestLock.png";
            this.LockImage.Location = new Point(503, 0);
            this.LockImage.Name = "LockImage";
            this.LockImage.Size = new Size(20, 39);
            this.LockImage.TabIndex = 5;
            this.LockImage.Text = "";
            // 
            // PromptLabel
            // 
            this.PromptLabel.BackColor = Color.Transparent;
            this.PromptLabel.Dock = DockStyle.Fill;
            this.PromptLabel.Enabled = false;
            this.PromptLabel.Location = new Point(176, 0);
            this.PromptLabel.Name = "PromptLabel";
            this.PromptLabel.Size = new Size(327, 39);
            this.PromptLabel.Text = "Prompt";
            // 
            // StepLabelPanel
            // 
            this.StepLabelPanel.BackColor = Color.FromArgb(201, 201, 201);
            this.StepLabelPanel.Controls.Add(this.StepsLabel);
            this.StepLabelPanel.Dock = DockStyle.Left;
            this.StepLabelPanel.Location = new Point(86, 0);
            this.StepLabelPanel.Name = "StepLabelPanel";
            this.StepLabelPanel.Size = new Size(90, 39);
            this.StepLabelPanel.Paint += StepLabelPanelPaint;
            // 
            // FilenamePanel
            // 
            this.FilenamePanel.BackColor = Color.FromArgb(201, 201, 201);
            this.FilenamePanel.Controls.Add(this.FilenameLabel);
            this.FilenamePanel.Dock = DockStyle.Left;
            this.FilenamePanel.Location = new Point(0, 0);
            this.FilenamePanel.Name = "FilenamePanel";
            this.FilenamePanel.Size = new Size(86, 39);
            this.FilenamePanel.Paint += FilenamePanelPaint;
            // 
            // EasyTestToolControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(201, 201, 201);
            this.Controls.Add(this.PromptLabel);
            this.Controls.Add(this.LockImage);
            this.Controls.Add(this.NextButton);
            this.Controls.Add(this.StepLabelPanel);
            this.Controls.Add(this.FilenamePanel);
            this.Name = "EasyTestToolControl";
            this.Size = new Size(592, 39);
            this.StepLabelPanel.ResumeLayout(false);
            this.FilenamePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
