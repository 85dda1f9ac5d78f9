/*
 * A mutable set of four colours that raises PropertyChanged whenever any of them is assigned, even
 * to the value it already has. Every setter reports the same property name, read from
 * StringResources, so a listener cannot tell which colour changed. TrackBar fills only Color1 and
 * Color4 before handing the object to its renderer.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace EvreRex.TrackBar
{
	public class InkColor : INotifyPropertyChanged
	{
		private PropertyChangedEventHandler propertyChanged;

		private Color color1;

		private Color color2;

		private Color color3;

		private Color color4;

		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				// Delegate.Combine with a null list returns the added handler, so the first
				// subscription needs no special case.
				propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(propertyChanged, value);
			}
			remove
			{
				propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(propertyChanged, value);
			}
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (propertyChanged != null)
			{
				propertyChanged(this, e);
			}
		}

		public Color Color1
		{
			get
			{
				return color1;
			}
			set
			{
				color1 = value;
				// Raised with no equality check; the four-argument constructor therefore raises it
				// four times, before any handler can be attached.
				OnPropertyChanged(new PropertyChangedEventArgs(StringResources.GetString(1828097187)));
			}
		}

		public Color Color2
		{
			get
			{
				return color2;
			}
			set
			{
				color2 = value;
				OnPropertyChanged(new PropertyChangedEventArgs(StringResources.GetString(1828097187)));
			}
		}

		public Color Color3
		{
			get
			{
				return color3;
			}
			set
			{
				color3 = value;
				OnPropertyChanged(new PropertyChangedEventArgs(StringResources.GetString(1828097187)));
			}
		}

		public Color Color4
		{
			get
			{
				return color4;
			}
			set
			{
				color4 = value;
				OnPropertyChanged(new PropertyChangedEventArgs(StringResources.GetString(1828097187)));
			}
		}

		public InkColor()
		{
		}

		public InkColor(Color aColor1, Color aColor2, Color aColor3, Color aColor4)
		{
			Color1 = aColor1;
			Color2 = aColor2;
			Color3 = aColor3;
			Color4 = aColor4;
		}

		public override string ToString()
		{
			// Chooses between two StringResources texts depending on whether Color2 or Color3 is
			// unset. An instance built by the default constructor, or one with only Color1 and
			// Color4 set as TrackBar does, takes the first branch.
			if (color2.Equals(Color.Empty) || color3.Equals(Color.Empty))
			{
				return StringResources.GetString(1828097360);
			}
			return StringResources.GetString(1828097401);
		}
	}
}
