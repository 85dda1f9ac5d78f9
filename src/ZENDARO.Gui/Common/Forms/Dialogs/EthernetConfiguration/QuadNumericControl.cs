/*
 * Four numeric boxes in a row, each limited to 0–255 by default, are edited as one four-part value
 * through the FirstOctet to FourthOctet properties. Each box has a KeyId from 1 to 4, and
 * _ctrlDict maps those ids back to the boxes. Focus moves and value steps work by looking up
 * ActiveCtrlKey in that dictionary. The focus handlers keep ActiveCtrlKey current only while they
 * are attached, from OnActivation until OnDeactivation. A key pressed in any box is raised again
 * as this control's own KeyDown.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ZENDARO.Gui.Common.Components;

#endregion

namespace ZENDARO.Gui.Common.Forms.Dialogs.EthernetConfiguration
{
    public class QuadNumericControl : UserControl
    {
        #region Private Vars
        /// <summary>
        /// Starts at 0, the same as the boxes' Minimum, so IncrementFocus and the boxes agree until
        /// MinRange is assigned.
        /// </summary>
        private int _minRange;
        private int _maxRange = 255;

        /// <summary>
        /// Maps KeyId (1–4) to its box. The keys match the CTR_KEY constants. Navigation stops at
        /// the ends because keys 0 and 5 are absent, so ContainsKey fails.
        /// </summary>
        private readonly Dictionary<int, NumericTextBox> _ctrlDict;
        #endregion

        public QuadNumericControl()
        {
            // The boxes exist only after this call, so the setup below and the dictionary must
            // follow it.
            InitializeComponent();

            numericControl1.Maximum = 255;
            numericControl1.Minimum = 0;
            numericControl1.KeyId = 1;
            // The event is passed to UserControl.OnKeyDown, which raises this control's KeyDown. A
            // handler on the composite control then sees keys typed in any of the four boxes.
            numericControl1.KeyDown += (sender, e) => OnKeyDown(e);
            numericControl2.Maximum = 255;
            numericControl2.Minimum = 0;
            numericControl2.KeyId = 2;
            numericControl2.KeyDown += (sender, e) => OnKeyDown(e);
            numericControl3.Maximum = 255;
            numericControl3.Minimum = 0;
            numericControl3.KeyId = 3;
            numericControl3.KeyDown += (sender, e) => OnKeyDown(e);
            numericControl4.Maximum = 255;
            numericControl4.Minimum = 0;
            numericControl4.KeyId = 4;
            numericControl4.KeyDown += (sender, e) => OnKeyDown(e);


            // Each key equals the KeyId given to that box above, because the focus handler stores
            // KeyId in ActiveCtrlKey and later looks it up here.
            _ctrlDict = new Dictionary<int, NumericTextBox>
                      {
                          {1, numericControl1},
                          {2, numericControl2},
                          {3, numericControl3},
                          {4, numericControl4}
                      };
        }

        #region Properties
        /// <summary>
        /// The setter pushes the limit to all four boxes. IncrementFocus also clamps against this
        /// value, which starts at 255 like the boxes until it is assigned.
        /// </summary>
        public int MaxRange
        {
            get
            {
                return _maxRange;
            }
            set
            {
                _maxRange = value;
                numericControl1.Maximum = value;
                numericControl2.Maximum = value;
                numericControl3.Maximum = value;
                numericControl4.Maximum = value;
            }
        }

        public int MinRange
        {
            get
            {
                return _minRange;
            }
            set
            {
                _minRange = value;
                numericControl1.Minimum = value;
                numericControl2.Minimum = value;
                numericControl3.Minimum = value;
                numericControl4.Minimum = value;
            }
        }
        /// <summary>
        /// Set by the focus handlers to the focused box's KeyId, and reset to 0 when a box loses
        /// focus or on activation or deactivation. A value that is not 1–4 makes IncrementFocus do
        /// nothing.
        /// </summary>
        public int ActiveCtrlKey { get; set; }

        /// <summary>
        /// The values of ActiveCtrlKey: no box, or the KeyId of the octet box that has focus.
        /// </summary>
        public static class CTR_KEY
        {
            public const int NONE = 0;
            public const int FIRST_BOX = 1;
            public const int SECOND_BOX = 2;
            public const int THIRD_BOX = 3;
            public const int FOURTH_BOX = 4;
        }

        /// <summary>
        /// Reads and writes the box value directly. MinRange and MaxRange are not checked in this
        /// class.
        /// </summary>
        public int FirstOctet
        {
            get
            {
                return numericControl1.Value;
            }
            set
            {
                numericControl1.Value = value;
            }
        }
        public int SecondOctet
        {
            get
            {
                return numericControl2.Value;
            }
            set
            {
                numericControl2.Value = value;
            }
        }
        public int ThirdOctet
        {
            get
            {
                return numericControl3.Value;
            }
            set
            {
                numericControl3.Value = value;
            }
        }
        public int FourthOctet
        {
            get
            {
                return numericControl4.Value;
            }
            set
            {
                numericControl4.Value = value;
            }
        }

        #endregion

        /// <summary>
        /// Focusing the box fires NumericControlGotFocus if the handlers are attached, which sets
        /// ActiveCtrlKey to 1 and selects the text.
        /// </summary>
        internal void SetFocusToFirstOctet()
        {
            _ctrlDict[1].Focus();
        }

        internal void SetFocusToNext()
        {
            // There is no wrap forward. With ActiveCtrlKey 4, nextKey is 5, which is not in the
            // dictionary, so focus stays. With no box active (0), nextKey is 1, which focuses the
            // first box.
            var nextKey = ActiveCtrlKey + 1;
            if (!_ctrlDict.ContainsKey(nextKey)) return;
            _ctrlDict[nextKey].Focus();
        }

        internal void SetFocusToPrevious()
        {
            var prevKey = ActiveCtrlKey - 1;
            // With no box active (0), prevKey becomes -1 and is mapped to 4, so the fourth box
            // gets focus. From the first box, prevKey is 0, which is not a key, so nothing
            // happens.
            if (prevKey == -1)
                prevKey = 4;
            if (!_ctrlDict.ContainsKey(prevKey)) return;
            _ctrlDict[prevKey].Focus();
        }

        internal void IncrementFocus(int incrementValue)
        {
            // Does nothing unless a box is active.
            if (!_ctrlDict.ContainsKey(ActiveCtrlKey)) return;
            var activeCtrl = _ctrlDict[ActiveCtrlKey];
            var value = activeCtrl.Value;
            // The new value is clamped to the control's range, not left to the box. For example,
            // 250 + 10 = 260 is above MaxRange 255, so it becomes 255. With 3 - 5 = -2 and
            // MinRange 0, the result becomes 0.
            var increment = value + incrementValue;
            if (increment > MaxRange)
                increment = MaxRange;
            else if (increment < MinRange)
                increment = MinRange;
            activeCtrl.Value = increment;
        }


        /// <summary>
        /// The focus tracking that the navigation methods rely on only works after this runs. Click
        /// and DoubleClick share one handler.
        /// </summary>
        internal void OnActivation()
        {
            numericControl1.Click += NumericControlClick;
            numericControl1.DoubleClick += NumericControlClick;
            numericControl2.Click += NumericControlClick;
            numericControl2.DoubleClick += NumericControlClick;
            numericControl3.Click += NumericControlClick;
            numericControl3.DoubleClick += NumericControlClick;
            numericControl4.Click += NumericControlClick;
            numericControl4.DoubleClick += NumericControlClick;
            numericControl1.LostFocus += NumericControlLostFocus;
            numericControl1.GotFocus += NumericControlGotFocus;
            numericControl2.LostFocus += NumericControlLostFocus;
            numericControl2.GotFocus += NumericControlGotFocus;
            numericControl3.LostFocus += NumericControlLostFocus;
            numericControl3.GotFocus += NumericControlGotFocus;
            numericControl4.LostFocus += NumericControlLostFocus;
            numericControl4.GotFocus += NumericControlGotFocus;
            ActiveCtrlKey = 0;
        }

        internal void OnDeactivation()
        {
            // Cleared first, so no box stays marked active after the handlers that would reset it
            // are removed.
            ActiveCtrlKey = 0;
            numericControl1.Click -= NumericControlClick;
            numericControl1.DoubleClick -= NumericControlClick;
            numericControl2.Click -= NumericControlClick;
            numericControl2.DoubleClick -= NumericControlClick;
            numericControl3.Click -= NumericControlClick;
            numericControl3.DoubleClick -= NumericControlClick;
            numericControl4.Click -= NumericControlClick;
            numericControl4.DoubleClick -= NumericControlClick;
            numericControl1.LostFocus -= NumericControlLostFocus;
            numericControl1.GotFocus -= NumericControlGotFocus;
            numericControl2.LostFocus -= NumericControlLostFocus;
            numericControl2.GotFocus -= NumericControlGotFocus;
            numericControl3.LostFocus -= NumericControlLostFocus;
            numericControl3.GotFocus -= NumericControlGotFocus;
            numericControl4.LostFocus -= NumericControlLostFocus;
            numericControl4.GotFocus -= NumericControlGotFocus;
        }

        private void NumericControlGotFocus(object sender, EventArgs e)
        {
            // Records which box has focus, then selects its whole text so that typing replaces the
            // value.
            ActiveCtrlKey = ((NumericTextBox)sender).KeyId;
            ((NumericTextBox)sender).SelectionStart = 0;
            ((NumericTextBox)sender).SelectAll();
        }

        private void NumericControlLostFocus(object sender, EventArgs e)
        {
            ((NumericTextBox)sender).SelectionLength = 0;
            ((NumericTextBox)sender).SelectionStart = 0;
            // After focus leaves a box, no box counts as active until another box gets focus.
            ActiveCtrlKey = 0;
        }

        /// <summary>
        /// Selects the whole text again on each click, so the caret placed by a mouse click does
        /// not leave a partial selection.
        /// </summary>
        private void NumericControlClick(object sender, EventArgs e)
        {
            ((NumericTextBox)sender).SelectAll();
            ((NumericTextBox)sender).SelectionStart = 0;
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.numericControl4 = new ZENDARO.Gui.Common.Components.NumericTextBox();
            this.numericControl3 = new ZENDARO.Gui.Common.Components.NumericTextBox();
            this.numericControl2 = new ZENDARO.Gui.Common.Components.NumericTextBox();
            this.numericControl1 = new ZENDARO.Gui.Common.Components.NumericTextBox();
            this.SuspendLayout();
            // 
            // numericControl4
            // 
            this.numericControl4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.numericControl4.BorderColor = System.Drawing.Color.Black;
            this.numericControl4.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.numericControl4.Location = new System.Drawing.Point(270, 3);
            this.numericControl4.Name = "numericControl4";
            this.numericControl4.Opacity = 100;
            this.numericControl4.SelectionLength = 3;
            this.numericControl4.ShadowText = "255";
            this.numericControl4.ShadowTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.numericControl4.Size = new System.Drawing.Size(75, 35);
            this.numericControl4.TabIndex = 7;
            // 
            // numericControl3
            // 
            this.numericControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.numericControl3.BorderColor = System.Drawing.Color.Black;
            this.numericControl3.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.numericControl3.Location = new System.Drawing.Point(180, 3);
            this.numericControl3.Name = "numericControl3";
            this.numericControl3.SelectionLength = 3;
            this.numericControl3.ShadowText = "255";
            this.numericControl3.ShadowTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.numericControl3.Size = new System.Drawing.Size(75, 35);
            this.numericControl3.TabIndex = 6;
            // 
            // numericControl2
            // 
            this.numericControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.numericControl2.BorderColor = System.Drawing.Color.Black;
            this.numericControl2.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.numericControl2.Location = new System.Drawing.Point(90, 3);
            this.numericControl2.Name = "numericControl2";
            this.numericControl2.SelectionLength = 3;
            this.numericControl2.ShadowText = "255";
            this.numericControl2.ShadowTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.numericControl2.Size = new System.Drawing.Size(75, 35);
            this.numericControl2.TabIndex = 5;
            // 
            // numericControl1
            // 
            this.numericControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.numericControl1.BorderColor = System.Drawing.Color.Black;
            this.numericControl1.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular);
            this.numericControl1.Location = new System.Drawing.Point(3, 3);
            this.numericControl1.Name = "numericControl1";
            this.numericControl1.Opacity = 100;
            this.numericControl1.SelectionLength = 3;
            this.numericControl1.ShadowText = "255";
            this.numericControl1.ShadowTextColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.numericControl1.Size = new System.Drawing.Size(75, 35);
            this.numericControl1.TabIndex = 4;
            // 
            // QuadNumericControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(201)))), ((int)(((byte)(201)))), ((int)(((byte)(201)))));
            this.Controls.Add(this.numericControl4);
            this.Controls.Add(this.numericControl3);
            this.Controls.Add(this.numericControl2);
            this.Controls.Add(this.numericControl1);
            this.Name = "QuadNumericControl";
            this.Size = new System.Drawing.Size(384, 44);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent never assigns this, so Dispose skips components.Dispose. The four
        /// boxes are released through base.Dispose as child controls.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Box 1 is leftmost. The designer places the boxes at x = 3, 90, 180 and 270, in tab order
        /// 4 to 7.
        /// </summary>
        private ZENDARO.Gui.Common.Components.NumericTextBox numericControl1;
        private ZENDARO.Gui.Common.Components.NumericTextBox numericControl2;
        private ZENDARO.Gui.Common.Components.NumericTextBox numericControl3;
        private ZENDARO.Gui.Common.Components.NumericTextBox numericControl4;

        #endregion
    }
}
