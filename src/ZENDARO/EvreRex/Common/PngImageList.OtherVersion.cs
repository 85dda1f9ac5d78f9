using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;


namespace EvreRex.Common
{
	/// <summary>
	/// The Image List component manages a collection of PngImage objects. This component is typically used to
	/// store a set of related images that are used in the user interface of an application or component.
	/// </summary>
	public class PngImageList : System.ComponentModel.Component, INotifyPropertyChanged
	{
		#region Fields

		private PropertyChangedEventHandler _PropertyChanged;
		private PngImageCollection pngImages = null;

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

		void OnChildPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_PropertyChanged != null)
				_PropertyChanged(sender, e);
		}	
		#endregion

		#region Ctor

		public PngImageList()
			: base()
		{
			pngImages = new PngImageCollection();
			// The collection's events and its images' events are re-raised from this list's
			// PropertyChanged with their original sender.
			pngImages.PropertyChanged +=new PropertyChangedEventHandler(OnChildPropertyChanged);
		}

		#endregion

		#region Properties

		/// <summary>
		/// PngImageCollection Images held by this PngImageList
		/// </summary>
		public PngImageCollection Images
		{
			get { return pngImages; }
			set
			{ 
				// The old collection is unhooked so its later changes no longer reach this list's
				// listeners.
				if (this.pngImages != null)
					this.pngImages.PropertyChanged -= new PropertyChangedEventHandler(OnChildPropertyChanged);

				this.pngImages = value;
				// A null value throws here, after the old collection has already been unhooked and
				// replaced.
				this.pngImages.PropertyChanged +=new PropertyChangedEventHandler(OnChildPropertyChanged);
			}
		}

		#endregion

		#region Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (pngImages != null)
				{
					PngImage image;

					// The list is unhooked first, so the "Items" notification raised by Clear
					// below does not reach listeners during disposal.
					pngImages.PropertyChanged -= new PropertyChangedEventHandler(OnChildPropertyChanged);
					for (int i = 0; i < pngImages.Count; i++)
					{
						image = pngImages[i];
						if (image != null)
						{
							image.Dispose();
							image = null;
						}
					}
					pngImages.Clear();
				}
			}

			base.Dispose(disposing);
		}		
		#endregion
	}
}
