/*
 * Paints a grey panel showing word-wrapped message lines and then hint lines, all in one font and
 * colour. The wrap limit comes from measuring a fixed sample sentence against the panel width. The
 * line height is the measured height of "A" plus 2 pixels. Both are recomputed whenever
 * MessageFont is set. Callers set Message and Hint, then call UpdateMessage, which measures on
 * first use and repaints.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Gui.Common;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.VnaGui.DTFAid
{
	public class DTFInfoPanel : Panel
	{
		private Color _messageColor;
		private Font _messageFont;
		/// <summary>
		/// Pixel step per wrapped line; it stays 12 until measured.
		/// </summary>
		private int _itemHeight = 12;
		/// <summary>
		/// Wrap limit passed to WordWrap, taken from FindMaxWidthLength minus 2.
		/// </summary>
		private int _maxLenWidth;
		private List<string> _messageList;
		private bool _isCalculateWidth;
		private List<string> _hintList;
		/// <summary>
		/// Only this sample sentence is measured to derive the wrap limit; the message text itself
		/// is never measured.
		/// </summary>
		private string defaultTestLine = "Connect SHORT to the RF Out Port or test port cable. This is a test for the string length.";

		/// <summary>
		/// Class constructor.
		/// </summary>
		public DTFInfoPanel()
		{
			this._messageColor = Color.Black;
			this._messageFont = new Font("Arial", 11, FontStyle.Regular);

			InitializeComponent();
		}

		public Font MessageFont
		{
			get { return _messageFont; }
			set
			{
				_messageFont = value;
				CalculateStringHeight();
				CalculateMaxWidthLength();
			}
		}

		public Color MessageColor
		{
			set { _messageColor = value; }
		}

		public List<string> Message
		{
			set { _messageList = value; }
		}

		public List<string> Hint
		{
			set { _hintList = value; }
		}

		public void UpdateMessage()
		{
			// Measures only on the first call, so a later resize keeps the old wrap limit unless
			// MessageFont is set again.
			if (!_isCalculateWidth)
			{
				CalculateStringHeight();
				CalculateMaxWidthLength();
				_isCalculateWidth = true;
			}
			Invalidate();
		}

		private void CalculateStringHeight()
		{
			using (Graphics graphics = this.CreateGraphics())
			{
				_itemHeight = (int)graphics.MeasureString("A", _messageFont).Height + 2;
				graphics.Dispose();
			}
		}

		private void CalculateMaxWidthLength()
		{
			using (Graphics graphics = this.CreateGraphics())
			{
				_maxLenWidth = StringExtension.FindMaxWidthLength(defaultTestLine, _messageFont, graphics, this.Width) - 2;
				graphics.Dispose();
			}
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.BackColor = Color.FromArgb(201, 201, 201);
			this.Paint += new PaintEventHandler(DTFInfoPanelPaint);
			this.ResumeLayout(false);
		}

		private void DTFInfoPanelClientSizeChanged(object sender, System.EventArgs e)
		{
			CalculateMaxWidthLength();
			CalculateStringHeight();
		}

		private void DTFInfoPanelPaint(object sender, PaintEventArgs e)
		{
			Graphics graphics = e.Graphics;
			// Text starts 4 pixels from the top and 5 from the left.
			int itemTop = 4;

			graphics.Clear(this.BackColor);

			if (_messageList != null)
			{
				foreach (string item in _messageList)
				{
					// Null entries are skipped and take no vertical space.
					if (item != null)
					{
						string s = item.WordWrap(_maxLenWidth);
						int lines = (int)s.GetNumberOfLinesInString();

						graphics.DrawString(s, _messageFont, new SolidBrush(_messageColor), 5, itemTop);
						// Each item moves down by its wrapped line count; with _itemHeight 20, a
						// three-line item pushes the next one down 60 pixels.
						itemTop += _itemHeight * lines;
					}
				}
			}

			if (_hintList != null)
			{
				// Hints start two line heights below the messages, or five below the top margin
				// when there are none; with height 20 and no messages, the first hint starts at 4
				// + 100 = 104.
				if (_messageList != null)
					itemTop += _itemHeight * 2;
				else
					itemTop += _itemHeight * 5;

				foreach (string item in _hintList)
				{
					if (item != null)
					{
						string s = item.WordWrap(_maxLenWidth);
						int lines = (int)s.GetNumberOfLinesInString();

						graphics.DrawString(s, _messageFont, new SolidBrush(_messageColor), 5, itemTop);
						itemTop += _itemHeight * lines;
					}
				}
			}
		}
	}
}
