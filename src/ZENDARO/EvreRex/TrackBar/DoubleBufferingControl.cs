/*
 * Base control that paints through two cached bitmaps. DrawBackground fills a background layer;
 * the foreground layer is a clone of that background with Draw painted on top; the result reaches
 * the screen in a single DrawImage. The DirtyBackground and DirtyForeground flags tell OnPaint
 * which layers to rebuild: ReDrawBackground sets both, ReDrawForeground sets only the second, and
 * OnResize drops both bitmaps so they are recreated at the new size. canInvalidate merges repeated
 * redraw requests into one Invalidate until the next paint finishes. Under a designer site the
 * control paints straight onto the screen graphics instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EvreRex.TrackBar
{
	[DesignTimeVisible(false)]
	public abstract class DoubleBufferingControl : UserControl
	{
		/// <summary>
		/// Cleared after each Invalidate the redraw methods issue, and set again at the end of
		/// OnPaint or on a matching parent property change. Until then, further requests only mark
		/// layers dirty, and the pending paint picks up those flags.
		/// </summary>
		private bool canInvalidate;

		private bool useDoubleBuffering;

		protected Bitmap m_BmpBackground;

		protected Bitmap m_BmpOffscreen;

		protected bool DirtyBackground;

		protected bool DirtyForeground;

		private IContainer components;

		public DoubleBufferingControl()
		{
			canInvalidate = true;
			InitializeComponent();
			useDoubleBuffering = true;
			m_BmpBackground = null;
			DirtyBackground = true;
			DirtyForeground = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_BmpOffscreen != null)
				{
					m_BmpOffscreen.Dispose();
					m_BmpOffscreen = null;
				}
				if (m_BmpBackground != null)
				{
					m_BmpBackground.Dispose();
					m_BmpBackground = null;
				}
			}
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Left empty so Windows Forms does not erase the client area before OnPaint. OnPaint
		/// covers the whole area with either the bitmap or DrawBackground, which avoids flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Once a designer site is seen, double buffering stays off, because nothing sets the
			// flag back to true.
			if (base.Site != null && base.Site.DesignMode)
			{
				useDoubleBuffering = false;
			}
			if (useDoubleBuffering)
			{
				if (m_BmpBackground == null)
				{
					m_BmpBackground = new Bitmap(base.ClientSize.Width, base.ClientSize.Height);
				}
				if (DirtyBackground)
				{
					Graphics graphics = Graphics.FromImage(m_BmpBackground);
					try
					{
						DrawBackground(graphics);
						// Cleared only after DrawBackground returns, so an exception leaves the
						// layer dirty for the next paint.
						DirtyBackground = false;
					}
					finally
					{
						if (graphics != null)
						{
							((IDisposable)graphics).Dispose();
						}
					}
				}
				if (DirtyForeground)
				{
					if (m_BmpOffscreen != null)
					{
						m_BmpOffscreen.Dispose();
						m_BmpOffscreen = null;
					}
					// The foreground always starts as a copy of the cached background, so a
					// foreground-only redraw reruns Draw without calling DrawBackground again.
					m_BmpOffscreen = (Bitmap)m_BmpBackground.Clone();
					Graphics graphics2 = Graphics.FromImage(m_BmpOffscreen);
					try
					{
						Draw(graphics2);
						DirtyForeground = false;
					}
					finally
					{
						if (graphics2 != null)
						{
							((IDisposable)graphics2).Dispose();
						}
					}
				}
				e.Graphics.DrawImage(m_BmpOffscreen, 0, 0);
			}
			else
			{
				// On this path each paint draws both layers directly onto the screen graphics,
				// with no cached bitmaps.
				DirtyBackground = true;
				DrawBackground(e.Graphics);
				Draw(e.Graphics);
			}
			base.OnPaint(e);
			// Re-enabled only after painting, so requests made between an Invalidate and its paint
			// collapse into that single paint.
			canInvalidate = true;
		}

		protected virtual void DrawBackground(Graphics gxOff)
		{
			// Looks up a type by a name read from StringResources. When that type is not found, or
			// the parent is not an instance of it, the background is a flat fill of the parent's
			// BackColor.
			Type type = Type.GetType(StringResources.GetString(1828097108));
			if (type == null || !type.IsInstanceOfType(base.Parent))
			{
				gxOff.Clear(base.Parent.BackColor);
				return;
			}
			DrawParentBackground(type, gxOff);
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (!((object)base.Parent is INotifyPropertyChanged))
			{
				return;
			}
			INotifyPropertyChanged parent = base.Parent as INotifyPropertyChanged;
			parent.PropertyChanged += new PropertyChangedEventHandler((object sender, PropertyChangedEventArgs args) =>
			{
				// For either of the two property names read from StringResources, canInvalidate is
				// forced back to true so that an invalidation happens even while one is already
				// pending, and both layers are rebuilt.
				if (args.PropertyName.Equals(StringResources.GetString(1828097085)) || args.PropertyName.Equals(StringResources.GetString(1828097234)))
				{
					canInvalidate = true;
					ReDrawBackground();
				}
			});
		}

		protected virtual void Draw(Graphics gxOff)
		{
		}

		/// <summary>
		/// Marks both layers dirty, since the foreground is cloned from the background and must be
		/// rebuilt whenever the background changes.
		/// </summary>
		protected void ReDrawBackground()
		{
			DirtyBackground = true;
			DirtyForeground = true;
			if (canInvalidate)
			{
				base.Invalidate();
				canInvalidate = false;
			}
		}

		/// <summary>
		/// For changes that leave the background intact; OnPaint then reuses the cached background
		/// bitmap and only reruns Draw.
		/// </summary>
		protected void ReDrawForeground()
		{
			DirtyForeground = true;
			if (canInvalidate)
			{
				base.Invalidate();
				canInvalidate = false;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// Both bitmaps match the old client size, so they are disposed and both layers marked
			// dirty before the base raises Resize.
			if (m_BmpOffscreen != null)
			{
				m_BmpOffscreen.Dispose();
				m_BmpOffscreen = null;
			}
			if (m_BmpBackground != null)
			{
				m_BmpBackground.Dispose();
				m_BmpBackground = null;
			}
			DirtyBackground = true;
			DirtyForeground = true;
			base.OnResize(e);
		}

		private void DrawParentBackground(Type parentType, Graphics graphics)
		{
			if (base.Parent == null)
			{
				graphics.Clear(base.BackColor);
				return;
			}
			// Reads, by reflection, a property whose name comes from StringResources. A parent
			// type without that property raises MissingMethodException instead of falling back to
			// a fill.
			PropertyInfo property = parentType.GetProperty(StringResources.GetString(1828097085));
			if (property == null)
			{
				throw new MissingMethodException(StringResources.GetString(1828097224));
			}
			// A value that is null or not a Bitmap falls back to the parent's BackColor.
			Bitmap bitmap = property.GetValue(base.Parent, null) as Bitmap;
			if (bitmap == null)
			{
				graphics.Clear(base.Parent.BackColor);
				return;
			}
			Rectangle destRect = new Rectangle(0, 0, base.ClientSize.Width, base.ClientSize.Height);
			Rectangle rectangle = destRect;
			// The source origin is this control's Location within the parent, so the copied region
			// is the part of the parent's bitmap behind the control. For example, a 150x18 control
			// at (10,40) copies the 150x18 region starting at (10,40) to (0,0).
			rectangle.Location = base.Location;
			graphics.DrawImage(bitmap, destRect, rectangle, GraphicsUnit.Pixel);
		}

		private void InitializeComponent()
		{
			components = new Container();
			base.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
