/*
 * Stores a text label's text, placement, font and colour and builds its drawing resources lazily
 * before each render. Setting Foreground or IsBold marks the label dirty. The next OnRender or
 * Render then rebuilds the brush, and for the TopLeft placement also rebuilds the font from
 * FontSize and IsBold. FontSize and Font do not set the dirty flag, so a new size shows only after
 * a dirty-marking change.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents {
	public class DomainTextLabel : IDomainTextLabel {

		private float _fontSize = 10f;
		private Font _font;
		private Color _foreground;
		private Brush _brush;
		/// <summary>
		/// Starts true so the first render creates the brush, which is null until then.
		/// </summary>
		private bool _update = true;
		public DomainTextLabel() {
			_font = new Font("Arial", _fontSize, FontStyle.Regular);
			_foreground = Color.FromArgb(255, 255, 255);
		}

		public Brush Brush {
			get {
				return _brush;
			}
			set {
				_brush = value;
			}
		}

		public Font Font {
			get {
				return _font;
			}
			set {
				_font = value;
			}
		}

		public float FontSize {
			get {
				return _fontSize;
			}
			set {
				_fontSize = value;
			}
		}

		public Color Foreground {
			get {
				return _foreground;
			}
			set {
				_foreground = value;
				_update = true;
			}
		}

		public bool IsAnnotationAtLeft { get; set; }

		public PlacementEnum Placement { get; set; }

		public ZENDARO.VnaGui.View.IScaling Scaling { get; set; }

		public bool Show { get; set; }

		public StringFormat StringFormat { get; set; }

		public string Text { get; set; }

		public float TextWidth { get; set; }

		public float TextHeight { get; set; }

		public void OnRender(Graphics graphics, float maxWidth) {
			Update();
			this.Draw(graphics, maxWidth);
		}

		public void Render(Graphics graphics, Rectangle rect) {
			Update();
			this.Draw(graphics, rect);
		}

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler TextUpdatedEvent;

		[method: MethodImpl(MethodImplOptions.Synchronized)]
		public event EventHandler TextOnOffEvent;

		public void CommitUpdates() {
			TextUpdatedEvent.Fire(this, new EventArgs());
		}

		public void CommitSizeChange() {
			TextOnOffEvent.Fire(this, new EventArgs());
		}

		private void Update() {
			if(_update) {
				// Other placements keep whatever font was last assigned; only TopLeft is rebuilt,
				// e.g. after SetApplicationTitleText sets IsBold and FontSize 12 it renders in
				// 12-point bold Arial.
				if(Placement == PlacementEnum.TopLeft) {
					if(IsBold) {
						_font = new Font("Arial", FontSize, FontStyle.Bold);
					}else {
						_font = new Font("Arial", FontSize, FontStyle.Regular);
					}
				}
				Brush = new SolidBrush(_foreground);
				_update = false;
			}
		}

		private bool _isBold;
		public bool IsBold {
			get {
				return _isBold;
			}
			set {
				_isBold = value;
				_update = true;
			}
		}
	}
}
