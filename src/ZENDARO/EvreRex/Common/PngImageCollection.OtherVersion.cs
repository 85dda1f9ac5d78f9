using System;
using System.ComponentModel;

namespace EvreRex.Common
{
	/// <summary>
	/// A collection that stores <see cref="EvreRex.Common.PngImage">PngImages</see>
	/// </summary>
	public class PngImageCollection : System.Collections.CollectionBase, INotifyPropertyChanged
	{
		#region Fields

		private PropertyChangedEventHandler _PropertyChanged;

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _PropertyChanged += value; }
			remove { _PropertyChanged -= value; }
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (_PropertyChanged != null)
				_PropertyChanged(this, e);
		}

		#endregion

		#region Ctor

		public PngImageCollection()
			: base()
		{ }

		#endregion

		#region ICollection Members
		/// <summary>
		/// Adds a PngImage to the collection
		/// </summary>
		/// <param name="value">the PngImage to add to the collection</param>
		/// <returns></returns>
		public int Add(PngImage value)
		{
			return List.Add(value);
		}
		/// <summary>
		/// Gets the index of the PngImage in the collection
		/// </summary>
		/// <param name="value">the PngImage whose index to get</param>
		/// <returns></returns>
		public int IndexOf(PngImage value)
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Inserts a PngImage into the collection at the specified location
		/// </summary>
		/// <param name="index">the location in the collection to add the PngImage</param>
		/// <param name="value">the PngImage to add to the collection</param>
		public void Insert(int index, PngImage value)
		{
			List.Insert(index, value);
		}
		/// <summary>
		/// Determines whether a PngImage is in the collection
		/// </summary>
		/// <param name="value">the PngImage to find</param>
		/// <returns></returns>
		public bool Contains(PngImage value)
		{
			// If value is not of type PngImage, this will return false.
			return List.Contains(value);
		}
		/// <summary>
		/// Gets a PngImage in the collection at the specified index
		/// </summary>
		public PngImage this[int index]
		{
			get
			{
				if ((index >= 0) && (index < this.List.Count))
					return (PngImage)this.List[index];
				else
					throw new ArgumentOutOfRangeException();
			}
			set
			{
				if ((index >= 0) && (index < List.Count))
				{
					PngImage old = (PngImage)List[index];
					List[index] = value;
					if (old != null)
						old.PropertyChanged -= new PropertyChangedEventHandler(OnChildPropertyChanged);
					if (value != null)
						value.PropertyChanged += new PropertyChangedEventHandler(OnChildPropertyChanged);
					OnChildPropertyChanged(this, new PropertyChangedEventArgs("Items"));
				}
				else
					throw new ArgumentOutOfRangeException();
			}
		}
		/// <summary>
		/// Removes ALL PngImages from the collection
		/// </summary>
		protected override void OnClear()
		{
			PngImage item;

			foreach (object o in this.List)
			{
				item = o as PngImage;
				if (item != null)
				{
					item.PropertyChanged -= new PropertyChangedEventHandler(OnChildPropertyChanged);
					// Images are disposed here only when running on Windows CE; on other platforms
					// they are just unhooked and left alive.
					if (System.Environment.OSVersion.Platform == PlatformID.WinCE)
					{
						item.Dispose();
						item = null;
					}
				}
			}

			// OnClear runs before the list is emptied, so the items above were still enumerable,
			// and listeners notified below still see the old Count.
			base.OnClear();

			PropertyChangedEventArgs pe = new PropertyChangedEventArgs("Items");

			OnChildPropertyChanged(this, pe);
		}

		#endregion

		/// <summary>
		/// OnInsertComplete Event
		/// </summary>
		/// <param name="index">The index of the item being inserted</param>
		/// <param name="value">value being inserted</param>
		protected override void OnInsertComplete(int index, Object value)
		{
			// A null value is still stored, but it is never subscribed and raises no "Items"
			// notification.
			PngImage pngImage = value as PngImage;

			if (pngImage != null)
			{
				pngImage.PropertyChanged += new PropertyChangedEventHandler(OnChildPropertyChanged);

				PropertyChangedEventArgs pe = new PropertyChangedEventArgs("Items");

				OnChildPropertyChanged(this, pe);
			}

			base.OnInsertComplete(index, value);
		}

		/// <summary>
		/// OnRemoveComplete Event
		/// </summary>
		/// <param name="index">The index of the item being removed</param>
		/// <param name="value">value being removed</param>
		protected override void OnRemoveComplete(int index, Object value)
		{
			PngImage pngImage = value as PngImage;

			if (pngImage != null)
			{
				// Removal always disposes the image, so an image must not be used after it leaves
				// the collection, even if it is added elsewhere.
				pngImage.PropertyChanged -= new PropertyChangedEventHandler(OnChildPropertyChanged);

				if (pngImage != null)
				{
					pngImage.Dispose();
					pngImage = null;
				}

				PropertyChangedEventArgs pe = new PropertyChangedEventArgs("Items");

				OnChildPropertyChanged(this, pe);
			}

			base.OnRemoveComplete(index, value);
		}

		#region Event Handler

		/// <summary>
		/// The original sender is kept, so handlers receive the image itself for its own changes,
		/// or this collection for "Items".
		/// </summary>
		void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_PropertyChanged != null)
				_PropertyChanged(sender, e);
		}

		#endregion
	}
}
