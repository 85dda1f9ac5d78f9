/*
 * Wraps a RoundTextBox in a UserControl. It passes through the inner box's text, selection and
 * appearance properties, and raises the inner box's focus, text, key and click events as its own.
 * AppendText, Space, Delete and ClearAllText edit the text at the caret or selection from code.
 * When the inner box gains or loses focus, the overridden focus handlers repaint this control and,
 * unless EnabledCaret is set, hide or show the caret through the native HideCaret/ShowCaret calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.RoundTextBox;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ZENDARO.Gui.Common.Components
{
    public class RoundTextBoxControl : UserControl
    {
        /// <summary>
        /// Both P/Invoke declarations below load from this library name.
        /// </summary>
        private const string userImport = "coredll.dll";
        private System.ComponentModel.IContainer components;

        [DllImport(userImport)]
        private static extern bool HideCaret(IntPtr hwnd);

        [DllImport(userImport)]
        private static extern bool ShowCaret(IntPtr hwnd);

        #region Constructors

        public RoundTextBoxControl()
        {
            InitializeComponent();

            // Forward events from text box.
            textBox.GotFocus += (sender, e) => OnGotFocus(EventArgs.Empty);
            // OnGotFocus and OnLostFocus are overridden below, so focus changes in the inner box
            // also trigger the repaint and caret handling.
            textBox.LostFocus += (sender, e) => OnLostFocus(EventArgs.Empty);
            textBox.TextChanged += (sender, e) => OnTextChanged(EventArgs.Empty);
            textBox.KeyDown += (sender, e) => OnKeyDown(e);
            textBox.KeyPress += (sender, e) => OnKeyPress(e);
            textBox.KeyUp += (sender, e) => OnKeyUp(e);
            textBox.Click += (sender, e) => OnClick(e);

            IsNumericOnly = false;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// This defaults to false, so the caret is hidden whenever the inner box gets focus unless
        /// a caller enables it.
        /// </summary>
        public bool EnabledCaret { get; set; }
        public override Font Font
        {
            get { return textBox.Font; }
            set { textBox.Font = value; }
        }
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
        public bool IsNumericOnly
        {
            get { return textBox.NumericInputOnly; }
            set { textBox.NumericInputOnly = value; }
        }
        /// <summary>
        /// This reports the inner box's focus, which is also what OnPaint checks.
        /// </summary>
        public override bool Focused 
        {
            get { return textBox.Focused; }
        }
        public char PasswordChar 
        {
            get { return textBox.PasswordChar; }
            set { textBox.PasswordChar = value; }
        }
        public bool ReadOnly 
        {
            get { return textBox.ReadOnly; }
            set { textBox.ReadOnly = value; }
        }
        public int SelectionLength 
        {
            get { return textBox.SelectionLength; }
            set { textBox.SelectionLength = value; }
        }
        public int SelectionStart 
        {
            get { return textBox.SelectionStart; }
            set { textBox.SelectionStart = value; }
        }
        public Color ShadowTextColor 
        {
            get { return textBox.ShadowTextColor;}
            set { textBox.ShadowTextColor = value; }
        }
        public Color BorderColor 
        {
            get { return textBox.BorderColor; }
            set { textBox.BorderColor = value; }
        }
        public string ShadowText 
        {
            get { return textBox.ShadowText; }
            set { textBox.ShadowText = value; }
        }
        public int Radius 
        {
            get { return textBox.Radius; }
            set { textBox.Radius = value; }
        }
        public byte Opacity 
        {
            get { return textBox.Opacity; }
            set { textBox.Opacity = value; }
        }
        public int TextLength
        {
            get { return this.Text.Length; }
        }

        #endregion

        #region Public Methods

        public void Select(int start, int length)
        {
            textBox.Select(start, length);
        }

        public void SelectAll()
        {
            textBox.SelectAll();
        }

        #endregion

        #region Other Methods

        private bool IsNumber(string numberStr)
        {
            // The match needs one or more decimal digits and nothing else. "12" passes, while "",
            // "-1" and "1a" fail.
            return  Regex.IsMatch(numberStr, @"^\d+$");
        }

        public void Space()
        {
            this.AppendText(" ");
        }

        /// <summary>
        /// Any selection is deleted before the text is checked, so an empty or rejected string
        /// still clears the selection. For example, with "abcd" and "bc" selected, inserting "X"
        /// gives "aXd" with the caret at 2.
        /// </summary>
        public void AppendText(string text)
        {
            // If there is selected text we will delete this text first
            if (textBox.SelectionLength > 0)
            {
                Delete();
            }

            if (string.IsNullOrEmpty(text))
                return;

            if (IsNumericOnly && !IsNumber(text))
                return;

            // The caret is saved before Text is reassigned and then set just past the inserted
            // text.
            int oldSelectionStart = textBox.SelectionStart;
            textBox.Text = textBox.Text.Insert(textBox.SelectionStart, text);
            textBox.SelectionStart = oldSelectionStart + text.Length;
            textBox.SelectionLength = 0;
        }

        /// <summary>
        /// This works like backspace. With "abc", the caret at 2 and no selection, deleteStart
        /// becomes 1, "b" is removed and the caret moves to 1. With the caret at 0, deleteStart is
        /// -1 and nothing changes.
        /// </summary>
        public void Delete()
        {
            string stringValue = textBox.Text;
            if (string.IsNullOrEmpty(stringValue))
                return;

            int deleteStart = textBox.SelectionStart;
            int deleteLength = textBox.SelectionLength;
            int selectionStart = deleteStart;

            // If there is no selected text we will delete only one character
            if (deleteLength == 0)
            {
                deleteLength = 1;
                deleteStart--;
                selectionStart = deleteStart;
            }

            if (deleteStart >= 0)
            {
                textBox.Text = textBox.Text.Remove(deleteStart, deleteLength);
                textBox.SelectionStart = selectionStart;
            }
        }

        public void ClearAllText()
        {
            textBox.Text = "";
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Height is set back to the inner box's height, so the inner box decides the control's
        /// height.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            textBox.Bounds = new Rectangle(1, 1, ClientSize.Width, ClientSize.Height);
            Height = textBox.Height;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Invalidate makes OnPaint redraw with the highlight color now that the inner box has
            // focus.
            Invalidate();
            if (!EnabledCaret)
            { 
                HideCaret(textBox.Handle); 
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            Invalidate();
            if (!EnabledCaret)
            {
                // This undoes the HideCaret call made on focus, so the caret is visible again
                // after focus leaves.
                ShowCaret(textBox.Handle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Only the control's own surface is filled: highlight color while the inner box has
            // focus, white otherwise.
            e.Graphics.Clear(textBox.Focused ? SystemColors.Highlight : Color.White);
        }

        /// <summary>
        /// The background is left unpainted because OnPaint clears the whole surface anyway.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Do not paint background.
        }

        #endregion

        /// <summary>
        /// This handler is wired to the inner box's DoubleClick in InitializeComponent.
        /// </summary>
        private void TextBoxDoubleClick(object sender, EventArgs e)
        {
            textBox.SelectAll();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox = new EvreRex.RoundTextBox.RoundTextBox();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.BorderColor = System.Drawing.Color.White;
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Opacity = ((byte)(100));
            this.textBox.Radius = 25;
            this.textBox.ShadowTextColor = System.Drawing.Color.White;
            this.textBox.Size = new System.Drawing.Size(309, 31);
            this.textBox.TabIndex = 0;
            this.textBox.DoubleClick += new System.EventHandler(this.TextBoxDoubleClick);
            // 
            // RoundTextBoxControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(37)))), ((int)(((byte)(37)))));
            this.Controls.Add(this.textBox);
            this.Name = "RoundTextBoxControl";
            this.Size = new System.Drawing.Size(309, 31);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        /// <summary>
        /// This is created in InitializeComponent, so the constructor must call that before wiring
        /// events or setting IsNumericOnly.
        /// </summary>
        private RoundTextBox textBox;
    }
}
