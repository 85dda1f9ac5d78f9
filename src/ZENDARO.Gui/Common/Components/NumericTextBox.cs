/*
 * Wraps a rounded, numeric-only text box in a user control that keeps an integer value between
 * Minimum and Maximum. Text reaches the inner box by typing or through Value, AppendText, Space,
 * Delete and ClearAllText. Each text change runs TextBoxTextChanged, which parses the text and
 * either commits it to the private MyValue, raising ValueChanged and moving the caret to the end,
 * or writes the last committed value back. The inner box's focus, key and click events are raised
 * again as this control's own. Its focus state decides whether the caret is hidden and which
 * colour is painted around it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.RoundTextBox;
using System.Runtime.InteropServices;

namespace ZENDARO.Gui.Common.Components
{
    /// <summary>
    /// 数字文本框
    /// </summary>
    public class NumericTextBox : UserControl
    {
        /// <summary>
        /// 导入类
        /// </summary>
        private const string userImport = "coredll.dll";
        /// <summary>
        /// 值改变时触发
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// 值改变时触发
        /// </summary>
        /// <param name="e">参数</param>
        public void OnValueChanged(EventArgs e)
        {
            // Copying the delegate to a local first means that a handler removed between the null
            // check and the call cannot leave a null to invoke.
            var handler = ValueChanged;
            if (handler != null) handler(this, e);
        }

        #region 成员变量
        /// <summary>
        /// Backing field for Maximum. It starts at 0, as Minimum does, so until both are set only
        /// text that parses to 0 passes the range check.
        /// </summary>
        private int _max;
        /// <summary>
        /// Last value that passed the range check. It starts at 0, and the text reverts to it after
        /// an invalid edit.
        /// </summary>
        private int _myValue;
        private System.ComponentModel.IContainer components;
        private EvreRex.RoundTextBox.RoundTextBox textBox;
        #endregion

        #region 属性

        /// <summary>
        /// 输入的最大值
        /// </summary>
        public int Maximum
        {
            get
            {
                return _max;
            }
            set
            {
                _max = value;
                //取最大值的长度作为输入允许的最大字符数
                string maxValue = Convert.ToString(_max);
                // MaxDigit follows the decimal length of the maximum, sign included: 255 gives 3
                // and -100 gives 4.
                MaxDigit = maxValue.Length;
            }
        }

        /// <summary>
        /// 输入的最小值
        /// </summary>
        public int Minimum { get; set; }

        /// <summary>
        /// 输入允许的最大字符数
        /// </summary>
        public int MaxDigit { get; set; }

        public int KeyId { get; set; }

        /// <summary>
        /// 获取或设置控件文本框的值
        /// </summary>
        public int Value
        {
            get
            {
                return MyValue;
            }
            set
            {
                // Only the text is written here; TextBoxTextChanged commits the value when the
                // text changes. An out-of-range value, such as 300 with Maximum 255, is therefore
                // turned back into the previous value rather than stored.
                textBox.Text = Convert.ToString(value);
            }
        }

        /// <summary>
        /// 控件的数值容器
        /// </summary>
        private int MyValue 
        {
            get
            {
                return _myValue;
            }
            set
            {
                // ValueChanged is raised for every accepted parse, even when the number equals the
                // previous one.
                _myValue = value;
                //设置该值后出发的事件处理
                OnValueChanged(new EventArgs());
                
                // Puts the caret after the last character; AppendText and Delete set their own
                // caret position afterwards.
                textBox.SelectionStart = Length;
            }
        }
        #endregion
        /// <summary>
        /// 初始换数字文本框控件
        /// 默认设置为数字输入
        /// </summary>
        public NumericTextBox()
        {
            // InitializeComponent must come first because it creates textBox, which the
            // subscriptions below need.
            InitializeComponent();

            // Each handler passes an inner-box event to the matching protected On method of this
            // control, so code subscribed to NumericTextBox sees events raised inside the inner
            // box.
            textBox.GotFocus += IbGotFocus;
            textBox.LostFocus += IbLostFocus;
            textBox.TextChanged += TextBoxTextChanged;
            textBox.KeyDown += IbKeyDown;
            textBox.KeyPress += IbKeyPress;
            textBox.KeyUp += IbKeyUp;
            textBox.Click += IbClick;
            textBox.DoubleClick += IbDoubleClick;

        }

        /// <summary>
        /// 文本发生改变时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        void TextBoxTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text emptied by BackSpace (over the only digit or the selected value) stays empty
                // for the next digit typed; the last accepted value is kept meanwhile.
                if (textBox.Text.Length == 0) return;
                // Parse throws on a lone "-", non-digits or a number outside Int32. The catch
                // below then restores the last accepted value.
                int data = Int32.Parse(textBox.Text);
                // Example with Minimum 0 and Maximum 255: typing a digit that turns 25 into 256
                // fails this check, and the text goes back to 25.
                if (data >= Minimum && data <= Maximum)
                {
                    MyValue = data;
                }
                else
                {
                    //文本框值非法仍然显示原来的值
                    textBox.Text = Convert.ToString(MyValue);
                }
            }
            catch (Exception)
            {
                // Restores the last accepted value whenever the text does not parse, for example
                // text too long for Int32.
                textBox.Text = Convert.ToString(MyValue);
            }
        }

        /// <summary>
        /// 设置光标是否可见
        /// </summary>
        public bool EnabledCaret{ get; set; }

        /// <summary>
        /// 设置控件的字体
        /// </summary>
        public override Font Font
        {
            get
            {
                // Reads and writes the inner box's font, since the inner box is what displays the
                // digits.
                return textBox.Font;
            }
            set
            {
                textBox.Font = value;
            }
        }

        /// <summary>
        /// 获取一个值，该值判断该控件是否获取了输入焦点
        /// 如果该控件获取时输入焦点，则返回true,否则返回false
        /// </summary>
        public override bool Focused
        {
            get
            {
                // Reports the inner box's focus, which is also what OnPaint checks to choose the
                // surrounding colour.
                return textBox.Focused;
            }
        }

        /// <summary>
        /// 设置文本框的返回属性
        /// 如果为只读属性返回true，否则返回false
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return textBox.ReadOnly;
            }
            set
            {
                textBox.ReadOnly = value;
            }
        }

        /// <summary>
        /// 获取从文本框中选定的字符数或设置要选定的字符数
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return textBox.SelectionLength;
            }
            set
            {
                textBox.SelectionLength = value;
            }
        }

        /// <summary>
        /// 获取或设置所选文本的起始位置
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return textBox.SelectionStart;
            }
            set
            {
                textBox.SelectionStart = value;
            }
        }

        /// <summary>
        /// 设置文本框的阴影文本的颜色
        /// </summary>
        public Color ShadowTextColor
        {
            get
            {
                return textBox.ShadowTextColor;
            }
            set
            {
                textBox.ShadowTextColor=value;
            }
        }

        /// <summary>
        /// 设置文本框的边框颜色
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return textBox.BorderColor;
            }
            set
            {
                textBox.BorderColor=value;
            }
        }

        /// <summary>
        /// 设置文本框的阴影文本
        /// </summary>
        public string ShadowText
        {
            get
            {
                return textBox.ShadowText;
            }
            set
            {
                textBox.ShadowText = value;
            }
        }

        /// <summary>
        /// 设置文本框的半径
        /// </summary>
        public int Radius
        {
            get
            {
                return textBox.Radius;
            }
            set
            {
                textBox.Radius = value;
            }
        }

        /// <summary>
        /// 获取或设置文本框的不透明度
        /// </summary>
        public byte Opacity
        {
            get
            {
                return textBox.Opacity;
            }
            set
            {
                textBox.Opacity = value;
            }
        }

        /// <summary>
        /// 获取包括在控件文本表达式中的文本的段数
        /// </summary>
        public int Length
        {
            get
            {
                // Character count of the current text; MyValue uses it to put the caret at the
                // end.
                return textBox.Text.Length;
            }
        }

        /// <summary>
        /// 设置要选择的文本首位置和选择的字符
        /// </summary>
        /// <param name="start">具有逻辑意义的从零开始的整数</param>
        /// <param name="length">具有逻辑意义的开始长度的从零开始的整数</param>
        public void Select(int start, int length)
        {
            textBox.Select(start, length);
        }

        /// <summary>
        /// selectAll方法，选择当前文本中的所有字符
        /// </summary>
        public void SelectAll()
        {
            textBox.SelectAll();
        }

        /// <summary>
        /// Space方法：空格
        /// </summary>
        public void Space()
        {
            // Space goes through AppendText, so it replaces any selection. Int32.Parse accepts
            // white space around the digits, so a space at either end of the number is accepted,
            // while one between digits makes the text revert.
            AppendText(" ");
        }

        /// <summary>
        /// 追加文本方法
        /// </summary>
        /// <param name="text">被追加的文本</param>
        public void AppendText(string text)
        {
            //如果被选中的字符长度大于0，则先删除被选中的字符
            if (textBox.SelectionLength > 0)
            {
                // The selection is removed first, so the new text replaces it instead of being
                // inserted beside it.
                Delete();
            }

            //如果文本为空则直接返回
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            //追加被选中的字符
            int selectStart = textBox.SelectionStart;
            // The text is inserted at the caret: with "12" and the caret at 1, appending "5" gives
            // "152".
            textBox.Text = textBox.Text.Insert(textBox.SelectionStart,text);
            // The caret goes just after the inserted text (position 2 in that example), overriding
            // the end-of-text position set when the value is committed.
            textBox.SelectionStart = selectStart+text.Length;
            textBox.SelectionLength = 0;
        }

        /// <summary>
        /// 删除字符
        /// </summary>
        public void Delete()
        {
            string textString = textBox.Text;
            if (!string.IsNullOrEmpty(textString))
            {
                int selectStart = textBox.SelectionStart;
                int selectLength = textBox.SelectionLength;
                int selectStart2 = selectStart;

                //没有选中被删除的字符则默认删除前一个字符
                if (selectLength == 0)
                {
                    // With nothing selected this acts like Backspace and removes the character
                    // before the caret: "123" with the caret at 2 becomes "13" with the caret at
                    // 1.
                    selectLength = 1;
                    selectStart--;
                    selectStart2 = selectStart;
                }
                //填写合法的字符方可进行操作
                if (selectStart >= 0)
                {
                    // With the caret at 0 and no selection, the start is -1 and nothing is
                    // removed. Removing the only character leaves empty text, which
                    // TextBoxTextChanged leaves as it is without changing the value.
                    textBox.Text = textBox.Text.Remove(selectStart, selectLength);
                    // The caret goes back to where the removed text began, overriding any end
                    // position set by MyValue's setter.
                    textBox.SelectionStart = selectStart2;
                }
            }
        }

        /// <summary>
        /// 清空当前文本框中的文字信息
        /// </summary>
        public void ClearAllText()
        {
            // "0" goes through the range check like any other text, so when 0 lies outside Minimum
            // to Maximum the text returns to the last accepted value.
            textBox.Text = "0";
        }

        /// <summary>
        /// 改变大小时调整内部文本框控件的大小
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The inner box is placed one pixel in from the top-left, leaving a strip of this
            // control's surface visible for OnPaint to fill. This control's height is then made to
            // follow the inner box's height.
            textBox.Bounds = new Rectangle(1, 1, ClientSize.Width, ClientSize.Height);
            Height = textBox.Height;
        }

        /// <summary>
        /// 获取焦点时的操作
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Invalidate followed by Update repaints immediately, so the surrounding colour
            // changes to Highlight as soon as focus arrives.
            Invalidate();
            Update();
            if (!EnabledCaret)
            {
                // With EnabledCaret false the caret is hidden on focus; the handle passed is this
                // user control's own window, not the inner box's.
                HideCaret(Handle);
            }
        }

        /// <summary>
        /// 失去焦点时的操作
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
            // Repaints at once so the surrounding colour goes back to white, now that the inner
            // box reports no focus.
            Update();
            if (!EnabledCaret)
            {
                // Matches the HideCaret call made when focus arrived, using the same handle.
                ShowCaret(Handle);
            }
        }

        /// <summary>
        /// 绘制的时候调用绘图类
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The whole surface is cleared to one colour. With OnPaintBackground left empty, this
            // is the only painting of this control's own area.
            e.Graphics.Clear(textBox.Focused ? SystemColors.Highlight : Color.White);
        }

        /// <summary>
        /// 设置背景
        /// </summary>
        /// <param name="e">参数</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// 隐藏当前光标
        /// </summary>
        /// <param name="hwnd">参数</param>
        /// <returns>返回是否隐藏光标</returns>
        [DllImport(userImport)]
        private static extern bool HideCaret(IntPtr hwnd);

        /// <summary>
        /// 显示当前光标
        /// </summary>
        /// <param name="hwnd">参数</param>
        /// <returns>返回是否显示光标</returns>
        [DllImport(userImport)]
        private static extern bool ShowCaret(IntPtr hwnd);

        #region ExtensionMethod

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">如果为true，则对于组件和控制释放托管资源,否则，释放非托管资源,并且不释放资源</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed disposal releases the components container; base.Dispose runs in either
            // case.
            if (disposing && (components != null)){
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region ComponentDesigner

        /// <summary>
        /// 初始化自定义的组件
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new EvreRex.RoundTextBox.RoundTextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.BorderColor = Color.White;
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            this.textBox.Location = new Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.NumericInputOnly = true;
            this.textBox.Opacity = ((byte)(100));
            this.textBox.Radius = 0;
            this.textBox.ShadowText = "255";
            this.textBox.ShadowTextColor = Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.textBox.Size = new Size(71, 29);
            this.textBox.TabIndex = 0;
            // 
            // NumericTextBox
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor =Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.textBox);
            this.Name = "NumericTextBox";
            this.Size = new Size(71, 29);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// 获取焦点时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbGotFocus(object sender, EventArgs e)
        {
            // Called from the inner box's GotFocus. It runs the overridden OnGotFocus above, which
            // also raises this control's GotFocus for its subscribers.
            OnGotFocus(EventArgs.Empty);
        }

        /// <summary>
        /// 失去焦点时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbLostFocus(object sender, EventArgs e)
        {
            // Runs the overridden OnLostFocus above, which repaints and raises this control's
            // LostFocus.
            OnLostFocus(EventArgs.Empty);
        }

        /// <summary>
        /// 按下按键时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbKeyDown(object sender, KeyEventArgs e)
        {
            // The same KeyEventArgs instance is passed on, so a subscriber of this control that
            // sets Handled changes the object the inner box raised.
            OnKeyDown(e);
        }

        /// <summary>
        /// 按键按下时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbKeyPress(object sender, KeyPressEventArgs e)
        {
            // The same KeyPressEventArgs instance is passed on, so Handled or KeyChar set by a
            // subscriber of this control change the inner box's own event object.
            OnKeyPress(e);
        }

        /// <summary>
        /// 按键弹起时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbKeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        /// <summary>
        /// 单击时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbClick(object sender, EventArgs e)
        {
            // Raises this control's Click for clicks that land on the inner box, which fills most
            // of the control.
            OnClick(e);
        }

        /// <summary>
        /// 双击时的事件处理
        /// </summary>
        /// <param name="sender">参数1</param>
        /// <param name="e">参数2</param>
        private void IbDoubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }
        #endregion


    }
}
