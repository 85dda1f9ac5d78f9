/*
 * Shows a borderless, screen-centred help dialog whose text viewer is filled from a shortcut help
 * text file beside the executable, under a title bar and above a message strip. The constructor
 * builds the controls, sets both fonts through properties that push into those controls, then
 * loads the text. Two Paint handlers draw bevelled borders around the message strip and the outer
 * panel. Escape, typed or routed from the close button, closes the form, and KeyPreview lets the
 * form see keys before its child controls.
 */
using System;
using System.IO;
using System.Windows.Forms;

using ZENDARO.Common.Utilities;

using EvreRex.TransparentControls;

namespace ZENDARO.Gui.Common.Forms.MenuShortcuts
{
	public class ShortcutHelpForm : TForm
	{
		// Boite de dialogue principale
		#region Dialogue

		private System.Drawing.Font _fontTitle;
		private System.Drawing.Font _messageFont;

		/// <summary>
		/// Holds a resource key, not display text: MessagePanelPaint looks it up through
		/// ResourceManager on every paint.
		/// </summary>
		private readonly String _message = "";
		private readonly object _lockObj = new object();

		public ShortcutHelpForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			_message = "DefaultDialogESCMessage";
			// Runs after InitializeComponent because the FontTitle setter writes into Title and
			// the MessageFont setter refreshes MessagePanel, and both controls exist only once the
			// designer code has created them.
			FontTitle = new System.Drawing.Font(FontFactoryController.Instance.FontFamilyName,
			                                    12,
			                                    System.Drawing.FontStyle.Bold);
			MessageFont = new System.Drawing.Font(FontFactoryController.Instance.FontFamilyName,
			                                      12,
			                                      System.Drawing.FontStyle.Regular);

			this.DisplayHelpText();
		}

		private void DisplayHelpText()
		{
			// The path is built by plain concatenation, so ExecutableDirectory must already end
			// with a separator; if the file is missing, the viewer keeps its designer text saying
			// the help could not be loaded.
			String filePath = Constants.ExecutableDirectory + "ShortcutHelpEN.txt";

			if(File.Exists(filePath))
			{
				using (TextReader streamReader = File.OpenText(filePath))
				{
					this.textViewer1.Text = streamReader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Ajout de la police d'ecriture du titre
		/// </summary>
		public System.Drawing.Font FontTitle
		{
			get { return _fontTitle; }
			set
			{
				_fontTitle = value;
				Title.Font = value;
			}
		}

		/// <summary>
		/// Ajout de la police d'ecriture du message
		/// </summary>
		public System.Drawing.Font MessageFont
		{
			get { return _messageFont; }
			set
			{
				_messageFont = value;
				RefreshPanel();
			}
		}

		private void RefreshPanel()
		{
			// The public MessageFont setter can run after the form is gone, so a disposed form is
			// not refreshed.
			if (IsDisposed == false) MessagePanel.Refresh();
		}

		private void CloseButtonClick(object sender, EventArgs e)
		{
			// Sends a synthetic Escape to the key handler so the button and the keyboard share one
			// close path.
			ShortcutHelpFormKeyDown(this, new KeyEventArgs(Keys.Escape));
		}

		private void MessagePanelPaint(object sender, PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			using (System.Drawing.SolidBrush b =
			       new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0, 0, 0)))
			{
				// The bevel is made of 1-pixel rectangles: a black outer top/left edge, a white
				// inner top/left, a light grey outer bottom/right and a darker grey inner
				// bottom/right; on a 480x30 panel the top line spans x 0 to 479 and the white one
				// x 1 to 477.
				g.FillRectangle(b, 0, 0, MessagePanel.Width, 1);
				g.FillRectangle(b, 0, 0, 1, MessagePanel.Height);

				b.Color = System.Drawing.Color.FromArgb(255, 255, 255);
				g.FillRectangle(b, 1, 1, MessagePanel.Width - 3, 1);
				g.FillRectangle(b, 1, 1, 1, MessagePanel.Height - 3);

				b.Color = System.Drawing.Color.FromArgb(167, 167, 167);
				g.FillRectangle(b, 1, MessagePanel.Height - 1, MessagePanel.Width - 1, 1);
				g.FillRectangle(b, MessagePanel.Width - 1, 1, 1, MessagePanel.Height - 1);

				b.Color = System.Drawing.Color.FromArgb(96, 96, 96);
				g.FillRectangle(b, 1, MessagePanel.Height - 2, MessagePanel.Width - 2, 1);
				g.FillRectangle(b, MessagePanel.Width - 2, 1, 1, MessagePanel.Height - 2);

				b.Dispose();
			}

			// The text starts at (5, 4), inside the border lines drawn above.
			g.DrawString(ResourceManager.Instance.GetString(_message), _messageFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black), 5, 4);
		}

		private void BasePanelPaint(object sender, PaintEventArgs e)
		{
			System.Drawing.Graphics g = e.Graphics;
			// Clears first so the border is drawn over a fresh background on every repaint.
			g.Clear(BasePanel.BackColor);

			using (System.Drawing.SolidBrush b =
			       new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(176, 176, 176)))
			{
				// Uses the same four-line bevel as the message strip, shading from lighter grey at
				// the top/left to darker grey at the bottom/right, around the inset BaseCtrlPanel.
				g.FillRectangle(b, 0, 0, BasePanel.Width - 1, 1);
				g.FillRectangle(b, 0, 0, 1, BasePanel.Height);

				b.Color = System.Drawing.Color.FromArgb(130, 130, 130);
				g.FillRectangle(b, 1, 1, BasePanel.Width - 2, 1);
				g.FillRectangle(b, 1, 1, 1, BasePanel.Height - 3);

				b.Color = System.Drawing.Color.FromArgb(59, 59, 59);
				g.FillRectangle(b, 1, BasePanel.Height - 1, BasePanel.Width - 1, 1);
				g.FillRectangle(b, BasePanel.Width - 1, 0, 1, BasePanel.Height);

				b.Color = System.Drawing.Color.FromArgb(72, 72, 72);
				g.FillRectangle(b, 1, BasePanel.Height - 2, BasePanel.Width - 2, 1);
				g.FillRectangle(b, BasePanel.Width - 2, 1, 1, BasePanel.Height - 2);

				b.Dispose();
			}
		}

		#endregion

		#region MANAGE EVENT

		private void ShortcutHelpFormKeyDown(object sender, KeyEventArgs e)
		{
			bool process = true;
			bool bDialogCanceled = false;
			lock (_lockObj)
			{
				// Escape closes the form; Up and Down are only marked handled; Right and every
				// other key pass through unhandled.
				switch (e.KeyCode)
				{
					case Keys.Escape:
						bDialogCanceled = true;
						break;
					case Keys.Right:
						process = false;
						break;
					case Keys.Up:
						break;
					case Keys.Down:
						break;
					default:
						process = false;
						break;
				}
			}

			if (process) e.Handled = true;

			if (bDialogCanceled)
			{
				// Stop the dialog and cancel the process
				Close();
			}
		}
		#endregion

		#region MANAGE FORM
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShortcutHelpForm));
			this.TextArea = new EvreRex.ToolBar.TabPage();
			this.HeaderPanel = new System.Windows.Forms.Panel();
			this.Title = new EvreRex.TransparentControls.TLabel();
			this.textViewer1 = new EvreRex.TextViewer.TextViewer();
			this.CloseButton = new EvreRex.TransparentControls.TImageButton();
			this.MessagePanel = new System.Windows.Forms.Panel();
			this.MessageSeparator = new System.Windows.Forms.Panel();
			this.BasePanel = new System.Windows.Forms.Panel();
			this.BaseCtrlPanel = new System.Windows.Forms.Panel();
			this.HeaderPanel.SuspendLayout();
			this.BasePanel.SuspendLayout();
			this.BaseCtrlPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// Title
			//
			this.Title.MarginLeftRight = 0;
			this.Title.MarginTopBottom = 0;
			this.Title.TextAlignVertical = System.Drawing.StringAlignment.Center;
			//
			// textViewer1
			//
			this.textViewer1.GradientBackground.Color1 = System.Drawing.Color.FromArgb(201, 201, 201);
			this.textViewer1.GradientBackground.Color2 = System.Drawing.Color.White;
			this.textViewer1.GradientBackground.Color3 = System.Drawing.Color.White;
			this.textViewer1.GradientBackground.Color4 = System.Drawing.Color.FromArgb(201, 201, 201);
			this.textViewer1.ScrollBarColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.textViewer1.ScrollBarRadius = 10;
			this.textViewer1.ScrollBarWidth = 16;
			//
			// CloseButton
			//
			this.CloseButton.ImageAlignment = EvreRex.Common.Layout.Alignment.CenterCenter;
			//
			// HeaderPanel
			//
			this.Title.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.Title.Dock = System.Windows.Forms.DockStyle.Left;
			this.Title.ForeColor = System.Drawing.SystemColors.Control;
			this.Title.Location = new System.Drawing.Point(0, 0);
			this.Title.Name = "Title";
			this.Title.Size = new System.Drawing.Size(244, 24);
			this.Title.Text = "Shortcut Help";
			this.CloseButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.CloseButton.ImageResxNormal = "ZENDARO.Gui.Resources.X-Close_Window_Grey.png";
			this.CloseButton.ImageResxPressed = "ZENDARO.Gui.Resources.X-Close_Window_Green.png";
			this.CloseButton.Location = new System.Drawing.Point(424, 0);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(56, 24);
			this.CloseButton.TabIndex = 2;
			this.CloseButton.Text = "";
			this.CloseButton.Click += new EventHandler(CloseButtonClick);
			this.HeaderPanel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.HeaderPanel.Controls.Add(this.Title);
			this.HeaderPanel.Controls.Add(this.CloseButton);
			this.HeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.HeaderPanel.Location = new System.Drawing.Point(0, 0);
			this.HeaderPanel.Name = "HeaderPanel";
			this.HeaderPanel.Size = new System.Drawing.Size(480, 24);
			//
			// textViewer1
			//
			this.textViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textViewer1.Font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
			this.textViewer1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.textViewer1.Location = new System.Drawing.Point(0, 0);
			this.textViewer1.Name = "textViewer1";
			this.textViewer1.Size = new System.Drawing.Size(480, 262);
			this.textViewer1.TabIndex = 7;
			this.textViewer1.Text = "Unable to load shortcut help file.";
			//
			// TextArea
			//
			this.TextArea.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.TextArea.Controls.Add(this.textViewer1);
			this.TextArea.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.TextArea.ImageSelectedIndex = 1;
			this.TextArea.Location = new System.Drawing.Point(0, 24);
			this.TextArea.Name = "TextArea";
			this.TextArea.Size = new System.Drawing.Size(480, 262);
			this.TextArea.StretchBackground = false;
			this.TextArea.StretchImage = false;
			this.TextArea.Title = "ShortcutHelpText";
			this.TextArea.TitleColor = System.Drawing.Color.Black;
			this.TextArea.TitleColorSelected = System.Drawing.Color.Black;
			this.TextArea.TitleFont = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
			this.TextArea.TitleFontSelected = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold);
			//
			// MessageSeparator
			//
			this.MessageSeparator.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.MessageSeparator.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.MessageSeparator.Location = new System.Drawing.Point(0, 262);
			this.MessageSeparator.Name = "MessageSeparator";
			this.MessageSeparator.Size = new System.Drawing.Size(480, 8);
			//
			// MessagePanel
			//
			this.MessagePanel.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.MessagePanel.Location = new System.Drawing.Point(0, 270);
			this.MessagePanel.Name = "MessagePanel";
			this.MessagePanel.Size = new System.Drawing.Size(480, 30);
			this.MessagePanel.Paint += new PaintEventHandler(MessagePanelPaint);
			//
			// BaseCtrlPanel
			//
			this.BaseCtrlPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.BaseCtrlPanel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.BaseCtrlPanel.Controls.Add(this.HeaderPanel);
			this.BaseCtrlPanel.Controls.Add(this.TextArea);
			this.BaseCtrlPanel.Controls.Add(this.MessageSeparator);
			this.BaseCtrlPanel.Controls.Add(this.MessagePanel);
			this.BaseCtrlPanel.Location = new System.Drawing.Point(10, 2);
			this.BaseCtrlPanel.Name = "BaseCtrlPanel";
			this.BaseCtrlPanel.Size = new System.Drawing.Size(480, 300);
			//
			// BasePanel
			//
			this.BasePanel.BackColor = System.Drawing.Color.FromArgb(88, 88, 88);
			this.BasePanel.Controls.Add(this.BaseCtrlPanel);
			this.BasePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.BasePanel.Location = new System.Drawing.Point(0, 0);
			this.BasePanel.Name = "BasePanel";
			this.BasePanel.Size = new System.Drawing.Size(500, 312);
			this.BasePanel.Paint += new PaintEventHandler(BasePanelPaint);
			//
			// ShortcutHelpForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
			this.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = new System.Drawing.Size(500, 312);
			this.Location = new System.Drawing.Point((Screen.PrimaryScreen.Bounds.Width - 500) / 2, (Screen.PrimaryScreen.Bounds.Height - 312) / 2);
			this.ControlBox = false;
			this.Controls.Add(this.BasePanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "ShortcutHelpForm";
			this.Text = "ShortcutHelpForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			this.KeyDown += new KeyEventHandler(ShortcutHelpFormKeyDown);
			this.BasePanel.ResumeLayout(false);
			this.BaseCtrlPanel.ResumeLayout(false);
			this.HeaderPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private EvreRex.ToolBar.TabPage TextArea;
		private System.Windows.Forms.Panel HeaderPanel;
		private EvreRex.TransparentControls.TImageButton CloseButton;
		private System.Windows.Forms.Panel MessagePanel;
		private System.Windows.Forms.Panel MessageSeparator;
		private System.Windows.Forms.Panel BasePanel;
		private System.Windows.Forms.Panel BaseCtrlPanel;
		private EvreRex.TransparentControls.TLabel Title;
		#endregion
		private EvreRex.TextViewer.TextViewer textViewer1;
	}
}
