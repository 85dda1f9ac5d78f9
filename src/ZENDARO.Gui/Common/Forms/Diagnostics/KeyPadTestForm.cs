/*
 * A keypad diagnostic screen that turns each tested key's on-screen button green-yellow when the
 * key is pressed, so an operator can check that each physical key reaches the application. KeyDown
 * handles navigation, knob, menu, shift and escape keys, and KeyPress handles digits, the dot and
 * plus/minus characters. Both handlers pick a button under one shared lock and pass it to
 * HandleDisplay for coloring. Escape also closes the form, and the Closing handler then detaches
 * all three event handlers. KeyPreview is set in InitializeComponent so the form receives keys
 * before the focused control does.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvreRex.TransparentControls;
using ZENDARO.Configurable;

namespace ZENDARO.Gui.Common.Forms.Diagnostics
{
    public class KeyPadTestForm : TForm
    {
        /// <summary>
        /// Shared by both key handlers so that choosing and coloring a button happens one event at
        /// a time.
        /// </summary>
        private readonly object _lockObj = new object();
  
        public KeyPadTestForm(InstrumentEnum model)
        {
            ModelId = model;
            // Must run before the model check, because keys_shift only exists once the designer
            // code has created it.
            InitializeComponent();

            // Only the BT535 model hides the shift button; KeyDown still maps ShiftKey to it and
            // colors it while hidden.
            if (model == InstrumentEnum.BT535)
                keys_shift.Visible = false;
        }

        public InstrumentEnum ModelId { get; private set; }

        private void KeyPadTestFormKeyDown(object sender, KeyEventArgs e)
        {
            // False means the key is not one tested here, so e.Handled stays false and the key
            // goes on to normal processing.
            bool handleDisplay = true;
            bool closeForm = false;
            Button button;

            lock (_lockObj)
            {
                button = null;

                switch (e.KeyCode)
                {
                    case Keys.Up:
                        button = keys_up;
                        break;
                    case Keys.Down:
                        button = keys_down;
                        break;
                    // The function keys F4 and F5 light the knob up and knob down buttons.
                    case Keys.F4:
                        button = knob_up;
                        break;
                    case Keys.F5:
                        button = knob_down;
                        break;
                    case Keys.Enter:
                        button = keys_enter;
                        break;
                    case Keys.Left:
                        button = keys_left;
                        break;
                    case Keys.Right:
                        button = keys_right;
                        break;
                    // Escape is tested like the other keys, so its button is colored before the
                    // form closes.
                    case Keys.Escape:
                        button = keys_esc;
                        closeForm = true;
                        break;
                    case Keys.Home:
                        button = keys_menu;
                        break;
                    case Keys.ShiftKey:
                        button = keys_shift;
                        break;
                    default:
                        handleDisplay = false;
                        break;
                }

                if (handleDisplay)
                {
                    // Marks the key as handled only for mapped keys, which stops default handling
                    // of keys such as Enter or Escape.
                    e.Handled = true;
                    HandleDisplay(button);

                    // Close runs inside the lock, and Closing then detaches the handlers, so no
                    // more key events reach this form.
                    if (closeForm)
                        base.Close();
                }
            }
        }

        /// <summary>
        /// Colors the button and repaints the form, and ignores a null button. The color is never
        /// reset, so a key that has been tested stays lit while the form is open.
        /// </summary>
        private void HandleDisplay(Button button)
        {
            if (button != null)
            {
                button.BackColor = Color.GreenYellow;
                Invalidate();
            }
        }

        private void KeyPadTestFormKeyPress(object sender, KeyPressEventArgs e)
        {
            // The meaning is the opposite of KeyDown's flag: here true means the character is not
            // tested. For example, 'a' hits the default case, sets handled to true, and leaves
            // e.Handled false.
            bool handled = false;
            Button button;

            lock (_lockObj)
            {
                button = null;

                switch (e.KeyChar)
                {
                    case '0':
                        button = keys_0;
                        break;
                    case '1':
                        button = keys_1;
                        break;
                    case '2':
                        button = keys_2;
                        break;
                    case '3':
                        button = keys_3;
                        break;
                    case '4':
                        button = keys_4;
                        break;
                    case '5':
                        button = keys_5;
                        break;
                    case '6':
                        button = keys_6;
                        break;
                    case '7':
                        button = keys_7;
                        break;
                    case '8':
                        button = keys_8;
                        break;
                    case '9':
                        button = keys_9;
                        break;
                    case '.':
                        button = keys_dot;
                        break;
                    // Both '+' and '-' light the one +/- button.
                    case '+':
                    case '-':
                        button = keys_plus;
                        break;
                    default:
                        handled = true;
                        break;
                }

                if (!handled)
                {
                    e.Handled = true;
                    HandleDisplay(button);
                }
            }
        }

        /// <summary>
        /// Removes the three handlers that InitializeComponent attached; it is called from the
        /// Closing handler.
        /// </summary>
        private void RemoveEventListener()
        {
            Closing -= KeyPadTestFormClosing;
            KeyPress -= KeyPadTestFormKeyPress;
            KeyDown -= KeyPadTestFormKeyDown;
        }

        private void KeyPadTestFormClosing(object sender, CancelEventArgs e)
        {
            RemoveEventListener();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the designer container only on an explicit Dispose call, when disposing is
            // true, and only if the container was created.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Design

        private System.ComponentModel.IContainer components;
        private EvreRex.TransparentControls.TLabel Title;
        private EvreRex.TransparentControls.TPanel MenusPanel;
        private EvreRex.TransparentControls.TPanel PrimaryKeysPanel;
        private EvreRex.TransparentControls.TPanel KeysPanel;
        private System.Windows.Forms.Button keys_left;
        private System.Windows.Forms.Button keys_down;
        private System.Windows.Forms.Button keys_up;
        private System.Windows.Forms.Button keys_right;
        private System.Windows.Forms.Button keys_esc;
        private System.Windows.Forms.Button keys_menu;
        private System.Windows.Forms.Button keys_enter;
        private System.Windows.Forms.Button keys_dot;
        private System.Windows.Forms.Button keys_0;
        private System.Windows.Forms.Button keys_8;
        private System.Windows.Forms.Button keys_7;
        private System.Windows.Forms.Button keys_6;
        private System.Windows.Forms.Button keys_5;
        private System.Windows.Forms.Button keys_4;
        private System.Windows.Forms.Button keys_3;
        private System.Windows.Forms.Button keys_2;
        private System.Windows.Forms.Button keys_1;
        private System.Windows.Forms.Button keys_plus;
        private System.Windows.Forms.Button keys_9;
        private System.Windows.Forms.Button knob_down;
        private System.Windows.Forms.Button knob_up;
        private System.Windows.Forms.Panel digits_panel;
        private System.Windows.Forms.Panel updown_panel;
        private System.Windows.Forms.Panel knob_panel;
        private System.Windows.Forms.Button keys_shift;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Title = new EvreRex.TransparentControls.TLabel();
            this.MenusPanel = new EvreRex.TransparentControls.TPanel();
            this.PrimaryKeysPanel = new EvreRex.TransparentControls.TPanel();
            this.KeysPanel = new EvreRex.TransparentControls.TPanel();
            this.knob_panel = new System.Windows.Forms.Panel();
            this.keys_menu = new System.Windows.Forms.Button();
            this.knob_up = new System.Windows.Forms.Button();
            this.knob_down = new System.Windows.Forms.Button();
            this.updown_panel = new System.Windows.Forms.Panel();
            this.keys_up = new System.Windows.Forms.Button();
            this.keys_left = new System.Windows.Forms.Button();
            this.keys_enter = new System.Windows.Forms.Button();
            this.keys_right = new System.Windows.Forms.Button();
            this.keys_esc = new System.Windows.Forms.Button();
            this.keys_down = new System.Windows.Forms.Button();
            this.digits_panel = new System.Windows.Forms.Panel();
            this.keys_0 = new System.Windows.Forms.Button();
            this.keys_dot = new System.Windows.Forms.Button();
            this.keys_plus = new System.Windows.Forms.Button();
            this.keys_9 = new System.Windows.Forms.Button();
            this.keys_1 = new System.Windows.Forms.Button();
            this.keys_8 = new System.Windows.Forms.Button();
            this.keys_4 = new System.Windows.Forms.Button();
            this.keys_7 = new System.Windows.Forms.Button();
            this.keys_2 = new System.Windows.Forms.Button();
            this.keys_6 = new System.Windows.Forms.Button();
            this.keys_3 = new System.Windows.Forms.Button();
            this.keys_5 = new System.Windows.Forms.Button();
            this.keys_shift = new System.Windows.Forms.Button();
            this.KeysPanel.SuspendLayout();
            this.knob_panel.SuspendLayout();
            this.updown_panel.SuspendLayout();
            this.digits_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Title
            // 
            this.Title.MarginLeftRight = 0;
            this.Title.MarginTopBottom = 0;
            this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
            this.Title.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(90)))), ((int)(((byte)(90)))));
            this.Title.Dock = System.Windows.Forms.DockStyle.Top;
            this.Title.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.Title.Location = new System.Drawing.Point(0, 0);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(640, 33);
            this.Title.Text = "KEYPAD TEST -- PRESS ESC TO EXIT";
            // 
            // MenusPanel
            // 
            this.MenusPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.MenusPanel.Location = new System.Drawing.Point(527, 33);
            this.MenusPanel.Name = "MenusPanel";
            this.MenusPanel.Size = new System.Drawing.Size(113, 447);
            // 
            // PrimaryKeysPanel
            // 
            this.PrimaryKeysPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PrimaryKeysPanel.Location = new System.Drawing.Point(0, 446);
            this.PrimaryKeysPanel.Name = "PrimaryKeysPanel";
            this.PrimaryKeysPanel.Size = new System.Drawing.Size(527, 34);
            // 
            // KeysPanel
            // 
            this.KeysPanel.Controls.Add(this.knob_panel);
            this.KeysPanel.Controls.Add(this.updown_panel);
            this.KeysPanel.Controls.Add(this.digits_panel);
            this.KeysPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.KeysPanel.Location = new System.Drawing.Point(0, 33);
            this.KeysPanel.Name = "KeysPanel";
            this.KeysPanel.Size = new System.Drawing.Size(527, 413);
            // 
            // knob_panel
            // 
            this.knob_panel.Controls.Add(this.keys_menu);
            this.knob_panel.Controls.Add(this.knob_up);
            this.knob_panel.Controls.Add(this.knob_down);
            this.knob_panel.Location = new System.Drawing.Point(240, 6);
            this.knob_panel.Name = "knob_panel";
            this.knob_panel.Size = new System.Drawing.Size(236, 81);
            // 
            // keys_menu
            // 
            this.keys_menu.Location = new System.Drawing.Point(5, 5);
            this.keys_menu.Name = "keys_menu";
            this.keys_menu.Size = new System.Drawing.Size(50, 30);
            this.keys_menu.TabIndex = 5;
            this.keys_menu.Text = "Menu";
            // 
            // knob_up
            // 
            this.knob_up.Location = new System.Drawing.Point(143, 5);
            this.knob_up.Name = "knob_up";
            this.knob_up.Size = new System.Drawing.Size(90, 30);
            this.knob_up.TabIndex = 19;
            this.knob_up.Text = "Knob Up";
            // 
            // knob_down
            // 
            this.knob_down.Location = new System.Drawing.Point(143, 41);
            this.knob_down.Name = "knob_down";
            this.knob_down.Size = new System.Drawing.Size(90, 30);
            this.knob_down.TabIndex = 20;
            this.knob_down.Text = "Knob Down";
            // 
            // updown_panel
            // 
            this.updown_panel.Controls.Add(this.keys_shift);
            this.updown_panel.Controls.Add(this.keys_up);
            this.updown_panel.Controls.Add(this.keys_left);
            this.updown_panel.Controls.Add(this.keys_enter);
            this.updown_panel.Controls.Add(this.keys_right);
            this.updown_panel.Controls.Add(this.keys_esc);
            this.updown_panel.Controls.Add(this.keys_down);
            this.updown_panel.Location = new System.Drawing.Point(240, 109);
            this.updown_panel.Name = "updown_panel";
            this.updown_panel.Size = new System.Drawing.Size(236, 120);
            // 
            // keys_up
            // 
            this.keys_up.Location = new System.Drawing.Point(65, 5);
            this.keys_up.Name = "keys_up";
            this.keys_up.Size = new System.Drawing.Size(50, 30);
            this.keys_up.TabIndex = 0;
            this.keys_up.Text = "Up";
            // 
            // keys_left
            // 
            this.keys_left.Location = new System.Drawing.Point(5, 45);
            this.keys_left.Name = "keys_left";
            this.keys_left.Size = new System.Drawing.Size(50, 30);
            this.keys_left.TabIndex = 2;
            this.keys_left.Text = "Left";
            // 
            // keys_enter
            // 
            this.keys_enter.Location = new System.Drawing.Point(65, 45);
            this.keys_enter.Name = "keys_enter";
            this.keys_enter.Size = new System.Drawing.Size(50, 30);
            this.keys_enter.TabIndex = 4;
            this.keys_enter.Text = "Enter";
            // 
            // keys_right
            // 
            this.keys_right.Location = new System.Drawing.Point(125, 44);
            this.keys_right.Name = "keys_right";
            this.keys_right.Size = new System.Drawing.Size(50, 30);
            this.keys_right.TabIndex = 3;
            this.keys_right.Text = "Right";
            // 
            // keys_esc
            // 
            this.keys_esc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.keys_esc.Location = new System.Drawing.Point(174, 85);
            this.keys_esc.Name = "keys_esc";
            this.keys_esc.Size = new System.Drawing.Size(50, 30);
            this.keys_esc.TabIndex = 6;
            this.keys_esc.Text = "ESC";
            // 
            // keys_down
            // 
            this.keys_down.Location = new System.Drawing.Point(65, 85);
            this.keys_down.Name = "keys_down";
            this.keys_down.Size = new System.Drawing.Size(50, 30);
            this.keys_down.TabIndex = 1;
            this.keys_down.Text = "Down";
            // 
            // digits_panel
            // 
            this.digits_panel.Controls.Add(this.keys_0);
            this.digits_panel.Controls.Add(this.keys_dot);
            this.digits_panel.Controls.Add(this.keys_plus);
            this.digits_panel.Controls.Add(this.keys_9);
            this.digits_panel.Controls.Add(this.keys_1);
            this.digits_panel.Controls.Add(this.keys_8);
            this.digits_panel.Controls.Add(this.keys_4);
            this.digits_panel.Controls.Add(this.keys_7);
            this.digits_panel.Controls.Add(this.keys_2);
            this.digits_panel.Controls.Add(this.keys_6);
            this.digits_panel.Controls.Add(this.keys_3);
            this.digits_panel.Controls.Add(this.keys_5);
            this.digits_panel.Location = new System.Drawing.Point(240, 243);
            this.digits_panel.Name = "digits_panel";
            this.digits_panel.Size = new System.Drawing.Size(180, 164);
            // 
            // keys_0
            // 
            this.keys_0.Location = new System.Drawing.Point(5, 125);
            this.keys_0.Name = "keys_0";
            this.keys_0.Size = new System.Drawing.Size(50, 30);
            this.keys_0.TabIndex = 7;
            this.keys_0.Text = "0";
            // 
            // keys_dot
            // 
            this.keys_dot.Location = new System.Drawing.Point(65, 125);
            this.keys_dot.Name = "keys_dot";
            this.keys_dot.Size = new System.Drawing.Size(50, 30);
            this.keys_dot.TabIndex = 8;
            this.keys_dot.Text = ".";
            // 
            // keys_plus
            // 
            this.keys_plus.Location = new System.Drawing.Point(125, 125);
            this.keys_plus.Name = "keys_plus";
            this.keys_plus.Size = new System.Drawing.Size(50, 30);
            this.keys_plus.TabIndex = 9;
            this.keys_plus.Text = "+/-";
            // 
            // keys_9
            // 
            this.keys_9.Location = new System.Drawing.Point(125, 5);
            this.keys_9.Name = "keys_9";
            this.keys_9.Size = new System.Drawing.Size(50, 30);
            this.keys_9.TabIndex = 18;
            this.keys_9.Text = "9";
            // 
            // keys_1
            // 
            this.keys_1.Location = new System.Drawing.Point(5, 85);
            this.keys_1.Name = "keys_1";
            this.keys_1.Size = new System.Drawing.Size(50, 30);
            this.keys_1.TabIndex = 10;
            this.keys_1.Text = "1";
            // 
            // keys_8
            // 
            this.keys_8.Location = new System.Drawing.Point(65, 5);
            this.keys_8.Name = "keys_8";
            this.keys_8.Size = new System.Drawing.Size(50, 30);
            this.keys_8.TabIndex = 17;
            this.keys_8.Text = "8";
            // 
            // keys_4
            // 
            this.keys_4.Location = new System.Drawing.Point(5, 45);
            this.keys_4.Name = "keys_4";
            this.keys_4.Size = new System.Drawing.Size(50, 30);
            this.keys_4.TabIndex = 13;
            this.keys_4.Text = "4";
            // 
            // keys_7
            // 
            this.keys_7.Location = new System.Drawing.Point(5, 5);
            this.keys_7.Name = "keys_7";
            this.keys_7.Size = new System.Drawing.Size(50, 30);
            this.keys_7.TabIndex = 16;
            this.keys_7.Text = "7";
            // 
            // keys_2
            // 
            this.keys_2.Location = new System.Drawing.Point(65, 85);
            this.keys_2.Name = "keys_2";
            this.keys_2.Size = new System.Drawing.Size(50, 30);
            this.keys_2.TabIndex = 11;
            this.keys_2.Text = "2";
            // 
            // keys_6
            // 
            this.keys_6.Location = new System.Drawing.Point(125, 45);
            this.keys_6.Name = "keys_6";
            this.keys_6.Size = new System.Drawing.Size(50, 30);
            this.keys_6.TabIndex = 15;
            this.keys_6.Text = "6";
            // 
            // keys_3
            // 
            this.keys_3.Location = new System.Drawing.Point(125, 85);
            this.keys_3.Name = "keys_3";
            this.keys_3.Size = new System.Drawing.Size(50, 30);
            this.keys_3.TabIndex = 12;
            this.keys_3.Text = "3";
            // 
            // keys_5
            // 
            this.keys_5.Location = new System.Drawing.Point(65, 45);
            this.keys_5.Name = "keys_5";
            this.keys_5.Size = new System.Drawing.Size(50, 30);
            this.keys_5.TabIndex = 14;
            this.keys_5.Text = "5";
            // 
            // keys_shift
            // 
            this.keys_shift.Location = new System.Drawing.Point(5, 85);
            this.keys_shift.Name = "keys_shift";
            this.keys_shift.Size = new System.Drawing.Size(50, 30);
            this.keys_shift.TabIndex = 7;
            this.keys_shift.Text = "Shift";
            // 
            // KeyPadTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.KeysPanel);
            this.Controls.Add(this.PrimaryKeysPanel);
            this.Controls.Add(this.MenusPanel);
            this.Controls.Add(this.Title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "KeyPadTestForm";
            this.Text = "KeyPadTestForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.KeyPadTestFormClosing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPadTestFormKeyPress);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyPadTestFormKeyDown);
            this.KeysPanel.ResumeLayout(false);
            this.knob_panel.ResumeLayout(false);
            this.updown_panel.ResumeLayout(false);
            this.digits_panel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
